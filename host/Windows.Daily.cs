// The daily windows the game opens itself: UI 47, the arrival title; the main screen's scene name, which
// also carries the online timer and its icon; UI 62, the golden eggs after a boss fight or a task;
// UI 58 the ring quest, UI 87 the bounty, and UI 75 the pop-up when a ring or bounty task is done;
// UI 48, the activity hub, and what its entries open: UI 49 the day's tasks, 59 the sign-in, 60 the
// treasure hunt (with 61, the dig), 63 the card draw, 57 the hero kill; UI 84 the quick functions, 88 the time-limited
// missions; UI 36 the world map; UI 105 a scene's options; the city's NPCs whose talk is a scene's
// script (the well keeper's options, the meditation master's timer).
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterDaily()
	{
		Frames.RegisterPrefab("UI/SceneTitle", SceneTitle);
		Frames.RegisterPrefab("A_NewUIPerfabs/HeroKillReward", HeroKillReward);
		Frames.RegisterPrefab("A_NewUIPerfabs/XinhuanUI", XinhuanUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/ShangjinUI", ShangjinUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DailyChainComplete", DailyChainComplete);
		Frames.RegisterPrefab("A_NewUIPerfabs/DailyActivity_Activity", ActivityHub);
		foreach (int id in new int[] { 45, 49, 57, 58, 59, 63, 67, 81, 86, 87 })
		{
			int window = id;
			Frames.RegisterPrefab("Host/ActivityTag" + window, delegate { return ActivityTag(window); });
		}
		Frames.RegisterPrefab("A_NewUIPerfabs/DailyActivity_Content", DailyContent);
		Frames.RegisterPrefab("UI/DailyActivity_Content", DailyContent);
		Frames.RegisterPrefab("Host/DailyActivityItem", DailyActivityItem);
		Frames.RegisterPrefab("Host/DailyPropItem", DailyPropItem);
		Frames.RegisterPrefab("A_NewUIPerfabs/SignInUI", SignIn);
		Frames.RegisterPrefab("Host/SignInDate", SignInDate);
		Frames.RegisterPrefab("Host/TreasureHunt", TreasureHunt);
		Frames.RegisterPrefab("A_NewUIPerfabs/Daily_DigTreasure", DigTreasure);
		Frames.RegisterPrefab("A_NewUIPerfabs/Daily_Treasury", Treasury);
		Frames.RegisterPrefab("A_NewUIPerfabs/FastFunctionUI", FastFunction);
		Frames.RegisterPrefab("A_NewUIPerfabs/TimeLimitMission", TimeLimitMission);
		Frames.RegisterPrefab("A_NewUIPerfabs/WorldMap", WorldMap);
		Frames.RegisterPrefab("A_NewUIPerfabs/Daily_HeroKill", HeroKill);
		Frames.RegisterPrefab("A_NewUIPerfabs/SceneJHUI", SceneOptions);
		Frames.RegisterPrefab("Host/SceneJHItem", SceneOption);
		Frames.RegisterPrefab("NPC/npc_103", delegate { return Npc("npc_103"); });
		Frames.RegisterPrefab("NPC/npc_104", delegate { return Npc("npc_104"); });
	}

	// UI 58 (with its step guide): the ring count and progress, the target and its map, the stars, the rewards of this ring
	// and of the whole chain, and the refresh / follow / finish / claim / close buttons.
	static GameObject XinhuanUI()
	{
		GameObject root = Build.Root("XinhuanUI");
		root.AddComponent<MyUI_Id>().Id = 58;
		xinhuanShow show = root.AddComponent<xinhuanShow>();
		XinghuanUIGuide guide = root.AddComponent<XinghuanUIGuide>();
		guide.guideId = RalmeviaGuideButtonID.XingHuanGuide;
		guide.isXinghuanUI = true;
		show.completeReward_label1 = Build.Add<UISprite>(root, "Total1");
		show.completeReward_label2 = Build.Add<UISprite>(root, "Total2");
		show.description1 = Build.Label(root, "Description1", string.Empty);
		show.description3 = Build.Label(root, "Description3", string.Empty);
		show.myProgress = Build.Add<UISlider>(root, "Progress");
		show.myProgressText = Build.Label(root, "ProgressText", string.Empty);
		show.ShowCount = Build.Add<UISlicedSprite>(root, "Count1");
		show.ShowCount2 = Build.Add<UISlicedSprite>(root, "Count2");
		show.destination = Build.Label(root, "Destination", string.Empty);
		show.map = Build.Label(root, "Map", string.Empty);
		show.star = new UISlicedSprite[5];
		for (int i = 0; i < 5; i++)
		{
			show.star[i] = Build.Add<UISlicedSprite>(root, "Star" + (i + 1));
		}
		show.afterFiveCircle = Awards(root, "ChainAward");
		show.nowCircle = Awards(root, "RingAward");
		show.lingqu_btn = Build.Add<UISlicedSprite>(Build.Button(root, "ClaimBtn", root, "getPrizeFiveOther"), "Sprite");
		show.wangcheng_btn = ImageButton(root, "FinishBtn", "finish").gameObject;
		show.shuaxing_btn = ImageButton(root, "RefreshBtn", "refresh").gameObject;
		show.grayAtlas = Build.Add<UIAtlas>(root, "GrayAtlas");
		show.colorAtlas = Build.Add<UIAtlas>(root, "ColorAtlas");
		Build.Button(root, "FollowBtn", root, "follow");
		Build.Button(root, "CloseBtn", root, "close");
		return root;
	}

	// UI 87: as the ring quest, with a border per star level, and its step guide.
	static GameObject ShangjinUI()
	{
		GameObject root = Build.Root("ShangjinUI");
		root.AddComponent<MyUI_Id>().Id = 87;
		ShangjinShow show = root.AddComponent<ShangjinShow>();
		root.AddComponent<ShangjinUIGuide>().guideId = RalmeviaGuideButtonID.ShangjinGuide;
		show.countDes = Build.Label(root, "Total", string.Empty);
		show.myProgress = Build.Add<UISlider>(root, "Progress");
		show.myProgressText = Build.Label(root, "ProgressText", string.Empty);
		show.destination = Build.Label(root, "Destination", string.Empty);
		show.map = Build.Label(root, "Map", string.Empty);
		show.normalBorders = new UISprite[5];
		show.selectedBorders = new UISprite[5];
		for (int i = 0; i < 5; i++)
		{
			show.normalBorders[i] = Build.Add<UISprite>(root, "Border" + (i + 1));
			show.selectedBorders[i] = Build.Add<UISprite>(root, "Selected" + (i + 1));
		}
		show.afterFiveCircle = Awards(root, "ChainAward");
		show.nowCircle = Awards(root, "TaskAward");
		show.lingqu_btn = ImageButton(root, "ClaimBtn", "GetExtraPrize");
		show.wangcheng_btn = ImageButton(root, "FinishBtn", "Finish");
		show.shuaxing_btn = ImageButton(root, "RefreshBtn", "Refresh");
		Build.Button(root, "FollowBtn", root, "Follow");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// Five reward cells (icon, count) with their tooltips.
	static AwardItem[] Awards(GameObject parent, string name)
	{
		AwardItem[] items = new AwardItem[5];
		for (int i = 0; i < 5; i++)
		{
			items[i] = Build.Add<AwardItem>(parent, name + (i + 1));
			items[i].sprite = Build.Add<UISprite>(items[i].gameObject, "Icon");
			items[i].labelcount = Build.Label(items[i].gameObject, "Count", string.Empty);
			items[i].gameObject.AddComponent<ClickShowToolTips>();
		}
		return items;
	}

	// A button with its normal and disabled sprites.
	static UIImageButton ImageButton(GameObject parent, string name, string functionName)
	{
		GameObject button = Build.Button(parent, name, parent, functionName);
		UIImageButton image = button.AddComponent<UIImageButton>();
		image.target = Build.Add<UISprite>(button, "Sprite");
		image.normalSprite = "Button_Normal";
		image.disabledSprite = "Button_Disabled";
		return image;
	}

	// UI 75: the ring (xinhuanComplete) or bounty (ShangjinComplete) count done of the total; the
	// one not wanted is removed by who opens it.
	static GameObject DailyChainComplete()
	{
		GameObject root = Build.Root("DailyChainComplete");
		root.AddComponent<MyUI_Id>().Id = 75;
		UISlicedSprite[] digits = new UISlicedSprite[4];
		for (int i = 0; i < 4; i++)
		{
			digits[i] = Build.Add<UISlicedSprite>(root, "Digit" + (i + 1));
		}
		xinhuanComplete ring = root.AddComponent<xinhuanComplete>();
		ring.number_1 = digits[0];
		ring.number_2 = digits[1];
		ring.total_1 = digits[2];
		ring.total_2 = digits[3];
		ring.shangjinLabel = Build.Label(root, "ShangjinLabel", "赏金");
		ShangjinComplete bounty = root.AddComponent<ShangjinComplete>();
		bounty.number_1 = digits[0];
		bounty.number_2 = digits[1];
		bounty.total_1 = digits[2];
		bounty.total_2 = digits[3];
		bounty.xinghuanLabel = Build.Label(root, "XinghuanLabel", "星环");
		Build.Button(root, "ContinueBtn", root, "buttonContinue");
		Build.Button(root, "CloseBtn", root, "buttonColse");
		return root;
	}

	// The town's picture shown on arriving there; it fades and closes itself.
	static GameObject SceneTitle()
	{
		GameObject root = Build.Root("SceneTitle");
		root.AddComponent<MyUI_Id>().Id = 47;
		sceneTitle title = root.AddComponent<sceneTitle>();
		title.pic = Build.Add<UISlicedSprite>(root, "Pic");
		return root;
	}

	// On the main screen (MainCityUI): the scene's name, and the online reward's icon its timer lights
	// (tapped, it opens the welfare window).
	static void MainScreenSceneName(GameObject parent)
	{
		GameObject title = Build.Child(parent, "SceneName");
		title.AddComponent<ShowSceneName>().label = Build.Label(title, "Label", string.Empty);
		TimerReward timer = title.AddComponent<TimerReward>();
		GameObject icon = Build.Button(title, "OnlineReward", title, "ShowReward");
		timer.iconButton = icon.AddComponent<UIImageButton>();
		timer.iconButton.target = Build.Add<UISprite>(icon, "Icon");
		timer.iconBlink = Build.Child(icon, "Blink");
		timer.iconBlink.SetActive(false);
	}

	// UI 62: five eggs, each with its hammer (the swinging sprite under it) and its burst; the boss
	// fight's rating and rewards, or the task's rewards.
	static GameObject HeroKillReward()
	{
		GameObject root = Build.Root("HeroKillReward");
		root.AddComponent<MyUI_Id>().Id = 62;
		Daily_HeroKillReward reward = root.AddComponent<Daily_HeroKillReward>();
		reward.heroKillBgObj = Build.Child(root, "HeroKillBg");
		reward.battleLevel = Build.Add<UISprite>(reward.heroKillBgObj, "Level");
		reward.levelSpriteName = new string[] { "C", "B", "A" };
		reward.rewardMsg = Build.Label(reward.heroKillBgObj, "RewardMsg", string.Empty);
		reward.taskBgObj = Build.Child(root, "TaskBg");
		reward.taskRewardMsg = Build.Label(reward.taskBgObj, "RewardMsg", string.Empty);
		reward.eggSpriteNames = new string[] { "egg", "egg_broken" };
		reward.hammerRotateCenter = new GameObject[5];
		reward.egg = new UISprite[5];
		reward.eggEffects = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			reward.egg[i] = Build.Add<UISprite>(root, "Egg" + (i + 1));
			Build.Button(reward.egg[i].gameObject, "Button", root, "GetEggReward" + (i + 1));
			reward.hammerRotateCenter[i] = Build.Child(root, "Hammer" + (i + 1));
			Build.Add<UISprite>(reward.hammerRotateCenter[i], "Sprite");
			reward.eggEffects[i] = Build.Child(root, "Effect" + (i + 1));
			reward.eggEffects[i].SetActive(false);
		}
		reward.hammerSoundPath = "Sound/Hammer";
		reward.eggSoundPath = "Sound/Egg";
		Build.Button(root, "CloseBtn", root, "Close");
		Build.Button(root, "VipBtn", root, "buttonOpenVIP");
		return root;
	}

	// UI 48: an entry per activity (its lock mark; the level opens its collider), each with the tag
	// that opens its window, the today-tasks category and a blinking reminder.
	static GameObject ActivityHub()
	{
		GameObject root = Build.Root("DailyActivity_Activity");
		root.AddComponent<MyUI_Id>().Id = 48;
		DailyActivity_Activity hub = root.AddComponent<DailyActivity_Activity>();
		hub.signIn = ActivityEntry(root, "SignIn", "Host/ActivityTag59");
		hub.tiandibaoku = ActivityEntry(root, "Treasury", "Host/ActivityTag63");
		hub.today = ActivityEntry(root, "Today", "Host/ActivityTag49");
		hub.huanleyao = ActivityEntry(root, "Huanleyao", "Host/ActivityTag81");
		hub.leitai = ActivityEntry(root, "Arena", "Host/ActivityTag67");
		hub.xinhuan = ActivityEntry(root, "Ring", "Host/ActivityTag58");
		hub.LCSL = ActivityEntry(root, "Tower", "Host/ActivityTag45");
		hub.shangjin = ActivityEntry(root, "Bounty", "Host/ActivityTag87");
		hub.jiudao = ActivityEntry(root, "Jiudao", "Host/ActivityTag86");
		hub.herokill = ActivityEntry(root, "HeroKill", "Host/ActivityTag57");
		hub.herokill.collider.enabled = true;
		GameObject hunt = ActivityEntry(root, "TreasureHunt", "Host/TreasureHunt");
		hunt.collider.enabled = true;
		hunt.transform.Find("renwuzhuangtai").gameObject.SetActive(false);
		DailyActivity_Remind remind = Build.Add<DailyActivity_Remind>(hunt, "Remind");
		remind.sprite = remind.gameObject.AddComponent<UISprite>();
		GameObject type = Build.Child(root, "TodayType");
		type.AddComponent<BoxCollider>();
		type.AddComponent<DailyActivity_Type>().nameLabel = Build.Label(type, "Label", "今日目标");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	static GameObject ActivityEntry(GameObject parent, string name, string tagPrefab)
	{
		GameObject entry = Build.Child(parent, name);
		entry.AddComponent<BoxCollider>().enabled = false;
		DailyActivity_Tag tag = entry.AddComponent<DailyActivity_Tag>();
		tag.tagPrefab = Build.Prefab(tagPrefab);
		tag.isOpened = Build.Add<UISprite>(entry, "renwuzhuangtai").gameObject;
		return entry;
	}

	// What a hub entry carries to name the window it opens.
	static GameObject ActivityTag(int id)
	{
		GameObject root = Build.Root("ActivityTag" + id);
		root.AddComponent<MyUI_Id>().Id = id;
		return root;
	}

	// UI 49: a row per daily task.
	static GameObject DailyContent()
	{
		GameObject root = Build.Root("DailyActivity_Content");
		root.AddComponent<MyUI_Id>().Id = 49;
		DailyActivity_Content content = root.AddComponent<DailyActivity_Content>();
		content.grid = Build.Add<UIGrid>(root, "Grid");
		content.prefabItem = Build.Prefab("Host/DailyActivityItem");
		content.toolTipsPos = Build.Child(root, "ToolTips").transform;
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// A daily task: its name, progress, rewards, and the button to go to it or claim it.
	static GameObject DailyActivityItem()
	{
		GameObject root = Build.Root("DailyActivityItem");
		DailyActivity_Item item = root.AddComponent<DailyActivity_Item>();
		item.nameLabel = Build.Label(root, "Name", string.Empty);
		item.progressLabel = Build.Label(root, "Progress", string.Empty);
		item.progressSlider = Build.Add<UISlider>(root, "Slider");
		item.propGrid = Build.Add<UIGrid>(root, "Rewards");
		item.propItemPrefab = Build.Prefab("Host/DailyPropItem");
		GameObject button = Build.Button(root, "AttendBtn", root, "AttendButtonEvent");
		item.buttonSprite = Build.Add<UISprite>(button, "Sprite");
		item.buttonShowLabel = Build.Label(button, "Label", string.Empty);
		return root;
	}

	// A reward cell of the daily lists: icon, grade border, count and tooltip.
	static GameObject DailyPropItem()
	{
		GameObject root = Build.Root("DailyPropItem");
		root.AddComponent<BoxCollider>();
		DailyActivity_PropItem item = root.AddComponent<DailyActivity_PropItem>();
		item.sprite = Build.Add<UISlicedSprite>(root, "Icon");
		item.level = Build.Add<UISlicedSprite>(root, "Grade");
		item.amountLabel = Build.Label(root, "Count", string.Empty);
		root.AddComponent<ClickShowToolTips>();
		return root;
	}

	// UI 59: the month's days, the sign / claim button, the sign-in count, the milestone tabs with
	// their rewards and the VIP rewards.
	static GameObject SignIn()
	{
		GameObject root = Build.Root("SignInUI");
		root.AddComponent<MyUI_Id>().Id = 59;
		Daily_SignIn sign = root.AddComponent<Daily_SignIn>();
		sign.dateGrid = Build.Add<UIGrid>(root, "Dates");
		sign.ItemGrid = Build.Add<UIGrid>(root, "Rewards");
		sign.vipGrid = Build.Add<UIGrid>(root, "VipRewards");
		sign.datePrefab = Build.Prefab("Host/SignInDate");
		sign.itemPrefab = Build.Prefab("Host/DailyPropItem");
		GameObject signButton = Build.Button(root, "SignBtn", root, "Signing");
		sign.signButtonSprite = Build.Add<UISprite>(signButton, "Sprite");
		sign.buttonLabel = Build.Label(signButton, "Label", string.Empty);
		sign.monthSprite = Build.Label(root, "Month", string.Empty);
		sign.amountLabel = Build.Label(root, "Amount", string.Empty);
		string[] tabs = { "signTimes2", "signTimes5", "signTimes10", "signTimes25", "signTimesAll" };
		sign.signInButton = new UISlicedSprite[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			sign.signInButton[i] = Build.Button(root, tabs[i], root, tabs[i]).AddComponent<UISlicedSprite>();
		}
		sign.toolTipsPos = Build.Child(root, "ToolTips").transform;
		Build.Button(root, "VipBtn", root, "buttonOpenVIP");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	static GameObject SignInDate()
	{
		GameObject root = Build.Root("SignInDate");
		Daily_DateItem date = root.AddComponent<Daily_DateItem>();
		date.backSprite = Build.Add<UISprite>(root, "Back");
		date.numberSprite = Build.Label(root, "Day", string.Empty);
		date.signSprite = Build.Add<UISprite>(root, "Signed");
		date.todaySprite = Build.Add<UISprite>(root, "Today");
		return root;
	}

	// UI 60 (the hub's entry instantiates it): the maps strip with its arrows (the first map the
	// template of the others), and the extra reward with its claim button.
	static GameObject TreasureHunt()
	{
		GameObject root = Build.Root("TreasureHunt");
		root.AddComponent<MyUI_Id>().Id = 60;
		Daily_TreasureHunt hunt = root.AddComponent<Daily_TreasureHunt>();
		hunt.leftArrow = Build.Button(root, "Left", root, "GoLeft");
		hunt.rightArrow = Build.Button(root, "Right", root, "GoRight");
		hunt.mapGrid = Build.Add<UIGrid>(root, "Maps");
		GameObject map = Build.Child(hunt.mapGrid.gameObject, "Map");
		hunt.sceneMap = map.AddComponent<Daily_SceneMap>();
		hunt.sceneMap.level = Build.Label(map, "Level", string.Empty);
		hunt.sceneMap.mapName = Build.Label(map, "Name", string.Empty);
		hunt.sceneMap.mapMsg = Build.Label(map, "Message", string.Empty);
		hunt.sceneMap.buttonMsg = Build.Label(map, "ButtonText", string.Empty);
		hunt.sceneMap.button = ImageButton(map, "GoBtn", "GoTreasureHunt");
		hunt.sceneMap.mapTex = Portrait(map);
		hunt.itemGrid = Build.Add<UIGrid>(root, "Rewards");
		GameObject reward = Build.Child(hunt.itemGrid.gameObject, "Reward");
		reward.AddComponent<ClickShowToolTips>();
		Build.Add<UISprite>(reward, "Item");
		Build.Label(reward, "Label", string.Empty);
		Build.Add<UISlicedSprite>(reward, "Back_bian");
		hunt.rewardItem = reward.transform;
		hunt.rewardButton = ImageButton(root, "RewardBtn", "GetExtraReward");
		hunt.rewardButtonLabel = Build.Label(root, "RewardText", string.Empty);
		hunt.buttonDisableName = "Button_Disabled";
		Build.Button(root, "CloseBtn", root, "Close");

		StepGuide<TreasureHuntUIGuide>(root, RalmeviaGuideButtonID.XunBaoGuide, 0, "Maps/Map/GoBtn").isTreasureHuntUI = true;
		return root;
	}

	// UI 61, at the treasure: the three digs' prices and buttons.
	static GameObject DigTreasure()
	{
		GameObject root = Build.Root("Daily_DigTreasure");
		root.AddComponent<MyUI_Id>().Id = 61;
		Daily_DigTreasure dig = root.AddComponent<Daily_DigTreasure>();
		dig.labels = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			dig.labels[i] = Build.Label(Build.Button(root, "Dig" + (i + 1), root, "DigTreasure" + (i + 1)), "Label", string.Empty);
		}
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// UI 63, the card draw: nine cards (a mask over each, and what it hides), the free draws left,
	// the free-or-diamond and the magic draw.
	static GameObject Treasury()
	{
		GameObject root = Build.Root("Daily_Treasury");
		root.AddComponent<MyUI_Id>().Id = 63;
		Daily_Treasury treasury = root.AddComponent<Daily_Treasury>();
		treasury.awardMasks = new Daily_Treasury_ItemMask[9];
		treasury.awardItems = new Daily_Treasury_Item[9];
		for (int i = 0; i < 9; i++)
		{
			Daily_Treasury_Item item = Build.Add<Daily_Treasury_Item>(root, "Card" + (i + 1));
			item.s_icon = Build.Add<UISprite>(item.gameObject, "Icon");
			item.l_count = Build.Label(item.gameObject, "Count", string.Empty);
			item.diamondIcon = Build.Add<UISprite>(item.gameObject, "Diamond");
			treasury.awardItems[i] = item;
			Build.Add<UISprite>(item.gameObject, "Mask").gameObject.AddComponent<Daily_Treasury_ItemMask>().maskSpriteNames = new string[] { "mask1", "mask2", "mask3" };
			treasury.awardMasks[i] = item.GetComponentInChildren<Daily_Treasury_ItemMask>();
		}
		treasury.lastFreeTimes = Build.Label(root, "FreeTimes", string.Empty);
		treasury.fireworks = new ParticleSystem[0];
		treasury.tipHost = Build.Child(root, "Tip");
		Build.Button(root, "DrawBtn", root, "GeneralFoldTreasure");
		Build.Button(root, "MagicBtn", root, "MagicFoldTreasure");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// UI 84: the experience and item tabs (a grid each) and the entry template the lists clone.
	static GameObject FastFunction()
	{
		GameObject root = Build.Root("FastFunctionUI");
		root.AddComponent<MyUI_Id>().Id = 84;
		FastFunctionUI list = root.AddComponent<FastFunctionUI>();
		list.expPanel = Build.Child(root, "ExpPanel");
		list.expPanel.AddComponent<UIDraggablePanel>();
		Build.Add<UIGrid>(list.expPanel, "Grid");
		list.itemPanel = Build.Child(root, "ItemPanel");
		list.itemPanel.AddComponent<UIDraggablePanel>();
		Build.Add<UIGrid>(list.itemPanel, "Grid");
		list.expButton = ImageButton(root, "ExpBtn", "SelectExpPanel");
		list.expButton.pressedSprite = "Tab_Pressed";
		list.expButton.normalSprite = "Tab_Normal";
		list.itemButton = ImageButton(root, "ItemBtn", "SelectItemPanel");
		GameObject entry = Build.Child(root, "FastFunctionItem");
		FastFunctionItem item = entry.AddComponent<FastFunctionItem>();
		item.namelabel = Build.Label(entry, "Name", string.Empty);
		item.levelLabel = Build.Label(entry, "Level", string.Empty);
		item.levelStaticLabel = Build.Label(entry, "LevelText", string.Empty);
		item.desLabel = Build.Label(entry, "Desc", string.Empty);
		item.recommendStars = new GameObject[] { Build.Child(entry, "Star1"), Build.Child(entry, "Star2"), Build.Child(entry, "Star3") };
		item.button = ImageButton(entry, "GoBtn", "GoFunction");
		item.button.GetComponent<UIButtonMessage>().target = root;
		entry.SetActive(false);
		list.prefab = entry;
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// UI 88: the first mission row (the others are cloned from it) in the grid.
	static GameObject TimeLimitMission()
	{
		GameObject root = Build.Root("TimeLimitMission");
		root.AddComponent<MyUI_Id>().Id = 88;
		TimeLimitMission window = root.AddComponent<TimeLimitMission>();
		window.grid = Build.Add<UIGrid>(root, "Grid");
		GameObject row = Build.Child(window.grid.gameObject, "Row");
		TimeLimitMission_Item item = row.AddComponent<TimeLimitMission_Item>();
		item.btnStart = ImageButton(row, "StartBtn", "btnStartClick");
		item.s_icon = Build.Add<UISprite>(row, "Icon");
		item.s_frame = Build.Add<UISprite>(row, "Frame");
		item.l_name = Build.Label(row, "Name", string.Empty);
		item.l_level = Build.Label(row, "Level", string.Empty);
		item.l_desc = Build.Label(row, "Desc", string.Empty);
		window.itemHost = item;
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// UI 36: a button per town it teleports to.
	static GameObject WorldMap()
	{
		GameObject root = Build.Root("WorldMap");
		root.AddComponent<MyUI_Id>().Id = 36;
		WorldMap map = root.AddComponent<WorldMap>();
		map.names = new string[] { "清河镇", "竹林小径", "龙舟渡" };
		map.ids = new int[] { 1, 100001, 2 };
		Build.Button(root, "Map0", root, "GoMap0");
		Build.Button(root, "Map1", root, "GoMap1");
		Build.Button(root, "Map2", root, "GoMap2");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// UI 57: the chapter's board of four bosses (portrait, name, state, challenge button) and the
	// next board it slides to, the arrows, the next opening time, and the face-off panel that starts
	// the fight.
	static GameObject HeroKill()
	{
		GameObject root = Build.Root("Daily_HeroKill");
		root.AddComponent<MyUI_Id>().Id = 57;
		Daily_HeroKill kill = root.AddComponent<Daily_HeroKill>();
		GameObject battle = Build.Child(root, "BattlePanel");
		Build.Add<TweenScale>(battle, "Tween").duration = 0.5f;
		kill.battlePanel = battle.transform;
		kill.me = Build.Add<UISprite>(battle, "Me");
		kill.enemy = Build.Add<UISprite>(battle, "Enemy");
		kill.meDes = Build.Label(battle, "MeDes", string.Empty);
		kill.enemyDes = Build.Label(battle, "EnemyDes", string.Empty);
		kill.meName = Build.Label(battle, "MeName", string.Empty);
		kill.enemyName = Build.Label(battle, "EnemyName", string.Empty);
		Build.Button(battle, "FightBtn", root, "StartBattle");
		battle.SetActive(false);
		kill.curContent = HeroKillBoard(root, "Board1", out kill.curTitle, out kill.curName, out kill.curBust, out kill.curTips, out kill.curBtns);
		kill.nextContent = HeroKillBoard(root, "Board2", out kill.nextTitle, out kill.nextName, out kill.nextBust, out kill.nextTips, out kill.nextBtns);
		kill.curBust[0].material = new Material((Material)null);
		kill.leftArrow = Build.Button(root, "Left", root, "GoLeft");
		kill.rightArrow = Build.Button(root, "Right", root, "GoRight");
		kill.nextOpenTime = Build.Label(root, "NextOpen", string.Empty);
		kill.soundPath = "Sound/HeroKill";
		Build.Button(root, "CloseBtn", root, "Close");

		StepGuide<HeroKillUIGuide>(root, RalmeviaGuideButtonID.HeroKillGuide, 0, "BattlePanel/FightBtn").isHeroKillUI = true;
		return root;
	}

	static Transform HeroKillBoard(GameObject root, string name, out UILabel title, out UILabel[] names, out UITexture[] busts, out UILabel[] tips, out UIImageButton[] buttons)
	{
		GameObject board = Build.Child(root, name);
		title = Build.Label(board, "Title", string.Empty);
		names = new UILabel[4];
		busts = new UITexture[8];
		tips = new UILabel[4];
		buttons = new UIImageButton[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject boss = Build.Child(board, "Boss" + (i + 1));
			names[i] = Build.Label(boss, "Name", string.Empty);
			busts[2 * i] = Build.Add<UITexture>(boss, "Bust");
			busts[2 * i + 1] = Build.Add<UITexture>(boss, "Picture");
			tips[i] = Build.Label(boss, "Tip", string.Empty);
			buttons[i] = ImageButton(boss, "ChallengeBtn", "GoChallenge" + (i + 1));
			buttons[i].GetComponent<UIButtonMessage>().target = root;
			Build.Label(buttons[i].gameObject, "Label", string.Empty);
		}
		return board.transform;
	}

	// UI 105: a scene interaction's title and its options (nothing in the client opens it by id).
	static GameObject SceneOptions()
	{
		GameObject root = Build.Root("SceneJHUI");
		root.AddComponent<MyUI_Id>().Id = 105;
		SceneJHUI options = root.AddComponent<SceneJHUI>();
		options.titleLabel = Build.Label(root, "Title", string.Empty);
		options.parentGrid = Build.Add<UIGrid>(root, "Grid");
		options.itemPrefeb = Build.Prefab("Host/SceneJHItem");
		Build.Button(root, "CloseBtn", root, "CloseUI");
		return root;
	}

	// An option: tapped, it asks before a paid one and sends the choice.
	static GameObject SceneOption()
	{
		GameObject root = Build.Root("SceneJHItem");
		root.AddComponent<BoxCollider>();
		UIButtonMessage message = root.AddComponent<UIButtonMessage>();
		message.target = root;
		message.functionName = "SelecetOption";
		root.AddComponent<SceneJHItem>().desLabel = Build.Label(root, "Label", string.Empty);
		return root;
	}
}
