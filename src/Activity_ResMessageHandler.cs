/*
 * Routes activity packets from the server to login-reward, reward-result and limited-time recharge
 * handlers, subscribing in Start and unsubscribing on destroy. Every handler first loads its
 * payload into the shared ReadData singleton and then reads fields in the exact order the packet
 * carries them. The recharge handler updates Activity_DataManage entries and asks
 * LimitTimeActivityUI to redraw when it exists.
 */
using System;
using UnityEngine;

public class Activity_ResMessageHandler:MonoBehaviour {
    void Start() {
        Server.Instance().OnRev += new Server.RevMsg(OnRevMsg);
    }

    /// <summary>
    /// Removing a freshly built delegate works because C# delegate equality compares target and
    /// method, so this detaches the handler added in Start.
    /// </summary>
    void Destroy() {
        if ( null != Server.Instance() )
            Server.Instance().OnRev -= new Server.RevMsg(OnRevMsg);
    }

    void OnDestroy() {
        Destroy();
    }

    private void OnRevMsg(Msg msg) {
        // A message can batch several packets, and each one is dispatched by its id; unknown ids
        // are ignored.
        for ( int i = 0; i < msg.Msg_Count; i++ ) {
            switch ( msg.msg_content[i].Msg_Id ) {
                case (int)STOC_PACKET_ID.STOC_ACTIVITY_REWARD:
                    GetRewardResult(msg.msg_content[i].Msg_Content);
                    break;
                case (int)STOC_PACKET_ID.STOC_ACTIVITY_CAN_GET_REWARD:
                    CanGetReward(msg.msg_content[i].Msg_Content);
                    break;
                case (int)STOC_PACKET_ID.STOC_ACTIVITY_DINNER_UPDATE:
                    GetLimitActivityBroad(msg.msg_content[i].Msg_Content);
                    break;
                default:
                    break;
            }
        }
    }

    // 可以领取登录奖励
    private void CanGetReward(Byte[] message) {
        ReadData.Singleton().ChangeMessage(message);

        byte type = ReadData.Singleton().ReadByte();
        int itemId = ReadData.Singleton().ReadInt();
        String description = ReadData.Singleton().ReadString();

        // Only type 0 opens the login reward UI, fills it and then leaves it inactive; any other
        // type reads the fields and does nothing.
        if ( type == 0 ) {
            Transform tran = MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.UI_NODE.ACTIVITY_LOGIN_REWARD_UI, true);
            tran.GetComponent<Activity_Reward>().SetContent(itemId, description);
            tran.gameObject.SetActive(false);
        }
    }

    // 收到领奖结果
    private void GetRewardResult(Byte[] message) {
        ReadData.Singleton().ChangeMessage(message);

        byte result = ReadData.Singleton().ReadByte();

        // Results 0 and 1 show a notice, 2 is only logged, and any other value is silently
        // dropped.
        if ( result == 0 ) {
            MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.UI_NODE.NOTICE_UI, "领奖成功");
        } else if ( result == 1 ) {
            MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.UI_NODE.NOTICE_UI, "不在领奖时段内");
        } else if ( result == 2 ) {
            Debug.Log("已经领过奖了");
        }
    }

    // 领取极限充值充值信息
    private void GetLimitActivityBroad(Byte[] message) {
        ReadData.Singleton().ChangeMessage(message);

        int count = ReadData.Singleton().ReadInt();
        Activity activity = Activity_DataManage.getInstance().GetOneActivityByType((int)ACTIVITY_TYPE.RECURSIVE, (int)RECURSIVE_TYPE.LIMIT);

        // With no limited recharge activity, the method returns before reading the lists, so
        // nothing is updated or refreshed.
        if ( activity == null ) {
            return;
        }

        for ( int i = 0; i < count; i++ ) {
            // Id and amount are read before the lookup, so unknown ids still consume their bytes
            // and keep later reads aligned.
            int id = ReadData.Singleton().ReadInt();
            double chargeAmount = ReadData.Singleton().ReadDouble();

            LimitTimeActivity one = activity.GetLimitTimeActivityById(id);

            if ( one != null ) {
                one.totalCharge = chargeAmount;

                // A reward becomes claimable once the reported total reaches the threshold, e.g.
                // total 100 against amount 100 sets true, 99 sets false.
                if ( one.totalCharge >= one.chargeAmount ) {
                    one.canGetReward = true;
                } else {
                    one.canGetReward = false;
                }
            }
        }

        // The second list holds ids that are cleared after the first pass, so it overrides any
        // true set above.
        int count2 = ReadData.Singleton().ReadInt();

        for ( int i = 0; i < count2; i++ ) {
            int id = ReadData.Singleton().ReadInt();
            LimitTimeActivity one = activity.GetLimitTimeActivityById(id);

            if ( one != null ) {
                one.canGetReward = false;
            }
        }

        if(LimitTimeActivityUI.getInstance()!=null)
        {
            LimitTimeActivityUI.getInstance().RefreshUI();
        }

    }

}
