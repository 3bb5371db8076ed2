// The skills' and the home's windows: UI 3 the skills (Skill_GUI), UI 13 the heart-law (HeartGui), UI 50 the
// tavern's recruits (Home_WineUI), UI 92 the mercenaries (Home_MercenaryUI), UI 108 the several mercenaries
// just recruited, one egg each (Home_MultiRecruit, EggScript), UI 152 the empty prison's window
// (Home_PrisionUI) with the players to capture and the enemies, UI 153 a held slave's ring menu
// (Home_PrisionItem); the effects of collecting a slave's gain.
using UnityEngine;

public static partial class Windows
{
	/// <summary>
	/// Maps each resource path to the method that builds its window or row, so a path is only built
	/// when it is requested. The two effect paths get bare roots with no components, named after
	/// the path's last part. "Host/SkillRow" must stay the same string that SkillUI passes to
	/// Build.Prefab.
	/// </summary>
	static partial void RegisterSkillHome()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/Home_MultiRecruit", MultiRecruit);
		Frames.RegisterPrefab("A_NewUIPerfabs/Home_PrisionUI", PrisionUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/SkillUI", SkillUI);
		Frames.RegisterPrefab("Host/SkillRow", SkillRow);
		Frames.RegisterPrefab("A_NewUIPerfabs/XinfaUI", XinfaUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/Home_WineUI", WineUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/Home_MercenaryUI", MercenaryUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/Home_PrisionItem", PrisionItem);
		Frames.RegisterPrefab("Effect/baoxiangkaiqi", delegate { return Build.Root("baoxiangkaiqi"); });
		Frames.RegisterPrefab("Effect/linxiushouhuo", delegate { return Build.Root("linxiushouhuo"); });
	}

	/// <summary>
	/// Builds UI 108: a grid for the new mercenaries and one hidden egg, which is handed to the
	/// window as ui.eggGameObj rather than placed in the grid. The egg's hammer, burst effect and
	/// revealed head are wired into its EggScript here, so the window only shows the egg.
	/// </summary>
	static GameObject MultiRecruit()
	{
		GameObject root = Build.Root("Home_MultiRecruit");
		root.AddComponent<MyUI_Id>().Id = 108;
		Home_MultiRecruit ui = root.AddComponent<Home_MultiRecruit>();
		Build.Button(root, "CloseBtn", root, "Close");
		// The grid for the recruits; the egg is built as a sibling of it, not as a cell inside it.
		ui.parentGrid = Build.Add<UIGrid>(root, "Grid");

		// the egg a tap breaks: the hammer swings, the egg shakes and breaks, the head shows
		GameObject egg = Build.Button(root, "Egg", null, "Break");
		// Every part the egg's script uses is a child of the egg, so each copy of the egg carries
		// its own head, hammer and effect.
		EggScript script = egg.AddComponent<EggScript>();
		script.headObj = Build.Child(egg, "Head");
		script.merheadSp = Build.Add<UISlicedSprite>(script.headObj, "MerHead");
		script.merGradeSp = Build.Add<UISlicedSprite>(script.headObj, "MerGrade");
		script.egg = Build.Add<UISprite>(Build.Child(egg, "EggParent"), "Egg");
		// Two sprite names for the egg's shaking; the count is fixed here at two.
		script.eggAnimSp = new string[] { "egg01", "egg02" };
		script.eggEffect = Build.Child(egg, "Effect");
		// The effect and the hammer start hidden so that only the whole egg shows until it is
		// tapped.
		script.eggEffect.SetActive(false);
		script.hammerRotateCenter = Build.Child(egg, "Hammer");
		script.hammerRotateCenter.SetActive(false);
		script.hammerSoundPath = "Effect/hammer";
		script.eggSoundPath = "Effect/egg";
		// The egg starts inactive, so nothing shows before the window shows it.
		egg.SetActive(false);
		ui.eggGameObj = egg;
		return root;
	}

	/// <summary>
	/// Builds UI 152 in three parts. The level and upgrade block comes first, then the two player
	/// lists, available and enemy, which are built the same way and differ only in the message a
	/// tap sends. Last comes a guide component that gets both lists' transforms and the upgrade
	/// button.
	/// </summary>
	static GameObject PrisionUI()
	{
		GameObject root = Build.Root("Home_PrisionUI");
		root.AddComponent<MyUI_Id>().Id = 152;
		Home_PrisionUI ui = root.AddComponent<Home_PrisionUI>();
		Build.Button(root, "CloseBtn", root, "Close");
		ui.prisionLevel = Build.Label(root, "Level", string.Empty);
		// Fixed order that the window reads by index: 0 the current level's text, 1 the next
		// level's, 2 the cost.
		ui.upgradeInfos = new UILabel[] {
			Build.Label(root, "Current", string.Empty), Build.Label(root, "Next", string.Empty), Build.Label(root, "Cost", string.Empty) };
		// Index 0 is the time's title and index 1 the time itself.
		ui.upgradeTimeLabels = new UILabel[] { Build.Label(root, "TimeTitle", string.Empty), Build.Label(root, "Time", string.Empty) };
		GameObject upgrade = Build.Button(root, "UpgradeBtn", root, "UpgradeOrSpeedUp");
		// The image button swaps the Background sprite added below; the label's text is fixed
		// here, while every other label starts empty.
		ui.upgradeButton = upgrade.AddComponent<UIImageButton>();
		ui.upgradeButton.target = Build.Add<UISprite>(upgrade, "Background");
		Build.Label(upgrade, "Label", "升级");
		ui.waitingResponse = Build.Child(root, "Waiting");

		// The refresh button only reloads the list of available players; the enemy list has no
		// refresh button of its own.
		Build.Button(root, "RefreshBtn", root, "RefreshAvailablePlayers");
		ui.availableGrid = Build.Add<UIGrid>(root, "AvailableGrid");
		// A single player template is built inside each grid; the tap sends "CatchAvailablePlayer"
		// here and "Revenge" for the enemy list, both to the window root.
		ui.availablePlayer = PrisonPlayer(ui.availableGrid.gameObject, root, "CatchAvailablePlayer");
		ui.enemyGrid = Build.Add<UIGrid>(root, "EnemyGrid");
		ui.enemyPlayer = PrisonPlayer(ui.enemyGrid.gameObject, root, "Revenge");
		// the capture guide, which stays only while the main task's guide is this one
		PrisionUIGuide guide = root.AddComponent<PrisionUIGuide>();
		guide.guideId = RalmeviaGuideButtonID.HomeJianLaoGuide;
		guide.playerGrid = ui.availableGrid.transform;
		guide.enemyGrid = ui.enemyGrid.transform;
		// The guide is given only the upgrade button in this array.
		guide.allBtns = new GameObject[] { upgrade };
		return root;
	}

	// One player of the prison's lists: head, level and name; a tap sends the player's object.
	static GameObject PrisonPlayer(GameObject grid, GameObject window, string functionName)
	{
		// The button's message goes to the window and not to the player, so one handler on the
		// window serves every copy. The level label is "dengji" and the name label "mingzi", both
		// under the "Infor" child.
		GameObject player = Build.Button(grid, "Player", window, functionName);
		GameObject infor = Build.Child(player, "Infor");
		Build.Add<UISprite>(infor, "BG_Touxiang");
		Build.Label(infor, "dengji", string.Empty);
		Build.Label(infor, "mingzi", string.Empty);
		return player;
	}

	// UI 3: the tabs ("0" skills, "1" chart, by name), the camp's skill list (rows of Host/SkillRow), the
	// selected skill's details, the five-slot skill bar, the chart's skill and its upgrade.
	static GameObject SkillUI()
	{
		// The close button sends "CrossClose", not the "Close" that most other windows here use.
		GameObject root = Build.Root("SkillUI");
		root.AddComponent<MyUI_Id>().Id = 3;
		Skill_GUI ui = root.AddComponent<Skill_GUI>();
		Build.Button(root, "CloseBtn", root, "CrossClose");
		// Both tabs send the same "SelectedTab" message; only their names "0" and "1" tell them
		// apart. Their place in skillTabs matches those names.
		ui.skillTabs = new UIImageButton[] {
			Build.Button(root, "0", root, "SelectedTab").AddComponent<UIImageButton>(),
			Build.Button(root, "1", root, "SelectedTab").AddComponent<UIImageButton>() };
		GameObject panel = Build.Child(root, "SkillPanel");
		ui.skillPanel = panel;
		// Rows are copies of the Host/SkillRow prefab, made by SkillRow below, and are placed in
		// this grid.
		ui.parent = Build.Add<UIGrid>(panel, "List");
		ui.prefab = Build.Prefab("Host/SkillRow");
		ui.specializeButton = Build.Button(panel, "Specialize", root, "SpecializeSkill");
		Build.Label(ui.specializeButton, "Label", "专精");
		ui.fetch = Build.Button(panel, "Fetch", root, "equipAllSkill");
		// The fetch button's label starts empty; its text is set later, unlike the Specialize
		// button's fixed label.
		Build.Label(ui.fetch, "Label", string.Empty);
		ui.purchase = Build.Button(panel, "Purchase", root, "Purchase");
		Build.Button(panel, "Reset", root, "ResetSkill");
		ui.skillIcon = Build.Add<UISlicedSprite>(panel, "Icon");
		ui.specialistCount = Build.Label(panel, "SpecialistCount", string.Empty);
		ui.Name = Build.Label(panel, "Name", string.Empty);
		ui.rate = Build.Label(panel, "Rate", string.Empty);
		ui.cur_Level = Build.Label(panel, "Level", string.Empty);
		ui.PlayerLevel = Build.Label(panel, "PlayerLevel", string.Empty);
		ui.skillBookNeedNum = Build.Label(panel, "Books", string.Empty);
		ui.describe = Build.Label(panel, "Describe", string.Empty);
		ui.nextDescribe = Build.Label(panel, "NextDescribe", string.Empty);
		ui.specializeDescribe = Build.Label(panel, "SpecializeDescribe", string.Empty);
		ui.rateC = Build.Label(panel, "RateC", string.Empty);
		ui.decribeC = Build.Label(panel, "DescribeC", string.Empty);
		ui.nextdexribeC = Build.Label(panel, "NextDescribeC", string.Empty);
		ui.specializeC = Build.Label(panel, "SpecializeC", string.Empty);
		ui.skillType = Build.Label(panel, "Type", string.Empty);
		ui.skillUnit = Build.Label(panel, "Unit", string.Empty);
		// the bar: a locked slot's tap offers to open it
		GameObject bar = Build.Child(panel, "Bar");
		// Bar slots are numbered from 1: at i = 0 the object is "Slot1" and its Slot is 1, up to
		// "Slot5" with Slot 5. Each slot gets a collider for taps and is marked isDown, which the
		// list rows never set.
		ui.Eslots = new Skill_Slot[5];
		for (int i = 0; i < 5; i++)
		{
			Skill_Slot slot = Build.Add<Skill_Slot>(bar, "Slot" + (i + 1));
			slot.gameObject.AddComponent<BoxCollider>();
			slot.isDown = true;
			slot.Slot = i + 1;
			slot.icon = Build.Add<UISprite>(slot.gameObject, "Icon");
			slot.background = Build.Add<UISprite>(slot.gameObject, "Background");
			ui.Eslots[i] = slot;
		}

		GameObject chart = Build.Child(root, "ChartPanel");
		ui.chartPanel = chart;
		// The chart has a single skill button, also named "0" but under ChartPanel, so it does not
		// clash with the root's "0" tab. Its one label makes up the whole skillBtns array.
		GameObject chartSkill = Build.Button(chart, "0", root, "SelectedChartBtn");
		chartSkill.AddComponent<UIImageButton>().target = Build.Add<UISprite>(chartSkill, "Sprite");
		ui.skillBtns = new UILabel[] { Build.Label(chartSkill, "Label", string.Empty) };
		ui.curDes = Build.Label(chart, "CurDes", string.Empty);
		ui.nextDes = Build.Label(chart, "NextDes", string.Empty);
		ui.itemSp = Build.Add<UISlicedSprite>(chart, "Item");
		ui.itemCount = Build.Label(chart, "ItemCount", string.Empty);
		ui.upBtn = Build.Button(chart, "Up", root, "UpChartSkill").AddComponent<UIImageButton>();
		ui.curLvLabel = Build.Label(chart, "CurLevel", string.Empty);
		ui.curChat = Build.Add<UISprite>(chart, "CurChart");
		ui.curChatLabel = Build.Label(chart, "CurChartLabel", string.Empty);

		// the skill guide: a hand drags the first skill onto the bar, then fetch all, then close
		SkillUIGuide guide = StepGuide<SkillUIGuide>(root, RalmeviaGuideButtonID.SkillFirstGuide, 1, "0", "SkillPanel/Fetch", "CloseBtn");
		// This line adds the draggable panel to the skill panel itself, which is what the guide
		// drags in.
		guide.dragPanel = panel.AddComponent<UIDraggablePanel>();
		guide.handAnimGuide = GuideHand(root);
		guide.leftGrid = ui.parent;
		// The drag's target is the bar's first slot, "Slot1".
		guide.putToTrans = ui.Eslots[0].transform;
		return root;
	}

	// a row of the skill list: the cell (a tap selects it), its marks, name and level, its buttons
	static GameObject SkillRow()
	{
		GameObject row = Build.Root("SkillRow");
		// The row's slot sets neither Slot nor isDown, unlike the bar's slots. "Selected" is kept
		// as a plain object that is shown or hidden, not as a sprite.
		Skill_Slot slot = Build.Add<Skill_Slot>(row, "Slot");
		slot.gameObject.AddComponent<BoxCollider>();
		slot.icon = Build.Add<UISprite>(slot.gameObject, "Icon");
		slot.bg = Build.Child(row, "Selected");
		slot.rise = Build.Add<UISlicedSprite>(row, "Rise");
		slot.favoritor = Build.Add<UISlicedSprite>(row, "Favoritor");
		slot.equip = Build.Add<UISlicedSprite>(row, "Equip");
		slot.nameAndLevel = Build.Label(row, "NameAndLevel", string.Empty);
		// The Up and Specialize buttons send their messages to the row's own Skill_Slot, not to
		// the window, so each row handles its own taps.
		slot.upbutton = Build.Button(row, "Up", slot.gameObject, "openUpGUI");
		slot.zjbutton = Build.Button(row, "Specialize", slot.gameObject, "skill_zhuanjing");
		return row;
	}

	// UI 13: the lingxiu hall (level, upgrade or speed-up, its cool-down) and the heart-law slot 500, selected,
	// with its details and its learn/upgrade button; the heart-law panel's ten cells.
	static GameObject XinfaUI()
	{
		GameObject root = Build.Root("XinfaUI");
		root.AddComponent<MyUI_Id>().Id = 13;
		// The grid manager is added before HeartGui, and both share the one "Aim" object made
		// below.
		HeartGrid_Mgr grid = root.AddComponent<HeartGrid_Mgr>();
		grid.grid = Build.Add<UIGrid>(root, "Grid");
		// The one heart slot, number 500, is built live inside the grid and also serves as the
		// grid's prefab for copies.
		HeartSlot slot = Build.Add<HeartSlot>(grid.grid.gameObject, "Heart1");
		slot.gameObject.AddComponent<BoxCollider>();
		slot.Slot = 500;
		slot.icon = Build.Add<UISprite>(slot.gameObject, "Icon");
		slot.level_heart = Build.Label(slot.gameObject, "Level", string.Empty);
		GameObject aim = Build.Child(root, "Aim");
		// The aim marker starts hidden; the slot and the window both point at this same object.
		aim.SetActive(false);
		slot.aimPre = aim;
		grid.prefab = slot.gameObject;
		grid.success = Build.Label(root, "Success", "升级成功");
		// The success label has a fixed text but is disabled until it is needed.
		grid.success.enabled = false;
		// This close button sits inside the grid and sends "Close". The root's own CloseBtn below
		// sends the lowercase "close" instead.
		Build.Button(grid.grid.gameObject, "CloseBtn", root, "Close");

		HeartGui ui = root.AddComponent<HeartGui>();
		Build.Button(root, "CloseBtn", root, "close");
		ui.aimPre = aim;
		ui.level_lingxiu = Build.Label(root, "HallLevel", string.Empty);
		ui.currentlevel = Build.Label(root, "HallCurrent", string.Empty);
		ui.nextLevel = Build.Label(root, "HallNext", string.Empty);
		ui.gold = Build.Label(root, "HallGold", string.Empty);
		ui.constructTime = Build.Label(root, "HallTime", string.Empty);
		ui.lingxiuValue = Build.Label(root, "Lingxiu", string.Empty);
		GameObject build = Build.Button(root, "HallUp", root, "lingxiudianBuildingUp");
		// Index 0 is the hall's upgrade button and index 1 its speed-up button; only the upgrade
		// button's sprite goes into buttionSprites.
		ui.buttons = new GameObject[] { build, Build.Button(root, "HallSpeedUp", root, "LingXiuDianJiaSu") };
		ui.buttionSprites = new UISlicedSprite[] { Build.Add<UISlicedSprite>(build, "Sprite") };
		ui.Name = Build.Label(root, "Name", string.Empty);
		ui.currentDes = Build.Label(root, "CurrentDes", string.Empty);
		ui.nextDes = Build.Label(root, "NextDes", string.Empty);
		ui.level_LX = Build.Label(root, "NeedLevel", string.Empty);
		ui.count_LX = Build.Label(root, "NeedLingxiu", string.Empty);
		ui.icon_Des = Build.Add<UISlicedSprite>(root, "Icon");
		GameObject up = Build.Button(root, "Up", root, "heartup");
		ui.up_btn_Des = up.AddComponent<UIImageButton>();
		ui.up_btn_Des.target = Build.Add<UISprite>(up, "Sprite");
		ui.up_btn_label = Build.Label(up, "Label", string.Empty);

		GameObject law = Build.Child(root, "HeartLawPanel");
		HeartLawPanel lawPanel = law.AddComponent<HeartLawPanel>();
		lawPanel.grid = Build.Add<UIGrid>(law, "Grid");
		lawPanel.prefab = Build.Child(law, "Cell");
		// The cell template is hidden, and the law panel's close button sends "Close" to the panel
		// itself rather than to the window root.
		lawPanel.prefab.SetActive(false);
		Build.Button(law, "CloseBtn", law, "Close");

		// the lingxiu guide: raise a heart law, then close
		StepGuide<LingxiuUIGuide>(root, RalmeviaGuideButtonID.HomeLingXiuGuide, 1, "Up", "CloseBtn");
		return root;
	}

	// UI 50: the tavern (level, upgrade or speed-up), the three recruits with their free chances, cool-downs
	// and diamond costs, the recruit of ten, and the panel showing the mercenary just recruited.
	static GameObject WineUI()
	{
		GameObject root = Build.Root("Home_WineUI");
		root.AddComponent<MyUI_Id>().Id = 50;
		Home_WineUI ui = root.AddComponent<Home_WineUI>();
		Build.Button(root, "CloseBtn", root, "Close");
		// HomeLabels numbers its labels from 0, so this gives Wine0 to Wine4.
		ui.wineInfors = HomeLabels(root, "Wine", 5);
		GameObject up = Build.Button(root, "LevelUp", root, "LevelUpOrSpeedUp");
		ui.wineBtnLabel = Build.Label(up, "Label", string.Empty);
		ui.recruitDiamondObjs = new GameObject[3];
		ui.recruitDiamondInfors = new UILabel[3];
		ui.freeRecruitCountInfors = new UILabel[3];
		ui.freeRecruitTimeInfors = new UILabel[3];
		// Arrays are indexed from 0 but names from 1: index i belongs to the button
		// "Recruit(i+1)", which sends the message of that same name. The diamond cost label sits
		// under a "Diamond" child that can be hidden as a whole.
		for (int i = 0; i < 3; i++)
		{
			GameObject recruit = Build.Button(root, "Recruit" + (i + 1), root, "Recruit" + (i + 1));
			ui.recruitDiamondObjs[i] = Build.Child(recruit, "Diamond");
			ui.recruitDiamondInfors[i] = Build.Label(ui.recruitDiamondObjs[i], "Cost", string.Empty);
			ui.freeRecruitCountInfors[i] = Build.Label(recruit, "FreeCount", string.Empty);
			ui.freeRecruitTimeInfors[i] = Build.Label(recruit, "FreeTime", string.Empty);
		}
		GameObject multi = Build.Button(root, "MultiRecruit", root, "MultiRecruit");
		ui.continueReLabel = Build.Label(multi, "Cost", string.Empty);

		// The recruit's card is built inside the window and starts hidden. Its close button sends
		// "CloseRecruitMerInfor" to the window root, not "Close".
		GameObject mer = Build.Child(root, "RecruitMer");
		ui.recruitMerPanel = mer;
		ui.recruitMerName = Build.Label(mer, "Name", string.Empty);
		ui.recruitMerModelParent = Build.Child(mer, "Model").transform;
		ui.recruitMerStarParent = Build.Add<UIGrid>(mer, "Stars");
		HomeStars(ui.recruitMerStarParent.gameObject);
		ui.recruitMerStates = HomeLabels(mer, "State", 6);
		// One tooltip serves both skill icons on the card.
		GameObject tooltip = MerSkillTooltip(mer);
		ui.recruitMerSkills = new UISprite[] { MerSkill(mer, "Skill0", tooltip), MerSkill(mer, "Skill1", tooltip) };
		Build.Button(mer, "CloseBtn", root, "CloseRecruitMerInfor");
		mer.SetActive(false);

		// the tavern guide: recruit, close the recruit's card, then the window
		StepGuide<WineUIGuide>(root, RalmeviaGuideButtonID.HomeWineGuide, 1, "Recruit1", "RecruitMer/CloseBtn", "CloseBtn");
		return root;
	}

	// UI 92: the list on the left (an inline row), the tabs, the info panel (model, soul points, stats, skills,
	// loyalty, stars, buttons, and the level-up, skill and loyalty dialogs), the talent, star and potential panels.
	static GameObject MercenaryUI()
	{
		GameObject root = Build.Root("Home_MercenaryUI");
		root.AddComponent<MyUI_Id>().Id = 92;
		Home_MercenaryUI ui = root.AddComponent<Home_MercenaryUI>();
		// MerConvertLock is added with no fields set here.
		root.AddComponent<MerConvertLock>();
		Build.Button(root, "CloseBtn", root, "Close");
		GameObject list = Build.Child(root, "LeftList");
		list.AddComponent<UIDraggablePanel>();
		ui.leftMerGrid = Build.Add<UIGrid>(list, "Grid");
		// The list row template is a child of the root, not of LeftList; it starts hidden and is
		// given to the window as leftMerPrefab. Its selected and unselected looks are sprite names
		// held as strings.
		GameObject row = Build.Child(root, "Mercenary");
		row.AddComponent<BoxCollider>();
		Home_MercenaryItem item = row.AddComponent<Home_MercenaryItem>();
		item.nameLable = Build.Label(row, "Name", string.Empty);
		item.battleSprite = Build.Add<UISlicedSprite>(row, "Battle");
		item.bgSprite = Build.Add<UISlicedSprite>(row, "Bg");
		item.selectedSprite = "selected";
		item.unSelectedSprite = "unselected";
		row.SetActive(false);
		ui.leftMerPrefab = row;
		// Each tab's object name is also the message it sends; tagBtns follows this order (info,
		// talent, star, potential).
		string[] tabs = { "SelectMerInforPanel", "SelectMerTalentPanel", "SelectMerStarPanel", "SelectedPotentialPanel" };
		ui.tagBtns = new UIImageButton[4];
		for (int i = 0; i < 4; i++)
		{
			ui.tagBtns[i] = HomeImageButton(root, tabs[i], root, tabs[i]);
		}
		// The inheritance button is built like a tab but is kept out of tagBtns, and it gets no
		// image button.
		Build.Button(root, "SelectedInheritancePanel", root, "SelectedInheritancePanel");
		// One tooltip at the root is shared by the info panel's skill icons and every cell of the
		// skill dialog.
		GameObject tooltip = MerSkillTooltip(root);

		GameObject infor = Build.Child(root, "InforPanel");
		ui.merInforPanel = infor;
		ui.inforModelParent = Build.Child(infor, "Model").transform;
		ui.inforWuhunLabel = Build.Label(infor, "Wuhun", string.Empty);
		ui.inforStateLabels = HomeLabels(infor, "State", 6);
		ui.inforLoyaltyLabel = Build.Label(infor, "Loyalty", string.Empty);
		ui.inforDeadLine = Build.Label(infor, "DeadLine", string.Empty);
		ui.inforSkillDess = HomeLabels(infor, "SkillDes", 2);
		ui.inforSkills = new UISprite[] { MerSkill(infor, "Skill0", tooltip), MerSkill(infor, "Skill1", tooltip) };
		ui.inforSkillSpecials = new GameObject[] { Build.Child(infor, "Special0"), Build.Child(infor, "Special1") };
		ui.inforStarParent = Build.Child(infor, "Stars").transform;
		HomeStars(ui.inforStarParent.gameObject);
		// Each button is named after its message; inforAllBtns keeps this order, so index 3 is
		// always the soul convert button.
		string[] buttons = { "StartLevelUp", "StartFeedLoyalty", "StartStudySkill", "ConvertToWuhun" };
		ui.inforAllBtns = new UIImageButton[4];
		for (int i = 0; i < 4; i++)
		{
			ui.inforAllBtns[i] = HomeImageButton(infor, buttons[i], root, buttons[i]);
		}

		// the level-up dialog: the levels to raise, typed or stepped
		GameObject levelUp = Build.Child(infor, "LevelUpDialog");
		ui.inforUpDialog = levelUp;
		ui.inforUpDialogLevel = Build.Label(levelUp, "Level", string.Empty);
		ui.inforUpDialogWuhun = Build.Label(levelUp, "Wuhun", string.Empty);
		ui.inforUpDialogWuhunchi = Build.Label(levelUp, "WuhunPool", string.Empty);
		ui.inforUpDialogInfor = Build.Label(levelUp, "Infor", string.Empty);
		ui.inforUpDialogBtn = HomeImageButton(levelUp, "DoLevelUp", root, "DoLevelUp");
		GameObject input = Build.Child(levelUp, "Input");
		input.AddComponent<BoxCollider>();
		// The input has a collider for taps, and its number is shown in its own Label. Add, Reduce
		// and Submit send their messages to the window root, which changes that number.
		ui.inforUpDialogInput = input.AddComponent<MyUI_LabelInputNumber>();
		ui.inforUpDialogInput.label = Build.Label(input, "Label", string.Empty);
		Build.Button(levelUp, "Add", root, "LevelInputAdd");
		Build.Button(levelUp, "Reduce", root, "LevelInputReduce");
		Build.Button(levelUp, "Submit", root, "LevelInputSubmit");
		Build.Button(levelUp, "CloseBtn", root, "CloseLevelUpDialog");
		levelUp.SetActive(false);

		// the skill dialog: every mercenary skill (an inline cell), the one learnt, the learning
		GameObject study = Build.Child(infor, "SkillDialog");
		ui.inforSkillDialog = study;
		ui.inforSDItemGrid = Build.Add<UIGrid>(study, "Grid");
		// The dialog's cell template is hidden and given to the window, which copies it into
		// inforSDItemGrid.
		GameObject cell = Build.Child(study, "Cell");
		Home_MerSkillItem cellItem = cell.AddComponent<Home_MerSkillItem>();
		cell.AddComponent<BoxCollider>();
		cellItem.pic = Build.Add<UISlicedSprite>(cell, "Pic");
		cellItem.skillToolTips = tooltip;
		cell.SetActive(false);
		ui.inforSDItemPrefab = cell;
		UISlicedSprite learnt = Build.Add<UISlicedSprite>(study, "Skill");
		// The learnt skill's sprite is also its own Home_MerSkillItem, with pic pointing at
		// itself, so it opens the same tooltip as the cells.
		Home_MerSkillItem learntItem = learnt.gameObject.AddComponent<Home_MerSkillItem>();
		learntItem.pic = learnt;
		learntItem.skillToolTips = tooltip;
		ui.inforSDSkillSprite = learnt;
		ui.inforSDSkillSpecial = Build.Child(study, "Special");
		ui.inforSDSkillName = Build.Label(study, "Name", string.Empty);
		ui.inforSDSkillDes = Build.Label(study, "Des", string.Empty);
		ui.inforSDSkillSpLabel = Build.Label(study, "SpecialDes", string.Empty);
		ui.inforSDOwnDiamond = Build.Label(study, "Diamond", string.Empty);
		ui.inforSDSkillHL = Build.Child(study, "Highlight").transform;
		ui.inforSDCloseBtn = HomeImageButton(study, "CloseBtn", root, "CloseStudySkill");
		ui.inforSDRefreshBtn = HomeImageButton(study, "StudySkill", root, "StudySkill");
		study.SetActive(false);

		// the loyalty dialog: wine from the bag, or diamonds
		GameObject loyalty = Build.Child(infor, "LoyaltyDialog");
		ui.inforFeedLoaytyDialog = loyalty;
		ui.inforFLDialogLoyalty = Build.Label(loyalty, "Loyalty", string.Empty);
		ui.inforFLDialogSprite = Build.Add<UISprite>(loyalty, "Item");
		// The item sprite starts disabled, not just hidden, until a wine item has to be shown.
		ui.inforFLDialogSprite.enabled = false;
		ui.inforFLDialogCount = Build.Label(loyalty, "Count", string.Empty);
		ui.inforFLDialogLabelF = Build.Label(loyalty, "FeedDes", string.Empty);
		ui.inforFLDialogLabelB = Build.Label(loyalty, "BuyDes", string.Empty);
		ui.inforFLDialogBtnF = HomeImageButton(loyalty, "DoFeedLoyalty", root, "DoFeedLoyalty");
		ui.inforFLDialogBtnB = HomeImageButton(loyalty, "BuyLoyalty", root, "BuyLoyalty");
		ui.inforFLDialogInfor = Build.Label(loyalty, "Infor", string.Empty);
		Build.Button(loyalty, "CloseBtn", root, "CloseFeedLoyalty");
		loyalty.SetActive(false);

		// the talent panel: the aptitude refreshed, then kept or discarded
		GameObject talent = Build.Child(root, "TalentPanel");
		ui.merTalentPanel = talent;
		ui.talentMerHead = Build.Add<UISprite>(talent, "Head");
		ui.talentMerName = Build.Label(talent, "Name", string.Empty);
		ui.talentMerLevel = Build.Label(talent, "Level", string.Empty);
		// Current and new stats are five labels each, Cur0 to Cur4 and New0 to New4, read side by
		// side.
		ui.talentCurStates = HomeLabels(talent, "Cur", 5);
		ui.talentNewStates = HomeLabels(talent, "New", 5);
		ui.talentCostGold = Build.Label(talent, "Gold", string.Empty);
		ui.talentCostDiamond = Build.Label(talent, "Diamond", string.Empty);
		ui.talentCostDiamondCb = Build.Add<UICheckbox>(talent, "UseDiamond");
		ui.talentCostDiamondCb.gameObject.AddComponent<BoxCollider>();
		ui.talentAllArrow = Build.Child(talent, "Arrows").transform;
		// The arrows are numbered from 1 (arrow1 to arrow5), while the stat labels start at 0.
		// Each arrow gets an up and a down child that are not stored, so they are reached through
		// talentAllArrow.
		for (int i = 1; i <= 5; i++)
		{
			GameObject arrow = Build.Child(ui.talentAllArrow.gameObject, "arrow" + i);
			Build.Child(arrow, "upArrow");
			Build.Child(arrow, "downArrow");
		}
		ui.talentRefreshObj = Build.Child(talent, "Refresh");
		ui.talentOkCancelObj = Build.Child(talent, "OkCancel");
		// The array's order is 0 refresh, 1 keep the new aptitude, 2 keep the old. The last two
		// sit under OkCancel, which starts hidden while Refresh shows.
		ui.talentAllBtns = new UIImageButton[] {
			HomeImageButton(ui.talentRefreshObj, "RefreshTalent", root, "RefreshTalent"),
			HomeImageButton(ui.talentOkCancelObj, "UseNewState", root, "UseNewState"),
			HomeImageButton(ui.talentOkCancelObj, "UseOldState", root, "UseOldState") };
		ui.talentOkCancelObj.SetActive(false);

		// the star panel: the bone items (an inline cell whose button uses or buys one)
		GameObject star = Build.Child(root, "StarPanel");
		ui.merStarPanel = star;
		// The stars are laid out by a grid here, as on the recruit card, but the field keeps only
		// the grid's transform.
		ui.starStarParent = Build.Add<UIGrid>(star, "Stars").transform;
		HomeStars(ui.starStarParent.gameObject);
		ui.starConLabel = Build.Label(star, "Gengu", string.Empty);
		ui.starConSlider = Build.Add<UISlider>(star, "GenguBar");
		ui.starCurConLabel = Build.Label(star, "CurStar", string.Empty);
		ui.starNextConLabel = Build.Label(star, "NextStar", string.Empty);
		ui.starCurConState = Build.Label(star, "CurState", string.Empty);
		ui.starNextConState = Build.Label(star, "NextState", string.Empty);
		ui.starModelParent = Build.Child(star, "Model").transform;
		ui.starConItemGrid = Build.Add<UIGrid>(star, "Items");
		GameObject bone = Build.Child(star, "Item");
		Home_MerGenguItem boneItem = bone.AddComponent<Home_MerGenguItem>();
		boneItem.iconSprite = Build.Add<UISprite>(bone, "Icon");
		boneItem.countLabel = Build.Label(bone, "Count", string.Empty);
		boneItem.desLabel = Build.Label(bone, "Des", string.Empty);
		// The use button sends "UseGenguItem" to the window root, so the handler has to tell from
		// the sender which copy of the item was tapped.
		boneItem.useBtn = HomeImageButton(bone, "Image Button_xuexi", root, "UseGenguItem");
		boneItem.useBtnLabel = Build.Label(boneItem.useBtn.gameObject, "Label", string.Empty);
		// An empty child, not stored, that stays in the template and is copied with it.
		Build.Child(bone, "ButtonGuideParent");
		bone.SetActive(false);
		ui.starConItemPrefab = bone;

		// the potential panel: a button per attribute, named by its type 1 to 5
		GameObject potential = Build.Child(root, "PotentialPanel");
		ui.merPotentialPanel = potential;
		ui.potentialMerHead = Build.Add<UISprite>(potential, "Head");
		ui.potentialMerName = Build.Label(potential, "Name", string.Empty);
		ui.potentialMerLevel = Build.Label(potential, "Level", string.Empty);
		// Each attribute has three labels (for example Hp0 to Hp2), and leftLabels adds Attr0 to
		// Attr4.
		ui.qiXueLabels = HomeLabels(potential, "Hp", 3);
		ui.waiGongLabels = HomeLabels(potential, "Atk", 3);
		ui.waiFangLabels = HomeLabels(potential, "Def", 3);
		ui.neiGongLabels = HomeLabels(potential, "Matk", 3);
		ui.neiFangLabels = HomeLabels(potential, "Mdef", 3);
		ui.leftLabels = HomeLabels(potential, "Attr", 5);
		ui.potentialItemCount = Build.Label(potential, "ItemCount", string.Empty);
		ui.potentialAllBtns = new UIImageButton[5];
		for (int i = 0; i < 5; i++)
		{
			// Every button sends the same "ClickAddPotentialBtn"; only its name "1" to "5" tells
			// which attribute it is. Index i holds the button named i + 1.
			ui.potentialAllBtns[i] = HomeImageButton(potential, (i + 1).ToString(), root, "ClickAddPotentialBtn");
		}

		// the mercenary guides (the list locked): level up; refresh the talent; feed bones; the potential
		StepGuide<UpgradeMerGuide>(root, RalmeviaGuideButtonID.UpgradeMercenaryGuide, 1,
			"InforPanel/StartLevelUp", "InforPanel/LevelUpDialog/DoLevelUp", "CloseBtn").leftMerGrid = ui.leftMerGrid;
		// The step paths match the hierarchy built above, for example
		// TalentPanel/OkCancel/UseNewState, which lies under a child that starts hidden.
		StepGuide<RefreshMerZizhiGuide>(root, RalmeviaGuideButtonID.RefreshMerZizhiGuide, 1, "SelectMerTalentPanel", null,
			"TalentPanel/Refresh/RefreshTalent", "TalentPanel/OkCancel/UseNewState", "CloseBtn").leftMerGrid = ui.leftMerGrid;
		StepGuide<FeedMerGenguGuide>(root, RalmeviaGuideButtonID.FeedMerGenguGuide, 1, "SelectMerStarPanel", null, "CloseBtn").leftMerGrid = ui.leftMerGrid;
		StepGuide<PotentialMerGuide>(root, RalmeviaGuideButtonID.PotentialMerGuide, 0, "SelectedPotentialPanel", "CloseBtn").leftMerGrid = ui.leftMerGrid;
		return root;
	}

	// UI 153: the ring round a held slave: put to work (the chest or lingxiu) or freed while idle; sped up,
	// freed or the prison upgraded while working; a tap on the dark background closes it.
	static GameObject PrisionItem()
	{
		// Builds UI 153 as three pairs of buttons plus a work-type dialog. The idle pair is Work
		// and Free, and the working pair is SpeedUp and FreeWorking, with LevelUp beside them.
		// Every button sends its message to the window root.
		GameObject root = Build.Root("Home_PrisionItem");
		root.AddComponent<MyUI_Id>().Id = 153;
		Home_PrisionItem ui = root.AddComponent<Home_PrisionItem>();
		// The background is itself a button sending "Close", with a UITexture as its dark fill;
		// that fill and the border form allTexture.
		ui.blackBg = Build.Button(root, "Background", root, "Close").AddComponent<UITexture>();
		ui.borderBg = Build.Add<UISprite>(root, "Border");
		ui.item1Up = Build.Button(root, "Work", root, "Work");
		ui.item1UpSprite = Build.Add<UISprite>(ui.item1Up, "Sprite");
		ui.item1Down = Build.Button(root, "Free", root, "FreePlayer");
		ui.item1DownSprite = Build.Add<UISprite>(ui.item1Down, "Sprite");
		ui.item2Up = Build.Button(root, "SpeedUp", root, "SpeedUp");
		ui.item2UpSprite = Build.Add<UISprite>(ui.item2Up, "Sprite");
		// Both free buttons send the same "FreePlayer", so freeing is handled one way whether the
		// slave is idle or working.
		ui.item2Down = Build.Button(root, "FreeWorking", root, "FreePlayer");
		ui.item2DownSprite = Build.Add<UISprite>(ui.item2Down, "Sprite");
		ui.item2LevelUp = Build.Button(root, "LevelUp", root, "levelUp");
		ui.item2LevelSprite = Build.Add<UISprite>(ui.item2LevelUp, "Sprite");
		ui.allTexture = new GameObject[] { ui.blackBg.gameObject, ui.borderBg.gameObject };
		// The work-type dialog starts hidden. Its chest and lingxiu buttons send different
		// messages, and its close button sends "CloseDialog" rather than "Close".
		GameObject work = Build.Child(root, "WorkType");
		Build.Button(work, "Baoxiang", root, "WorkBaoxiang");
		Build.Button(work, "Lingxiu", root, "WorkLingxiu");
		Build.Button(work, "CloseBtn", root, "CloseDialog");
		work.SetActive(false);
		ui.workTypeDialog = work;
		return root;
	}

	// a mercenary skill's icon; a tap shows the skill in the window's tooltip
	static UISprite MerSkill(GameObject parent, string name, GameObject tooltip)
	{
		// The icon gets a collider to take taps, and a Home_SoldierSkill that holds the tooltip it
		// opens.
		UISprite skill = Build.Add<UISprite>(parent, name);
		skill.gameObject.AddComponent<BoxCollider>();
		skill.gameObject.AddComponent<Home_SoldierSkill>().tooltip = tooltip;
		return skill;
	}

	static GameObject MerSkillTooltip(GameObject parent)
	{
		// The tooltip has three info labels (Infor0 to Infor2) and a picture. Its close button
		// sends "Close" to the tooltip itself, and the tooltip starts hidden. It is returned so
		// that several icons can share it.
		GameObject tooltip = Build.Child(parent, "SkillTooltip");
		Home_MercenarySkillTooltipp show = tooltip.AddComponent<Home_MercenarySkillTooltipp>();
		show.infro = HomeLabels(tooltip, "Infor", 3);
		show.pic = Build.Add<UISlicedSprite>(tooltip, "Pic");
		Build.Button(tooltip, "CloseBtn", tooltip, "Close");
		tooltip.SetActive(false);
		return tooltip;
	}

	// a mercenary's twelve stars (grade 6 holds them all), each lit or greyed as an image button
	static void HomeStars(GameObject parent)
	{
		// Twelve stars named Star0 to Star11, each with a collider and an image button over its
		// own Background sprite, using the same normal and disabled sprite names as
		// HomeImageButton.
		for (int i = 0; i < 12; i++)
		{
			GameObject star = Build.Child(parent, "Star" + i);
			star.AddComponent<BoxCollider>();
			UIImageButton button = star.AddComponent<UIImageButton>();
			button.target = Build.Add<UISprite>(star, "Background");
			button.normalSprite = "normal";
			button.disabledSprite = "disabled";
		}
	}

	/// <summary>
	/// Builds a button that sends functionName to target, adds an image button to it and points
	/// that image button at a new Background sprite on the button itself.
	/// </summary>
	static UIImageButton HomeImageButton(GameObject parent, string name, GameObject target, string functionName)
	{
		UIImageButton button = Build.Button(parent, name, target, functionName).AddComponent<UIImageButton>();
		button.target = Build.Add<UISprite>(button.gameObject, "Background");
		button.normalSprite = "normal";
		button.disabledSprite = "disabled";
		return button;
	}

	/// <summary>
	/// Labels are named name plus an index from 0, so ("State", 6) gives State0 to State5; a count
	/// of 0 returns an empty array.
	/// </summary>
	static UILabel[] HomeLabels(GameObject parent, string name, int count)
	{
		UILabel[] labels = new UILabel[count];
		for (int i = 0; i < count; i++)
		{
			labels[i] = Build.Label(parent, name + i, string.Empty);
		}
		return labels;
	}
}
