// The forge and the runes: UI 5 StrengthUI (the workshop's six tabs: strengthen, runes, compose, recast, divide,
// inherit), which the main screen opens from A_NewUIPerfabs/ and the equipment tooltip from UI/, and UI 81
// FuWenEncourage, the rune lottery.
using UnityEngine;

public static partial class Windows
{
	/// <summary>
	/// The Host/ entries are pieces the windows below ask for by the same strings through
	/// Build.Prefab: the page template, the recast glow and the rune-words panel. StrengthUI is
	/// listed under both folders, so either path gives the same built window.
	/// </summary>
	static void RegisterForge()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/StrengthUI", StrengthUI);
		Frames.RegisterPrefab("UI/StrengthUI", StrengthUI);
		Frames.RegisterPrefab("Host/ForgePage", ForgePage);
		Frames.RegisterPrefab("Host/ForgeEffect", PutOnGlow);
		Frames.RegisterPrefab("Host/RuneWordsPanel", RuneWordsPanel);
		Frames.RegisterPrefab("A_NewUIPerfabs/FuWenEncourage", FuWenEncourage);
	}

	// UI 5: the money, a button, a panel and a page parent (listing its items) per tab, the tooltips
	// a slot opens, the tabs' slots and buttons.
	static GameObject StrengthUI()
	{
		// The two arrays run in parallel with the tab index used throughout: 0 strengthen, 1
		// runes, 2 compose, 3 recast, 4 divide, 5 inherit. Divide and inherit both list equipment,
		// so both pages get BAG_EQUIP.
		string[] tabs = { "qianghua", "xiangqian", "hecheng", "chongzhu", "ClickEquipDivide", "ClickEquipInheritance" };
		TYPE[] types = { TYPE.BAG_STRENGTH, TYPE.BAG_GEM, TYPE.BAG_COMPOSITE, TYPE.BAG_REFINE, TYPE.BAG_EQUIP, TYPE.BAG_EQUIP };
		GameObject root = Build.Root("StrengthUI");
		root.AddComponent<MyUI_Id>().Id = 5;
		StrengthShow strength = root.AddComponent<StrengthShow>();
		EquipChangeManage manage = root.AddComponent<EquipChangeManage>();
		manage.roleInfo = new UILabel[4];
		for (int i = 0; i < 4; i++)
		{
			manage.roleInfo[i] = Build.Label(root, "RoleInfo" + i, string.Empty);
		}
		manage.myScroll = Build.Add<UIScrollBar>(root, "Scroll");
		manage.equipChangeInterface = new GameObject[6];
		manage.equipCreateByObj = new GameObject[6];
		manage.strengthTab = new UIImageButton[6];
		manage.allGenericData = new Bag_Generic_Data[6];
		// Each tab button is named after its tab string and sends that same string as its message
		// to root. The guides later find "xiangqian", "Panel1/Equip", "Pages1" and the like by
		// these exact names, so renaming a child breaks their lookups.
		for (int i = 0; i < 6; i++)
		{
			manage.strengthTab[i] = Build.Button(root, tabs[i], root, tabs[i]).AddComponent<UIImageButton>();
			manage.equipChangeInterface[i] = Build.Child(root, "Panel" + i);
			manage.equipCreateByObj[i] = Build.Child(root, "Pages" + i);
			manage.allGenericData[i] = manage.equipCreateByObj[i].AddComponent<Bag_Generic_Data>();
			manage.allGenericData[i].Type = (int)types[i];
		}
		// A single ForgePage prefab serves as the template for every tab's page parent.
		manage.equipCreatePre = new GameObject[] { Build.Prefab("Host/ForgePage") };
		Build.Button(root, "close", root, "close");
		Build.Button(root, "buttonBuyCoin", root, "buttonBuyCoin");

		// Both tooltips are built under one ToolTip holder and start hidden until a slot shows
		// them.
		EquipStrengthToolTip tips = Build.Add<EquipStrengthToolTip>(root, "ToolTip");
		tips.equipToolTip = EquipTip(tips.gameObject, "EquipTip");
		tips.itemToolTip = ItemTip(tips.gameObject, "ItemTip");
		tips.equipToolTip.SetActive(false);
		tips.itemToolTip.SetActive(false);

		// strengthen: the equipment, the stone, the stars, the chance
		GameObject panel = manage.equipChangeInterface[0];
		// The main and extra slots are the same component; only their type tells the strengthen
		// logic which one holds the equipment and which the stone.
		strength.mainSlot = ForgeSlot<Bag_EquipStrength>(panel, "Main");
		strength.mainSlot.type = Bag_EquipStrength.TYPE.main;
		strength.extSlot = ForgeSlot<Bag_EquipStrength>(panel, "Ext");
		strength.extSlot.type = Bag_EquipStrength.TYPE.ext;
		strength.strengthStars = Stars(panel);
		strength.probabilityLabel = Build.Label(panel, "Probability", string.Empty);
		// This button targets root rather than the panel, because StrengthShow sits on root; the
		// other tabs' buttons target their panel, where their component is added.
		Build.Button(panel, "Strength", root, "Strength");

		// runes: the equipment, its three sockets with their remove buttons
		panel = manage.equipChangeInterface[1];
		RuneMosaic mosaic = panel.AddComponent<RuneMosaic>();
		mosaic.equipAch = ForgeSlot<Bag_EquipAch>(panel, "Equip");
		mosaic.equipAch.type = Bag_EquipAch.TYPE.main;
		mosaic.equipAchName = Build.Label(panel, "EquipName", string.Empty);
		mosaic.runePos = new Bag_EquipAch[3];
		mosaic.divideBtns = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			mosaic.runePos[i] = ForgeSlot<Bag_EquipAch>(panel, "Rune" + i);
			// The index tells each socket which of the three it is. All three remove buttons send
			// the same clickDivideFuwen, and divideBtns keeps them in socket order.
			mosaic.runePos[i].index = i;
			mosaic.divideBtns[i] = Build.Button(panel, "Divide" + i, panel, "clickDivideFuwen");
		}
		mosaic.mainAnim = Build.Child(panel, "Anim");
		Build.Button(panel, "Rune", panel, "Rune");
		Build.Button(panel, "GoTreasureHunt", panel, "GoTreasureHunt");

		// compose: the main rune and its result, the added runes, the luck item, the count dialog
		panel = manage.equipChangeInterface[2];
		RuneHechengUI compose = panel.AddComponent<RuneHechengUI>();
		compose.mainRuneSlot = RuneSlot(panel, "Main", Bag_RuneHecheng.HechengType.mainRune);
		compose.targetRuneSlot = RuneSlot(panel, "Target", Bag_RuneHecheng.HechengType.none);
		compose.compositeItemSlot = RuneSlot(panel, "Item", Bag_RuneHecheng.HechengType.daoju);
		compose.childRuneSlot = new Bag_RuneHecheng[6];
		for (int i = 0; i < 6; i++)
		{
			// The child types are computed by enum arithmetic, so child 3 gets childRune1 + 3. The
			// six child values must therefore directly follow childRune1 in order.
			compose.childRuneSlot[i] = RuneSlot(panel, "Child" + i, Bag_RuneHecheng.HechengType.childRune1 + i);
		}
		compose.probabilityLabel = Build.Label(panel, "Probability", string.Empty);
		compose.progressBar = Build.Add<UISlider>(panel, "Progress");
		compose.compositeItemLabel = Build.Label(panel, "ItemLabel", string.Empty);
		compose.amountDialog = Build.Child(panel, "Amount");
		// The count dialog's buttons send to the panel, where RuneHechengUI lives; the dialog
		// starts hidden until a count is asked for.
		compose.amountInfo = ItemCell(Build.Child(compose.amountDialog, "Info"));
		foreach (string button in new string[] { "AmountReduce", "AmountAdd", "SetAmountCancel", "SetAmountOK" })
		{
			Build.Button(compose.amountDialog, button, panel, button);
		}
		compose.amountDialog.SetActive(false);
		Build.Button(panel, "DoCompose", panel, "DoCompose");

		// recast and bless: the equipment, its attributes now and after, their costs
		panel = manage.equipChangeInterface[3];
		EquipmenStrength recast = panel.AddComponent<EquipmenStrength>();
		recast.m_equip = ForgeSlot<Bag_EquipRe>(panel, "Equip");
		// Each of the three label rows holds four labels, for example Cur0 to Cur3, lining up by
		// index with the four arrow sprites below.
		recast.curAttribute = Labels(panel, "Cur", 4);
		recast.newAttribute = Labels(panel, "New", 4);
		recast.newCompareV = Labels(panel, "Compare", 4);
		recast.chongzhuXiaohao = Build.Label(panel, "RecastCost", string.Empty);
		recast.zhufuXiaohao = Build.Label(panel, "BlessCost", string.Empty);
		recast.effectParent = Build.Child(panel, "Effects").transform;
		recast.effectAnim = Build.Prefab("Host/ForgeEffect");
		recast.upAndDownSprite = new UISlicedSprite[4];
		for (int i = 0; i < 4; i++)
		{
			recast.upAndDownSprite[i] = Build.Add<UISlicedSprite>(panel, "Arrow" + i);
		}
		recast.mainAnim = Build.Child(panel, "Anim");
		Build.Button(panel, "Recast", panel, "Recast");
		Build.Button(panel, "Bless", panel, "Bless");

		// divide: the equipment and what it gives
		panel = manage.equipChangeInterface[4];
		EquipDividePanel divide = panel.AddComponent<EquipDividePanel>();
		divide.mainEquip = ForgeSlot<Bag_EquipDivide>(panel, "Main");
		divide.mainEquip.type = Bag_EquipDivide.TYPE.main;
		divide.divideEquips = new Bag_EquipDivide[4];
		for (int i = 0; i < 4; i++)
		{
			divide.divideEquips[i] = ForgeSlot<Bag_EquipDivide>(panel, "Gain" + i);
		}
		divide.mainAnim = Build.Child(panel, "Anim");
		Build.Button(panel, "ClickDivide", panel, "ClickDivide");

		// inherit: the source and the target with their attributes and stars
		panel = manage.equipChangeInterface[5];
		EquipInheritancePanel inherit = panel.AddComponent<EquipInheritancePanel>();
		inherit.srcEquipScript = InheritSlot(panel, "Src", true);
		inherit.desEquipScript = InheritSlot(panel, "Des", false);
		Build.Button(panel, "Inheritance", panel, "Inheritance");

		// the forge guides (a hand carries an item from the tab's pages to its slot; the kid's lines between):
		// strengthen, runes, rune compose, recast, divide
		Transform hand = GuideHand(root).transform;
		StrengthenUIGuide strengthen = StepGuide<StrengthenUIGuide>(root, RalmeviaGuideButtonID.QiangHuaGuide, 1, "Panel0/Main", "Panel0/Strength", "close");
		strengthen.equipParent = root.transform.Find("Pages0");
		strengthen.targetPos = strengthen.stepEnableBtns[0].transform;
		strengthen.dragHandPos = hand;
		MosaicUIGuide runes = StepGuide<MosaicUIGuide>(root, RalmeviaGuideButtonID.XiangQianFirstGuide, 4,
			"xiangqian", null, "Panel1/Equip", null, "Panel1/Rune", "Panel1/Rune", "close");
		runes.equipParent = root.transform.Find("Pages1");
		runes.targetPos = runes.stepEnableBtns[2].transform;
		runes.runePos = runes.stepEnableBtns[4].transform;
		runes.dragHandPos = hand;
		// The second rune guide only unlocks the runes tab and the close button.
		StepGuide<MosaicUIGuide2>(root, RalmeviaGuideButtonID.XiangQianSecondGuide, 1, "xiangqian", "close");
		FuwenComposeUIGuide composeGuide = StepGuide<FuwenComposeUIGuide>(root, RalmeviaGuideButtonID.FuwenComposeGuide, 4,
			"hecheng", null, "Panel2/Main", null, "Panel2/Child0", "Panel2/DoCompose", "close");
		composeGuide.equipParent = root.transform.Find("Pages2");
		composeGuide.mainRunePos = composeGuide.stepEnableBtns[2].transform;
		composeGuide.subRunePos = composeGuide.stepEnableBtns[4].transform;
		composeGuide.dragHandPos = hand;
		RecastUIGuide recastGuide = StepGuide<RecastUIGuide>(root, RalmeviaGuideButtonID.ChongZhuGuide, 6,
			"chongzhu", null, "Panel3/Equip", null, "Panel3/Recast", null, "close");
		recastGuide.equipParent = root.transform.Find("Pages3");
		recastGuide.targetPos = recastGuide.stepEnableBtns[2].transform;
		recastGuide.dragHandPos = hand;
		// The divide guide has no drag hand. Its steps are the tab, an empty step, the divide
		// button, then close.
		StepGuide<DecomposeUIGuide>(root, RalmeviaGuideButtonID.DecomposeGuide, 2, "ClickEquipDivide", null, "Panel4/ClickDivide", "close");
		return root;
	}

	// A slot of the forge a bag cell is dropped on.
	static T ForgeSlot<T>(GameObject parent, string name) where T : Bag_Generic
	{
		// The BoxCollider lets the slot receive NGUI touches and drops. The icon and count
		// children are what the bag code fills, and page cells are built the same way.
		T slot = Build.Add<T>(parent, name);
		slot.gameObject.AddComponent<BoxCollider>();
		slot.sprit = Build.Add<UISlicedSprite>(slot.gameObject, "Icon");
		slot.m_amount = Build.Label(slot.gameObject, "Count", string.Empty);
		return slot;
	}

	static Bag_RuneHecheng RuneSlot(GameObject parent, string name, Bag_RuneHecheng.HechengType type)
	{
		Bag_RuneHecheng slot = ForgeSlot<Bag_RuneHecheng>(parent, name);
		slot.runeType = type;
		// The icon gets a TweenPosition that starts disabled, so it does nothing until the compose
		// logic enables it.
		slot.sprit.gameObject.AddComponent<TweenPosition>().enabled = false;
		return slot;
	}

	static Bag_EquipInheritance InheritSlot(GameObject parent, string name, bool isSrc)
	{
		Bag_EquipInheritance slot = ForgeSlot<Bag_EquipInheritance>(parent, name);
		slot.isSrc = isSrc;
		// An inherit slot adds base and appended attribute labels and its own stars to the plain
		// forge slot; isSrc separates the source from the target.
		slot.baseAttr = Build.Label(slot.gameObject, "Base", string.Empty);
		slot.appenAttr = Build.Label(slot.gameObject, "Append", string.Empty);
		slot.StrengthCount = Stars(slot.gameObject);
		return slot;
	}

	/// <summary>
	/// The labels are named by appending the index, so Labels(panel, "Cur", 4) gives Cur0, Cur1,
	/// Cur2 and Cur3.
	/// </summary>
	static UILabel[] Labels(GameObject parent, string name, int count)
	{
		UILabel[] labels = new UILabel[count];
		for (int i = 0; i < count; i++)
		{
			labels[i] = Build.Label(parent, name + i, string.Empty);
		}
		return labels;
	}

	// A page of 20 bag cells the forge's tabs clone, each a cell the forge's slots accept.
	static GameObject ForgePage()
	{
		GameObject page = Build.Root("ForgePage");
		// The cells are named Cell0 to Cell19, and all of them are Bag_EquipStrength whichever tab
		// clones the page.
		for (int i = 0; i < 20; i++)
		{
			ForgeSlot<Bag_EquipStrength>(page, "Cell" + i);
		}
		return page;
	}

	// UI 81, the rune lottery: five levels (rune, cost, jump button), the runes won, the money, the
	// history; roll, compose, the bag's runes, close; the rune words.
	static GameObject FuWenEncourage()
	{
		GameObject root = Build.Root("FuWenEncourage");
		root.AddComponent<MyUI_Id>().Id = 81;
		FuWenEncourage ui = root.AddComponent<FuWenEncourage>();
		ui.labelCoin = Build.Label(root, "Coin", string.Empty);
		ui.labelDiamond = Build.Label(root, "Diamond", string.Empty);
		ui.labelHistoryParent = Build.Add<UIPanel>(root, "History");
		ui.labelHistory = Build.Label(ui.labelHistoryParent.gameObject, "Label", string.Empty);
		// These three ids are fixed on the window rather than read from anywhere here.
		ui.Roll_Random_Items = new int[] { 3201, 3202, 3203 };
		ui.levels = new FuWen_Level_Item[5];
		for (int i = 0; i < 5; i++)
		{
			// Level_Index gives each level its position 0 to 4. The Jump child needs its own
			// collider so its UIImageButton receives taps.
			FuWen_Level_Item level = Build.Add<FuWen_Level_Item>(root, "Level" + i);
			level.Level_Index = i;
			level.objFrame = Build.Add<UISprite>(level.gameObject, "Frame");
			level.labelCoin = Build.Label(level.gameObject, "Coin", string.Empty);
			level.itemSprite = Build.Add<UISprite>(level.gameObject, "Icon");
			GameObject jump = Build.Child(level.gameObject, "Jump");
			jump.AddComponent<BoxCollider>();
			level.btnJump = jump.AddComponent<UIImageButton>();
			ui.levels[i] = level;
		}
		ui.contents = new FuWen_Content_Item[5];
		for (int i = 0; i < 5; i++)
		{
			// Each content cell is tappable through its collider and knows its slot through
			// ContentIndex.
			GameObject cell = Build.Child(root, "Content" + i);
			cell.AddComponent<BoxCollider>();
			FuWen_Content_Item content = cell.AddComponent<FuWen_Content_Item>();
			content.ContentIndex = i;
			content.objFrame = Build.Add<UISprite>(cell, "Frame");
			content.labelCount = Build.Label(cell, "Count", string.Empty);
			content.itemSprite = Build.Add<UISprite>(cell, "Icon");
			ui.contents[i] = content;
		}
		// ItemTip returns a GameObject, and the lottery keeps only its PropUseSale, starting it
		// hidden.
		ui.itemControler = ItemTip(root, "ItemTip").GetComponent<PropUseSale>();
		ui.itemControler.gameObject.SetActive(false);
		// Each button is named after the message it sends to root.
		foreach (string button in new string[] { "onRollBtnClick", "onComposeBtnClick", "onFuwensBtnClick", "onCloseBtnClick" })
		{
			Build.Button(root, button, root, button);
		}

		// the rune words: one button adds its panel, the other shows the window's own
		GameObject words = Build.Child(root, "RuneWordsBtn");
		// The colliders let NGUI deliver taps to RuneWords and ShowRuneWords. RuneWords
		// instantiates the prefab under its parent, while ShowRuneWords shows the window's own
		// RuneWords child.
		words.AddComponent<BoxCollider>();
		RuneWords addWords = words.AddComponent<RuneWords>();
		addWords.parentObj = Build.Child(root, "RuneWordsParent");
		addWords.prefabObj = Build.Prefab("Host/RuneWordsPanel");
		GameObject show = Build.Child(root, "ShowRuneWordsBtn");
		show.AddComponent<BoxCollider>();
		show.AddComponent<ShowRuneWords>().runeWords = Build.Child(root, "RuneWords");

		// This window has no child named CloseBtn or close, so StepGuide leaves the last allBtns
		// entry null. The close button is still covered as the guide's second step. isShakeUI is
		// set on the returned guide.
		StepGuide<FuWenShakeUIGuide>(root, RalmeviaGuideButtonID.JoyshakeGuide, 1, "onRollBtnClick", "onCloseBtnClick").isShakeUI = true;
		return root;
	}

	/// <summary>
	/// The panel is one empty Words label that RuneWords fills after instantiating it.
	/// </summary>
	static GameObject RuneWordsPanel()
	{
		GameObject root = Build.Root("RuneWordsPanel");
		Build.Label(root, "Words", string.Empty);
		return root;
	}
}
