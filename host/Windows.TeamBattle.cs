// The team window (UI 2) and the dungeons' windows: the chooser (64), the dragon-city trial (45), the
// nine-path samsara (86), an NPC's dungeon list (21, with its entries Host/FuBenList and their way in
// Host/EnterDuplication). The fight's assets the game loads itself: the battle scene Battle_Ctr builds
// (Host/BattleScene), the monster of the first dungeon (Monster/monster_201), UI 44 the fight screen with
// the blood bars, UI 12 the award panel, the gate left where the last monster fell
// (DynamicPrefab/mainCityGate), and UI 53/54 the camera guides of the first fight (raise/lower, zoom),
// and the numbers and words that float up from a fighter that is hit (the UI root's BattleNum,
// BattleString). The city's teleport NPC (NPC/npc_105) opens UI 21.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterTeamBattle()
	{
		Frames.RegisterPrefab("Host/BattleScene", BattleScene);
		Frames.RegisterPrefab("Monster/monster_201", Monster);
		Frames.RegisterPrefab("A_NewUIPerfabs/Battle_UIScene", BattleUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/Battle_AwardPanel", AwardPanel);
		Frames.RegisterPrefab("DynamicPrefab/mainCityGate", Gate);
		Frames.RegisterPrefab("A_NewUIPerfabs/BattleHighGuide", HighGuide);
		Frames.RegisterPrefab("A_NewUIPerfabs/BattleScaleGuide", ScaleGuide);
		Frames.RegisterPrefab("Host/BattleNum", BattleNum);
		Frames.RegisterPrefab("Host/BattleString", BattleString);
		Frames.RegisterPrefab("A_NewUIPerfabs/TeamControl", TeamControl);
		Frames.RegisterPrefab("A_NewUIPerfabs/DungeonSelect", DungeonSelect);
		Frames.RegisterPrefab("Host/SweepRow", delegate { return NamedLabelRow("SweepRow", "Label"); });
		Frames.RegisterPrefab("A_NewUIPerfabs/TowerTrial", TowerTrial);
		Frames.RegisterPrefab("A_NewUIPerfabs/SamsaraUI", SamsaraUI);
		Frames.RegisterPrefab("UI/Task_FuBen", TaskFuBen);
		Frames.RegisterPrefab("Host/FuBenList", FuBenList);
		Frames.RegisterPrefab("Host/EnterDuplication", EnterDuplication);
		Frames.RegisterPrefab("NPC/npc_105", TeleportNpc);
	}

	static T[] NumberedWidgets<T>(GameObject parent, string name, int n) where T : Component
	{
		T[] all = new T[n];
		for (int i = 0; i < n; i++)
		{
			all[i] = Build.Add<T>(parent, name + i);
		}
		return all;
	}

	// an item's cell: icon, count, grade frame, and its tooltip when tapped
	static AwardItem ToolTipCell(GameObject parent, string name)
	{
		AwardItem cell = Build.Add<AwardItem>(parent, name);
		cell.sprite = Build.Add<UISprite>(cell.gameObject, "Icon");
		cell.labelcount = Build.Label(cell.gameObject, "Count", string.Empty);
		cell.levelSprite = Build.Add<UISprite>(cell.gameObject, "Border");
		cell.gameObject.AddComponent<BoxCollider>();
		cell.gameObject.AddComponent<ClickShowToolTips>();
		return cell;
	}

	static AwardItem[] ToolTipCells(GameObject parent, string name, int n)
	{
		AwardItem[] cells = new AwardItem[n];
		for (int i = 0; i < n; i++)
		{
			cells[i] = ToolTipCell(parent, name + i);
		}
		return cells;
	}

	// UI 64: the dungeon cards (a card the chooser copies, tapped to choose it), the chosen one's
	// picture, title and story, its drops, the single/party, easy/hard, start, sweep and join buttons,
	// the scroll buttons, the two party slots, the sweep panel (FbClearState) and the old single/team
	// model choice (PVE_DupModelSelect).
	static GameObject DungeonSelect()
	{
		GameObject root = Build.Root("DungeonSelect");
		root.AddComponent<MyUI_Id>().Id = 64;
		DungeonSelect select = root.AddComponent<DungeonSelect>();
		select.curShowTex = Build.Add<UITexture>(root, "Picture");
		select.curTitle = Build.Label(root, "Title", string.Empty);
		select.curDescription = Build.Label(root, "Description", string.Empty);
		select.dungeonChoosePanel = Build.Add<UIPanel>(root, "ChoosePanel");
		select.dungeonChoosePanel.gameObject.AddComponent<UIDraggablePanel>();
		select.dungeonChooseGrid = Build.Add<UIGrid>(select.dungeonChoosePanel.gameObject, "Grid");
		GameObject card = Build.Child(select.dungeonChooseGrid.gameObject, "Item");
		card.AddComponent<BoxCollider>();
		card.AddComponent<DungeonMapItem>();
		Build.Add<UITexture>(card, "UITexture").material = new Material((Material)null);
		Build.Add<UITexture>(card, "UITexture_Gray");
		Build.Add<UISprite>(card, "Background");
		Build.Label(card, "Name", string.Empty);
		select.dungeonChooseItem = card;
		select.dungeonDropPanel = Build.Add<UIPanel>(root, "DropPanel");
		select.dungeonDropPanel.gameObject.AddComponent<UIDraggablePanel>();
		select.dungeonDropGrid = Build.Add<UIGrid>(select.dungeonDropPanel.gameObject, "Grid");
		select.dungeonDropItem = Build.Child(root, "Drop");
		select.dungeonDropItem.AddComponent<BoxCollider>();
		select.dungeonDropItem.AddComponent<ClickShowToolTips>();
		Build.Add<UISprite>(select.dungeonDropItem, "UISprite");
		Build.Add<UISprite>(select.dungeonDropItem, "BG_di");
		select.toolTipsPos = Build.Child(root, "ToolTips").transform;
		select.singleBtn = SpriteButton(root, "SingleBtn", root, "SinglePvESelect");
		select.partyBtn = SpriteButton(root, "PartyBtn", root, "PartyPvESelect");
		select.easyBtn = SpriteButton(root, "EasyBtn", root, "SelectEasyMode");
		select.hardBtn = SpriteButton(root, "HardBtn", root, "SelectHardMode");
		select.startBtn = SpriteButton(root, "StartBtn", root, "StartBtnClick");
		select.clearBtn = SpriteButton(root, "ClearBtn", root, "ClearBtnClick");
		select.joinBtn = SpriteButton(root, "JoinBtn", root, "StartBtnClick");
		select.btnAddEnergy = Build.Button(root, "AddEnergyBtn", root, "AddJingli");
		Build.Button(root, "ShoutBtn", root, "InviteSpeak");
		Build.Button(root, "QuitBtn", root, "QuitPaytyBtnClick");
		Build.Button(root, "CloseBtn", root, "Close");
		foreach (string handler in new string[] { "BottomScrollLeftBtn", "BottomScrollRightBtn", "DropScrollLeftBtn", "DropScrollRightBtn" })
		{
			Build.Button(root, handler, root, handler);
		}
		select.labJoinDelay = Build.Label(root, "JoinDelay", string.Empty);
		select.needEnergy = Build.Label(root, "NeedEnergy", string.Empty);
		select.leftTimes = Build.Label(root, "LeftTimes", string.Empty);
		select.descriptionArea = Build.Child(root, "DescriptionArea");
		select.pipeiArea = Build.Child(root, "Match");
		select.pipeiItem = new GameObject[] { Build.Child(select.pipeiArea, "Slot0"), Build.Child(select.pipeiArea, "Slot1") };
		select.userInfo = new GameObject[] { Build.Child(select.pipeiArea, "User0"), Build.Child(select.pipeiArea, "User1") };
		select.noPipei = NumberedWidgets<UILabel>(select.pipeiArea, "Empty", 2);
		select.headSprite = NumberedWidgets<UISprite>(select.pipeiArea, "Head", 2);
		select.name = NumberedWidgets<UILabel>(select.pipeiArea, "Name", 2);
		select.level = NumberedWidgets<UILabel>(select.pipeiArea, "Level", 2);

		GameObject sweep = Build.Child(root, "Sweep");
		FbClearState clear = sweep.AddComponent<FbClearState>();
		clear.sceneNameLabel = Build.Label(sweep, "SceneName", string.Empty);
		clear.energyLabel = Build.Label(sweep, "Energy", string.Empty);
		clear.timeLabel = Build.Label(sweep, "Time", string.Empty);
		clear.encourageGrid = Build.Add<UIGrid>(sweep, "Grid");
		clear.encourageItemPrefab = Build.Prefab("Host/SweepRow");
		clear.startButton = Build.Button(sweep, "StartBtn", sweep, "StartClear");
		clear.cancelButton = Build.Button(sweep, "CancelBtn", sweep, "CancelClear");
		Build.Button(sweep, "CloseBtn", sweep, "Close");
		select.fbClearState = clear;
		sweep.SetActive(false);

		GameObject model = Build.Child(root, "ModelSelect");
		PVE_DupModelSelect models = model.AddComponent<PVE_DupModelSelect>();
		models.desLabel = Build.Label(model, "Des", string.Empty);
		models.parentObj = Build.Child(model, "Parent");
		models.prefabObjs = new GameObject[] { Build.Child(model, "Single"), Build.Child(model, "Team") };
		models.prefabObjs[0].SetActive(false);
		models.prefabObjs[1].SetActive(false);
		Build.Button(model, "SingleBtn", model, "SingleModel");
		Build.Button(model, "TeamBtn", model, "TeamModel");

		// the first dungeon's guide: the kid's lines, then start; its way to the team
		StepGuide<DungeonUIGuide>(root, RalmeviaGuideButtonID.FubenFirstGuide, 2, "StartBtn");
		Build.Button(root, "TeamUIBtn", root, "OpenTeamUI");
		return root;
	}

	// UI 45, the dragon-city trial: the floors (buttons named 1.. as ChangeFb reads, each with its
	// state sprite), the level range, the floor's name and drops, the normal/hard, start and reset buttons.
	static GameObject TowerTrial()
	{
		GameObject root = Build.Root("TowerTrial");
		root.AddComponent<MyUI_Id>().Id = 45;
		TowerTrial trial = root.AddComponent<TowerTrial>();
		trial.cannotBatSprite = "locked";
		trial.hasnotBatSprite = "open";
		trial.hasBatSprite = "cleared";
		trial.selectedSprite = "selected";
		trial.fbListSprites = new UISprite[2];
		for (int i = 0; i < trial.fbListSprites.Length; i++)
		{
			trial.fbListSprites[i] = Build.Add<UISprite>(Build.Button(root, (i + 1).ToString(), root, "ChangeFb"), "Sprite");
		}
		trial.levelTipLabel = Build.Label(root, "Level", string.Empty);
		trial.fbNameLabel = Build.Label(root, "FbName", string.Empty);
		GameObject drops = Build.Child(root, "Drops");
		drops.AddComponent<UIDraggablePanel>();
		trial.dropItemLabel = Build.Label(drops, "Label", string.Empty);
		trial.normalBtn = SpriteButton(root, "NormalBtn", root, "ChangeDifficulty");
		trial.hardBtn = SpriteButton(root, "HardBtn", root, "ChangeDifficulty");
		trial.startBtn = SpriteButton(root, "StartBtn", root, "StartBattle");
		trial.resetBtn = SpriteButton(root, "ResetBtn", root, "Reset");
		Build.Button(root, "CloseBtn", root, "Close");

		StepGuide<TowerTrialUIGuide>(root, RalmeviaGuideButtonID.DragonTrialGuide, 1, "StartBtn").isTowerTrialUI = true;
		return root;
	}

	// UI 86, the nine-path samsara: easy/hard, the paths (buttons named 1.. as ChangeFB reads), start,
	// quit-queue and reset, the role and its matched partner, the path's drops, the cleared mark.
	static GameObject SamsaraUI()
	{
		GameObject root = Build.Root("SamsaraUI");
		root.AddComponent<MyUI_Id>().Id = 86;
		SamsaraUI ui = root.AddComponent<SamsaraUI>();
		ui.easyBtn = SpriteButton(root, "EasyBtn", root, "ChangeEasyDifficulty");
		ui.hardBtn = SpriteButton(root, "HardBtn", root, "ChangeHardDifficulty");
		ui.startBtn = SpriteButton(root, "StartBtn", root, "StartBattle");
		ui.quitBtn = SpriteButton(root, "QuitBtn", root, "QuitPaytyBtnClick");
		ui.resetBtn = SpriteButton(root, "ResetBtn", root, "Reset");
		ui.fbBtns = new UIImageButton[] { SpriteButton(root, "1", root, "ChangeFB"), SpriteButton(root, "2", root, "ChangeFB") };
		ui.smallFbBtns = new UIImageButton[0];
		ui.selfName = Build.Label(root, "SelfName", string.Empty);
		ui.selfLevel = Build.Label(root, "SelfLevel", string.Empty);
		ui.selfHead = Build.Add<UISprite>(root, "SelfHead");
		ui.otherName = Build.Label(root, "OtherName", string.Empty);
		ui.otherLevel = Build.Label(root, "OtherLevel", string.Empty);
		ui.otherHead = Build.Add<UISprite>(root, "OtherHead");
		ui.successFlag = Build.Child(root, "Success");
		ui.leftTimes = Build.Label(root, "LeftTimes", string.Empty);
		Build.Button(root, "DropBtn", root, "ShowDropItem");
		ui.dropItemPanel = Build.Child(root, "DropPanel");
		ui.dropItemGrid = Build.Add<UIGrid>(ui.dropItemPanel, "Grid");
		ui.dropItemPrefab = ToolTipCell(ui.dropItemPanel, "Drop").gameObject;
		ui.dropItemPrefab.SetActive(false);
		Build.Button(ui.dropItemPanel, "CloseBtn", root, "UnShowDropItem");
		ui.dropItemPanel.SetActive(false);
		Build.Button(root, "CloseBtn", root, "Close");

		StepGuide<SamsaraUIGuide>(root, RalmeviaGuideButtonID.SamsaraGuide, 1, "StartBtn").isSamsaraUI = true;
		return root;
	}

	// UI 21: an NPC's dungeons (Host/FuBenList, which the NPC's teleportBoxCollider or OpenFuben
	// names) under its name.
	static GameObject TaskFuBen()
	{
		GameObject root = Build.Root("Task_FuBen");
		root.AddComponent<MyUI_Id>().Id = 21;
		Task_FuBen fuben = root.AddComponent<Task_FuBen>();
		fuben.parentObj = Build.Child(root, "Parent");
		fuben.fubenName = Build.Label(root, "Name", string.Empty);
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// the city's teleport NPC: walking into it (a trigger) lists its dungeons (UI 21)
	static GameObject TeleportNpc()
	{
		GameObject root = Npc("npc_105");
		root.collider.isTrigger = true;
		root.AddComponent<teleportBoxCollider>().prefab = Build.Prefab("Host/FuBenList");
		return root;
	}

	// an NPC's dungeon entry: tapped, it opens the normal/hard choice (Host/EnterDuplication)
	static GameObject FuBenList()
	{
		GameObject root = Build.Root("FuBenList");
		GameObject entry = Build.Child(root, "Entry");
		entry.AddComponent<BoxCollider>();
		Task_FuBenItem item = entry.AddComponent<Task_FuBenItem>();
		item.icon = Build.Add<UISprite>(entry, "Icon");
		item.taskName = Build.Label(entry, "Name", string.Empty);
		item.prefab = Build.Prefab("Host/EnterDuplication");
		// the hard way of the first dungeon (竹林深处), a field the prefab sets, as CreateContent sets only the normal one
		item.SetDiffcultID(5001);
		return root;
	}

	// the NPC's model, the normal and hard ways in, and closing
	static GameObject EnterDuplication()
	{
		GameObject root = Build.Root("EnterDuplication");
		root.AddComponent<PVE_EnterDuplication>().parentObj = Build.Child(root, "Model");
		Build.Button(root, "NormalBtn", root, "Gerneral");
		Build.Button(root, "HardBtn", root, "Diffcult");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// A button with a sprite NGUI swaps (normal, disabled), sending its handler to target.
	static UIImageButton SpriteButton(GameObject parent, string name, GameObject target, string functionName)
	{
		GameObject button = Build.Button(parent, name, target, functionName);
		UIImageButton image = button.AddComponent<UIImageButton>();
		image.target = Build.Add<UISlicedSprite>(button, "Sprite");
		image.normalSprite = "normal";
		image.disabledSprite = "disabled";
		return image;
	}

	// UI 2: the units (a row the list copies, in a grid in a panel, tapped to choose it; named as the
	// code knows the role's own row, the copies renamed to their ids), the nine
	// formation cells, the five formations, the party and mercenary tabs, the party's buttons, the
	// chosen unit's details, the formation guide, and the old dungeon sign-up list (Team_GUiShowList,
	// found by its tag).
	static GameObject TeamControl()
	{
		GameObject root = Build.Root("TeamControl");
		root.AddComponent<MyUI_Id>().Id = 2;
		TeamControl team = root.AddComponent<TeamControl>();
		// a head dropped back on the list (under MoveLeftPanel) leaves the formation
		UIPanel list = Build.Add<UIPanel>(root, "MoveLeftPanel");
		GameObject grid = Build.Child(list.gameObject, "Grid");
		grid.AddComponent<UIGrid>();
		GameObject row = Build.Button(grid, "16_TeamList", root, "SelectedListItem");
		TeamHead(Build.Child(Build.Child(row, "TeamList"), "TeamHead"));
		Build.Label(row, "Playername", string.Empty);
		Build.Label(row, "Playerlevel", string.Empty);
		Build.Label(row, "Playerstate", string.Empty);
		GameObject bg = Build.Child(row, "BgAndState");
		Build.Add<UISlicedSprite>(bg, "Bg");
		Build.Add<UISprite>(bg, "CurState");
		team.leftListItem = row;

		GameObject matrix = Build.Child(root, "Matrix");
		for (int i = 1; i <= 9; i++)
		{
			TeamHead(Build.Child(matrix, i.ToString()));
		}
		team.rightSelectedmatrix = new GameObject[] { matrix };
		GameObject formations = Build.Child(root, "Formations");
		for (int i = 1; i <= 5; i++)
		{
			Build.Button(formations, i.ToString(), root, "ChangeFormate");
		}
		team.partyView = Build.Child(root, "PartyView");
		GameObject buttons = Build.Child(team.partyView, "Buttons");
		SpriteButton(buttons, "Button_Tichu", root, "KickOut");
		SpriteButton(buttons, "Button_Jiesan", root, "DisbandTeams");
		SpriteButton(buttons, "Button_Likai", root, "LeaveTeam");
		SpriteButton(buttons, "Button_Zhuanrang", root, "TransferTeamLeader");
		team.merceryView = Build.Child(root, "MerView");
		Build.Button(team.merceryView, "AddMerBtn", root, "AddMercernaryBtn");
		team.canHoldMercernaryCount = Build.Label(team.merceryView, "MerCount", string.Empty);
		team.partyBtn = SpriteButton(root, "Button_Zudui", root, "ChangeZhenfaType");
		team.mercernaryBtn = SpriteButton(root, "Button_Yongbing", root, "ChangeZhenfaType");
		team.partyBg = Build.Add<UISlicedSprite>(root, "PartyBg");
		team.mercernaryBg = Build.Add<UISlicedSprite>(root, "MerBg");

		GameObject panel = Build.Child(Build.Child(root, "Anchor"), "StaticPanel");
		Build.Label(Build.Child(panel, "Explain"), "Name", string.Empty);
		GameObject values = Build.Child(panel, "SX_Grid");
		foreach (string name in new string[] { "Level", "HP", "Atk", "Def", "mAtk", "mDef" })
		{
			Build.Label(Build.Child(values, name), "shuzhi", string.Empty);
		}
		GameObject close = Build.Child(root, "CloseBtn");
		close.AddComponent<BoxCollider>();
		close.AddComponent<CloseSecondaryUI>().parentObj = root;

		// the guide to a mercenary's first place: a glow, then a hand dragging the unplaced one's head
		AddZhenfaPosUIGuide guide = root.AddComponent<AddZhenfaPosUIGuide>();
		guide.guideId = RalmeviaGuideButtonID.AddZhenfaPosGuide1;
		guide.dragPanel = list.gameObject.AddComponent<UIDraggablePanel>();
		guide.closeBtn = close.AddComponent<UIImageButton>();
		guide.effectObj = Build.Child(root, "Effect");
		guide.effectObj.AddComponent<TweenScale>();
		guide.effectObj.SetActive(false);
		HandMove hand = Build.Add<HandMove>(root, "Hand");
		hand.hand = Build.Add<UISprite>(hand.gameObject, "HandSprite");
		hand.soldier = Build.Add<UISlicedSprite>(hand.gameObject, "Soldier");
		hand.footer = Build.Add<UISprite>(hand.gameObject, "Footer");
		guide.moveGuide = hand;
		team.handMoveGuide = hand;

		GameObject signUp = Build.Child(root, "SignUp");
		signUp.tag = "Gui";
		signUp.AddComponent<Team_GUiShowList>().teamInforShow = Build.Label(signUp, "List", string.Empty);
		foreach (string handler in new string[] { "copy1", "copy2", "signUp", "cancelSignUp" })
		{
			Build.Button(signUp, handler, signUp, handler);
		}

		// the formation guide: the hand drags a mercenary in, then close
		StepGuide<TeamUIGuide>(root, RalmeviaGuideButtonID.ZhenFaGuide, 1, null, null, "CloseBtn").moveGuide = hand;
		return root;
	}

	// a head (list row or formation cell): dragged by its collider, its icon and type sprites
	static void TeamHead(GameObject parent)
	{
		GameObject head = Build.Child(parent, "ItemP");
		head.AddComponent<BoxCollider>();
		Item_Drag drag = head.AddComponent<Item_Drag>();
		drag.headSprite = Build.Add<UISlicedSprite>(head, "Item");
		drag.otherMoveSprites = new UISprite[0];
		Build.Add<UISprite>(head, "Footer");
	}

	// A damage or heal number: the sign, then up to seven digits.
	static GameObject BattleNum()
	{
		GameObject root = Build.Root("BattleNum");
		Battle_Num num = root.AddComponent<Battle_Num>();
		num.numRoot = root;
		num.pics = new Transform[8];
		for (int i = 0; i < num.pics.Length; i++)
		{
			num.pics[i] = Build.Add<UISprite>(root, "Pic" + i).transform;
		}
		return root;
	}

	// A word (dodge, critical, counter) shown as one sprite.
	static GameObject BattleString()
	{
		GameObject root = Build.Root("BattleString");
		Battle_Str str = root.AddComponent<Battle_Str>();
		str.strRoot = root;
		str.pics = new Transform[] { Build.Add<UISprite>(root, "Pic0").transform };
		return root;
	}

	// UI 53: the swipe hint (down and up arrows, the hand) and the guide kid's place.
	static GameObject HighGuide()
	{
		GameObject root = Build.Root("BattleHighGuide");
		root.AddComponent<MyUI_Id>().Id = 53;
		BattleHighGuide guide = root.AddComponent<BattleHighGuide>();
		guide.down = Build.Add<UISprite>(root, "Down").gameObject;
		guide.up = Build.Add<UISprite>(root, "Up").gameObject;
		guide.hand = Build.Add<UISprite>(root, "Hand").gameObject;
		guide.kidGuideParent = Build.Child(root, "Kid").transform;
		guide.helpInfor = "上下滑动可以调整战斗视角";
		return root;
	}

	// UI 54: the pinch hint, two pairs of arrows on each side, and the guide kid's place.
	static GameObject ScaleGuide()
	{
		GameObject root = Build.Root("BattleScaleGuide");
		root.AddComponent<MyUI_Id>().Id = 54;
		BattleScaleGuide guide = root.AddComponent<BattleScaleGuide>();
		guide.leftRightParent = Build.Child(root, "LeftRight");
		guide.leftLeftParent = Build.Child(root, "LeftLeft");
		guide.rightLeftParent = Build.Child(root, "RightLeft");
		guide.rightRightParent = Build.Child(root, "RightRight");
		guide.leftRightArrow = Build.Add<UISprite>(guide.leftRightParent, "Arrow").gameObject;
		guide.leftLeftArrow = Build.Add<UISprite>(guide.leftLeftParent, "Arrow").gameObject;
		guide.rightLeftArrow = Build.Add<UISprite>(guide.rightLeftParent, "Arrow").gameObject;
		guide.rightRightArrow = Build.Add<UISprite>(guide.rightRightParent, "Arrow").gameObject;
		guide.kidGuideParent = Build.Child(root, "Kid").transform;
		guide.helpInfor = "双指缩放可以拉近镜头";
		return root;
	}

	// Battle scene 1: each group's nine cells (1..9, 5 in the middle) register with Battle_Ctr when it is
	// made; the camera spots Center<self row>-<enemy row> its camera control turns to.
	static GameObject BattleScene()
	{
		GameObject root = Build.Root("BattleScene");
		root.AddComponent<Battle_Scene>().Id = 1;
		for (int group = 0; group < 2; group++)
		{
			Battle_Zhenfa zhenfa = Build.Add<Battle_Zhenfa>(root, group == 0 ? "Self" : "Enemy");
			zhenfa.Id = group;
			for (int cell = 1; cell <= 9; cell++)
			{
				Battle_Matrix matrix = Build.Add<Battle_Matrix>(zhenfa.gameObject, cell.ToString());
				matrix.index = cell;
				matrix.zf = zhenfa;
				// rows of three, the groups 8 apart facing each other
				int row = (cell - 1) / 3;
				int column = (cell - 1) % 3;
				float z = group == 0 ? -2f - 2f * row : 2f + 2f * row;
				matrix.transform.localPosition = new Vector3(2f * column - 2f, 0f, z);
			}
		}

		GameObject cam = Build.Child(root, "Camera");
		BattleCameraControl control = cam.AddComponent<BattleCameraControl>();
		GameObject centers = Build.Child(root, "Centers");
		control.centerParent = centers.transform;
		control.definedDistance = new float[9];
		control.definedHeight = new float[9];
		control.definedAngle = new float[9];
		for (int i = 0; i < 9; i++)
		{
			Build.Child(centers, "Center" + (i / 3 + 1) + "-" + (i % 3 + 1));
			control.definedDistance[i] = 8.3f;
			control.definedHeight[i] = 4.26f;
		}
		cam.AddComponent<MySmoothFollow>();
		return root;
	}

	// A monster walking the dungeon, which is also its fighter: it patrols, closes in on the player and
	// starts the fight (PVE_State), and plays the fight (Battle_Obj).
	static GameObject Monster()
	{
		GameObject root = Build.Root("monster_201");
		Bundles.AddAttackClip(root.AddComponent<Animation>());
		root.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		Battle_Obj fighter = root.AddComponent<Battle_Obj>();
		fighter.MoveSpeed = 9f;
		fighter.anchorBottom = Build.Child(root, "Bottom").transform;
		fighter.anchorMiddle = Build.Child(root, "Middle").transform;
		fighter.anchorTop = Build.Child(root, "Top").transform;
		root.AddComponent<AutoPatrol>();
		root.AddComponent<PVE_State>();
		return root;
	}

	// UI 44: the skill banners, the round digits, the names, the two groups' health, the camera-reset and
	// skip buttons; the blood bars follow the fighters under its UIFollow.
	static GameObject BattleUI()
	{
		GameObject root = Build.Root("Battle_UIScene");
		root.AddComponent<MyUI_Id>().Id = 44;
		root.AddComponent<UIAnchor>();
		Battle_UIScene ui = root.AddComponent<Battle_UIScene>();
		ui.Left = SkillBanner(root, "Left");
		ui.Right = SkillBanner(root, "Right");
		ui.h1 = Build.Add<UISlicedSprite>(root, "H1");
		ui.h2 = Build.Add<UISlicedSprite>(root, "H2");
		ui.sceneName = Build.Label(root, "SceneName", string.Empty);
		ui.selfName = Build.Label(root, "SelfName", string.Empty);
		ui.enemyName = Build.Label(root, "EnemyName", string.Empty);
		ui.resetButton = Build.Button(root, "ResetBtn", root, "BattleCameraReset");
		ui.skipBatButton = Build.Button(root, "SkipBtn", root, "EndBattle");

		BloodValueProgress blood = root.AddComponent<BloodValueProgress>();
		blood.selfProgress = Build.Add<UISlider>(root, "SelfProgress");
		blood.enemyProgress = Build.Add<UISlider>(root, "EnemyProgress");
		blood.selfAllValue = Digits(root, "SelfValue");
		blood.enemyAllValue = Digits(root, "EnemyValue");

		UIFollow follow = Build.Add<UIFollow>(root, "UIFollow");
		follow.Blood = BloodBar(root).transform;
		return root;
	}

	static Battle_UIMove SkillBanner(GameObject parent, string name)
	{
		Battle_UIMove banner = Build.Add<Battle_UIMove>(parent, name);
		banner.skillName = Build.Label(banner.gameObject, "SkillName", string.Empty);
		banner.final = Build.Child(banner.gameObject, "Final").transform;
		banner.gameObject.SetActive(false);
		return banner;
	}

	// current health in the first half, the greatest in the second, five digits each
	static UISprite[] Digits(GameObject parent, string name)
	{
		GameObject holder = Build.Child(parent, name);
		UISprite[] digits = new UISprite[10];
		for (int i = 0; i < digits.Length; i++)
		{
			digits[i] = Build.Add<UISprite>(holder, "Digit" + i);
		}
		return digits;
	}

	// The bar UIFollow clones for each fighter (kept inactive, as a template).
	static GameObject BloodBar(GameObject parent)
	{
		GameObject bar = Build.Child(parent, "BloodBar");
		UIPosConvert convert = bar.AddComponent<UIPosConvert>();
		convert.Name = Build.Label(bar, "Name", string.Empty);
		ProgressAnim anim = Build.Add<ProgressAnim>(bar, "Bar");
		anim.progress = anim.gameObject.AddComponent<UISlider>();
		convert.BarBlood = anim.progress;
		ShowDifBar show = bar.AddComponent<ShowDifBar>();
		show.batTag = Build.Label(bar, "Tag", string.Empty);
		show.tagColors = new Color[] { Color.green, Color.blue, Color.red, Color.yellow };
		show.bg = Build.Add<UISprite>(bar, "Bg");
		show.fg = Build.Add<UISprite>(bar, "Fg");
		show.fgSpriteNames = new string[] { "blood_green", "blood_red" };
		BuffShowCtr buffs = bar.AddComponent<BuffShowCtr>();
		buffs.buffSprite = Build.Add<UISprite>(bar, "Buff");
		buffs.debuffSprite = Build.Add<UISprite>(bar, "Debuff");
		buffs.buffBorderSprite = Build.Add<UISprite>(bar, "BuffBorder");
		buffs.debuffBorderSprite = Build.Add<UISprite>(bar, "DebuffBorder");
		bar.SetActive(false);
		return bar;
	}

	// UI 12: won or lost, the reward lines and item cells, the mercenaries' wuhun.
	static GameObject AwardPanel()
	{
		GameObject root = Build.Root("Battle_AwardPanel");
		root.AddComponent<MyUI_Id>().Id = 12;
		Battle_AwardPanel panel = root.AddComponent<Battle_AwardPanel>();
		panel.grid = Build.Add<UIGrid>(root, "Grid");
		panel.prefab = AwardCell(root);
		panel.woman = Build.Add<UITexture>(root, "Woman");
		panel.chengGong = Build.Add<UITexture>(root, "ChengGong");
		panel.shiBai = Build.Add<UITexture>(root, "ShiBai");
		panel.describe_battleText = Build.Label(root, "Describe", string.Empty);
		panel.merNameLabel = Build.Label(root, "MerName", string.Empty);
		panel.merWuhunLabel = Build.Label(root, "MerWuhun", string.Empty);
		panel.AwardItemAnim_ctrl = panel.grid.gameObject.AddComponent<TweenPosition>();
		panel.Success_Obj = Build.Child(root, "Success");
		panel.Fail_Obj = Build.Child(root, "Fail");
		Build.Button(root, "CloseBtn", root, "Close");
		Build.Button(root, "OtherBtn", root, "OpenOther");
		return root;
	}

	// one reward item: its icon, count and grade frame
	static GameObject AwardCell(GameObject parent)
	{
		GameObject cell = Build.Child(parent, "AwardItem");
		AwardItem item = cell.AddComponent<AwardItem>();
		item.sprite = Build.Add<UISprite>(cell, "Icon");
		item.labelcount = Build.Label(cell, "Count", string.Empty);
		item.levelSprite = Build.Add<UISprite>(cell, "Border");
		cell.SetActive(false);
		return cell;
	}

	// the way out (tagged Door, where a task's way back to town leads): walking into it leaves the dungeon
	static GameObject Gate()
	{
		GameObject root = Build.Root("mainCityGate");
		root.tag = "Door";
		BoxCollider zone = root.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		zone.size = new Vector3(1f, 2f, 1f);
		root.AddComponent<PVE_Door>();
		return root;
	}
}
