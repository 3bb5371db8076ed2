/*
 * Drives the bounty task panel. Start reads limits, diamond costs, progress and the current task
 * from Daily_DataManage and QJFile, then fills the target line, the star row, two reward rows and
 * the enabled state of the claim, quick-finish and refresh buttons. Refresh and quick finish open
 * a spend dialog that names RefreshContinue or DoFinish on this object as its confirm callback;
 * those recheck blocking conditions and the diamond balance before sending a request through
 * Daily_SendMessageHandler. QuickFinishSuccess and RefreshBack redraw the panel afterwards. Static
 * AutoPath and GetReward work without a panel instance.
 */
using UnityEngine;

public class ShangjinShow : MonoBehaviour{
	
	public UILabel countDes;
	
	public UISlider myProgress;
	
	public UILabel  myProgressText;
	
	public UILabel destination;
	
	public UILabel map;
	
	public UISprite[] normalBorders;
	
	public UISprite[] selectedBorders;
	
	public AwardItem[] afterFiveCircle;
	
	public AwardItem[] nowCircle;

	public UIImageButton lingqu_btn;
	
	public UIImageButton wangcheng_btn;
	
	public UIImageButton shuaxing_btn;
	
	/// <summary>
	/// Xinghuan total count minus one. Throughout the class, a count equal to maxCount + 1 is
	/// treated as the state where every round has been reached.
	/// </summary>
	private int maxCount;
	
	/// <summary>
	/// Diamond cost of quick finish, read from the constant table in Start; shown in the Finish
	/// dialog text and compared with the balance in DoFinish.
	/// </summary>
	private int kuaishuwancheng_count;
	
	/// <summary>
	/// Diamond cost of a refresh, read in Start; shown in the Refresh dialog text and compared with
	/// the balance in RefreshContinue.
	/// </summary>
	private int refresh_count;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance() returns null whenever no panel is
	/// alive.
	/// </summary>
	private static ShangjinShow mInstance= null;
	
	public static ShangjinShow Instance()
	{
		return mInstance;
	}
	
	void Awake(){
		mInstance = this;
	}
	
	void OnDestroy(){
		mInstance = null;
	}
	
