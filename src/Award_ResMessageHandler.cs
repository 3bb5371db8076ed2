/*
 * Shows the result of a gift-code redemption reply. Start subscribes OnRevMsg to Server.OnRev and
 * OnDestroy removes it; each received batch is scanned, and only ASK_GET_GIFTCODE entries are
 * handled.
 */
using UnityEngine;

public class Award_ResMessageHandler : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
		if (Server.Instance () != null)
        {
			Server.Instance ().OnRev += OnRevMsg;
		}
	}
	
	void OnDestroy()
    {
        if (Server.Instance() != null)
        {
			Server.Instance ().OnRev -= OnRevMsg;
		}
	}
	
	void OnRevMsg(Msg msg)
    {
		for(int i = 0;i < msg.Msg_Count;i++)
        {
			int id = msg.msg_content[i].Msg_Id;
			switch(id)
            {
			case (int)SeverMsgTypeDefine.ASK_GET_GIFTCODE://激活码奖励
				redemptionCodeAward(msg.msg_content[i].Msg_Content);
				break;
			}

		}
	}

    void redemptionCodeAward(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);

        byte result = ReadData.Singleton().ReadByte();

        // The first byte of the reply picks the text shown through UI 10: 0 is success, 1 an
        // invalid code, 2 an already used code, 3 a code type already claimed. Any other value
        // shows nothing.
        if (result == 0)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "兑换成功");
        }
        else if (result == 1)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "无效兑换码");
        }
        else if (result == 2)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "兑换码已被使用");
        }
        else if (result == 3)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "该兑换码类型已经领过");
        }
    }
}
