/*
 * Drives the ring-task panel. Start reads the ring count and current task from Daily_DataManage
 * and fills the progress bar, digit sprites, target text, star row, two reward rows and three
 * button states. Button handlers open confirm dialogs whose callbacks (refreshContinue,
 * finishContinue) check local conditions and diamonds before sending a request through
 * Daily_SendMessageHandler. refreshBack and quickfinish are public entry points that redraw the
 * panel. maxCount is set in Start to the total ring count minus one and is the shared threshold:
 * the code treats a count equal to maxCount + 1 as the finished state.
 */
using UnityEngine;

/// <summary>
/// 星环天书
/// </summary>
public class xinhuanShow : MonoBehaviour
{
	public UISprite completeReward_label1;
	public UISprite completeReward_label2;
	public UILabel description1;
	public UILabel description3;
	public UISlider myProgress;
	public UILabel myProgressText;
	public UISlicedSprite ShowCount;
	public UISlicedSprite ShowCount2;
	public UILabel destination;
	public UILabel map;
	public UISlicedSprite[] star;
	/// <summary>
	/// Two rows of reward slots, both filled by SetEncourage: afterFiveCircle with the extra reward
	/// task, nowCircle with the current task.
	/// </summary>
	public AwardItem[] afterFiveCircle;
	public AwardItem[] nowCircle;
	public UISlicedSprite lingqu_btn;
	public GameObject wangcheng_btn;
	public GameObject shuaxing_btn;
	public UIAtlas grayAtlas;
	public UIAtlas colorAtlas;

	/// <summary>
	/// Diamond prices for quick finish and star refresh. Both are read from the constant table in
	/// Start, shown in the spend dialogs and checked in finishContinue and refreshContinue.
	/// </summary>
	private int kuaishuwancheng_count;
	private int refresh_count;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance() returns null whenever no panel is
	/// alive.
	/// </summary>
	private static xinhuanShow mInstance;

	/// <summary>
	/// Newcomer guide found in Start. When present, it makes showRefresh return early and is
	/// advanced after a refresh confirm.
	/// </summary>
	private BaseUIGuide guide;
	private string OneName = "48_QJ_Area02_06";
	private string TwoName = "48_QJ_Area02_07";
	private string ThreeName = "48_QJ_Area02_08";
	private string FourName = "48_QJ_Area02_09";
	private string FiveName = "48_QJ_Area02_05";
	/// <summary>
	/// Sprite name pairs passed to grayOrShowButton, gray versus enabled: the yuan pair is for the
	/// refresh button and the tiao pair for the finish button.
	/// </summary>
	private string yuan_gray_btn = "39_AN_Area01_01";
	private string yuan_show_btn = "48_AN_Area02_01";
	private string tiao_gray_btn = "48_AN_Area01_03";
	private string tiao_show_btn = "48_AN_Area01_01";

	/// <summary>
	/// Replaced in Start by GetXinghuanTotalCount() - 1. With a total of 21 it becomes 20, and a
	/// count of 21 then counts as finished.
	/// </summary>
	private int maxCount = 20;

	public static xinhuanShow Instance()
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

