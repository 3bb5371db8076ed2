/*
 * Monthly-card panel. RefreshUI takes the first activity of pattern type 3 and fills three labels
 * from its comma-separated title. From the staged awards it finds today's diamonds and award id,
 * plus the count and sum of the awards still ahead. The claim button is enabled only when today
 * has diamonds, and GetStagingAward sends today's award id. A static instance is set in Awake and
 * cleared in OnDestroy, and Start does the first refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonthCardUI : MonoBehaviour {

    /// <summary>
    /// 总奖励物体
    /// </summary>
    public UILabel totalLabel;

    /// <summary>
    /// 总奖励数
    /// </summary>
    public UILabel rewardLabel;
    /// <summary>
    /// 每天奖励
    /// </summary>
    public UILabel everyLabel;
    /// <summary>
    /// 充值消费
    /// </summary>
    public UILabel cardPrice;
    /// <summary>
    /// 今日领取数目
    /// </summary>
    public UILabel todayLabel;
    /// <summary>
    /// 剩余天数
    /// </summary>
    public UILabel lastDayLabel;
    /// <summary>
    /// 剩余钻石数
    /// </summary>
    public UILabel lastDiamondLabel;

    /// <summary>
    /// 领取奖励按钮
    /// </summary>
    public UIImageButton getRewardBtn;

    //当前的月冲活动
    protected Activity curActivity;
    //当天获得的钻石数目
    protected int todayDiamond;
    //当天的奖励Id
    protected long todayAwardId;
    //单例
    private static MonthCardUI instance;

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }
    public static MonthCardUI getInstance()
    {
        return instance;
    }

    void Start()
    {
        RefreshUI();
    }

    public void RefreshUI()
    {
        List<Activity> temList = Activity_DataManage.getInstance().GetActivityListByType((int)CommonActivityType.CLASS_TYPE, (int)CommonActivityType.ACTIVITY_PERTERN_TYPE_3);
        // With no activity of this type, every label and the button stay as they were.
        if(temList.Count == 0)
        {
            return;
        }
        curActivity = temList[0];
     
        //根据标题的字符串解析显示的标题
        string content = curActivity.Activity_content_title;
        // Parts are used by position: total, daily, price. Example: "A,B,C" fills all three
        // labels, while "A,B" leaves the price label unchanged.
        string[] titles = content.Split(',');
        if(titles.Length >= 1)
        {
            totalLabel.text = titles[0];
        }
        if (titles.Length >= 2)
        {
            everyLabel.text = titles[1];
        }
        if (titles.Length >= 3)
        {
            cardPrice.text = titles[2];
        }
        //当天的钻石数
        int totalCount = curActivity.stagingAwardList2.Count;
        // Reset on each refresh, so a day with no open window leaves 0 and GetStagingAward sends
        // nothing.
        todayDiamond = 0;
        todayAwardId = 0;
        int totalDiamond = 0;
        int lastDay = 0;
        for (int i = 0; i < totalCount; i++)
        {
            StagingAward temp = curActivity.stagingAwardList2[i];
            // Windows are half-open: begin inclusive, end exclusive. Past windows are skipped, and
            // each future one counts as a remaining day. Example: four windows with now in the
            // second give today the second's diamonds, lastDay 2, and the sum of the last two.
            if (CGlobal.SystemTime >= temp.beginTime && CGlobal.SystemTime < temp.endTime)
            {
                todayDiamond = temp.diamondCount;
                todayAwardId = temp.awardId;
            }
            else if (temp.beginTime > CGlobal.SystemTime)
            {
                lastDay ++;
                totalDiamond += temp.diamondCount;
            }
        }
        lastDayLabel.text = lastDay.ToString();
        lastDiamondLabel.text = totalDiamond.ToString();
        // Shown with an "x" prefix, e.g. "x50".
        todayLabel.text = "x"+ todayDiamond.ToString();

        if(todayDiamond > 0)
        {
            EnableRewardBtn();
        }
        else
        {
            DisableRewardBtn();
        }
    }
    /// <summary>
    /// 启用领取按钮
    /// </summary>
    void EnableRewardBtn()
    {
        getRewardBtn.collider.enabled = true;
        getRewardBtn.target.spriteName = getRewardBtn.normalSprite;
    }
    /// <summary>
    /// 禁用领取按钮
    /// </summary>
    void DisableRewardBtn()
    {
        getRewardBtn.collider.enabled = false;
        getRewardBtn.target.spriteName = getRewardBtn.disabledSprite;
    }

    void GetStagingAward(GameObject obj)
    {
        // Both checks guard the request, so a click while no award is open sends nothing.
        if(todayDiamond > 0 && todayAwardId > 0)
        {
            List<byte> buf = new List<byte>();
            Person_PushInfo.PushData(buf, todayAwardId);
            MsgContent msg = new MsgContent((short)CommandID.GET_STAGING_DIAMOND_REQUEST, buf.Count, buf.ToArray());
            Person_Message.SendMessage(msg);
        }
    }
}
