/*
 * Fills one daily-task row and handles its button. SetItemInfo copies the task's id, condition
 * type and state into fields. It writes the name and progress, and adds a reward cell to propGrid
 * for each positive coin, diamond and experience amount and for each encourage item that QJFile
 * resolves. Then it styles the button from the state. AttendButtonEvent later reads those fields:
 * state 0 runs GotoActivity, and state 1 checks the bag and sends the reward request through
 * Daily_SendMessageHandler.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 功能：道具脚本
/// 描述：为道具图片设置ICON,数量,道具交互信息
/// </summary>

public class DailyActivity_Item : MonoBehaviour
{
	public UILabel nameLabel; //任务名
	public UILabel progressLabel;  
	public UISlider progressSlider;
	public UIGrid propGrid;   //奖励格
	public GameObject propItemPrefab = null; //奖励格预设

	public UISprite buttonSprite; //奖励/参加方式图片
	public UILabel buttonShowLabel;  //奖励/参加方式的显示
    /// <summary>
    /// Task state copied in SetItemInfo: 0 not done, 1 reward ready, 2 reward taken. It is also the
    /// index into the two name arrays below.
    /// </summary>
    private int stage = GotoParticipate;
	private int dailyTaskID; //当前处理的 每日任务的 ID 
	/// <summary>
	/// Default 1 makes GotoActivity open nothing until SetItemInfo stores the task's real condition
	/// type.
	/// </summary>
	private int dailyTaskType = 1;  //根据任务ID 生成的 task 类型
	private string[] buttonSpriteNames = {"48_AN_Area02_01", "48_AN_Area02_02", "39_AN_Area01_01"};
    private string[] buttonLabelNames = { "前去参与", "领取奖励", "已经领取" };

	
	/// <summary>
	/// Static, so every row shares one click key. It is built once, from the time of the first
	/// click, so the two-second throttle in AttendButtonEvent covers clicks on all rows together.
	/// </summary>
	private static string attendClickKey = string.Empty;

	private const int GotoParticipate = 0; //前去参与
	private const int GetReward = 1; //领取奖励
	private const int GetRewardFinish = 2; // 已经领奖
	
	/// <summary>
	/// 设置任务信息，填充进item中
	/// </summary>
	/// <param name="daily_Task">Daily_Task.</param>
	public void  SetItemInfo(DailyTaskPrototype daily_Task, Transform toolTipsPos)//传入数据
    {
		dailyTaskID = daily_Task.taskId;
		dailyTaskType = daily_Task.taskConditionType;
		nameLabel.text = daily_Task.taskName;
		progressLabel.text = daily_Task.taskCompleteCounts.ToString() + "/" + daily_Task.taskObjectCount.ToString();
		
		//当每天任务只有1次的时候
		if(daily_Task.taskObjectCount == 1 && daily_Task.taskCompleteCounts == daily_Task.taskObjectCount){
			progressSlider.sliderValue = 1;
		}else{
			// Multiplying by 1.0f forces float division, so 3 of 5 gives 0.6 rather than integer
			// 0.
			progressSlider.sliderValue = daily_Task.taskCompleteCounts * 1.0f / daily_Task.taskObjectCount;
		}
		

		//添加钱
		if(daily_Task.encourageCoin > 0)
        {
			GameObject go = NGUITools.AddChild(propGrid.gameObject ,propItemPrefab ) ; 
			DailyActivity_PropItem di = go.GetComponent<DailyActivity_PropItem>();
			
			UIAtlas temp = MyUI_SceneMgr.Instance().GetBagAtlas(); 
			// The shown amount is the stored amount divided by 1.19 and floored, so 100 shows as
			// 84. The diamond and experience cells below use the same rule.
			int temp_money = Mathf.FloorToInt(daily_Task.encourageCoin/1.19f);
			di.SetAward(temp,"gold",temp_money);
			ClickShowToolTips click_Tips = go.GetComponent<ClickShowToolTips>();
			click_Tips.createPos = toolTipsPos;
			click_Tips.SetItemId(90);
		}
		
		if(daily_Task.encourageDiamond > 0)
        {
			GameObject go = NGUITools.AddChild(propGrid.gameObject ,propItemPrefab ) ; 
			DailyActivity_PropItem di = go.GetComponent<DailyActivity_PropItem>();
			
			UIAtlas temp = MyUI_SceneMgr.Instance().GetBagAtlas(); 
			int temp_diamond = Mathf.FloorToInt(daily_Task.encourageDiamond/1.19f);
            di.SetAward(temp, "diamond", temp_diamond);
			di.setGridBackColor(7);
			ClickShowToolTips click_Tips = go.GetComponent<ClickShowToolTips>();
			click_Tips.createPos = toolTipsPos;
			click_Tips.SetItemId(82);
		}
		
		if(daily_Task.encourageExp > 0)
        {
			GameObject go = NGUITools.AddChild(propGrid.gameObject ,propItemPrefab ) ; 
			DailyActivity_PropItem di = go.GetComponent<DailyActivity_PropItem>();
			
			UIAtlas temp = MyUI_SceneMgr.Instance().GetBagAtlas(); 
			int temp_exp = Mathf.FloorToInt(daily_Task.encourageExp/1.19f);
			di.SetAward(temp,"experience",temp_exp);
			ClickShowToolTips click_Tips = go.GetComponent<ClickShowToolTips>();
			click_Tips.createPos = toolTipsPos;
			click_Tips.SetItemId(164);
		}
        
		// Each entry maps an item id to a count. Ids that QJFile cannot resolve get no cell.
		foreach(KeyValuePair<int, int> item in daily_Task.encourage)
        {
			FItem fitem = QJFile.Instance().GetFItem(item.Key);
			if(fitem !=null)
            {
				GameObject go = NGUITools.AddChild(propGrid.gameObject ,propItemPrefab ) ; 
				DailyActivity_PropItem di = go.GetComponent<DailyActivity_PropItem>();
				
				UIAtlas temp = MyUI_SceneMgr.Instance().GetBagAtlas(); 
				// The id must be set before SetAward, which uses it to look up the item's quality
				// for the cell background.
				di.setIDItem(item.Key);
				di.SetAward(temp, fitem.IconId.ToString(),item.Value);
				
				FItem fi = QJFile.Instance().GetFItem(item.Key);
				if(fi != null)
                {
					di.setGridBackColor(fi.Quality);
				}
				ClickShowToolTips click_Tips = go.GetComponent<ClickShowToolTips>();
				click_Tips.createPos = toolTipsPos;
				click_Tips.SetItemId(fi.id);
			}
		}
		propGrid.repositionNow = true;
		
		//根据状态标签设置
		stage = daily_Task.taskState;
		// A state other than 0, 1 or 2 leaves the button as the prefab set it.
		switch(stage)
		{
		    case GotoParticipate://前去参与
			    // A task not yet done shows an active button labelled "前去参与".
			    Skill_GUI.grayOrShowButton(buttonSprite.transform.parent.gameObject,buttonSpriteNames[0],true,buttonLabelNames[0]);
			    break;
            case GetReward://领取奖励
			    Skill_GUI.grayOrShowButton(buttonSprite.transform.parent.gameObject,buttonSpriteNames[1],true,buttonLabelNames[1]);
			    break;
		    case GetRewardFinish://已经领取
			    Skill_GUI.grayOrShowButton(buttonSprite.transform.parent.gameObject,buttonSpriteNames[2],false,buttonLabelNames[2]);
			    break;
		}
	}
	
	
	/// <summary>
	/// 奖励/参加界面按钮
	/// </summary>
	private void AttendButtonEvent()//按钮监听方法(领取 || 参加活动)
	{
		if(attendClickKey == string.Empty)
        {
			attendClickKey = "attendClickKey"+Time.time;
		}
		
		// Passes the shared key and 2 to GlobalFunc.canClick. When it refuses, the click is
		// dropped.
		bool bCanClick = GlobalFunc.canClick(attendClickKey, 2);
		if(bCanClick ==false){
			return;
		}
		switch(stage)
		{
		    case GotoParticipate://前去参与
				GotoActivity();
			    // GotoActivity already closes UI 49 for every condition type except 1, which
			    // returns early. This call therefore also covers type 1.
			    MyUI_SceneMgr.Instance().CloseUI(49);
			    break;
		    
		    case GetReward://点击领取
                // Bag state 1 or 2 shows a message through UI 10 and stops before anything is
                // sent. Any other value goes on to claim the reward.
                int state = Item_Mgr.Instance().getBagState();
			    if (state == 1)
                {
					MyUI_SceneMgr.Instance().OpenUI(10,"临时背包内有道具，请整理");
					return;
				}
                else if (state == 2)
                {
					MyUI_SceneMgr.Instance().OpenUI(10,"背包已满，请整理");
					return;
				}
                
				// The button switches to the claimed look before the request is sent, without
				// waiting for a reply.
				Skill_GUI.grayOrShowButton(buttonSprite.transform.parent.gameObject,buttonSpriteNames[2],false,buttonLabelNames[2]);
				Daily_SendMessageHandler sendHandler = new Daily_SendMessageHandler();
				sendHandler.dailyTaskEncourage(dailyTaskID);
                break;

		    case GetRewardFinish:
			    break;
		}
	}
	
	/// <summary>
	/// 去参与
	/// </summary>
	private void GotoActivity()
	{
		// Picks the destination from the task's condition type. Type 1 opens nothing, and each
		// Instance null check skips its step when that object is absent.
		switch(dailyTaskType)
		{
		    case 1:
				return;
		    case 2:
                if(OpenFuben.Instance() != null)
                {				
					MyUI_SceneMgr.Instance().OpenUI(64, true);
				}
		        break;
            case 3:
                MyUI_SceneMgr.Instance().OpenUI(19, false);
                break;
		    case 4:
                if(OpenFuben.Instance() != null)
                {
					OpenFuben.Instance().SelectFuBen();
				}
			    break;
		    case 5:
                if(CreateSecondaryUI.Instance() != null)
                {
					CreateSecondaryUI.Instance().OpenChat();
				}
			    break;
        }

		
		MyUI_SceneMgr.Instance().CloseUI(49);
	}
}