	void Start()
	{
		refresh_count = QJFile.Instance().getConstantTableValue("reset_daily_quest_level_diamond");
		kuaishuwancheng_count = QJFile.Instance().getConstantTableValue("rapid_completion_daily_quest_diamond");

		//then find other sprite by the number
		maxCount = Daily_DataManage.getInstance().GetXinghuanTotalCount() - 1;
		// Tens and units digits as sprite names: maxCount 20 gives "2" and "0".
		completeReward_label1.spriteName = string.Empty + (maxCount / 10);
		completeReward_label2.spriteName = string.Empty + (maxCount % 10);


		description1.text = "1.每天可完成" + maxCount + "环任务获得海量奖励";
		description3.text = "3.完成" + maxCount + "环星环天书可获得额外奖励";

		int allComplete = Daily_DataManage.getInstance().getXingHuanTianShuCounts();
		// The finished count (maxCount + 1) is clamped to maxCount, so the progress bar and digits
		// do not go past the shown total.
		if (allComplete == maxCount + 1)
		{
			allComplete = maxCount;
		}
		SetProgress(allComplete);
		SetShowCount(allComplete);
		DailyTaskPrototype dailyPro = Daily_DataManage.getInstance().getCurrentXingHuanTianShuTask();
		// Everything below, including the button states and the guide lookup, runs only when a
		// current task exists.
		if (dailyPro != null)
		{
			MonsterType mType = QJFile.Instance().GetMonsterType(dailyPro.taskTargetId);
			// Cleared first so that, if no monster or NPC with a known scene matches the target
			// id, the labels stay empty instead of keeping older text.
			destination.text = string.Empty;
			map.text = string.Empty;
			// The target id is tried as a monster type first, and as an NPC type only when no
			// monster matches.
			if (mType != null)
			{
				string des = mType.name;

				TeleportAndTown tt = QJFile.Instance().GetTeleport(dailyPro.taskTargetSceneId);
				if (tt != null)
				{
					string map = tt.sceneRealName;

					SetDestinationAndMap(des, dailyPro.taskCompleteCounts, dailyPro.taskObjectCount, map);
				}
			}
			else
			{
				NpcType NPCType = QJFile.Instance().GetNpcType(dailyPro.taskTargetId);
				if (NPCType != null)
				{
					string des = NPCType.name;

					TeleportAndTown tt = QJFile.Instance().GetTeleport(dailyPro.taskTargetSceneId);
					if (tt != null)
					{
						string map = tt.sceneRealName;

						SetDestinationAndMap(des, dailyPro.taskCompleteCounts, dailyPro.taskObjectCount, map);
					}
				}
			}
			DailyTaskPrototype dailyProNowCircle = Daily_DataManage.getInstance().getXingHuanTianShuEncourage();
			SetEncourage(dailyProNowCircle, afterFiveCircle);
			SetEncourage(dailyPro, nowCircle);
			setStar(dailyPro.startLevel);

			showQinQu();
			showRefresh();
			showFinish();

			// guide is assigned only after showRefresh has run. The newcomer check in showRefresh
			// therefore sees it only on later calls, such as refreshBack or a repeated Start.
			guide = BaseUIGuide.GetExistGuide(gameObject);
			if (guide != null)
			{
				guide.ShowKidChat();
			}
		}
	}
	/// <summary>
	/// Sets the encourage.
	/// 设置奖励显示
	/// </summary>
	/// <param name='taskPrototype'>
	/// Task prototype.
	/// </param>
	void SetEncourage(DailyTaskPrototype taskPrototype, AwardItem[] awardItems)
	{
		// Every slot is shown first; slots left unfilled are hidden again at the end.
		for (int i = 0; i < awardItems.Length; i++)
		{
			awardItems[i].gameObject.SetActive(true);
		}
		int itemNumber = 0;//累积奖励物品数量
		// This is false only for an empty array, in which case nothing is filled.
		if (itemNumber < awardItems.Length)
		{
			float relate = 0f;
			// Rewards scale by 1.19 to the power startLevel - 1, with level 0 treated like level
			// 1. At level 3 the factor is 1.19² ≈ 1.4161.
			if (taskPrototype.startLevel == 0)
			{
				relate = Mathf.Pow(1.19f, 0);
			}
			else
			{
				relate = Mathf.Pow(1.19f, taskPrototype.startLevel - 1);
			}
			//奖励绑定金币
			int gold = Mathf.CeilToInt(taskPrototype.encourageCoin * relate);
			// Gold rounds up while the other amounts truncate. With factor 1.4161, coin 100 gives
			// 142 and diamond 10 gives 14.
			if (gold > 0)
			{
				// Each positive amount takes the next slot, in the order gold, diamond,
				// experience, the two numbered currencies, then items. Currencies use fixed icon
				// names and tooltip item ids.
				awardItems[itemNumber].SetText("gold", gold, CGlobal.QJ_NONE);
				awardItems[itemNumber].GetComponent<ClickShowToolTips>().SetItemId(90);
				itemNumber++;
			}
			//奖励绑定钻石
			int diamond = (int)(taskPrototype.encourageDiamond * relate);
			if (diamond > 0)
			{
				awardItems[itemNumber].SetText("diamond", diamond, CGlobal.QJ_NONE);
				awardItems[itemNumber].GetComponent<ClickShowToolTips>().SetItemId(82);
				itemNumber++;
			}
			//奖励经验
			int exp = (int)(taskPrototype.encourageExp * relate);
			if (exp > 0)
			{
				awardItems[itemNumber].SetText("experience", exp, CGlobal.QJ_NONE);
				awardItems[itemNumber].GetComponent<ClickShowToolTips>().SetItemId(164);
				itemNumber++;
			}
			//奖励友情点
			int wuhun = (int)(taskPrototype.encourageWuhun * relate);
			if (wuhun > 0)
			{
				awardItems[itemNumber].SetText("51", wuhun, CGlobal.QJ_NONE);
				awardItems[itemNumber].GetComponent<ClickShowToolTips>().SetItemId(91);
				itemNumber++;
			}
			//奖励灵修
			int lingxiu = (int)(taskPrototype.encourageLingxiu * relate);
			if (lingxiu > 0)
			{
				awardItems[itemNumber].SetText("52", lingxiu, CGlobal.QJ_NONE);
				awardItems[itemNumber].GetComponent<ClickShowToolTips>().SetItemId(92);
				itemNumber++;
			}
			//奖励物品
			foreach (int key in taskPrototype.encourage.Keys)
			{
				// Items are added only while slots remain; surplus entries are dropped in the
				// dictionary's key order.
				if (itemNumber < awardItems.Length)
				{ //判断奖励物品数量有没有超过显示奖励VALUE的数量
					int itemId = key;
					FItem tItem = QJFile.Instance().GetFItem(itemId);
					if (tItem != null)//非法物品跳过
					{
						int icon = tItem.IconId;
						int quality = tItem.Quality;
						int num = taskPrototype.encourage[key];

						//向显示奖励的物品设置信息
						awardItems[itemNumber].SetText(icon.ToString(), num, quality);
						awardItems[itemNumber].GetComponent<ClickShowToolTips>().SetItemId(itemId);
						itemNumber++;
					}
				}
			}
		}
		//将后续的显示奖励物品隐藏
		for (int i = itemNumber; i < awardItems.Length; i++)
		{
			awardItems[i].gameObject.SetActive(false);
		}
	}

