// The prefabs the start path loads (Resources "A_NewUIPerfabs/…", "UI/…") and the ones its scenes refer
// to ("Host/…"), each with only the widgets its code touches.
using UnityEngine;

public static partial class Windows
{
	public static void Register()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/CreateRole", CreateRole);
		Frames.RegisterPrefab("A_NewUIPerfabs/ErrorTip", ErrorTip);
		Frames.RegisterPrefab("A_NewUIPerfabs/Loading", Loading);
		Frames.RegisterPrefab("A_NewUIPerfabs/MainCityUI", MainCityUI);
		Frames.RegisterPrefab("UI/PromptMessage", PromptMessage);
		Frames.RegisterPrefab("UI/RightTips", RightTips);
		Frames.RegisterPrefab("UI/TopTips", TopTips);
		Frames.RegisterPrefab("Host/Mask", Mask);
		Frames.RegisterPrefab("Host/Shadow", Shadow);
		Frames.RegisterPrefab("Host/ClickPoint", delegate { return Build.Root("ClickPoint"); });
		Frames.RegisterPrefab("Host/FollowCam", FollowCam);
		Frames.RegisterPrefab("Host/Name", Name);
		Frames.RegisterPrefab("Host/LevelUp", LevelUp);
		Frames.RegisterPrefab("Host/DirectionArrow", DirectionArrow);
		RegisterBag();
		RegisterSkillHome();
		RegisterTeamBattle();
		RegisterArena();
		RegisterTask();
		RegisterDaily();
		RegisterSocial();
		RegisterShop();
		RegisterDialogs();
		RegisterGuide();
	}

	// each subsystem's windows, in Windows.<Area>.cs (a partial method left out is not called)
	static partial void RegisterBag();
	static partial void RegisterSkillHome();
	static partial void RegisterTeamBattle();
	static partial void RegisterArena();
	static partial void RegisterTask();
	static partial void RegisterDaily();
	static partial void RegisterSocial();
	static partial void RegisterShop();
	static partial void RegisterDialogs();
	static partial void RegisterGuide();

	// Role creation (no role yet) and role choice (several roles).
	static GameObject CreateRole()
	{
		GameObject root = Build.Root("CreateRole");
		CreateRoleUI ui = root.AddComponent<CreateRoleUI>();

		GameObject uiObj = Build.Child(root, "UI");
		ui.UIObj = uiObj;
		Build.Add<UIAnchor>(uiObj, "Anchor");
		GameObject createUI = Build.Child(uiObj, "CreateUI");
		ui.createUI = createUI;
		ui.serverLabel = Build.Label(createUI, "ServerLabel", string.Empty);

		GameObject scroll = Build.Child(createUI, "MyScrollView");
		ui.myScrollView = scroll;
		ui.myScrollArgs = scroll.AddComponent<MyScrollArgs>();
		string[] camps = { "Shaolin", "Baihua", "Penglai", "Zhongnan" };
		foreach (string camp in camps)
		{
			Build.Child(scroll, camp).AddComponent<BoxCollider>();
		}

		GameObject create = Build.Child(createUI, "RightCreate");
		ui.rightCreateObj = create;
		ui.campName = Build.Label(create, "CampName", string.Empty);
		ui.shiju1 = Build.Label(create, "Shiju1", string.Empty);
		ui.shiju2 = Build.Label(create, "Shiju2", string.Empty);
		ui.shiju3 = Build.Label(create, "Shiju3", string.Empty);
		ui.shiju4 = Build.Label(create, "Shiju4", string.Empty);
		ui.lidao = Build.Add<UISlider>(create, "Lidao");
		ui.neili = Build.Add<UISlider>(create, "Neili");
		ui.shenfa = Build.Add<UISlider>(create, "Shenfa");
		ui.jingu = Build.Add<UISlider>(create, "Jingu");
		UIInput nameInput = Build.Add<UIInput>(create, "NameInput");
		nameInput.gameObject.AddComponent<BoxCollider>();
		nameInput.label = Build.Label(nameInput.gameObject, "Label", string.Empty);
		ui.createRoleNameLabel = nameInput.label;
		Build.Button(create, "RandomBtn", root, "RandomRoleName");
		Build.Button(create, "EnsureBtn", root, "EnsureButton");
		Build.Button(create, "BackBtn", root, "BackFromCreateRole");

		GameObject select = Build.Child(createUI, "RightSelect");
		ui.rightSelectObj = select;
		GameObject grid = Build.Child(select, "ItemGrid");
		ui.itemGrid = grid.AddComponent<UIGrid>();
		grid.AddComponent<UIDraggablePanel>();
		ui.itemPrefab = RoleItem(select, root);
		Build.Button(select, "EnsureBtn", root, "EnsureButton");
		GameObject delete = Build.Child(select, "DeleteDialog");
		ui.deleteDialog = delete;
		UIInput deleteInput = Build.Add<UIInput>(delete, "DeleteInput");
		deleteInput.label = Build.Label(deleteInput.gameObject, "Label", string.Empty);
		ui.doDeleteInput = deleteInput;
		Build.Button(delete, "OkBtn", root, "DoDeleteMyRole");
		Build.Button(delete, "CancelBtn", root, "CancelDeleteMyRole");
		delete.SetActive(false);

		// The 3D stage: one parent per camp for the models, and the parent of the chosen roles.
		GameObject stage = Build.Child(root, "Role3D");
		ui.createRole3D = stage;
		ui.shaolinParent = Build.Child(stage, "Shaolin").transform;
		ui.baihuaParent = Build.Child(stage, "Baihua").transform;
		ui.penglaiParent = Build.Child(stage, "Penglai").transform;
		ui.zhongnanParent = Build.Child(stage, "Zhongnan").transform;
		ui.myModelParent = Build.Child(stage, "MyModels").transform;
		return root;
	}

	// One role in the role choice list, cloned per role: clicking it shows that role, its delete
	// button sends the item (the button's parent).
	static GameObject RoleItem(GameObject parent, GameObject createRole)
	{
		GameObject item = Build.Button(parent, "RoleItem", createRole, "ChangeMyRole");
		Build.Add<UISprite>(item, "Head");
		Build.Label(item, "Level", string.Empty);
		Build.Label(item, "Name", string.Empty);
		Build.Button(item, "DeleteBtn", createRole, "DeleteMyRole");
		item.SetActive(false);
		return item;
	}

	// A message with one button (OK, or the caller's), which quits unless told otherwise.
	static GameObject ErrorTip()
	{
		GameObject root = Build.Root("ErrorTip");
		ErrorTip tip = root.AddComponent<ErrorTip>();
		tip.des = Build.Label(root, "Des", string.Empty);
		GameObject ok = Build.Button(root, "OkBtn", root, "ErrorYes");
		Build.Label(ok, "Label", "确定");
		return root;
	}

	static GameObject Loading()
	{
		GameObject root = Build.Root("Loading");
		Loading loading = root.AddComponent<Loading>();
		Build.Add<UITexture>(root, "SceneCard");
		loading.progress = Build.Label(root, "Progress", string.Empty);
		loading.loadingTip = Build.Label(root, "LoadingTip", string.Empty);
		return root;
	}

	static GameObject TeamMateHead(GameObject parent, string name)
	{
		GameObject panel = Build.Child(parent, name);
		TeamMate_RoleInit init = panel.AddComponent<TeamMate_RoleInit>();
		init.sprite = Build.Add<UISprite>(panel, "Head");
		init.playerName = Build.Label(panel, "Name", string.Empty);
		init.playerLevel = Build.Label(panel, "Level", string.Empty);
		init.propList = Build.Add<MyUIPopupList>(panel, "Menu");
		init.propList.gameObject.AddComponent<BoxCollider>();
		// a caption until an action is chosen (with none, Start would choose the first action)
		init.propList.selection = "队员";
		init.propList.eventReceiver = panel;
		init.propList.functionName = "DoSelect";
		panel.SetActive(false);
		return panel;
	}

	// UI 1, the main-city screen: the head portraits (own, and the master's when enslaved) and the
	// main-screen buttons' CreateSecondaryUI with the marks it shows on the way in.
	static GameObject MainCityUI()
	{
		GameObject root = Build.Root("MainCityUI");
		root.AddComponent<MyUI_Id>().Id = 1;
		root.AddComponent<KeptOnLoad>();
		MainCityUIShow show = root.AddComponent<MainCityUIShow>();
		show.menuTweenObj = new GameObject[0];
		GameObject topLeft = Build.Child(root, "AnchorTopLeft");
		topLeft.AddComponent<UIAnchor>();
		show.headSprite = Build.Add<UISprite>(topLeft, "Head");
		show.headSprite.gameObject.AddComponent<BoxCollider>();
		HeadValue(show.headSprite);
		show.headPrisionSprite = Build.Child(topLeft, "HeadPrision");
		show.headPrisionSprite.SetActive(false);
		show.masterHeadObj = Build.Child(topLeft, "MasterHead");
		show.masterHead = Build.Add<UISprite>(show.masterHeadObj, "Head");
		show.masterName = Build.Label(show.masterHeadObj, "Name", string.Empty);
		show.masterLevel = Build.Label(show.masterHeadObj, "Level", string.Empty);
		show.salveLeftTime = Build.Label(show.masterHeadObj, "LeftTime", string.Empty);
		Build.Button(show.masterHeadObj, "Rehabilitate", root, "Rehabilitate");
		show.masterHeadObj.SetActive(false);
		// The three teammates' heads under the own head, shown in a team.
		show.duiyuanPanel1 = TeamMateHead(topLeft, "Duiyuan1");
		show.duiyuanPanel2 = TeamMateHead(topLeft, "Duiyuan2");
		show.duiyuanPanel3 = TeamMateHead(topLeft, "Duiyuan3");

		CreateSecondaryUI buttons = root.AddComponent<CreateSecondaryUI>();
		GameObject topRight = Build.Child(root, "AnchorTopRight");
		topRight.AddComponent<UIAnchor>();
		buttons.VIPlevel = Build.Label(topRight, "VIPlevel", string.Empty);
		buttons.FubenExit = Build.Button(topRight, "FubenExit", root, "ExitFuben");
		buttons.FubenExit.SetActive(false);
		MainScreenSceneName(topRight);
		GameObject right = Build.Child(root, "AnchorRight");
		right.AddComponent<UIAnchor>();
		buttons.taskTraceObj = Build.Child(right, "TaskTrace");
		TaskTrace(buttons.taskTraceObj);
		GameObject bottom = Build.Child(root, "AnchorBottom");
		bottom.AddComponent<UIAnchor>();
		buttons.newMailAndMessage = Build.Child(bottom, "NewMail");
		buttons.newMailAndMessage.SetActive(false);
		buttons.newFriendRequest = Build.Child(bottom, "NewFriendRequest");
		buttons.newFriendRequest.SetActive(false);
		buttons.castObj = Build.Child(bottom, "Cast");
		// The home button, whose collider is off while a monster closes in; a fight hides the menus.
		show.buttonHome = Build.Button(bottom, "HomeBtn", root, "EnterHome");
		DisableButChat hide = root.AddComponent<DisableButChat>();
		hide.disableUIs = new GameObject[] { right, topRight };
		hide.topMenu = topLeft;
		hide.expBar = Build.Child(bottom, "ExpBar");
		buttons.chatCastObj = Build.Child(bottom, "ChatCast");
		CastAim(buttons.castObj);
		CastAim(buttons.chatCastObj);
		// The temporary bag's mark (a tap tells to tidy it) with its close button; a strengthening's flash.
		buttons.PromptHasBagTemp = Build.Button(bottom, "PromptHasBagTemp", root, "PromptTips");
		Build.Button(buttons.PromptHasBagTemp, "CloseBtn", root, "CloseBagTemp");
		buttons.strengthObj = Build.Child(root, "StrengthFlash");
		buttons.strengthObj.SetActive(false);
		ChatWindow(bottom, buttons);
		// The slot offering to wear new equipment.
		buttons.PromptUseEquip = Build.Button(bottom, "PromptUseEquip", root, "useEquipment");
		AwardItem promptItem = buttons.PromptUseEquip.AddComponent<AwardItem>();
		promptItem.sprite = Build.Add<UISprite>(buttons.PromptUseEquip, "Icon");
		promptItem.levelSprite = Build.Add<UISprite>(buttons.PromptUseEquip, "Grade");
		promptItem.labelName = Build.Label(buttons.PromptUseEquip, "Name", string.Empty);
		promptItem.labelcount = Build.Label(buttons.PromptUseEquip, "Count", string.Empty);
		buttons.PromptUseEquip.SetActive(false);
		MainMenu(bottom, root);
		MenuParts(root, bottom.transform.Find("Menu").gameObject);

		// The menu on another player (Player.OnClick): head, name, level and the action list.
		Player_ClientOtherRole other = root.AddComponent<Player_ClientOtherRole>();
		GameObject menu = Build.Child(topLeft, "ClientRole");
		other.clientRole = menu.transform;
		Player_ClientRoleInit init = menu.AddComponent<Player_ClientRoleInit>();
		init.sprite = Build.Add<UISprite>(menu, "Head");
		init.playerName = Build.Label(menu, "Name", string.Empty);
		init.playerLevel = Build.Label(menu, "Level", string.Empty);
		init.propList = Build.Add<MyUIPopupList>(menu, "Actions");
		init.propList.gameObject.AddComponent<BoxCollider>();
		init.propList.textLabel = Build.Label(init.propList.gameObject, "Label", string.Empty);
		init.propList.eventReceiver = menu;
		init.propList.functionName = "DoSelect";
		Build.Button(menu, "CancelBtn", menu, "Cancel");
		menu.SetActive(false);
		MainCityGuide(root);
		return root;
	}

	// The main screen's menu: one button per CreateSecondaryUI handler, named after it.
	static void MainMenu(GameObject parent, GameObject root)
	{
		GameObject menu = Build.Child(parent, "Menu");
		string[] handlers = { "TeamUI", "PersonUI", "FightSkill", "StrengthenUI", "ConflictUI", "PvPRankUI",
			"PVPTeamMatch", "WorldMap", "CityMap", "MessageAndEmail", "TaskPanel", "ActivityPanel", "OpenDungeon",
			"openStrength", "buttonMail", "buttonTaobao", "onFuWenEncourageBtnClick", "FriendsUI", "SystemSettingUI",
			"OpenRecharge", "OpenRechargeSpecial", "buttonOpenActivity", "buttonOpenAwardActivity",
			"buttonTimeLimitMission", "OpenHeroKill", "BattleTopUI", "buttonOpenVIP", "FastFunctionUI",
			"buttonSoldierUI", "OpenChat", "switchBuffStatus" };
		foreach (string handler in handlers)
		{
			Build.Button(menu, handler, root, handler);
		}
	}

	// The own head's energy, level and experience, and its menu in a team (leave the team).
	static void HeadValue(UISprite head)
	{
		Person_HeadValue value = head.gameObject.AddComponent<Person_HeadValue>();
		value.headSprite = head;
		value.popList = head.gameObject.AddComponent<MyUIPopupList>();
		value.popList.selection = "队伍";  // a caption, as on the teammates' menus
		value.popList.eventReceiver = head.gameObject;
		value.popList.functionName = "DoSelect";
		value.slider = new UISlider[] { Build.Add<UISlider>(head.gameObject, "EnergyBar"), Build.Add<UISlider>(head.gameObject, "ExpBar") };
		value.labels = new UILabel[] { Build.Label(head.gameObject, "Energy", string.Empty),
			Build.Label(head.gameObject, "Level", string.Empty), Build.Label(head.gameObject, "Exp", string.Empty) };
	}

	// A broadcast's two labels, scrolling up in turn.
	static void CastAim(GameObject parent)
	{
		parent.AddComponent<UITable>();
		Chat_CastAim cast = parent.AddComponent<Chat_CastAim>();
		cast.firstCastObj = Build.Label(parent, "First", string.Empty).gameObject;
		cast.secondCastObj = Build.Label(parent, "Second", string.Empty).gameObject;
	}

	// Beside the menu: the icon that folds it, the item buffs its buff button shows, the time-limited
	// missions' button blinking when one starts.
	static void MenuParts(GameObject root, GameObject menu)
	{
		GameObject icon = Build.Child(menu.transform.parent.gameObject, "BlinkIcon");
		icon.AddComponent<BoxCollider>();
		icon.AddComponent<UISprite>();
		BlinkIcon blink = icon.AddComponent<BlinkIcon>();
		blink.iconTween = icon.AddComponent<TweenColor>();
		// it turns with the menu (MainCityUIShow's tweens): upright while the menu is open
		blink.selfRotation = icon.AddComponent<TweenRotation>();
		blink.selfRotation.to = new Vector3(0f, 0f, 45f);
		root.GetComponent<MainCityUIShow>().menuTweenObj = new GameObject[] { icon };

		BuffStatus buffs = Build.Child(root, "BuffStatus").AddComponent<BuffStatus>();
		GameObject switcher = menu.transform.Find("switchBuffStatus").gameObject;
		buffs.btnSwitch = switcher.AddComponent<UIImageButton>();
		buffs.btnSwitch.target = switcher.AddComponent<UISprite>();
		switcher.SetActive(false);
		GameObject grid = Build.Add<UIGrid>(buffs.gameObject, "Grid").gameObject;
		buffs.hostItem = Build.Add<BuffStatusItem>(grid, "Item");
		GameObject item = buffs.hostItem.gameObject;
		buffs.hostItem.s_icon = Build.Add<UISprite>(item, "Icon");
		buffs.hostItem.s_frame = Build.Add<UISprite>(item, "Frame");
		buffs.hostItem.l_name = Build.Label(item, "Name", string.Empty);
		buffs.hostItem.l_time = Build.Label(item, "Time", string.Empty);
		buffs.hostItem.l_desc = Build.Label(item, "Desc", string.Empty);

		foreach (string handler in new string[] { "OpenSystemSetting", "ChongZhiJsUI", "OpenRecruitUI" })
		{
			Build.Button(menu, handler, root, handler);
		}
		GameObject timeLimit = menu.transform.Find("buttonTimeLimitMission").gameObject;
		timeLimit.AddComponent<UISprite>();
		timeLimit.AddComponent<TimeLimitMissionController>();
	}

	// UI 10, a short floating message.
	static GameObject PromptMessage()
	{
		GameObject root = Build.Root("PromptMessage");
		root.AddComponent<UIAnchor>();
		PromptMessage message = root.AddComponent<PromptMessage>();
		message.tip = Build.Child(root, "Tip");
		Build.Add<UISlicedSprite>(message.tip, "Background");
		message.messageLabel = Build.Label(message.tip, "Label", string.Empty);
		return root;
	}

	// The main screen's sliding notices (Player_ClientOtherRole): task accepted/complete, level up.
	static GameObject RightTips()
	{
		GameObject root = Build.Root("RightTips");
		Build.Add<UISprite>(root, "Sprite");
		return root;
	}

	static GameObject TopTips()
	{
		GameObject root = Build.Root("TopTips");
		Build.Add<UISprite>(root, "Sprite");
		return root;
	}

	// Blocks the screen while the bundled data is copied.
	static GameObject Mask()
	{
		GameObject root = Build.Root("Mask");
		root.AddComponent<BoxCollider>();
		return root;
	}

	// Pve_Server hangs the treasure arrow on the player's "pian(Clone)", the shadow's clone.
	static GameObject Shadow()
	{
		return Build.Root("pian");
	}

	static GameObject FollowCam()
	{
		return Build.Root("FollowCam");
	}

	// The name over a character's head.
	static GameObject Name()
	{
		GameObject root = Build.Root("Name");
		Build.Label(root, "Label", string.Empty);
		return root;
	}

	static GameObject LevelUp()
	{
		GameObject root = Build.Root("LevelUp");
		root.AddComponent<AudioPlay>();
		return root;
	}

	// Hung on the player's shadow in a treasure-hunt map: points at the treasure, its sprite far / near / there.
	static GameObject DirectionArrow()
	{
		GameObject root = Build.Root("DirectionArrow");
		Daily_TreasureHuntArrow arrow = root.AddComponent<Daily_TreasureHuntArrow>();
		arrow.sprite = Build.Add<UISprite>(root, "Sprite");
		arrow.spriteNames = new string[] { "arrow_far", "arrow_near", "arrow_here" };
		arrow.criticalDis = new float[] { 10f, 3f };
		// a floor-tap walk stops up to 0.35 short of its spot (Path_Move), so the dig opens within 0.5
		arrow.range = 0.5f;
		return root;
	}
}
