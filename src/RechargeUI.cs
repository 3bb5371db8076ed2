/*
 * Drives the recharge screen. Start fills one label row per recharge-table entry for the login
 * type, hides surplus rows and stores each entry id in its button parent's name. GoRecharge parses
 * that id, disables all buttons and sends the request; Recharge_ResMessageHandler re-enables them
 * through the static instance when the reply arrives.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  充值界面脚本
/// </summary>
public class RechargeUI : MonoBehaviour
{
	public GameObject notVisiable;
	public UILabel[] diamondCounts;
	public UILabel[] prices;
	public UILabel[] donateDiamonds;
	public UIImageButton[] rechargeBtns;
	public UILabel rechargeTip;

	/// <summary>
	/// Assigned in Awake; Recharge_ResMessageHandler checks it for null before use.
	/// </summary>
	private static RechargeUI mInstance;
	//为了调试
	private int tap;
	public static RechargeUI Instance()
	{
		return mInstance;
	}
	
	void Awake() {
		mInstance = this;
		
		tap = 0;
		
		UIEventListener.Get(notVisiable).onClick += VisiableFunC;
	}
	
	void Destroy()
	{
		mInstance = null;
	}
	// Use this for initialization
	void Start ()
	{
		List<RechargePrice> rechargeTable = QJFile.Instance().GetRechargeList(PlateformConnect.loginType);
		//过滤excel表里的数据
		for(int i = 0; i < diamondCounts.Length; i++)
		{
			// prices, donateDiamonds and rechargeBtns share index i, so each needs at least as
			// many elements as diamondCounts. With 3 entries and 5 rows, rows 3 and 4 are hidden.
			if(i < rechargeTable.Count)
			{
				diamondCounts[i].text = rechargeTable[i].diamondCount.ToString();
				prices[i].text = "￥:" + rechargeTable[i].price + "元";
				int count = rechargeTable[i].donateDiamondCount;
				if(count > 0)
				{
					donateDiamonds[i].text = "送" + rechargeTable[i].donateDiamondCount.ToString();
				}else
				{
					donateDiamonds[i].text = string.Empty;
				}
				//删除按钮上“充值”二字的引用别删除
				rechargeBtns[i].transform.parent.name = rechargeTable[i].id.ToString();
				//删除按钮上“充值”二字的引用别删除
			}else
			{
				Transform tempTrans = rechargeBtns[i].transform.parent;
				tempTrans.gameObject.SetActive(false);
			}
			
		}
		
		rechargeTip.text = QJFile.Instance().getConstantTableStrValue("recharge_activity_tip");
	}
	
	void GoRecharge(GameObject src)
	{
		// Reads back the id that Start stored in the button's parent name.
		string nameStr = src.transform.parent.name;
		int rechargeId = int.Parse(nameStr);
		
		RechargePrice priceData = QJFile.Instance().GetRechargePrice(rechargeId);
		ChangeAllBtnState(false);
		Recharge_SendMessageHandler rechargeSend=new Recharge_SendMessageHandler();
		rechargeSend.RechargeDiamond(priceData.price,rechargeId);
	}
	
	
	/// <summary>
	/// 点充值按钮的时候不可以点其他按钮,点完了返回成功才可以再点
	/// </summary>
	public void ChangeAllBtnState(bool enable)
	{
		for(int i = 0; i < rechargeBtns.Length; i++)
		{
			rechargeBtns[i].enabled = enable;
		}
	}
	
	private void Close()
	{
		MyUI_SceneMgr.Instance().CloseUI(UI_SceneDefine.RECHARGE_UI);
	}
	
	void buttonOpenVIP()
	{
		Close();
		MyUI_SceneMgr.Instance().OpenUI(UI_SceneDefine.VIP_TEQUAN_UI, true);
	}
	
	/// <summary>
	/// 点空白处隐藏天界战神的充值按钮,目的是为了调试不用付费点充值.tap=10的时候点充值花1毛钱,只有后台调试账号才有.
	
	/// </summary>
	void VisiableFunC(GameObject btn)
	{
		// Every tenth tap sends price 1 with id -1, which the reply handler treats apart from
		// table ids.
		tap++;
		if(tap%10==0)
		{
			Recharge_SendMessageHandler Send=new Recharge_SendMessageHandler();
			Send.RechargeDiamond(1,-1);
		}	
		
	}
}
