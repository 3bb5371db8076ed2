/*
 * Builds and drives the monthly sign-in panel: calendar cells, reward rows for the current tier,
 * five tier tabs, the cumulative count and one action button. Start asks for the month's sign-ins,
 * rebuilds the month data in Daily_SignInTime if its day differs from the server's day, and then
 * InitisSigning lays everything out from that shared data. The button goes through Signing, which
 * either signs in or claims rewards, depending on canReceiveAward as set by JudgeSignInStage.
 * Tiers come from mapping the cumulative count into bands. Reward rows are tracked in
 * encourageObjects so that a tier change can destroy them and rebuild them through a delayed
 * Invoke.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 签到
public class Daily_SignIn : MonoBehaviour
{
	public UIGrid dateGrid;
	public UIGrid ItemGrid;
	public UIGrid vipGrid;

	public GameObject datePrefab;
	public GameObject itemPrefab;
	
	/// <summary>
	/// Keys passed to SetAward for the coin, diamond and experience rows, in that order, in both
	/// the normal and VIP grids.
	/// </summary>
	private string[] awardName = new string[]{"gold", "diamond", "experience"};
	/// <summary>
	/// Set only by JudgeSignInStage. It switches Signing between the sign-in path and the claim
	/// path.
	/// </summary>
	private bool canReceiveAward = false ;
	private string[] activeName = new string[]{"40_AN_Area02_01","40_AN_Area01_03"};
	private string[] activeNamebtn = new string[]{"48_AN_Area02_01","39_AN_Area01_01"};
	/// <summary>
	/// Indexed by button stage: 0 sign, 1 signed, 2 claim, 3 claimed.
	/// </summary>
	private string[] activeNamebtnLabel = new string[]{"签到","已签到","领奖","已领奖"};
	public UISprite signButtonSprite;
	public UILabel buttonLabel;
	
	/// <summary>
	/// Kept so that Signing can stamp today's cell without rebuilding the grid. It stays null if no
	/// date is flagged as today.
	/// </summary>
	private Daily_DateItem today_dateItem;

	public UILabel monthSprite;
	public UILabel amountLabel;
    
    /// <summary>
    /// Every reward row created by CreateAwardItem goes in this list, from both grids, so that one
    /// clear removes them all.
    /// </summary>
    private List<GameObject> encourageObjects = new List<GameObject>();

    private Daily_SendMessageHandler d_sendHandler;

    private static Daily_SignIn mInstance;

    /// <summary>
    /// buttonPressed writes indices 0 to 4, so at least five tabs are needed.
    /// </summary>
    public UISlicedSprite[] signInButton;

    public Transform toolTipsPos;

	//返回唯一实例
	public static Daily_SignIn Instance()
	{
		return mInstance;
	}
	//Unity 引擎的 awake 函数声明（只在程序脚本启动时执行一次）
	private void Awake()
	{
		mInstance = this ;
	}
	
	//当脚本销毁时执行的事件
	private void OnDestroy()
	{
		mInstance = null ;
	}
	
    //初始化
    void Start()
	{
        d_sendHandler = new Daily_SendMessageHandler();
        // The month request goes out first. The panel below is built at once from what
        // Daily_SignInTime holds now.
        d_sendHandler.getSignInsOfMonth();
		CurrentDate date = Daily_SignInTime.getIntance().getTodayData();
        DateTime serverTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
		// A stored day different from the server day means that the stored month data belongs to
		// another day, so it is rebuilt before any cell is drawn.
		if ((int)date.day != serverTime.Day)
		{
			Daily_SignInTime.getIntance().initMonthDate();
		}
        
		InitisSigning();
	}

	// 初始化
	public void InitisSigning()
	{
		SetMonth();
		CreateDate();
		int amount = Daily_SignInTime.getIntance().signInCounts;
		// For counts from 0 to 15, JudgeSignInStage then calls signInEncourageUI, which destroys
		// these rows and schedules a rebuild. For counts above 15 it does nothing, and the rows
		// made here stay.
		CreateAwardItem(Daily_SignInTime.getIntance().signInCounts, 0);
		JudgeSignInStage();
	    SetSignAmount(amount);
	}

	private void CreateDate()
	{
		CurrentDate[] currentDate = Daily_SignInTime.getIntance().getCurrentDate();
		foreach (CurrentDate date in currentDate)
		{
			// Cells are added in the order of getCurrentDate. The grid lays them out only after
			// all of them exist.
			GameObject dateObj = NGUITools.AddChild(dateGrid.gameObject, datePrefab);
			Daily_DateItem dateItem = dateObj.GetComponent<Daily_DateItem>();
			dateItem.SetInfo(date.signIn, date.today, date.currentMonth, (int)date.day);
			if (date.today == true)
			{
				today_dateItem = dateItem;
			}

		}
		dateGrid.Reposition();
	}

	// 奖励
	private void CreateAwardItem(int signTime, int allEncourage)
	{
	    List<Daily_signInEncourage> signInEncouraget = Daily_DataManage.getInstance().getDailySignInEncourageByLevelAndCounts(Person_RoleInfo.Instance().level);
		// The tier is the band value from getSignInTimes. For example, a count of 4 gives tier 5.
		int signTimes = getSignInTimes(signTime);
        // Above 15 the raw count goes to buttonPressed. Because it is not 1, 3, 5 or 7, the last
        // tab is highlighted.
        if (signTime > 15)
        {
            buttonPressed(signTime);
        }
        else
        {
            buttonPressed(signTimes);
        }
		Daily_signInEncourage encourage = null ;
        // Keeps the last entry whose signInCounts equals the tier and whose allEncourage flag
        // matches: 0 when the argument is 0, 1 otherwise. Every call in this class passes 0.
        for (int i = 0; i < signInEncouraget.Count; i++)
        {
            if (allEncourage == 0)
            {
                if (signInEncouraget[i].signInCounts == signTimes && signInEncouraget[i].allEncourage == 0)
                {
                    encourage = signInEncouraget[i];
                }
            }
            else
            {
                if (signInEncouraget[i].signInCounts == signTimes && signInEncouraget[i].allEncourage == 1)
                {
                    encourage = signInEncouraget[i];
                }
            }
        }
		// When no entry matches, an error is logged and no rows are added. Any existing rows are
		// left as they were.
		if(encourage == null)
		{
			Debug.LogError("签到奖励为空。。。。。。");
			return ;
		}
		ClickShowToolTips tools;
		//gold
		if(encourage.coin != 0)
        {
            GameObject goldObj = NGUITools.AddChild(ItemGrid.gameObject, itemPrefab);
            DailyActivity_PropItem gold = goldObj.GetComponent<DailyActivity_PropItem>();
            gold.SetAward(awardName[0], encourage.coin);
            tools = gold.GetComponent<ClickShowToolTips>();
			tools.createPos = toolTipsPos ;
			tools.SetItemId(90);
            encourageObjects.Add(goldObj);
        }
		//diamond
        if (encourage.diamond != 0)
        {
            GameObject diamondObj = NGUITools.AddChild(ItemGrid.gameObject, itemPrefab);
            DailyActivity_PropItem diamond = diamondObj.GetComponent<DailyActivity_PropItem>();
            diamond.SetAward(awardName[1], encourage.diamond);
            tools = diamond.GetComponent<ClickShowToolTips>();
			tools.createPos = toolTipsPos ;
			tools.SetItemId(82);
            encourageObjects.Add(diamondObj);
        }
		//experience
        if (encourage.exp != 0)
        {
            GameObject experienceObj = NGUITools.AddChild(ItemGrid.gameObject, itemPrefab);
            DailyActivity_PropItem experience = experienceObj.GetComponent<DailyActivity_PropItem>();
            experience.SetAward(awardName[2], encourage.exp);
            tools = experience.GetComponent<ClickShowToolTips>();
			tools.createPos = toolTipsPos ;
			tools.SetItemId(164);
            encourageObjects.Add(experienceObj);
        }
		//artifact equipment
        foreach (KeyValuePair<int, int> key in encourage.items)
        {
            // Entries with a zero id or a zero amount are skipped.
            if (key.Key != 0 && key.Value != 0)
            {
                GameObject Obj = NGUITools.AddChild(ItemGrid.gameObject, itemPrefab);
                DailyActivity_PropItem items = Obj.GetComponent<DailyActivity_PropItem>();
                FItem f_item = QJFile.Instance().GetFItem(key.Key);
				// An item missing from QJFile still gets a row in the grid, but it is left unset.
				if(f_item != null)
				{
	                items.SetAward(f_item.IconId.ToString(), key.Value);
					tools = items.GetComponent<ClickShowToolTips>();
					tools.createPos = toolTipsPos ;
	                tools.SetItemId(f_item.id);
					items.setGridBackColor(f_item.Quality);
				}
                encourageObjects.Add(Obj);
            }
        }

        //vip gold
        if (encourage.vipCoin != 0)
        {
            GameObject goldObj = NGUITools.AddChild(vipGrid.gameObject, itemPrefab);
            DailyActivity_PropItem gold = goldObj.GetComponent<DailyActivity_PropItem>();
            gold.SetAward(awardName[0], encourage.vipCoin);
            tools = gold.GetComponent<ClickShowToolTips>();
            tools.createPos = toolTipsPos;
            tools.SetItemId(90);
            encourageObjects.Add(goldObj);
        }
        //vip diamond
        if (encourage.vipDiamond != 0)
        {
            GameObject diamondObj = NGUITools.AddChild(vipGrid.gameObject, itemPrefab);
            DailyActivity_PropItem diamond = diamondObj.GetComponent<DailyActivity_PropItem>();
            diamond.SetAward(awardName[1], encourage.vipDiamond);
            tools = diamond.GetComponent<ClickShowToolTips>();
            tools.createPos = toolTipsPos;
            tools.SetItemId(82);
            encourageObjects.Add(diamondObj);
        }
        //vip experience
        if (encourage.vipExp != 0)
        {
            GameObject experienceObj = NGUITools.AddChild(vipGrid.gameObject, itemPrefab);
            DailyActivity_PropItem experience = experienceObj.GetComponent<DailyActivity_PropItem>();
            experience.SetAward(awardName[2], encourage.vipExp);
            tools = experience.GetComponent<ClickShowToolTips>();
            tools.createPos = toolTipsPos;
            tools.SetItemId(164);
            encourageObjects.Add(experienceObj);
        }
        //vip artifact equipment
        foreach (KeyValuePair<int, int> key in encourage.vipItems)
        {
            if (key.Key != 0 && key.Value != 0)
            {
                GameObject Obj = NGUITools.AddChild(vipGrid.gameObject, itemPrefab);
                DailyActivity_PropItem items = Obj.GetComponent<DailyActivity_PropItem>();
                // Only VIP item rows get setIDItem, and they get it before the QJFile lookup.
                items.setIDItem(key.Key);
				FItem f_item = QJFile.Instance().GetFItem(key.Key);
				if(f_item != null)
                {
                    items.SetAward(f_item.IconId.ToString(), key.Value);
                    tools = items.GetComponent<ClickShowToolTips>();
                    tools.createPos = toolTipsPos;
                    tools.SetItemId(f_item.id);
                    items.setGridBackColor(f_item.Quality);
                }
                encourageObjects.Add(Obj);
            }
        }
        
        // Both grids are laid out once, after all rows exist.
        ItemGrid.Reposition();
        vipGrid.Reposition();
	}

	// 设置头部月份
	private void SetMonth()
	{
        // The month comes from the server-adjusted time, not from the device clock.
        DateTime serverTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
        int month = serverTime.Month;
		monthSprite.text = month.ToString() + "月";
	}

	// 设置累积签到次数
	private void SetSignAmount(int amount)
	{
		amountLabel.text = amount.ToString();
	}

	private void Signing()
	{
		if (canReceiveAward == false)
		{
			// The shown count is the stored count plus one, set before any server reply. The
			// button is disabled and today's cell is stamped right away.
			int returnSignAmonut = Daily_SignInTime.getIntance().signInCounts;
			SetSignAmount(returnSignAmonut + 1);
			d_sendHandler.signIn();
			SetSignButtonStage((int)eSignButtonStage.Signed);
			if (null != today_dateItem)
			{
				today_dateItem.SignIn();
			}
		}
		else 
		{
			// The claim is refused while the temporary bag holds items or the bag is full. The
			// button state is left alone, so the player can retry after tidying.
			int state = Item_Mgr.Instance().getBagState();
			if (state == (int)ePackage_State.Pack_Temporary)
			{
				MyUI_SceneMgr.Instance().OpenUI((int)eMyUI_Name.ShowMessageView, "临时背包内有道具，请整理");
				return ;
			}
			else if (state == (int)ePackage_State.Pack_Message)
			{
				MyUI_SceneMgr.Instance().OpenUI((int)eMyUI_Name.ShowMessageView, "背包已满，请整理");
				return ;
			}
			d_sendHandler.getAllSignInEncourage();
			// The button switches to claimed as soon as the request is sent.
			SetSignButtonStage((int)eSignButtonStage.Received);
		}
	}

	// 设置签到按钮状态
	public void SetSignButtonStage(int stage)
	{
		// Can_Sign and Can_Receive use sprite 0, label scale 50 and an enabled collider on the
		// button's parent. Signed and Received use sprite 1, scale 40 and a disabled collider. Any
		// other value changes nothing.
		switch (stage)
		{
		case (int)eSignButtonStage.Can_Sign:
           signButtonSprite.spriteName = activeNamebtn[0];
           buttonLabel.text = activeNamebtnLabel[0];
            buttonLabel.gameObject.transform.localScale = new Vector3(50, 50, 50);
           signButtonSprite.transform.parent.collider.enabled = true;
			break;
		case (int)eSignButtonStage.Signed:
			signButtonSprite.spriteName = activeNamebtn[1];
            buttonLabel.text = activeNamebtnLabel[1];
            buttonLabel.gameObject.transform.localScale = new Vector3(40, 40, 40);
            signButtonSprite.transform.parent.collider.enabled = false;
			break;
		case (int)eSignButtonStage.Can_Receive:
            signButtonSprite.spriteName = activeNamebtn[0];
            buttonLabel.text = activeNamebtnLabel[2];
            buttonLabel.gameObject.transform.localScale = new Vector3(50, 50, 50);
            signButtonSprite.transform.parent.collider.enabled = true;
			break;
		case (int)eSignButtonStage.Received:
            signButtonSprite.spriteName = activeNamebtn[1];
            buttonLabel.text = activeNamebtnLabel[3];
            buttonLabel.gameObject.transform.localScale = new Vector3(40, 40, 40);
            signButtonSprite.transform.parent.collider.enabled = false;
			break;
		default:
			break;
		}
	}

    // 设置签到按钮状态
    public void JudgeSignInStage()
    {
        Dictionary<byte,byte> awards = Daily_SignInTime.getIntance().getSignInAwardList();
        int time = 0;
        canReceiveAward = false;
        foreach (KeyValuePair<byte, byte> award in awards)
        {
            // Any award entry in the Can_Receive state makes the button claim rewards.
            if (award.Value == (int)eRewardStage.Can_Receive && canReceiveAward == false)
            {
                canReceiveAward = true;
            }
            ++time;
        }

        CurrentDate[] currentDate = Daily_SignInTime.getIntance().getCurrentDate();
        foreach (CurrentDate date in currentDate)
        {
            // Only today's cell decides the button. A pending claim overrides the sign state. If
            // no date is flagged as today, the button keeps its previous state.
            if (date.today)
            {
                if (canReceiveAward== false )
                {
                    if (!date.signIn)
                    {
                        SetSignButtonStage((int)eSignButtonStage.Can_Sign);
                    }
                    else
                    {
                        SetSignButtonStage((int)eSignButtonStage.Signed);
                    }
                }
                else
                {
                    SetSignButtonStage((int)eSignButtonStage.Can_Receive);
                }
                break;
            }
        }

        int amount = Daily_SignInTime.getIntance().signInCounts;
        // After the button is set, the reward tier shown is refreshed from the stored count.
        signInEncourageUI(amount);
    }

	//Close UI
	private void Close()
	{
		MyUI_SceneMgr.Instance().CloseUI((int)eMyUI_Name.Daily_SignIn);

		// When no task is complete, closing this panel also closes NewerGiftCue, accepts task 1000
		// and, if the guide exists, starts its guide for task 101.
		List<TaskData> finishTask = TaskMgr.Instance().getAllCompleteTask();
		int taskAmount = finishTask.Count;
        if (taskAmount == 0)
        {
			MyUI_SceneMgr.Instance().CloseUI((int)eMyUI_Name.NewerGiftCue);
			Task_RequestServer.AcceptTask(1000);
			ZhuJieMianGuide zhuJie = ZhuJieMianGuide.Instance();
			if(zhuJie != null)
			{
				zhuJie.ShowGuideWithTaskId(101,false,true);
			}
        }
	}

    #region 当前月份的签到 click
    private void buttonPressed(int index)
    {
        // Values 1, 3, 5 and 7 highlight tabs 0 to 3. Any other value highlights tab 4. Exactly
        // one tab gets the active sprite.
        if (index == 1)
        {
            signInButton[0].spriteName = "40_AN_Area02_01";
            signInButton[1].spriteName = "40_AN_Area01_03";
            signInButton[2].spriteName = "40_AN_Area01_03";
            signInButton[3].spriteName = "40_AN_Area01_03";
            signInButton[4].spriteName = "40_AN_Area01_03";
        }
        else if (index == 3)
        {
            signInButton[0].spriteName = "40_AN_Area01_03";
            signInButton[1].spriteName = "40_AN_Area02_01";
            signInButton[2].spriteName = "40_AN_Area01_03";
            signInButton[3].spriteName = "40_AN_Area01_03";
            signInButton[4].spriteName = "40_AN_Area01_03";
        }
        else if (index == 5)
        {
            signInButton[0].spriteName = "40_AN_Area01_03";
            signInButton[1].spriteName = "40_AN_Area01_03";
            signInButton[2].spriteName = "40_AN_Area02_01";
            signInButton[3].spriteName = "40_AN_Area01_03";
            signInButton[4].spriteName = "40_AN_Area01_03";
        }
        else if (index == 7)
        {
            signInButton[0].spriteName = "40_AN_Area01_03";
            signInButton[1].spriteName = "40_AN_Area01_03";
            signInButton[2].spriteName = "40_AN_Area01_03";
            signInButton[3].spriteName = "40_AN_Area02_01";
            signInButton[4].spriteName = "40_AN_Area01_03";
        }
        else
        {
            signInButton[0].spriteName = "40_AN_Area01_03";
            signInButton[1].spriteName = "40_AN_Area01_03";
            signInButton[2].spriteName = "40_AN_Area01_03";
            signInButton[3].spriteName = "40_AN_Area01_03";
            signInButton[4].spriteName = "40_AN_Area02_01";
        }
    }

    /// <summary>
    /// Bands: 0 or 1 → 1, 2–3 → 3, 4–5 → 5, 6–7 → 7, 8 up to signTimes100 → signTimes100. Anything
    /// else, negatives included, → 1.
    /// </summary>
    private int getSignInTimes(int times)
    {
        if (times == 1 || times == 0)
        {
            return 1;
        }
        else if (times > 1 && times <= 3)
        {
            return 3;
        }
        else if (times > 3 && times <= 5)
        {
            return 5;
        }
        else if (times > 5 && times <= 7)
        {
            return 7;
        }
        else if (times > 7 && times <= (int)eEncourageStage.signTimes100)
        {
            return (int)eEncourageStage.signTimes100;
        }
        else
        {
            return 1;
        }
    }
    #endregion

    #region 签到 entrance

    /// <summary>
    /// Uses the same bands as getSignInTimes, but the top band ends at 15. Counts above 15, and
    /// negative counts, change nothing.
    /// </summary>
    private void signInEncourageUI(int times)
    {
        if (times == 1 || times == 0)
        {
            signTimes2();
        }
        else if (times > 1 && times <= 3)
        {
            signTimes5();
        }
        else if (times > 3 && times <= 5)
        {
            signTimes10();
        }
        else if (times > 5 && times <= 7)
        {
            signTimes25();
        }
        else if (times > 7 && times <= 15)
        {
            signTimesAll();
        }
    }
    
    private void descroyEncourageObject()
    {
        // Unity defers Destroy to the end of the frame. The list is cleared at once, so the rows
        // are never destroyed twice.
        if (encourageObjects.Count != 0)
        {
            for (int i = 0; i < encourageObjects.Count; ++i)
            {
                GameObject.Destroy(encourageObjects[i]);
            }
            encourageObjects.Clear();
        }
    }
    /// <summary>
    /// Each of these helpers clears the rows, highlights the tab for its stage and schedules the
    /// matching rebuild by method name, so the string must match a method in this class.
    /// </summary>
    private void signTimes2()
    {
        descroyEncourageObject();
        buttonPressed((int)eEncourageStage.signTimes2);
        // The rebuild runs through Invoke 0.01 s later, not in place after the Destroy calls.
        Invoke("time2", 0.01f);
    }

    private void signTimes5()
    {
        descroyEncourageObject();
        buttonPressed((int)eEncourageStage.signTimes5);
        Invoke("time5", 0.01f);
    }

    private void signTimes10()
    {
        descroyEncourageObject();
        buttonPressed((int)eEncourageStage.signTimes10);
        Invoke("time10", 0.01f);
    }

    private void signTimes25()
    {
        descroyEncourageObject();
        buttonPressed((int)eEncourageStage.signTimes25);
        Invoke("time25", 0.01f);
    }

    private void signTimesAll()
    {
        descroyEncourageObject();
        buttonPressed((int)eEncourageStage.signTimes100);
       Invoke("timeAll", 0.01f);
    }

    private void time2()
    {
        // Passes the stage value as the sign-in count, and CreateAwardItem maps that count back
        // into a band.
        CreateAwardItem((int)eEncourageStage.signTimes2, 0);
    }

    private void time5()
    {
        CreateAwardItem((int)eEncourageStage.signTimes5, 0);
    }

    private void time10()
    {
        CreateAwardItem((int)eEncourageStage.signTimes10, 0);
    }

    private void time25()
    {
        CreateAwardItem((int)eEncourageStage.signTimes25, 0);
    }

    private void timeAll()
    {
        CreateAwardItem((int)eEncourageStage.signTimes100, 0);
    }
     #endregion

	private void buttonOpenVIP()
	{
		// Closes this panel before opening the VIP panel.
		MyUI_SceneMgr.Instance().CloseUI((int)eMyUI_Name.Daily_SignIn);
		MyUI_SceneMgr.Instance().OpenUI((int)eMyUI_Name.VIP, true);
	}
}