	void showQinQu()
	{
		bool canLing = false;
		int allComp = Daily_DataManage.getInstance().getXingHuanTianShuCounts();
		bool isAllComplete = Daily_DataManage.getInstance().isXingHuanTianShuAllComplete();
		// The claim button opens only when the count is maxCount + 1, all tasks are reported
		// complete, and the completed task has taskState 1.
		if (allComp == maxCount + 1 && isAllComplete)
		{
			DailyTaskPrototype complete = Daily_DataManage.getInstance().getIsCompleteXingHuanTianShuTask();
			if (complete != null)
			{
				if (complete.taskState == 1)
				{
					canLing = true;
				}
			}
		}
		if (canLing)
		{
			lingqu_btn.spriteName = "C_Button01";
			// The collider is on the sprite's parent, so toggling it is what makes the button
			// clickable or not.
			lingqu_btn.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = true;

			// This dialog opens each time the method runs in the claimable state, including every
			// Start.
			MyUI_SceneMgr.Instance().OpenDialog("恭喜完成星环天书，请领取额外奖励");
		}
		else
		{
			lingqu_btn.spriteName = "C_Button03";
			lingqu_btn.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = false;
		}
	}

	void showRefresh()
	{
		if (guide != null)
		{
			//是新手不能按
			return;
		}
		// Refresh is disabled at five stars or once the count reaches maxCount + 1. The sprite
		// name chosen below follows the same flag.
		bool isCanSelect = true;
		//当星度是5星的时候无法刷新
		DailyTaskPrototype taskPrototype = Daily_DataManage.getInstance().getCurrentXingHuanTianShuTask();
		if (taskPrototype != null)
		{
			if (taskPrototype.startLevel >= 5)
			{
				isCanSelect = false;
			}
		}
		//如果是完成所有任务 提示刷星按钮为灰色不能点
		int curSelect = Daily_DataManage.getInstance().getXingHuanTianShuCounts();
		if (curSelect == maxCount + 1)
		{
			isCanSelect = false;
		}
		if (isCanSelect)
		{
			grayOrShowButton(shuaxing_btn, yuan_show_btn, isCanSelect);
		}
		else
		{
			grayOrShowButton(shuaxing_btn, yuan_gray_btn, isCanSelect);
		}
	}

	void showFinish()
	{
		bool isCanLing = true;
		bool selAllComplete = Daily_DataManage.getInstance().isXingHuanTianShuAllComplete();
		int count = Daily_DataManage.getInstance().getXingHuanTianShuCounts();
		// The finish button is grayed (gray atlas, disabled collider) only when all tasks are
		// complete and the count is maxCount + 1.
		if (selAllComplete && count == maxCount + 1)
		{
			isCanLing = false;
		}
		changeAtlas(wangcheng_btn, isCanLing);
		if (isCanLing)
		{
			grayOrShowButton(wangcheng_btn, tiao_show_btn, isCanLing);
		}
		else
		{
			grayOrShowButton(wangcheng_btn, tiao_gray_btn, isCanLing);
		}
	}

