/*
 * Runs the prison building screen. It shows the building level, the current and next-level
 * descriptions and the upgrade cost, and it drives one upgrade-or-speed-up button with a
 * per-second cooldown countdown. It also lists players who can be captured and enemies for
 * revenge. Start sends requests for both lists, and GridAvailablePlayers and GridEnemies build the
 * rows from Home_PlayerDataManage data. Clicking a row resolves the player by the name shown on
 * it, and capture requests go through Home_SendMessageHandler into a jail obtained from
 * Home_PrisionCtr. A static instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Protocol;

public class Home_PrisionUI : MonoBehaviour 
{

	public UILabel[] upgradeInfos;
	
	public UIImageButton upgradeButton ;
	
	public UILabel[] upgradeTimeLabels;
	
	public GameObject availablePlayer;
	
	public UIGrid availableGrid;
	
	public GameObject enemyPlayer;
	
	public UIGrid enemyGrid;
	
	public GameObject waitingResponse;

	public UILabel prisionLevel;
	
	private Home_BuildingLevelPrototype curPrisionPrototype;
	
	private Home_Building curPrisionBuilding;
	
	private Home_SendMessageHandler messageHandler;

	private List<Enemy> availablePlayerList;

	private Enemy selectedAvailablePlayer = null;

	/// <summary>
	/// The jail picked in CatchAvailablePlayer, read back by DoCatchAvailablePlayer after the
	/// player confirms.
	/// </summary>
	private long selectedJailId;

	private List<Enemy> enemyPlayerList;

	private Enemy selectedEnemyPlayer;

	/// <summary>
	/// Set true when building data is loaded and false by SetUpgradeButtonDisable. UpgradeOrSpeedUp
	/// refuses an upgrade while it is false.
	/// </summary>
	private bool canUpdate = false;

	private PrisionUIGuide guide;

	// local m_instance of script
	private static Home_PrisionUI mInstance = null;
	
	// get instance of script.
	public static Home_PrisionUI Instance(){
		return mInstance;
	}
	
	// Awake is always called before any Start functions
	void Awake()
	{
		mInstance=this;
	}
	
	void OnDestroy()
	{
		mInstance=null;
	}

	void Start()
	{
		messageHandler = new Home_SendMessageHandler ();
		// Both row templates stay hidden until their lists are built. The available-list request
		// below also shows waitingResponse.
		availablePlayer.SetActive(false);
		enemyPlayer.SetActive(false);

		RefreshAvailablePlayers();
		messageHandler.getPrisonEnemys();

		// If the home guide is at the prison step, it advances. Any prison guide already on this
		// object is kept for later steps.
		if(HomeUIGuide.Instance()!=null && HomeUIGuide.Instance().guideId==RalmeviaGuideButtonID.HomeJianLaoGuide){
			HomeUIGuide.Instance().ShowNextGuide();
		}
		guide=(PrisionUIGuide)PrisionUIGuide.GetExistGuide(gameObject);
	}

	/// <summary>
	/// Opens the prison building UI.
	/// </summary>
	/// <param name="prisionBuilding">Prision building.</param>
	public void SetPrisionBuildingData(Home_Building prisionBuilding)
	{	
		canUpdate = true;

		curPrisionBuilding = prisionBuilding;
		prisionLevel.text = "Lv." + curPrisionBuilding.buildingLevel;
		curPrisionPrototype = Home_PrototypeDataManage.getIntance().getBuildingLevelByIdAndLevel(prisionBuilding.buildingPortotypeId , prisionBuilding.buildingLevel);
		upgradeInfos[0].text = curPrisionPrototype.description;
		// Asking for level + 1 also serves as the max-level test: no prototype means the building
		// is at its top level.
		Home_BuildingLevelPrototype prisionNextPro = Home_PrototypeDataManage.getIntance().getBuildingLevelByIdAndLevel( prisionBuilding.buildingPortotypeId , prisionBuilding.buildingLevel + 1);
		if (prisionNextPro == null)
		{
			upgradeInfos[1].text = "已到最高等级";
			upgradeInfos[2].text = "-";

			// set state to max
			SetUpgradeButtonDisable();

			// At max level the button is fully disabled: the component is off, the C_Button03
			// sprite is shown and the collider is off, so clicks never reach UpgradeOrSpeedUp.
			this.upgradeButton.enabled = false;
			this.upgradeButton.target.spriteName = "C_Button03";
			this.upgradeButton.collider.enabled = false;
		}
		else
		{
			upgradeInfos[1].text = prisionNextPro.description;
			upgradeInfos[2].text = "元宝" + prisionNextPro.coin;
			// The diamond cost is appended only when it is non-zero. For example, coin 500 with
			// diamond 0 shows only the coin part.
			if(prisionNextPro.diamond != 0) {
				upgradeInfos[2].text += " 钻石" + prisionNextPro.diamond;
			}
			// This only relabels the button and clears canUpdate. The button stays clickable, and
			// UpgradeOrSpeedUp shows the level tip instead.
			if (prisionNextPro.requireRoleLevel > Person_RoleInfo.Instance().level)
			{
				// tips level is higher, cannot update
				SetUpgradeButtonDisable();
			}
		}
		for(int i = 0; i < upgradeTimeLabels.Length; ++ i)
		{
			upgradeTimeLabels[i].text = string.Empty ; 			
		}
		// A set buildingTime means an upgrade is running. The countdown starts at once and repeats
		// every second, and the button acts as a speed-up button until UpgradeOver.
		if (prisionBuilding.buildingTime != CGlobal.QJ_NONE)
		{
			InvokeRepeating("UpdateUpgradeTime" , 0 , 1);
			SetUpgradeButtonSpeedUp();
		}
	}

	void SetUpgradeButtonSpeedUp() {
		upgradeButton.transform.FindChild("Label").GetComponent<UILabel>().text = "加速";
	}

	void SetUpgradeButtonDisable() {
		upgradeButton.transform.FindChild("Label").GetComponent<UILabel>().text = "升级";
		canUpdate = false;
	}

	/// <summary>
	/// Called by the countdown once the queue reports zero time left. It restores the upgrade
	/// label, the C_Button01 sprite and the collider, clears the labels, and stops the repeating
	/// call.
	/// </summary>
	void UpgradeOver(){
		upgradeButton.transform.FindChild("Label").GetComponent<UILabel>().text = "升级";
		upgradeButton.collider.enabled = true;
		upgradeButton.target.spriteName = "C_Button01";
		for(int i = 0; i < upgradeTimeLabels.Length; ++ i) {
			upgradeTimeLabels[i].text = string.Empty; 			
		}
		CancelInvoke("UpdateUpgradeTime");
	}

	/// <summary>
	/// Formats the remaining time as two-digit hours, minutes and seconds. For example, 1 h 5 min 9
	/// s becomes 01:05:09.
	/// </summary>
	void UpdateUpgradeTime()
	{
		string ss = string.Empty;
		TimeSpan span = Home_BuildingUpQueue.getIntance().getBuildingTime ((long)curPrisionBuilding.playerBuildingId);
		if( span ==TimeSpan.Zero)
		{
			UpgradeOver();
			return;
		}
		if(span.Hours < 10)
		{
			ss += "0" + span.Hours;
		}
		else
		{
			ss += span.Hours;
		}
		ss += ":";
		if(span.Minutes < 10)
		{
			ss += "0" + span.Minutes;
		}
		else
		{
			ss += span.Minutes;
		}
		ss += ":";	
		if(span.Seconds < 10)
		{
			ss += "0" + span.Seconds;
		}
		else
		{
			ss += span.Seconds;
		}
		upgradeTimeLabels[0].text = "冷却时间：";
		upgradeTimeLabels[1].text = ss;
	}

	/// <summary>
	/// Handler of the single upgrade button. A zero remaining time in the queue means upgrade;
	/// anything else means speed up.
	/// </summary>
	void UpgradeOrSpeedUp(){
		if (Home_BuildingUpQueue.getIntance().getBuildingTime ((long)curPrisionBuilding.playerBuildingId) == TimeSpan.Zero )
		{
			// update
			bool exsit = Home_PlayerDataManage.getInstance().buildingMsgContains(curPrisionBuilding.playerBuildingId, 1202);
			// If a message with code 1202 is already recorded for this building, the click is
			// dropped without a tip.
			if (exsit) {
				return;
			}
			Home_BuildingLevelPrototype blpro = Home_PrototypeDataManage.getIntance().getBuildingLevelByIdAndLevel(curPrisionBuilding .buildingPortotypeId , curPrisionBuilding.buildingLevel + 1);	
			if(blpro != null) {
				int curCost = Person_RoleInfo.Instance().gold;
				if(curCost < blpro.coin) {
					MyUI_SceneMgr.Instance().OpenUI((int)MyUIEnum.POP_UI.MessageTipUI, "元宝不足，无法进行升级！");
					return;
				}
			}
			// The checks run in order and stop at the first failure: gold, queue entries against
			// buildingUpQueueCounts, canUpdate, then a limit of two queued entries.
			List<long> freeBuilderInfos = Home_BuildingUpQueue.getIntance().getBuilingTimeId();
			byte freeBuilderCount = Person_RoleInfo.Instance().buildingUpQueueCounts;
			if(freeBuilderInfos.Count >= freeBuilderCount) {
				MyUI_SceneMgr.Instance().OpenUI( (int)MyUIEnum.POP_UI.MessageTipUI, "建造队列处于冷却中，建筑物无法升级。" );
				return;
			}
			if(!canUpdate) {
				MyUI_SceneMgr.Instance().OpenUI((int)MyUIEnum.POP_UI.MessageTipUI, "建筑等级不得超过玩家等级，无法升级");
				return;
			}
			if(Home_BuildingUpQueue.getIntance().getBuilingTimeId().Count >= 2)
			{
				MyUI_SceneMgr.Instance().OpenUI( (int)MyUIEnum.POP_UI.MessageTipUI, "建造队列已满" );
			}
			else
			{
				messageHandler.buildingUp(curPrisionBuilding.playerBuildingId);
			}
		}
		else
		{
			//speed up
			bool exist = Home_PlayerDataManage.getInstance().buildingMsgContains(curPrisionBuilding.playerBuildingId, 1203);
			// The same early return applies for a recorded message with code 1203.
			if (exist) {
				return;
			}
			TimeSpan span = Home_BuildingUpQueue.getIntance().getBuildingTime ((long)curPrisionBuilding.playerBuildingId);
			// Price is ceil(seconds^0.6). For example, 1000 seconds gives about 63.1, which
			// becomes 64.
			int smsNum = (int)(Mathf.Ceil(Mathf.Pow((float)span.TotalSeconds, 0.6f)));
			// A result of zero or less leads to the plain dialog, but its confirm still calls
			// SpeedUp.
			if(0 >= smsNum) {
				MyUI_SceneMgr.Instance().OpenDialog("哈哈!时间已经到啦!\n您不需要加速啦!" , gameObject, "SpeedUp",string.Empty,
				                                    "确定" , "取消" , false , false);
			} else {
				MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费" + smsNum + "钻石清除建筑物冷却时间" , gameObject, "SpeedUp","clearBuild");
			}
		}
	}

	/// <summary>
	/// Confirm callback of both dialogs above. If diamonds are below GetSpeedUpDiamond for the
	/// remaining milliseconds, buyDiamond opens the recharge dialog after 0.1 seconds; otherwise
	/// reduceUpTime is sent.
	/// </summary>
	void SpeedUp()
	{
		if(Person_RoleInfo.Instance().diamond < GlobalFunc.GetSpeedUpDiamond((long)Home_BuildingUpQueue.getIntance().getBuildingTime (curPrisionBuilding.playerBuildingId).TotalMilliseconds)) {
			Invoke ("buyDiamond",0.1f);
		} else {
			messageHandler.reduceUpTime(curPrisionBuilding.playerBuildingId);
		}
	}


	
	void buyDiamond()
	{
		MyUI_SceneMgr.Instance().openRechargeDialog();
	}

	/// <summary>
	/// The request argument depends on a quest whose id is read from the constant table. An id of
	/// -1 skips the task lookup and leads to 1. A quest that is accepted and unfinished leads to 0,
	/// and any other case leads to 1.
	/// </summary>
	void RefreshAvailablePlayers()
	{
		bool isTour = false;
		int tourID = QJFile.Instance().getConstantTableValue("slave_touring_quest_id");
		if (tourID != -1)
		{
			TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(tourID);
			if (taskData != null && !taskData.IsComplete && taskData.hasAccept)
				isTour = true;
		}
		if (isTour)
		{
			messageHandler.getPrisonPlayers(0);
		}
		else
		{
			messageHandler.getPrisonPlayers(1);
		}
		waitingResponse.SetActive(true);
	}
	
	public void GridAvailablePlayers()
	{
		availablePlayer.SetActive(true);

		Transform  ChildGameObject = null;
		
		int index = 0;
		// imax is read before the loop, so the loop runs once per original child. Detaching a
		// child shifts the next one into the same index, so index only advances past the template,
		// which is kept.
		for(int i = 0, imax = availableGrid.transform.childCount; i < imax; i ++)
		{
			ChildGameObject = availableGrid.transform.GetChild (index);
			
			if(ChildGameObject != availablePlayer.transform)
			{
				ChildGameObject.parent = null;
				
				ChildGameObject.gameObject.SetActive (false);
				
				GameObject.Destroy (ChildGameObject.gameObject);
				
			}else{
				
				index ++;
			}
		}
		
		availablePlayer.SetActive(false);
		
		
		waitingResponse.SetActive(false);
		availablePlayerList = Home_PlayerDataManage.getInstance().getAllCanSalves();
		if (availablePlayerList.Count != 0)
		{
			availablePlayer.SetActive(true);
			SetPlayerInfo(availablePlayer.transform , availablePlayerList[0]);
		}
		// At most six rows are shown: the template holds the first player and clones cover indices
		// 1 to 5. For example, 8 players give the template plus 5 clones, and 0 players leave the
		// template hidden.
		int numOfEnemys = availablePlayerList.Count;
		if(numOfEnemys >= 6){
			numOfEnemys = 6;
		}
		for(int i = 1; i < numOfEnemys; ++ i)
		{
			GameObject player = Instantiate(availablePlayer) as GameObject;
			player.transform.parent = availableGrid.transform;
			player.transform.localScale = Vector3.one;
			player.transform.localPosition = Vector3.zero;
			SetPlayerInfo(player.transform , availablePlayerList[i]);
		}
		availableGrid.Reposition();
		if(guide!=null){
			guide.ShowKidChat();
		}
	}

	/// <summary>
	/// Expects a row containing Infor with BG_Touxiang, dengji and mingzi children. The avatar
	/// sprite name is the camp value as text.
	/// </summary>
	void SetPlayerInfo(Transform trans , Enemy enemy)
	{
		Transform infos = trans.FindChild("Infor");
		infos.FindChild("BG_Touxiang").GetComponent<UISprite>().spriteName = enemy.camp + string.Empty; 
		infos.FindChild("dengji").GetComponent<UILabel>().text = "LV:" +enemy.level;
		infos.FindChild("mingzi").GetComponent<UILabel>().text = enemy.name;
	}
	
	void CatchAvailablePlayer(GameObject selectedPlayer)
	{
		// IsPrisionsFull returns QJ_NONE when no jail is free; otherwise it returns an id that is
		// used as the target jail.
		long selfBuildingId = Home_PrisionCtr.Instance().IsPrisionsFull();
		if(selfBuildingId == CGlobal.QJ_NONE)
		{
			MyUI_SceneMgr.Instance().OpenDialog("家园的监牢已经满了\n不能再贪心了");
			return;
		}
		
		// The jail this screen was opened for while it is free, else the free jail found above.
		selectedJailId = curPrisionBuilding.camp == CGlobal.QJ_NONE ? curPrisionBuilding.playerBuildingId : selfBuildingId;
		string selectedName = selectedPlayer.transform.FindChild("Infor").FindChild("mingzi").GetComponent<UILabel>().text;
		// The row is matched by its displayed name. Each match opens the confirm dialog and stores
		// that player, so with duplicate names the last match is the one captured.
		for(int i = 0 ; i < availablePlayerList.Count ; ++ i)
		{
			if(availablePlayerList[i].name == selectedName)
			{
				MyUI_SceneMgr.Instance().OpenDialog("确定要抓获" + selectedName + "吗"  ,gameObject , "DoCatchAvailablePlayer"  , string.Empty ,
				                                    "确定" , "取消" , false , false);
				selectedAvailablePlayer = availablePlayerList[i];
			}
		}
		if(guide!=null){
			guide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
		}
	}
	
	void DoCatchAvailablePlayer()
	{
		// Captures into the jail chosen in CatchAvailablePlayer.
		messageHandler.prisonSlave(selectedAvailablePlayer.id ,  selectedJailId ,
		                                     selectedAvailablePlayer.name);
	}

	/// <summary>
	/// Fills the enemy grid from the manager with no size limit. The template shows the first
	/// enemy, and one clone is added for each remaining enemy.
	/// </summary>
	public void GridEnemies()
	{	
		enemyPlayerList = Home_PlayerDataManage.getInstance().getAllEnemys();
		if(enemyPlayerList.Count != 0)
		{
			SetPlayerInfo(enemyPlayer.transform , enemyPlayerList[0]);
			enemyPlayer.SetActive(true);
		}
		for(int i = 1; i < enemyPlayerList.Count; ++ i)
		{
			GameObject player = Instantiate(enemyPlayer) as GameObject;
			player.transform.parent = enemyGrid.transform;
			player.transform.localScale = Vector3.one;
			player.transform.localPosition = Vector3.zero;
			SetPlayerInfo(player.transform , enemyPlayerList[i]);
		}
		enemyGrid.Reposition();
	}

	/// <summary>
	/// There is no confirm dialog here. After the free-jail check, a name match sends prisonSlave
	/// at once into the jail that IsPrisionsFull returned.
	/// </summary>
	void Revenge(GameObject selectedEnemy)
	{
		long selfBuildingId = Home_PrisionCtr.Instance().IsPrisionsFull();
		if(selfBuildingId == CGlobal.QJ_NONE)
		{
			MyUI_SceneMgr.Instance().OpenDialog("家园的监牢已经满了\n不能再贪心了");
			return;
		}
		
		string selectedName = selectedEnemy.transform.FindChild("Infor").FindChild("mingzi").GetComponent<UILabel>().text;
		for(int i = 0 ; i < enemyPlayerList.Count ; ++ i)
		{
			if(enemyPlayerList[i].name == selectedName)
			{
				// If the current player's own owner has the chosen enemy's name, Rehabilitate on
				// the main city UI runs instead of a capture request.
				SlaveOwner owner = Home_PlayerDataManage.getInstance().getSlaveOwner(Person_RoleInfo.Instance().Id);
				if(owner != null) {
					if(owner.ownerName == selectedName) { //复仇的对手是两个玩家的主仆关系
						CreateSecondaryUI.Instance().GetComponent<MainCityUIShow>().Rehabilitate();
					} else {
						messageHandler.prisonSlave(enemyPlayerList[i].id ,  selfBuildingId ,
						                                     selectedName);
					}
				} else {
					messageHandler.prisonSlave(enemyPlayerList[i].id ,  selfBuildingId ,
					                                     selectedName);
				}

			}
		}
	}

	public void Close()
	{
		MyUI_SceneMgr.Instance().CloseUI((int)MyUIEnum.POP_UI.PrisionUI);
	}
}
