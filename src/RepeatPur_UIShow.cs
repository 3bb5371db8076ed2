/*
 * Shows the staged awards of a type 1 activity on a row of buttons and diamond labels, and handles
 * claim and recharge clicks. UpdateUIWithActivity first greys out and disables every button. It
 * then lines up the award list with the end of the button array and enables each button whose
 * award window contains the current system time, storing the award id in the button's name.
 * GetStagingAward later reads that name back and sends it as the payload of message 116.
 */
using UnityEngine;
using System.Collections.Generic;

public class RepeatPur_UIShow : MonoBehaviour {
    public UIImageButton[] getBtnArr;
    public UILabel[] diamondLabelArr;

    private Activity activityData;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void UpdateUIWithActivity( Activity curActivity )
    {
        activityData = curActivity;
        // The activity is stored for GoToRecharge even when its type leaves the buttons untouched.
        if (curActivity.actType != 1)
        {
            return;
        }

        int btnCount = getBtnArr.Length;
        int awardCount = curActivity.stagingAwardList1.Count;

        int index = 0;
        for (int i = 0; i <= btnCount - 1; i++)
        {
            getBtnArr[i].gameObject.name = "0";
			getBtnArr[i].collider.enabled = false;
            UISlicedSprite sprite = getBtnArr[i].transform.GetComponentInChildren<UISlicedSprite>();
            UILabel titleLabel = getBtnArr[i].transform.GetComponentInChildren<UILabel>();
            if (sprite != null)
            {
                sprite.spriteName = getBtnArr[i].disabledSprite;                
            }
            if (titleLabel != null)
            {
                titleLabel.color = Color.gray;
            }
            


            // Awards fill the last slots: with 5 buttons and 3 awards, buttons 2, 3 and 4 get
            // awards 0, 1 and 2, and buttons 0 and 1 keep empty labels.
            if (i >= (btnCount - awardCount))
            {
                // The claim window is half-open: beginTime counts as open and endTime as closed.
                if ( ( CGlobal.SystemTime >= curActivity.stagingAwardList1[index].beginTime )
                    && (CGlobal.SystemTime < curActivity.stagingAwardList1[index].endTime))
                {

                    getBtnArr[i].gameObject.name = "" + curActivity.stagingAwardList1[index].awardId;
					getBtnArr[i].collider.enabled = true;
                    if (sprite != null)
                    {
                        sprite.spriteName = getBtnArr[i].normalSprite;
                    }
                    if (titleLabel != null)
                    {
                        titleLabel.color = Color.red;
                    }
                }

                // The diamond count stays visible up to and including endTime, also before the
                // window opens.
                if (CGlobal.SystemTime <= curActivity.stagingAwardList1[index].endTime)
                {
                    diamondLabelArr[i].text = "" + curActivity.stagingAwardList1[index].diamondCount;
                }
                else
                {
                    diamondLabelArr[i].text = "";
                }

                index++;
            }
            else
            {
                diamondLabelArr[i].text = "";
            }

            
        }
    }

    void GetStagingAward( GameObject obj )
    {
        string awardId = obj.name;

        // Disabled buttons are named "0", and enabled ones carry the award id set during
        // UpdateUIWithActivity.
        long id = long.Parse(awardId);

        List<byte> bt = new List<byte>();

        Person_PushInfo.PushData(bt, id);



        MsgContent msg = new MsgContent(116, bt.Count, bt.ToArray());

        Person_Message.SendMessage(msg);
    }

    void GoToRecharge(GameObject obj)
    {
        // Recharge opens only while the stored activity runs, from actBeginTime up to but not
        // including actEndTime. Otherwise a dialog message is shown instead.
        if (activityData != null 
            && activityData.actBeginTime <= CGlobal.SystemTime
            && activityData.actEndTime > CGlobal.SystemTime )
        {
            MyUI_SceneMgr.Instance().CloseUI(78);
            CreateSecondaryUI.Instance().OpenRecharge();
        }
        else
        {
            MyUI_SceneMgr.Instance().OpenDialog("活动已结束");
        }
    }

	
}