	/// <summary>
	/// 快速完成
	/// </summary>
	public void quickfinish()
	{
		// Reruns the whole Start setup: it reloads the costs and redraws every part of the panel.
		Start();
	}

	/// <summary>
	/// Sets the progress.
	/// 设置进度条
	/// </summary>
	/// <param name='number'>
	/// Number.
	/// </param>
	void SetProgress(int number)
	{
		if (null != myProgress && null != myProgressText)
		{
			// Below maxCount the shown count is number - 1; for number 5 and maxCount 20 the text
			// reads 4/20 and the slider 0.2. At or above maxCount, the full number is shown only
			// when all tasks are complete.
			if (number < maxCount)
			{
				myProgress.sliderValue = ((float)(number - 1)) / ((float)maxCount);
				myProgressText.text = "星环环数 : " + (number - 1) + "/" + maxCount;
			}
			else
			{
				bool allComplete = Daily_DataManage.getInstance().isXingHuanTianShuAllComplete();
				if (allComplete)
				{
					myProgress.sliderValue = ((float)(number)) / ((float)maxCount);
					myProgressText.text = "星环环数 : " + (number) + "/" + maxCount;
				}
				else
				{
					myProgress.sliderValue = ((float)(number - 1)) / ((float)maxCount);
					myProgressText.text = "星环环数 : " + (number - 1) + "/" + maxCount;
				}
			}
		}
	}

	/// <summary>
	/// Sets the show count.
	/// 设置显示的循环环数
	/// </summary>
	/// <param name='number'>
	/// Number.
	/// </param>
	void SetShowCount(int number)
	{
		if (ShowCount == null || ShowCount2 == null)
		{
			return;
		}
		// Digit sprites named by tens and units: 7 gives "0" and "7", and 15 gives "1" and "5".
		ShowCount.spriteName = string.Empty + (number / 10);
		ShowCount2.spriteName = string.Empty + (number % 10);
	}

	/// <summary>
	/// Sets the destination and map.
	/// 设置目的地及地图
	/// </summary>
	/// <param name='des'>
	/// Des.
	/// </param>
	/// <param name='mapName'>
	/// Map name.
	/// </param>
	void SetDestinationAndMap(string des, int nowCount, int max, string mapName)
	{
		if (null != destination && null != map)
		{
			// NGUI bracketed hex color codes tint each part; [-] ends the current color.
			destination.text = "[37ff10]" + des + "[-]  [ff960d][" + nowCount + "/" + max + "][-]";
			map.text = "[00660e]" + mapName + "[-]";
		}
	}
	/// <summary>
	/// 设置星级显示
	/// </summary>
	/// <param name="number"></param>
	void setStar(int number)
	{
		if (star != null)
		{
			// Exactly five stars are toggled, and the first number of them are enabled: 0 hides
			// all, 5 or more shows all.
			for (int i = 0; i < 5; i++)
			{
				if (i < number)
				{
					star[i].enabled = true;
				}
				else
				{
					star[i].enabled = false;
				}
			}
		}
	}
	/// <summary>
	/// 刷星
	/// </summary>
	void refresh()
	{
		// Opens a cost confirmation that names refreshContinue on this GameObject as its confirm
		// callback.
		MyUI_SceneMgr.Instance().OpenSpendDialog("是否消耗" + refresh_count + "个钻石刷星?\n星数越多奖励越高。", gameObject, "refreshContinue",
		"shuaxingSpend");
	}

