/*
 * Runs the online-time reward countdown. leftSeconds encodes the state as described in its
 * comment. StartTimer loads the current timer task and converts its remaining minutes into
 * seconds. UpdateTime counts down, pushes the formatted time to the welfare panel, and enables its
 * reward button once the countdown finishes. FixedUpdate periodically sets the icon from whether
 * any welfare reward is available.
 */
using UnityEngine; 

public class TimerReward : MonoBehaviour
{
	public UIImageButton iconButton;
	
	public GameObject iconBlink;
	
	private DailyTaskPrototype curTask = null;

	private static TimerReward mInstance = null;
	
    //0为计时中 -1为结束计时 -2为已领取 -99为离线 -3为结束领取状态
	private int leftSeconds = -99;

    public int tempCount = 0;

	public static TimerReward Instance() 
	{
		return mInstance;
	}
	
	void Awake() 
	{
		mInstance = this;
	}
	
	void OnDestroy()
	{
		mInstance = null;
	}
	
	public void ClearReward()
	{
		curTask = null;
	}
	
	public void StartTimer()
	{
        tempCount = -1;
        // Only the offline value -99 recomputes the countdown; any other state just reloads
        // curTask. Setting tempCount to -1 makes the next FixedUpdate hit 0 and refresh the icon.
        if (leftSeconds >= -3)
        {
            curTask = Daily_DataManage.getInstance().GetCurTimerRewardDailyTask();
            return;
        }
        curTask = Daily_DataManage.getInstance().GetCurTimerRewardDailyTask();
		if (curTask.taskState == 0)
		{
			// For example, 30 minutes required and 12 done give 1080 + 1 = 1081, and UpdateTime at
			// once drops it to 1080, shown as "00:18:00".
			leftSeconds = (curTask.taskObjectCount-curTask.taskCompleteCounts)*60;
            leftSeconds++;
			UpdateTime();
		}
		else
		{
			leftSeconds = 0;
		}
		
		if(FuliUI.getInstance() != null)
			FuliUI.getInstance().onlinePanel.InitPanel();
	}
    private void SetIconEnable(bool enable)
    {
		if (enable)
		{
            string name = "1_QJ_Area04_11";
            iconButton.normalSprite = name;
			iconButton.hoverSprite = name;
			iconButton.pressedSprite = name;
			iconButton.disabledSprite = name;
			iconButton.target.spriteName = name;
			iconBlink.SetActive(true);
		}
		else
		{
            string name = "1_QJ_Area04_11_2";
            iconButton.normalSprite = name;
            iconButton.hoverSprite = name;
            iconButton.pressedSprite = name;
            iconButton.disabledSprite = name;
            iconButton.target.spriteName = name;
			iconBlink.SetActive(false);
		}
    }
	public void StartTimerOver()
	{
		if (curTask==null)
		{
            // The icon is greyed only after ClearReward has dropped the task.
            SetIconEnable(false);
			if(FuliUI.getInstance() != null)
				FuliUI.getInstance().onlinePanel.InitPanel();
		}
	}
	
	public void UpdateTime()
	{
        // -99为离线 -3为结束领取状态 
        if (leftSeconds < -2) return;
        // Trace: 0 becomes -1 and returns, and the next call makes -2, which is bumped to -3 and
        // enables the reward button once. After that the guard returns early.
        leftSeconds--;
		if (leftSeconds < 0)
		{
            if (leftSeconds == -2)
            {
                leftSeconds--;
                if (FuliUI.getInstance() != null)
                    FuliUI.getInstance().onlinePanel.EnableRewardButton();
            }
            return;
		}
		
		if(FuliUI.getInstance() != null)
            FuliUI.getInstance().onlinePanel.RefreshTimeLabel(GetLeftSecondsStr());
	}
	
	private void ShowReward()
	{
        MyUI_SceneMgr.Instance().OpenUI((int)UIWindowCreate.UI_TIMEREWARD, true);
	}
	
	public void ClearData()
	{
        leftSeconds = -99;
	}
	
	public string GetLeftSecondsStr()
	{
		int allSec = leftSeconds;
		// For example, 3725 s gives HH 1, MM 2 and 5 s, producing "01:02:05".
		int HH = allSec/3600;
		allSec -= HH*3600;
		int MM = allSec/60;
		allSec -= MM*60;
		
		string result = string.Empty;

        if (HH < 10)
            result = "0" + HH + ":";
        else
            result = HH + ":";

		if (MM < 10)
			result += "0" + MM + ":";
		else
			result += MM + ":";
		
        if (allSec < 10)
            result += "0" + allSec;
        else
            result += allSec;
		
		return result;
	}
	
    public int GetLeftSec()
    {
        return leftSeconds;
    }

	void FixedUpdate()
	{
		tempCount++;

		// At Unity's default 0.02 s fixed step, 3000 steps is about one minute between icon
		// checks.
		if (tempCount % 3000 == 0)
		{
			if (FuliUI.isHaveFuli())
				SetIconEnable(true);
			else
				SetIconEnable(false);

			tempCount = 0;
		}
	}
}
