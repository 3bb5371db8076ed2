/*
 * Builds a welfare panel with four reward sections: an online timer reward, a daily VIP reward,
 * today's month-card diamonds and an accumulated-recharge award. Each nested panel class reads its
 * data source, fills a grid or label, and enables or disables its claim button; Start refreshes
 * all four once. Claim and detail buttons reach GetReward and OpenDetailUI, which pick a section
 * from the clicked object's name. The static isHaveFuli repeats the four claim checks without
 * touching any UI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FuliUI : MonoBehaviour
{
    [System.Serializable]
    public class OnlinePanel
    {
        public UIGrid parentGrid;
        public UILabel lastTimeLabel;
        public UIImageButton getRewardBtn;
        public GameObject itemPrefab;
        DailyTaskPrototype curTask;
        /// <summary>
        /// With no TimerReward, the method returns before the grid, label or button are changed.
        /// </summary>
        public void InitPanel()
        {
            curTask = Daily_DataManage.getInstance().GetCurTimerRewardDailyTask();

            TimerReward clock = TimerReward.Instance();

            if(clock == null)
                return;

            bool isShowButton = false;
            int leftSec = clock.GetLeftSec();
            if (curTask != null)
            {
                // The reward is claimable when leftSec is 0, or below -2 but not -99. Examples: 0
                // and -5 show the button; -1, -2, -99 and any positive value do not.
                if ((leftSec < -2 && leftSec != -99) || leftSec == 0)
                {
                    isShowButton = true;
                }
                else
                {
                    isShowButton = false;
                }
            }
            else
            {
                isShowButton = false;
            }

            // The child count is read once and child 0 is destroyed each pass. DestroyImmediate
            // removes it at once, so the next child moves to index 0.
            for (int i = parentGrid.transform.childCount, j = 0; j < i; j++)
                DestroyImmediate(parentGrid.transform.GetChild(0).gameObject);

            FItem item = null;
            if (curTask != null)
            {
                // One icon per reward item id, with its count; ids that have no item data are
                // skipped.
                foreach (int key in curTask.encourage.Keys)
                {
                    item = QJFile.Instance().GetFItem(key);
                    if (item == null)
                        continue;

                    GameObject itemObj = Instantiate(itemPrefab) as GameObject;
                    itemObj.GetComponent<AwardItem>().SetActivityText(item.IconId.ToString(), curTask.encourage[key], item.Quality);
                    itemObj.GetComponent<ClickShowToolTips>().SetItemId(key);

                    itemObj.SetActive(true);
                    itemObj.transform.parent = parentGrid.transform;
                    itemObj.transform.localPosition = Vector3.zero;
                    itemObj.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                }
            }
            else
            {
                // With no task, the label reports that everything is claimed and the button stays
                // disabled.
                lastTimeLabel.text = "已领完";
            }
            parentGrid.Reposition();

            if (isShowButton)
            {
                EnableRewardButton();
            }
            else
            {
                DisableReWardButton();
            }
        }

        public void RefreshTimeLabel(string str)
        {
            lastTimeLabel.text = "剩余时间：\n"+str;
        }

        /// <summary>
        /// Enabling hides the time label and disabling shows it again, so the label and a usable
        /// button never appear together.
        /// </summary>
        public void EnableRewardButton()
        {
            lastTimeLabel.gameObject.SetActive(false);
            getRewardBtn.collider.enabled = true;
            getRewardBtn.target.spriteName = getRewardBtn.normalSprite;
        }

        public void DisableReWardButton()
        {
            lastTimeLabel.gameObject.SetActive(true);
            getRewardBtn.collider.enabled = false;
            getRewardBtn.target.spriteName = getRewardBtn.disabledSprite;
        }

        /// <summary>
        /// Sends the claim for the current task and clears TimerReward data if one still exists; a
        /// destroyed Unity object converts to false. The button is disabled even when there is no
        /// task.
        /// </summary>
        public void GetReward()
        {
            if (curTask != null)
            {
                Daily_SendMessageHandler handle = new Daily_SendMessageHandler();
                handle.dailyTaskEncourage(curTask.taskId);
                if ((bool)TimerReward.Instance())
                {
                    TimerReward.Instance().ClearData();
                }
            }
            DisableReWardButton();
        }
    }

    [System.Serializable]
    public class VipPanel
    {
        public UIGrid parentGrid;
        public UILabel isVip;
        public UIImageButton getRewardBtn;
        public GameObject itemPrefab;
        public UIImageButton openDetailBtn;

        protected DailyTaskPrototype vipTask;
        protected int curVipLevel;

        /// <summary>
        /// VIP level 0 shows a promotion text and the detail button and hides the grid. For higher
        /// levels, the VIP task's reward items are added under the grid and laid out on the grid's
        /// next update through repositionNow. The button state is set last in both cases.
        /// </summary>
        public void RefeshPanel()
        {
            curVipLevel = VIP_DataManage.getInstance().getPlayerVIPLevel();

            if (curVipLevel == 0)
            {
                vipTask = null;
                isVip.gameObject.SetActive(true);
                isVip.text = "感恩大回馈，VIP玩家每日可领取稀有道具!";
                parentGrid.gameObject.SetActive(false);
                openDetailBtn.gameObject.SetActive(true);
            }
            else
            {
                openDetailBtn.gameObject.SetActive(false);
                vipTask = VIP_DataManage.getInstance().getVIPEncourageTask(curVipLevel);
                if (vipTask != null)
                {
                    foreach (KeyValuePair<int, int> rewardItemInfo in vipTask.encourage)
                    {
                        int itemId = rewardItemInfo.Key;
                        FItem item = QJFile.Instance().GetFItem(itemId);
                        if (item != null)
                        {
                            GameObject itemObj = NGUITools.AddChild(parentGrid.gameObject, itemPrefab);
                            itemObj.SetActive(true);
                            AwardItem aitem = itemObj.GetComponent<AwardItem>();
                            aitem.SetActivityText(item.IconId.ToString(), rewardItemInfo.Value, item.Quality);
                            ClickShowToolTips tips = aitem.GetComponent<ClickShowToolTips>();
                            tips.SetItemId(itemId);
                        }
                    }
                    parentGrid.repositionNow = true;
                }
            }
            UpdateGetRewardBtn();
        }

        /// <summary>
        /// Claims only while taskState is 0, the same condition UpdateGetRewardBtn uses to enable
        /// the button.
        /// </summary>
        public void GetFuli()
        {
            if (vipTask != null && vipTask.taskState == 0 )
            {
                Daily_SendMessageHandler handle = new Daily_SendMessageHandler();
                handle.dailyTaskEncourage(vipTask.taskId);
            }
        }

        public void UpdateGetRewardBtn()
        {
            if (curVipLevel > 0 && vipTask != null && vipTask.taskState == 0)
            {
                EnableGetRewardBtn();
            }
            else
            {
                DisableGetRewardBtn();
            }
        }

        public void EnableGetRewardBtn()
        {
            getRewardBtn.collider.enabled = true;
            getRewardBtn.target.spriteName = getRewardBtn.normalSprite;
        }

        public void DisableGetRewardBtn()
        {
            getRewardBtn.collider.enabled = false;
            getRewardBtn.target.spriteName = getRewardBtn.disabledSprite;
        }

    }

    [System.Serializable]
    public class MonthCardPanel
    {
        public AwardItem diamondItem;
        public UILabel tipLabel;
        public UIImageButton getRewardBtn;

        public Activity curActivity;
        public UIImageButton openDetailBtn;

        protected int todayDiamond;
        protected long todayAwardId;

        public void RefeshPanel()
        {
            // Both today fields are reset first, so values from an earlier refresh never carry
            // over when no stage matches.
            todayDiamond = 0;
            todayAwardId = 0;
            Activity activity = Activity_DataManage.getInstance().GetOneActivityByType((int)Activity.Activity_Type.Activity_SubType1_Charge,(int)Activity.ActivitySubType.Activity_SubType2_Charge_MonthCard);
            if (activity == null)
            {
                diamondItem.gameObject.SetActive(false);
                tipLabel.gameObject.SetActive(true);
                tipLabel.text = "该活动不存在";
                DisableGetRewardBtn();
                return;
            }
            int num = activity.stagingAwardList2.Count;
            // With no stages, the tip text uses the part of Activity_content_title before the
            // first comma; for example, "6000,x" shows 6000.
            if (activity.stagingAwardList2.Count == 0)
            {
                diamondItem.gameObject.SetActive(false);
                tipLabel.gameObject.SetActive(true);

                string str = activity.Activity_content_title;
                string[] splitStr = str.Split(',');
                string coinStr = "3000";
                if (splitStr.Length >= 1)
                {
                    coinStr = splitStr[0];
                }
                tipLabel.text = "小投入、大产出，每月可领" + coinStr + "钻！";
                DisableGetRewardBtn();
                openDetailBtn.gameObject.SetActive(true);
            }
            else
            {
                openDetailBtn.gameObject.SetActive(false);
                tipLabel.gameObject.SetActive(false);
                diamondItem.gameObject.SetActive(true);
                // Keeps the last stage whose range from beginTime up to but excluding endTime
                // contains CGlobal.SystemTime. If none matches, todayDiamond stays 0 and the
                // button is disabled.
                for (int i = 0; i < num; i++)
                {
                    StagingAward tempAward = activity.stagingAwardList2[i];
                    if(CGlobal.SystemTime >= tempAward.beginTime && CGlobal.SystemTime < tempAward.endTime) {
                        todayDiamond = tempAward.diamondCount;
                        todayAwardId = tempAward.awardId;
                    }
                }
                if (todayDiamond > 0)
                {
                    EnableGetRewardBtn();
                    this.diamondItem.labelcount.text = this.todayDiamond.ToString();
                    this.diamondItem.sprite.spriteName = "diamond";
                }
                else
                {
                    this.diamondItem.labelcount.text = string.Empty;
                    this.diamondItem.sprite.spriteName = "diamond";
                    DisableGetRewardBtn();
                }
                
            }
        }

        public void GetTodayReward()
        {
            // Needs both a diamond count and an award id above 0. The award id is packed into a
            // byte list with PushData and sent as MSG_REBATE.
            if (todayDiamond > 0 && todayAwardId > 0) {
                List<byte> data = new List<byte>();
                
                Person_PushInfo.PushData(data, todayAwardId);
                MsgContent msg = new MsgContent((int)MSG.MSG_REBATE, data.Count, data.ToArray());
                Person_Message.SendMessage(msg);
            }
        }

        public void EnableGetRewardBtn()
        {
            getRewardBtn.collider.enabled = true;
            getRewardBtn.target.spriteName = getRewardBtn.normalSprite;
        }

        public void DisableGetRewardBtn()
        {
            getRewardBtn.collider.enabled = false;
            getRewardBtn.target.spriteName = getRewardBtn.disabledSprite;
        }
    }

    [System.Serializable]
    public class RechargePanel
    {
        public UIGrid parentGrid;
        public UILabel tipLabel;
        public UIImageButton getRewardBtn;

        public Activity curActivity;
        public GameObject itemPrefab;
        public UIImageButton openDetailBtn;

        protected ChargeAward canChargeAward;

        public void RefeshPanel()
        {
            Activity activity = Activity_DataManage.getInstance().GetOneActivityByType((int)Activity.Activity_Type.Activity_SubType1_Charge, (int)Activity.ActivitySubType.Activity_SubType2_Charge_AccumulateCharge);
            if (activity == null)
            {
                parentGrid.gameObject.SetActive(false);
                tipLabel.gameObject.SetActive(true);
                tipLabel.text = "该活动不存在";
                DisableGetRewardBtn();
                return;
            }
            
            canChargeAward = null;
            // Among awards with state 1, keeps the one with the smallest chargeAmount; the strict
            // compare keeps the first one seen on a tie. Example: state-1 amounts 300, 100 and 100
            // pick the first 100.
            foreach (KeyValuePair<int,ChargeAward> itemKeypair in activity.awardItemDic)
            {
                if (itemKeypair.Value.state == 1)
                {
                    if (canChargeAward == null)
                    {
                        canChargeAward = itemKeypair.Value;
                    }
                    else
                    {
                        canChargeAward = (canChargeAward.chargeAmount > itemKeypair.Value.chargeAmount) ? itemKeypair.Value : canChargeAward;
                    }
                }
            }
            ChargeAward item = null;
            if (canChargeAward != null)
            {
                item = canChargeAward;
            }
            if (item != null)
            {
                // Old reward icons are cleared only when there is an award to show.
                for (int i = parentGrid.transform.childCount, j = 0; j < i; j++)
                    DestroyImmediate(parentGrid.transform.GetChild(0).gameObject);

                foreach (KeyValuePair<int, int> rewardItemInfo in item.items)
                {
                    FItem tempItem = QJFile.Instance().GetFItem(rewardItemInfo.Key);
                    if (tempItem != null)
                    {
                        GameObject itemObj = Instantiate(itemPrefab) as GameObject;
                        itemObj.GetComponent<AwardItem>().SetActivityText(tempItem.IconId.ToString(), rewardItemInfo.Value, tempItem.Quality);
                        itemObj.GetComponent<ClickShowToolTips>().SetItemId(rewardItemInfo.Key);

                        itemObj.SetActive(true);
                        itemObj.transform.parent = parentGrid.transform;
                        itemObj.transform.localPosition = Vector3.zero;
                        itemObj.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                    }
                    else
                    {
                        // An unknown reward id opens a dialog naming that id instead of adding an
                        // icon.
                        MyUI_SceneMgr.Instance().OpenDialog("物品id为：" + rewardItemInfo.Key.ToString() + "道具无法得到");
                    }
                }
                // Reposition lays the grid out now, and repositionNow also requests a layout on
                // its next update.
                this.parentGrid.repositionNow = true;
                this.parentGrid.Reposition();
                openDetailBtn.gameObject.SetActive(false);
            }
            else
            {
                parentGrid.gameObject.SetActive(false);
                tipLabel.gameObject.SetActive(true);
                tipLabel.text = "神兵利器、绝世佣兵祝您畅游炎龙Q传！";
                openDetailBtn.gameObject.SetActive(true);
            }
            // The button is usable exactly when an award with state 1 was found.
            if (canChargeAward != null)
            {
                EnableGetRewardBtn();
            }
            else
            {
                DisableGetRewardBtn();
            }
        }

        public void EnableGetRewardBtn()
        {
            getRewardBtn.collider.enabled = true;
            getRewardBtn.target.spriteName = getRewardBtn.normalSprite;
        }

        public void DisableGetRewardBtn()
        {
            getRewardBtn.collider.enabled = false;
            getRewardBtn.target.spriteName = getRewardBtn.disabledSprite;
        }

        public void GetRechargeAward()
        {
            if (canChargeAward == null)
            {
                return;
            }
            // The award's id is what gets packed and sent with MSG_CHARGE_ACHIEVE.
            int chargeAmount = canChargeAward.id;
            List<byte> data = new List<byte>();
            Person_PushInfo.PushData(data, chargeAmount);
            MsgContent msg = new MsgContent((int)MSG.MSG_CHARGE_ACHIEVE, data.Count, data.ToArray());
            Person_Message.SendMessage(msg);
        }
    }

    public OnlinePanel onlinePanel;
    public VipPanel vipPanel;
    public MonthCardPanel monthPanel;
    public RechargePanel rechargePanel;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so getInstance returns null when no panel exists.
    /// </summary>
    static FuliUI m_instance = null;

    public static FuliUI getInstance()
    {
        return m_instance;
    }

	void Awake ()
    {
        m_instance = this;	
	}

    void Start()
    {
        onlinePanel.InitPanel();
        vipPanel.RefeshPanel();
        monthPanel.RefeshPanel();
        rechargePanel.RefeshPanel();
    }

    void GetReward(GameObject obj)
    {
        // The object's name must parse as an integer, or int.Parse throws: 1 is online, 2 VIP, 3
        // month card, 4 recharge. Other numbers do nothing.
        int index = int.Parse(obj.name);
        if (index == 1)
        {
            onlinePanel.GetReward();
        }
        else if (index == 2)
        {
            vipPanel.GetFuli();
        }
        else if (index == 3)
        {
            monthPanel.GetTodayReward();
        }
        else if (index == 4)
        {
            rechargePanel.GetRechargeAward();
        }
    }

    void OpenDetailUI(GameObject obj)
    {
        // Closes this panel first, then tests the name for 2, 3 and 4 in that order, so a name
        // holding several digits goes to the first match. 3 and 4 open the recharge UI and switch
        // it to the month-card or accumulated-recharge tab when its instance exists.
        MyUI_SceneMgr.Instance().CloseUI((int)UI11.UIB_FULI);
        string name = obj.name;
        if (name.Contains("2"))
        {
            MyUI_SceneMgr.Instance().OpenUI((int)UI11.UIB_VIPDETAILS, true);
        }
        else if (name.Contains("3"))
        {
            MyUI_SceneMgr.Instance().OpenUI((int)UI11.UIB_RECHAR_ESONG, true);
            if (RechargeJsUI.instance() != null)
            {
                RechargeJsUI.instance().OpenMonthIndex();
            }
        }
        else if (name.Contains("4"))
        {
            MyUI_SceneMgr.Instance().OpenUI((int)UI11.UIB_RECHAR_ESONG, true);
            if (RechargeJsUI.instance() != null)
            {
                RechargeJsUI.instance().OpenLeichongIndex();
            }
        }
    }

    void OpenRechargeUI()
    {
        Close();
        CreateSecondaryUI.Instance().OpenRecharge();
    }

    void OpenVipUI()
    {
        Close();
        MyUI_SceneMgr.Instance().OpenUI((int)UI11.UIB_VIPDETAILS, true);
    }

    void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI((int)UI11.UIB_FULI);
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Static, so it works with no panel open. It returns true if the timer passes the same leftSec
    /// rule, if a VIP task at a level above 0 has taskState 0, if a month-card stage active now has
    /// diamonds above 0, or if any accumulated-recharge award has state 1. Unlike MonthCardPanel,
    /// it does not check the award id.
    /// </summary>
    public static bool isHaveFuli()
    {
        bool isShowGetReward = false;

        TimerReward clock = TimerReward.Instance();
        if (clock != null)
        {
            int leftSec = clock.GetLeftSec();
            if ((leftSec < -2 && leftSec != -99) || leftSec == 0)
            {
                isShowGetReward = true;
            }
        }

        int vipLevel = VIP_DataManage.getInstance().getPlayerVIPLevel();
        DailyTaskPrototype vipTask = VIP_DataManage.getInstance().getVIPEncourageTask(vipLevel);
        if (vipLevel > 0 && vipTask != null && vipTask.taskState == 0)
        {
            isShowGetReward = true;
        }

        Activity activity = Activity_DataManage.getInstance().GetOneActivityByType((int)Activity.Activity_Type.Activity_SubType1_Charge, (int)Activity.ActivitySubType.Activity_SubType2_Charge_MonthCard);
        if (activity != null)
        {
            int todayDiamond = 0;
            int num = activity.stagingAwardList2.Count;
            if (activity.stagingAwardList2.Count >0)
            {
                for (int i = 0; i < num; i++)
                {
                    StagingAward tempAward = activity.stagingAwardList2[i];
                    if (CGlobal.SystemTime >= tempAward.beginTime && CGlobal.SystemTime < tempAward.endTime)
                    {
                        todayDiamond = tempAward.diamondCount;
                    }
                }
                if (todayDiamond > 0)
                {
                    isShowGetReward = true;
                }
            }
        }

        Activity chargeActivity = Activity_DataManage.getInstance().GetOneActivityByType((int)Activity.Activity_Type.Activity_SubType1_Charge, (int)Activity.ActivitySubType.Activity_SubType2_Charge_AccumulateCharge);
        if (chargeActivity != null)
        {
            // Any award with state 1 is enough here, since no smallest amount has to be chosen for
            // a yes or no answer.
            foreach (KeyValuePair<int, ChargeAward> item in chargeActivity.awardItemDic)
            {
                if (item.Value.state == 1)
                {
                    isShowGetReward = true;
                }
            }
        }

        return isShowGetReward;
    }
}
