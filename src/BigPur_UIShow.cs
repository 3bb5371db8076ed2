/*
 * Shows a staged diamond reward. UpdateUIWithActivity compares the activity's staged awards with
 * the current system time, shows the amount of the award whose window is open now, and totals the
 * awards still to come. It writes the open award's id into the claim button's GameObject name, and
 * GetStagingAward parses that name back to build the claim request. GoToRecharge closes this
 * activity UI and opens the recharge screen only while the activity's own time range contains the
 * current time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BigPur_UIShow : MonoBehaviour {

    /// <summary>
    /// label
    /// </summary>
    public UILabel otherLabel;
    public UILabel diamondItemLabel;
    /// <summary>
    /// 领取按钮
    /// </summary>
    public UIImageButton getBtn;

    /// <summary>
    /// 活动数据
    /// </summary>
    private Activity activityData = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpdateUIWithActivity(Activity curActivity)
    {
        // Kept so GoToRecharge can check the activity's overall time range later.
        activityData = curActivity;
        int totalCount = curActivity.stagingAwardList2.Count;
        int showDiamond = 0;
        long showId = 0;

        int leftCount = 0;
        int totalDiamond = 0;
        for (int i = 0; i < totalCount; i++)
        {
            StagingAward temp = curActivity.stagingAwardList2[i];
            // Windows are half-open: begin inclusive, end exclusive. If several windows contain
            // now, the last in list order wins, and past windows are ignored. Example: windows
            // worth 10, 20 and 30 diamonds, with now inside the second, show 20, leftCount 1 and
            // totalDiamond 30.
            if(CGlobal.SystemTime >= temp.beginTime && CGlobal.SystemTime < temp.endTime)
            {
                showDiamond = temp.diamondCount;
                showId = temp.awardId;
            }
            else if (temp.beginTime > CGlobal.SystemTime)
            {
                leftCount++;
                totalDiamond += temp.diamondCount;
            }
        }
        UISlicedSprite sprite = getBtn.GetComponentInChildren<UISlicedSprite>();
        UILabel l = getBtn.GetComponentInChildren<UILabel>();
        // With no open window, or one worth 0, the button loses its collider and shows its
        // disabled sprite, so it cannot be clicked.
        if(showDiamond >0)
        {
            diamondItemLabel.text = String.Empty + showDiamond;
            getBtn.collider.enabled = true;
            if (sprite != null)
            {
                sprite.spriteName = getBtn.normalSprite;
            }
            if(l != null)
            {
                l.color = Color.red;
            }
        }
        else
        {
            diamondItemLabel.text = String.Empty;
            getBtn.collider.enabled = false;
            if (sprite != null)
            {
                sprite.spriteName = getBtn.disabledSprite;
            }
            if (l != null )
            {
                l.color = Color.gray;
            }
        }
        // The award id travels in the object name; it is "0" when no window is open.
        getBtn.gameObject.name = String.Empty + showId;
        otherLabel.text = "剩余" + leftCount + "天，总共可以领取"+ totalDiamond + "钻石";
    }
    void GetStagingAward(GameObject obj)
    {
        string str = obj.name;
        // Expects an object named by UpdateUIWithActivity; a name that is not a number makes
        // long.Parse throw.
        long id = long.Parse(str);

        List<byte> buf = new List<byte>();
        // The payload is only the award id, packed by PushData and sent with the staging-diamond
        // request command.
        Person_PushInfo.PushData(buf,id);
        MsgContent msg = new MsgContent((short)CommandID.GET_STAGING_DIAMOND_REQUEST,buf.Count,buf.ToArray());
        Person_Message.SendMessage(msg);
    }

    void GoToRecharge(GameObject obj)
    {
        if (activityData != null && activityData.actBeginTime <= CGlobal.SystemTime && activityData.actEndTime > CGlobal.SystemTime)
        {
            //关闭ui
            MyUI_SceneMgr.Instance().CloseUI((int)ActivityType.DiamondStagingActivity);
            //打开充值ui
            CreateSecondaryUI.Instance().OpenRecharge();
        }
        else
        {
            MyUI_SceneMgr.Instance().OpenDialog("活动已结束");
        }
    }
}