	// Use this for initialization
	void Start () {
		refresh_count 	  = QJFile.Instance().getConstantTableValue("reset_daily_quest_level_diamond");
		kuaishuwancheng_count = 
				QJFile.Instance().getConstantTableValue("rapid_completion_daily_quest_diamond");
		maxCount = Daily_DataManage.getInstance().GetXinghuanTotalCount() - 1;
		countDes.text = maxCount.ToString();
		int nowCounts = Daily_DataManage.getInstance().GetShangjinCounts();
		// Clamps the final round so SetProgress takes its full-bar branch. With a total of 10,
		// maxCount is 9; a count of 10 becomes 9 and shows 9/9 once all tasks are complete,
		// otherwise 8/9.
		if(nowCounts == maxCount + 1){
			nowCounts = maxCount;
		}
		SetProgress(nowCounts);
		DailyTaskPrototype nowTask = Daily_DataManage.getInstance().GetCurrentShangjinTask();
		if(nowTask != null){
			// The target id is looked up as a monster first and as an NPC only if that fails. In
			// both cases the target line is written only when the scene's teleport record also
			// exists.
			MonsterType monsterType = QJFile.Instance().GetMonsterType(nowTask.taskTargetId);
			if(monsterType != null){
				string typeName =  monsterType.name;
				TeleportAndTown teletown = QJFile.Instance().GetTeleport(nowTask.taskTargetSceneId);
				if(teletown != null){
					string sceneName = teletown.sceneRealName;
					SetDestinationAndMap(typeName,nowTask.taskCompleteCounts,nowTask.taskObjectCount,sceneName);
				}
			}else{
				NpcType npcType = QJFile.Instance().GetNpcType(nowTask.taskTargetId);
				if(npcType != null){
					string typeName =  npcType.name;
					TeleportAndTown teletown = QJFile.Instance().GetTeleport(nowTask.taskTargetSceneId);
					if(teletown != null){
						string sceneName = teletown.sceneRealName;
						SetDestinationAndMap(typeName,nowTask.taskCompleteCounts,nowTask.taskObjectCount,sceneName);
					}
				}
			}
			// The afterFiveCircle row shows the reward from GetShangjinEncourage, while nowCircle
			// shows the current task's own reward.
			DailyTaskPrototype afterTask = Daily_DataManage.getInstance().GetShangjinEncourage();
			SetEncourage(afterTask,afterFiveCircle);
			SetEncourage(nowTask,nowCircle);
			SetStar(nowTask.startLevel);
			ShowLingQu();
			ShowRefresh();
			ShowFinish();
			
		// Sits inside the nowTask check, so the guide chat is skipped when there is no current
		// task.
		BaseUIGuide uiGuide = BaseUIGuide.GetExistGuide (this.gameObject);
		if (uiGuide != null) {
			uiGuide.ShowKidChat();
		}
		}
	}
	/// <summary>
	/// 设置奖励
	/// </summary>
	void SetEncourage(DailyTaskPrototype taskPrototype,AwardItem[] awardItems){
		
		// Every slot is first shown, then filled in a fixed order: gold, diamond, experience, the
		// two currency sprites, then table items. Slots left over are hidden at the end.
		foreach(AwardItem item in awardItems){
			item.gameObject.SetActive(true);
		}
		int index = 0;
		/////////设置奖励/////////////
		if(index < awardItems.Length){	
			// Scales rewards by 1.19 to the power of star level minus one, with level 0 treated
			// like level 1. At star level 3 the factor is 1.19² = 1.4161.
			float augRadio = 0F;	
			if(taskPrototype.startLevel == 0){
				augRadio = Mathf.Pow(1.19F,0);
			}else{
				augRadio = Mathf.Pow(1.19F,taskPrototype.startLevel - 1);
			}		
			// Gold is rounded up while the other currencies are truncated. With 100 coin and 50
			// diamond at level 3, this gives ceil(141.61) = 142 gold and (int)70.8 = 70 diamond.
			int earnMoney = Mathf.CeilToInt(taskPrototype.encourageCoin * augRadio);
			
			if(earnMoney > 0){	
				awardItems[index].SetText("gold",earnMoney,CGlobal.QJ_NONE);
				awardItems[index].GetComponent<ClickShowToolTips>().SetItemId(90);
				index++;
			}
			
			int earnDiamond = (int)(taskPrototype.encourageDiamond * augRadio);
			if(earnDiamond > 0){	
				awardItems[index].SetText("diamond",earnDiamond,CGlobal.QJ_NONE);
				awardItems[index].GetComponent<ClickShowToolTips>().SetItemId(82);
				index++;
			}			
			int earnExp = (int)(taskPrototype.encourageExp * augRadio);
			if(earnExp > 0){	
				awardItems[index].SetText("experience",earnExp,CGlobal.QJ_NONE);
				awardItems[index].GetComponent<ClickShowToolTips>().SetItemId(164);
				index++;
			}
			
			int earnWuhun = (int)(taskPrototype.encourageWuhun * augRadio);
			if(earnWuhun > 0){	
				awardItems[index].SetText("51",earnWuhun,CGlobal.QJ_NONE);
				awardItems[index].GetComponent<ClickShowToolTips>().SetItemId(91);
				index++;
			}
			
			int earnLingxiu = (int)(taskPrototype.encourageLingxiu * augRadio);
			if(earnLingxiu > 0){	
				awardItems[index].SetText("52",earnLingxiu,CGlobal.QJ_NONE);
				awardItems[index].GetComponent<ClickShowToolTips>().SetItemId(92);
				index++;
			}
			
			// Item rewards fill the slots that remain, in dictionary order. Ids missing from the
			// item table are skipped without using a slot, and items beyond the last slot are
			// dropped.
			foreach(int id in taskPrototype.encourage.Keys)
			{	
				if(index< awardItems.Length){
					int itemId = id;
					FItem fItemm = QJFile.Instance().GetFItem(itemId);
					if(fItemm != null){
						int iconId = fItemm.IconId;
						int quality = fItemm.Quality;
						int itemCount = taskPrototype.encourage[id];
						awardItems[index].SetText(iconId.ToString(),itemCount,quality);
						awardItems[index].GetComponent<ClickShowToolTips>().SetItemId(itemId);
						index++;
					}
				}
			}
		}
		
		
		for(int i = index; i < awardItems.Length; i++){
			awardItems[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The claim button is enabled only when the count is maxCount + 1, all tasks are complete and
	/// the completed task has state 1. While these hold, each run of Start opens the congratulation
	/// dialog again.
	/// </summary>
	void ShowLingQu(){
		bool isCanLingQu =  false;
		int nowCounts = Daily_DataManage.getInstance().GetShangjinCounts();
		bool isAll = Daily_DataManage.getInstance().IsShangjinAllComplete();
		if(nowCounts == maxCount + 1 && isAll){
			DailyTaskPrototype lastTask = Daily_DataManage.getInstance().GetIsCompleteShangjinTask();
			if(lastTask != null && lastTask.taskState == 1){
				isCanLingQu = true;
			}
		}
		if(isCanLingQu){
			lingqu_btn.target.spriteName = lingqu_btn.normalSprite;
			lingqu_btn.collider.enabled  = true;
			MyUI_SceneMgr.Instance().OpenDialog("恭喜完成赏金任务，请领取额外奖励");
		}else{
			lingqu_btn.target.spriteName = lingqu_btn.disabledSprite;
			lingqu_btn.collider.enabled  = false;
		}
	}
	
	/// <summary>
	/// Refresh is disabled at star level 5 or above, or once the final round is reached. It is
	/// enabled when there is no current task.
	/// </summary>
	void ShowRefresh(){
		bool isCanRefresh = true;
		DailyTaskPrototype nowTask = Daily_DataManage.getInstance().GetCurrentShangjinTask();
		if(nowTask != null){
			if(nowTask.startLevel >= 5){
				isCanRefresh = false;
			}				
		}
		int nowCounts = Daily_DataManage.getInstance().GetShangjinCounts();
		if(nowCounts == maxCount + 1){
			isCanRefresh = false;
		}
		if(isCanRefresh){
			shuaxing_btn.target.spriteName = shuaxing_btn.normalSprite;
			shuaxing_btn.collider.enabled  =true;
		}else{
			shuaxing_btn.target.spriteName = shuaxing_btn.disabledSprite;
			shuaxing_btn.collider.enabled  =false;
		}
	}
	
	/// <summary>
	/// Quick finish is disabled only when the final round is reached and all tasks are complete.
	/// </summary>
	void ShowFinish(){
		bool isCanDo = true;
		bool isAll = Daily_DataManage.getInstance().IsShangjinAllComplete();
		int nowCounts = Daily_DataManage.getInstance().GetShangjinCounts();
		if(isAll && nowCounts == maxCount + 1){
			isCanDo = false;
		}
		if(isCanDo){
			wangcheng_btn.target.spriteName = wangcheng_btn.normalSprite;
			wangcheng_btn.collider.enabled  = true;
		}else{
			wangcheng_btn.target.spriteName = wangcheng_btn.disabledSprite;
			wangcheng_btn.collider.enabled  = false;
		}
	}
	
	/// <summary>
	/// Reruns all of Start, which rereads costs and counts and rebuilds every part of the panel.
	/// </summary>
	public void QuickFinishSuccess(){
		Start();
	}
	
	/// <summary>
	/// 设置进度
	/// </summary>
	void SetProgress(int number){
		// Below maxCount, the current round counts as not yet done. With maxCount 9 and number 4,
		// the text is "3/9" and the slider is 0.333. At maxCount, the full value is shown only
		// when all tasks are complete.
		if(null != myProgress && null != myProgressText){
			if(number < maxCount){
				myProgress.sliderValue = (float)(number -1)/maxCount;
				myProgressText.text = (number -1).ToString() +"/" + maxCount;
			}else{
				bool isAll = Daily_DataManage.getInstance().IsShangjinAllComplete();
				if(isAll){
					myProgress.sliderValue = (float)number/maxCount;
					myProgressText.text = number.ToString() +"/" + maxCount;
				}else{
					myProgress.sliderValue = (float)(number -1)/maxCount;
					myProgressText.text = (number -1).ToString() +"/" + maxCount;
				}
			}
		}
		
	}
	
	void SetDestinationAndMap(string des,int nowCount,int max,string mapName){
		// NGUI color tags: each [rrggbb] opens a color and [-] closes it, giving the target name
		// followed by [done/required].
		destination.text = "[37ff10]"+des + "[-]  [ff960d][" + nowCount + "/" + max + "][-]";
		map.text = "[00660e]" + mapName+"[-]";
	}
	
	void SetStar(int number){
		
		// Highlights only the border at index number - 1. A number of 0 or above 5 leaves all five
		// borders in their normal state.
		for(int i = 0; i < 5; i++){
			if(i == number - 1){
				normalBorders[i].gameObject.SetActive(false);
				selectedBorders[i].gameObject.SetActive(true);
			}else{
				normalBorders[i].gameObject.SetActive(true);
				selectedBorders[i].gameObject.SetActive(false);
			}
		}
	}

//===================刷新=====================
	
	void Refresh(){
		// The dialog receives this gameObject and the name "RefreshContinue" as its confirm
		// callback.
		MyUI_SceneMgr.Instance().OpenSpendDialog("是否消耗"+refresh_count+"钻石揭令?\n令级越高奖励越高",this.gameObject,"RefreshContinue","shuaxing2Spend");
	}
	
	private bool IsCanRefreshBtn(){
		// Returns true when a refresh must not go ahead: the building message with id 1110 is
		// present for this building, or the final round has been reached.
		long roomId	    = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding().playerBuildingId;
		bool isBuilding = Home_PlayerDataManage.getInstance().buildingMsgContains(roomId, 1110);  
		if(isBuilding) return true;
		int nowCounts = Daily_DataManage.getInstance().GetShangjinCounts();
		if(nowCounts == maxCount + 1){
			return true;
		}
		return false;
	}
	
	void RefreshContinue(){
		 // A true result blocks the request before the balance check.
		 if(IsCanRefreshBtn()) return;
		int diamond = Person_RoleInfo.Instance().diamond;
		if(diamond >= refresh_count){
			DailyTaskPrototype task = Daily_DataManage.getInstance().GetCurrentShangjinTask();
			if(task != null){
				// Uses the same star-level cap as ShowRefresh.
				if(task.startLevel < 5){
					Daily_SendMessageHandler handler = new Daily_SendMessageHandler();
					handler.xingHuanTianShuStartUpata(task.taskId);
					handler = null;
				}				
			}
		}else{
			// Opens the recharge dialog through Unity's Invoke, which calls it by name after 0.1
			// s.
			Invoke("RechargeDiamond",0.1F);
		}
	}
	
	void RechargeDiamond(){
		MyUI_SceneMgr.Instance().openRechargeDialog();
	}
	
	public void RefreshBack(){
		// Redraws only the current reward row, the stars and the refresh button; the progress and
		// the other buttons are left as they are.
		DailyTaskPrototype task = Daily_DataManage.getInstance().GetCurrentShangjinTask();
		if(task != null){
			SetEncourage(task,nowCircle);
			SetStar(task.startLevel);
		}
		ShowRefresh();
	}
	
	///==前往
	void Follow(){
		// A team member who is not the leader cannot start the pathing. A player with no team, or
		// the team leader, goes on.
		if(Team_Mgr.Instance()!=null &&Team_Mgr.Instance().IsHaveTeam() && Person_RoleInfo.Instance()!=null){
			Team_Dat myTeamMemberInfo = Team_Mgr.Instance().GetTeamDatabyId(Person_RoleInfo.Instance().Id);  //获取队员自己
			if(myTeamMemberInfo!=null &&myTeamMemberInfo.isLeader !=1) return;  
		}
		DailyTaskPrototype task = Daily_DataManage.getInstance().GetCurrentShangjinTask();
		if(task!=null && task.taskState==0){		
				//关闭对话界面
				Close();
				AutoPath();
		
		}
	}
	
	//自动寻路
	public static bool AutoPath(){
		// Acts only on a current task with state 0. It builds the path data from the task's scene,
		// target and id and starts auto pathing.
		DailyTaskPrototype task = Daily_DataManage.getInstance().GetCurrentShangjinTask();
		if(task != null && task.taskState == 0) {
		
		    TaskPathData tpd=new TaskPathData();
			tpd.SceneId=  task.taskTargetSceneId;
			tpd.TargetId= task.taskTargetId;
			tpd.TaskId=   task.taskId;
			TaskListen.Instance().StartAutoPath(tpd);
			
			// The path is stored in CGlobal only when the player's current scene has a teleport
			// record, but the method returns true either way.
			TeleportAndTown town=  QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
			if(town!=null)
				CGlobal.setXinghuanTaskPath(tpd);
			return true;			
		}
		return false;
	}
	
	
//===================完成=====================
	
	private bool IsCanQuickFinish(){
		// Returns true when quick finish must not go ahead: the building message with id 1109 is
		// present, or the final round has been reached.
		long roomId	    = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding().playerBuildingId;
		bool isBuilding = Home_PlayerDataManage.getInstance().buildingMsgContains(roomId, 1109);  
		if(isBuilding) return true;
		int nowCounts = Daily_DataManage.getInstance().GetShangjinCounts();
		if(nowCounts == maxCount + 1){
			return true;
		}
		return false;
	}
	
	void Finish(){
		// Below VIP level 4, a recharge prompt with the GoCharge callback opens instead of the
		// spend dialog.
		if(VIP_DataManage.getInstance().getPlayerVIPLevel() < 4)
		{
			MyUI_SceneMgr.Instance().OpenDialog("对不起，您还未成为VIP4级用户,赶紧去充值体验吧!",this.gameObject,"GoCharge",string.Empty,"充值","取消",false,false);
		}
		else
			MyUI_SceneMgr.Instance().OpenSpendDialog("是否消耗"+kuaishuwancheng_count+"个钻石快速完成任务？",this.gameObject,"DoFinish","xh2Spend");
	}
	
	
	void GoCharge()
	{
		CreateSecondaryUI.Instance().OpenRecharge();
	}
	
	void DoFinish(){
		// Any blocking condition returns here before the balance is read. The request is sent only
		// when the balance covers the cost and there is a current task.
		if(IsCanQuickFinish()) return;
		int diamond = Person_RoleInfo.Instance().diamond;
		if(diamond >= kuaishuwancheng_count)
		{
			DailyTaskPrototype task = Daily_DataManage.getInstance().GetCurrentShangjinTask();
			if(task != null)
			{
				Daily_SendMessageHandler handler = new Daily_SendMessageHandler();
				handler.xingHuanTianShuComplete(task.taskId);
				handler = null;
			}
		}else{
			Invoke("OpenRecharge",0.1F);
		}
	}
		
	void OpenRecharge(){
		MyUI_SceneMgr.Instance().openRechargeDialog();
	}
	
	void GetExtraPrize(){
		
		// Sends the reward request for the completed task. The claim button is disabled right
		// after sending, without waiting for a reply.
		bool isAll = Daily_DataManage.getInstance().IsShangjinAllComplete();
		
		if(isAll)
		{
			DailyTaskPrototype task = Daily_DataManage.getInstance().GetIsCompleteShangjinTask();
			
			Daily_SendMessageHandler handler = new Daily_SendMessageHandler();
			if(task != null){
				handler.dailyTaskEncourage(task.taskId);
				handler = null;
				lingqu_btn.target.spriteName = lingqu_btn.disabledSprite;
				lingqu_btn.collider.enabled = false;
			}
		}
		else
		{
			MyUI_SceneMgr.Instance().OpenDialog("未完成所有任务 不能领取奖励");
		}
	}
	
	
	void Close(){
		MyUI_SceneMgr.Instance().CloseUI(87);
	}
	
	public static void GetReward()
	{
		// Skips the request when the bounty count equals GetShangjinTotalCount; this total is
		// separate from the Xinghuan total used for maxCount.
		DailyTaskPrototype nowTask = Daily_DataManage.getInstance().GetIsCompleteShangjinTask();
		if(nowTask != null){
			if(Daily_DataManage.getInstance().GetShangjinCounts()
						== Daily_DataManage.getInstance().GetShangjinTotalCount()){
				return;
			}
			Daily_SendMessageHandler handler = new Daily_SendMessageHandler();
			handler.dailyTaskEncourage(nowTask.taskId);
			handler = null;
		}
	}
}
