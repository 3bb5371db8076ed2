/// <summary>
/// 充值消息返回
/// </summary>
public class Recharge_ResMessageHandler : UnityEngine.MonoBehaviour
{
	void Start ()
	{
		// Subscribes in Start and unsubscribes on destruction, so replies are handled only while
		// this component lives.
		Server.Instance().OnRev += OnRevMsg;
	}
	
	void OnDestroy()
	{
		Destroy();
	}
	
	void Destroy()
	{
		if(null != Server.Instance())
		{
	    	Server.Instance().OnRev -= OnRevMsg;
		}
	}
	
	void OnRevMsg(Msg msg)
	{
		// Scans every content block in the message and handles only id 1501, the id
		// Recharge_SendMessageHandler sends.
		for(int i = 0; i < msg.Msg_Count; i++){
			int msgId = msg.msg_content[i].Msg_Id;
			switch(msgId)
			{
			case 1501:
				GetBillno(msg.msg_content[i].Msg_Content);
				break;
			}
		}
	}
	
	///取得订单号，开始购买。
	void GetBillno(byte[] message)
	{
		// Buttons are re-enabled before the payload is read, so they come back on both the error
		// and the success path.
		if(RechargeUI.Instance() != null)
		{
			RechargeUI.Instance().ChangeAllBtnState(true);
		}
		ReadData.Singleton().ChangeMessage(message);
		/// 1代表错误，需处理错误
		
		byte result = ReadData.Singleton().ReadByte();
		
		if(result==1)
		{//如果返回错误是因为提示当日充值累积已达经验限额
			MyUI_SceneMgr.Instance().OpenUI(UI_SceneDefine.PROMPT_UI,"已达当日充值限额");
			
		}else
		{
			// On success the payload holds a long bill number followed by an int recharge id. An
			// id of -1 uses a fixed price of 1 instead of a table lookup.
			long billno = ReadData.Singleton().ReadLong();
			int rechargeId = ReadData.Singleton().ReadInt();
			if(rechargeId == -1)
			{
				// 支付宝，1元买10个钻石，为方便测试把充值表删了，用程序代码控制
				PlateformConnect.Recharge(billno, 1, "测试10钻石", "");
			}else
			{
				RechargePrice rechargeData = QJFile.Instance().GetRechargePrice(rechargeId);
				PlateformConnect.Recharge(billno, rechargeData.price, rechargeData.name, rechargeData.productId);
			}
		}
	}
}