	/// <summary>
	/// Returns true when the refresh must not go ahead. That is the case when the building from
	/// getLingXiuDianBuilding holds message 1110, or when the count is maxCount + 1.
	/// </summary>
	bool isCanRefreshBtn()
	{
		long buildingID1 = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding().playerBuildingId;
		bool isRefreshSwith = Home_PlayerDataManage.getInstance().buildingMsgContains(buildingID1, 1110);
		if (isRefreshSwith)
		{
			return true;
		}

		if ((int)Daily_DataManage.getInstance().getXingHuanTianShuCounts() == maxCount + 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 刷星确认
	/// </summary>
	void refreshContinue()
	{
		// A true result here blocks the refresh entirely.
		if (isCanRefreshBtn())
		{
			return;
		}

		int diamond = Person_RoleInfo.Instance().diamond;
		// Diamonds are checked locally against refresh_count. The request is sent only for a
		// current task below five stars.
		if (diamond >= refresh_count)
		{
			DailyTaskPrototype daily = Daily_DataManage.getInstance().getCurrentXingHuanTianShuTask();
			if (daily != null)
			{
				if (daily.startLevel < 5)
				{
					Daily_SendMessageHandler s = new Daily_SendMessageHandler();
					s.xingHuanTianShuStartUpata(daily.taskId);
					s = null;
				}
			}
			// The guide step advances whenever diamonds suffice, even if no request was sent.
			if (guide != null)
			{
				guide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
			}
		}
		else
		{
			// Opens the recharge dialog through Invoke, 0.1 seconds later.
			Invoke("buyDiamond", 0.1f);
		}
	}
	/// <summary>
	/// 前往充值中心
	/// </summary>
	void buyDiamond()
	{
		MyUI_SceneMgr.Instance().openRechargeDialog();
	}
	/// <summary>
	/// 请求完成刷星
	/// </summary>
	public void refreshBack()
	{
		// Redraws only the current-task rewards, the stars and the refresh button. Progress, the
		// other reward row and the other buttons are left unchanged.
		DailyTaskPrototype dailyPro = Daily_DataManage.getInstance().getCurrentXingHuanTianShuTask();
		if (dailyPro != null)
		{
			SetEncourage(dailyPro, nowCircle);
			setStar(dailyPro.startLevel);
		}
		showRefresh();
	}
	/// <summary>
	/// 自动寻路
	/// </summary>
	void follow()
	{
		//有队伍但不是队长，不执行自动寻路

		if (Team_Mgr.Instance() != null)
		{
			// A team member who is not leader (isLeader != 1) gets no auto-path. Players without a
			// team, or without team data, go on.
			if (Team_Mgr.Instance().IsHaveTeam())
			{
				if (Person_RoleInfo.Instance() != null)
				{
					Team_Dat team_data = Team_Mgr.Instance().GetTeamDatabyId(Person_RoleInfo.Instance().Id);
					if (team_data != null)
					{
						if (team_data.isLeader != (short)1)
						{
							return;
						}
					}
				}
			}
		}
		DailyTaskPrototype dailyPro = Daily_DataManage.getInstance().getCurrentXingHuanTianShuTask();
		if (dailyPro != null)
		{
			// Only an unfinished task (taskState 0) closes the panel and starts pathing.
			if (dailyPro.taskState == 0)
			{
				close();
				AutoPath();
			}
		}
	}

	/// <summary>
	/// 自动路径
	/// </summary>
	public static bool AutoPath()
	{
		// Static, so it can be called without an open panel. It returns true only when a path was
		// started.
		DailyTaskPrototype dailyPro = Daily_DataManage.getInstance().getCurrentXingHuanTianShuTask();
		if (dailyPro != null)
		{
			if (dailyPro.taskState == 0)
			{
				TaskPathData data = new TaskPathData();
				data.SceneId = dailyPro.taskTargetSceneId;
				data.TargetId = dailyPro.taskTargetId;
				data.TaskId = dailyPro.taskId;
				TaskListen.Instance().StartAutoPath(data);
				TeleportAndTown tt = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
				// The path is stored in CGlobal only when the player's current scene has a
				// teleport entry; pathing has already started either way.
				if (tt != null)
				{
					CGlobal.setXinghuanTaskPath(data);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 完成
	/// </summary>
	void finish()
	{
		// Below VIP level 4, a recharge prompt appears whose confirm calls GoCharge. Other players
		// get a cost confirmation that calls finishContinue.
		if (VIP_DataManage.getInstance().getPlayerVIPLevel() < 4)
		{
			MyUI_SceneMgr.Instance().OpenDialog("对不起，您还未成为VIP4级用户,赶紧去充值体验吧!", gameObject, "GoCharge", string.Empty, "充值", "取消", false, false);
		}
		else
		{
			MyUI_SceneMgr.Instance().OpenSpendDialog("是否消耗" + kuaishuwancheng_count + "个钻石快速完成任务？",
				gameObject,
				"finishContinue",
				"xhSpend");
		}
	}

	void GoCharge()
	{
		CreateSecondaryUI.Instance().OpenRecharge();
	}

	/// <summary>
	/// 是否不能立即完成
	/// </summary>
	/// <returns></returns>
	bool isCanFinish()
	{
		// True means quick finish is blocked, either because building message 1109 is present or
		// because the count is at maxCount + 1.
		long buildingID1 = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding().playerBuildingId;
		bool is1 = Home_PlayerDataManage.getInstance().buildingMsgContains(buildingID1, 1109);
		if (is1)
		{
			return true;
		}

		if ((int)Daily_DataManage.getInstance().getXingHuanTianShuCounts() == maxCount + 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 完成确认
	/// </summary>
	void finishContinue()
	{
		if (isCanFinish())
		{
			return;
		}

		int diamond = Person_RoleInfo.Instance().diamond;
		// Unlike refreshContinue, there is no star-level check: any current task is sent for
		// completion once diamonds cover the cost.
		if (diamond >= kuaishuwancheng_count)
		{
			DailyTaskPrototype daily = Daily_DataManage.getInstance().getCurrentXingHuanTianShuTask();
			if (daily != null)
			{
				Daily_SendMessageHandler s = new Daily_SendMessageHandler();
				s.xingHuanTianShuComplete(daily.taskId);
				s = null;
			}
		}
		else
		{
			Invoke("openRecharge", 0.1f);
		}
	}

	void openRecharge()
	{
		MyUI_SceneMgr.Instance().openRechargeDialog();
	}

	/// <summary>
	/// 领取奖励
	/// </summary>
	void getPrizeFiveOther()
	{
		// The claim is sent only when all tasks are complete and a completed task exists. The
		// button is grayed and its collider disabled right away, without waiting for a reply.
		bool shuxingAllComplete = Daily_DataManage.getInstance().isXingHuanTianShuAllComplete();
		if (shuxingAllComplete)
		{
			DailyTaskPrototype complete = Daily_DataManage.getInstance().getIsCompleteXingHuanTianShuTask();
			Daily_SendMessageHandler s = new Daily_SendMessageHandler();
			if (complete != null)
			{
				s.dailyTaskEncourage(complete.taskId);
				s = null;

				lingqu_btn.spriteName = "C_Button03";
				lingqu_btn.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = false;
			}
		}
		else
		{
			MyUI_SceneMgr.Instance().OpenDialog("未完成所有任务 不能领取奖励");
		}
	}

	void close()
	{
		MyUI_SceneMgr.Instance().CloseUI(58);
	}
	//UIImageButton-> BoxCollider->UISprite
	public static void grayOrShowButton(GameObject button, string Showname, bool isShow)
	{
		// Each of the three components is optional; whichever exist get the enabled flag or the
		// sprite name. GetComponentInChildren checks the button itself before its children.
		BoxCollider box = button.GetComponent<BoxCollider>();
		if (box)
		{
			box.enabled = isShow;
		}

		UIImageButton imgButton = button.GetComponent<UIImageButton>();
		if (imgButton)
		{
			imgButton.normalSprite = Showname;
		}

		UISprite sprite = button.GetComponentInChildren<UISprite>();
		if (sprite)
		{
			sprite.spriteName = Showname;
		}
	}

	void changeAtlas(GameObject button, bool isShow)
	{
		// Used only for the finish button, swapping between colorAtlas and grayAtlas alongside the
		// sprite name change.
		UISprite sprite = button.GetComponentInChildren<UISprite>();
		if (sprite)
		{
			if (isShow)
			{
				sprite.atlas = colorAtlas;
			}
			else
			{
				sprite.atlas = grayAtlas;
			}
		}
	}

	/// <summary>
	/// 领取奖励
	/// </summary>
	public static void GetReward()
	{
		// Static claim path that works without an open panel. It sends nothing when the count
		// equals GetXinghuanTotalCount(), the same value instances compare as maxCount + 1.
		DailyTaskPrototype complete = Daily_DataManage.getInstance().getIsCompleteXingHuanTianShuTask();
		if (complete != null)
		{
			int aa = Daily_DataManage.getInstance().getXingHuanTianShuCounts();
			if (aa == Daily_DataManage.getInstance().GetXinghuanTotalCount())
			{
				return;
			}
			Daily_SendMessageHandler s = new Daily_SendMessageHandler();
			s.dailyTaskEncourage(complete.taskId);
			s = null;
		}
	}
}
