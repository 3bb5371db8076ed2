/*
 * Login reward panel that shows the reward item and text, then, when closed, picks the next popup
 * from the saved last active time. The static flags are shared across instances: canGetReward is
 * true only between SetContent and Close, and isOpenType records that the sign-in UI was opened
 * for a player with no saved time.
 */
using System;
using UnityEngine;

public class Activity_Reward:MonoBehaviour {
    public UILabel desLabel;

    public UILabel itemName;

    public static bool canGetReward=false;

    public static bool isOpenType = false;

    public void SetContent(int itemId,String des) {

		canGetReward=true;

        FItem f = QJFile.Instance().GetFItem(itemId);

        // If the item id is unknown, the name label keeps its previous text.
        if ( f != null ) {
            itemName.text = f.name;
        }

        desLabel.text = des;
    }

    private void GetReward() {
        // The claim request is sent before closing; the outcome arrives later as a separate server
        // packet.
        new Activity_SendMessageHandler().GetLoginReward();
        Close();
    }

    private void Close() {
		canGetReward=false;
        MyUI_SceneMgr.Instance().CloseUI((int)MyUI_SceneMgr.UI_NODE.ACTIVITY_LOGIN_REWARD_UI);

        long userId = Person_RoleInfo.Instance().Id;
        //玩家以前的活跃时间
        string activeTime = SystemSetting_EntityMgr.Instance().GetActiveTime(userId.ToString());
        // An empty saved time opens the sign-in UI; otherwise long.Parse requires a numeric string
        // and throws on anything else.
        if ( activeTime.Length != 0 ) {
            long activeSecond = long.Parse(activeTime);

            DateTime lastDate = TimeControl.SwitchServerTime(activeSecond);
            DateTime yesterday = TimeControl.SwitchServerTime(CGlobal.SystemTime);
            //如果玩家活跃时间与当前服务器时间不在同一天,调出每日签到界面
            if ( lastDate.Day != yesterday.Day ) {
                MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.UI_NODE.SIGN_UI, true);
            } else {
                if ( !Daily_SignInTime.getIntance().todaySing() ) {
                    MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.UI_NODE.FIRST_RECHARGE, true);
                }
            }
        } else {
            MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.UI_NODE.SIGN_UI, true);
            isOpenType = true;
        }
    }
}
