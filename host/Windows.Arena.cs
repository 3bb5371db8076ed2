// The arenas' windows: the single arena (67), the team match with its bet records (22) and their prize
// claim (25), BattleTop (82); the world boss's: BossBatBloodUI under the main screen's AnchorBottom
// (push 1901), its damage ranking (93), the tip shown while walking to it (UI/PathTips), the
// boss's and the war's NPCs; the dragon-boat war's fight mark (DLDStatePrefeb), its NPC windows
// (101 rules, 102 exchange, 103 ranking), its fail (91), win (104) and record (106) windows.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterArena()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/BossBatBloodUI", BossBatBloodUI);
		for (int id = 6101; id <= 6104; id++)
		{
			string model = "npc_" + id;
			Frames.RegisterPrefab("NPC/" + model, delegate { return Npc(model); });
		}
		Frames.RegisterPrefab("UI/PathTips", delegate { return Build.Root("PathTips"); });
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDFailUI", DLDFailUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDDesUI", DLDDesUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDBuyUI", DLDBuyUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDRankUI", DLDRankUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDSuccessUI", DLDSuccessUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDRecordUI", DLDRecordUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDStatePrefeb", DLDStatePrefeb);
		Frames.RegisterPrefab("A_NewUIPerfabs/PVP_ChallengeOther", ChallengeOther);
		Frames.RegisterPrefab("Host/SinglePVP", SinglePVPRow);
		Frames.RegisterPrefab("Host/PVPRankItem", PVPRankRow);
		Frames.RegisterPrefab("Host/TeamVSTeam", delegate { return NamedLabelRow("Team", "number", "name"); });
		Frames.RegisterPrefab("Host/TeamVSMember", delegate { return NamedLabelRow("Member", "number", "name", "score"); });
		Frames.RegisterPrefab("Host/BetRecord", BetRecord);
		Frames.RegisterPrefab("Host/BattleTopOpponent", BattleTopOpponent);
		Frames.RegisterPrefab("Host/BattleTopRankItem", BattleTopRankRow);
		Frames.RegisterPrefab("UI/PVP_TeamVS", TeamVS);
		Frames.RegisterPrefab("UI/setValue", SetValue);
		Frames.RegisterPrefab("A_NewUIPerfabs/BattleTopUI", BattleTopUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/BossBatRankUI", BossBatRankUI);
	}

	// a claim button greyed once claimed: its sprite and its label
	static UIImageButton ClaimButton(GameObject parent, string name, GameObject target, string functionName)
	{
		UIImageButton button = SpriteButton(parent, name, target, functionName);
		Build.Label(button.gameObject, "Label", string.Empty);
		return button;
	}

	// the versus screen played before a fight: the two sides' models, labels and tweens
	static GameObject Versus(GameObject parent, out UILabel[] self, out Transform selfModel, out UILabel[] other, out Transform otherModel)
	{
		GameObject challenge = Build.Child(parent, "Challenge");
		Build.Add<TweenPosition>(challenge, "Player01");
		Build.Add<TweenPosition>(challenge, "Player02");
		Build.Add<TweenScale>(challenge, "Texture");
		self = NumberedWidgets<UILabel>(challenge, "Self", 4);
		other = NumberedWidgets<UILabel>(challenge, "Other", 4);
		selfModel = Build.Child(challenge, "SelfModel").transform;
		otherModel = Build.Child(challenge, "OtherModel").transform;
		challenge.SetActive(false);
		return challenge;
	}

	// a ranking's scrolled list: a grid that pages slide, in a draggable, springing panel
	static MyUIDraggablePanel PagedRankList(GameObject parent, out UIGrid grid)
	{
		MyUIDraggablePanel panel = Build.Add<MyUIDraggablePanel>(parent, "RankPanel");
		panel.gameObject.AddComponent<UIPanel>();
		panel.gameObject.AddComponent<SpringPanel>();
		grid = Build.Add<UIGrid>(panel.gameObject, "Grid");
		return panel;
	}

	// UI 67: rank, renown and attempts; the rewards of the military rank and the ranking bands; the
	// four opponents above (SinglePVP rows, tapped to challenge); the ranking by pages (PVP_RankItem rows,
	// tapped to show that player, whom the player challenges or visits); the versus screen.
	static GameObject ChallengeOther()
	{
		GameObject root = Window("PVP_ChallengeOther", 67);
		PVP_ChallengeOther ui = root.AddComponent<PVP_ChallengeOther>();
		// the arena attempts commodity (6002), as BattleTop's increase_battle_chance_goods_id names its own
		ui.addChallengeCommodityKey = "increase_pvp_chance_goods_id";
		ui.drLabels = NumberedWidgets<UILabel>(root, "Info", 3);
		ui.rewardLeftTime = Build.Label(root, "RewardLeftTime", string.Empty);
		ui.myIndexLabel = Build.Label(root, "MyIndex", string.Empty);
		ui.militaryRankRewardButton = ClaimButton(root, "MilitaryRewardBtn", root, "MilitaryRankReward");
		ui.singlePVPRankRewardButton = ClaimButton(root, "RankRewardBtn", root, "SinglePVPRankReward");
		ui.mulitaryRewards = GlowRewardCells(root, "Military");
		ui.rankingRewards1 = GlowRewardCells(root, "Ranking1_");
		ui.rankingRewards2 = GlowRewardCells(root, "Ranking2_");
		ui.rankingRewards3 = GlowRewardCells(root, "Ranking3_");
		Build.Button(root, "AddTimesBtn", root, "AddChallengeTimes");
		Build.Button(root, "RankBtn", root, "GoRank");
		Build.Button(root, "CloseBtn", root, "Close");

		ui.danren = Build.Child(root, "Danren");
		ui.paihang = Build.Child(root, "Paihang");
		UIGrid ranking;
		ui.rankPanel = PagedRankList(ui.paihang, out ranking);
		ui.parentGrids = new UIGrid[] { Build.Add<UIGrid>(ui.danren, "Grid"), ranking };
		ui.prefabs = new GameObject[] { Build.Prefab("Host/SinglePVP"), Build.Prefab("Host/PVPRankItem") };
		Build.Button(ui.paihang, "NextBtn", root, "PageNext");
		Build.Button(ui.paihang, "PreviousBtn", root, "PagePrevious");
		ui.rankPlayerShow = Build.Child(ui.paihang, "RankPlayer");
		ui.rankPlayerName = Build.Label(ui.rankPlayerShow, "Name", string.Empty);
		ui.rankPlayerModelParent = Build.Child(ui.rankPlayerShow, "Model").transform;
		Build.Button(ui.rankPlayerShow, "ChallengeBtn", root, "ChallengeRankList");
		Build.Button(ui.rankPlayerShow, "GoHomeBtn", root, "GoHome");
		Build.Button(ui.rankPlayerShow, "CloseBtn", root, "CloseRankPlayerShow");
		ui.rankPlayerShow.SetActive(false);
		ui.paihang.SetActive(false);

		ui.challenge = Versus(root, out ui.challengeSelfInfo, out ui.challengeSelfModelParent, out ui.challengeOtherInfo, out ui.challengeOtherModelParent);
		ui.pvpAwardObject = PvpAward(root);

		StepGuide<PVPUIGuide>(root, RalmeviaGuideButtonID.LeiTaiGuide, 1).isPVPlUI = true;
		return root;
	}

	// the result shown on coming back from a fight: won or lost, and the place now; closed by its button
	static GameObject PvpAward(GameObject root)
	{
		GameObject award = Build.Child(root, "Award");
		PVP_Award script = award.AddComponent<PVP_Award>();
		script.winObject = Build.Child(award, "Win");
		script.failObject = Build.Child(award, "Fail");
		script.resultLabel = Build.Label(award, "Result", string.Empty);
		Build.Button(award, "CloseBtn", award, "Close");
		award.SetActive(false);
		return award;
	}

	// an opponent above: name, level, military rank, place; tapped, challenged
	static GameObject SinglePVPRow()
	{
		GameObject row = Build.Root("SinglePVP");
		row.AddComponent<BoxCollider>();
		row.AddComponent<SinglePVP>().textLabels = NumberedWidgets<UILabel>(row, "Label", 4);
		return row;
	}

	// a ranked player: place, name, level, renown; tapped, shown
	static GameObject PVPRankRow()
	{
		GameObject row = Build.Root("RankItem");
		row.AddComponent<BoxCollider>();
		PVP_RankItem item = row.AddComponent<PVP_RankItem>();
		item.textLabels = NumberedWidgets<UILabel>(row, "Label", 4);
		item.background = Build.Add<UISprite>(row, "Background");
		item.spriteNames = new string[] { "normal", "selected" };
		return row;
	}

	static GameObject NamedLabelRow(string name, params string[] labels)
	{
		GameObject row = Build.Root(name);
		foreach (string label in labels)
		{
			Build.Label(row, label, string.Empty);
		}
		return row;
	}

	// a bet record: what it pays, its number, and the claim of it (OneGet)
	static GameObject BetRecord()
	{
		GameObject row = NamedLabelRow("Record", "decribe", "number");
		GameObject one = Build.Child(row, "GetBtn");
		one.AddComponent<BoxCollider>();
		one.AddComponent<OneGet>();
		Build.Add<UISlicedSprite>(one, "Background");
		Build.Label(one, "Label", string.Empty);
		return row;
	}

	// a reward's cells (silver, diamonds, experience, an item), each with the glow ("Anim") its band lights
	static AwardItem[] GlowRewardCells(GameObject parent, string name)
	{
		AwardItem[] cells = ToolTipCells(parent, name, 4);
		foreach (AwardItem cell in cells)
		{
			Build.Child(cell.gameObject, "Anim").SetActive(false);
		}
		return cells;
	}

	// UI 22: the team arena's stage and season, its teams and their scores (rows with the labels
	// PVP_TeamVS fills), the bet records (AddRecord, which asks for them as it wakes: rows with the
	// claim of one record, OneGet, and the claim of all), and the window's close (CloseSecondaryUI).
	static GameObject TeamVS()
	{
		GameObject root = Window("PVP_TeamVS", 22);
		PVP_TeamVS teams = root.AddComponent<PVP_TeamVS>();
		teams.stageLabel = Build.Label(root, "Stage", string.Empty);
		teams.seasonLabel = Build.Label(root, "Season", string.Empty);
		teams.teamGrid = Build.Add<UIGrid>(root, "Teams");
		teams.teamPrefab = Build.Prefab("Host/TeamVSTeam");
		teams.teamMemberGrid = Build.Add<UIGrid>(root, "Members");
		teams.teamMemberPrefab = Build.Prefab("Host/TeamVSMember");

		GameObject records = Build.Child(root, "Records");
		AddRecord record = records.AddComponent<AddRecord>();
		record.grid = Build.Add<UIGrid>(records, "Grid");
		record.prefab = Build.Prefab("Host/BetRecord");
		record.ArrayButton = Build.Button(records, "GetAllBtn", records, "LargeGet");
		Build.Add<UISlicedSprite>(record.ArrayButton, "Background");
		Build.Button(records, "CloseBtn", records, "close");
		GameObject close = Build.Child(root, "CloseBtn");
		close.AddComponent<BoxCollider>();
		close.AddComponent<CloseSecondaryUI>().parentObj = root;
		return root;
	}

	// UI 25: the gold and diamonds a bet claim pays, and the claim
	static GameObject SetValue()
	{
		GameObject root = Window("setValue", 25);
		setValue ui = root.AddComponent<setValue>();
		ui.goldLabel = Build.Label(root, "Gold", string.Empty);
		ui.diamondLabel = Build.Label(root, "Diamond", string.Empty);
		Build.Button(root, "ClaimBtn", root, "Claim");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// UI 82: the opponents to challenge (rows with the model and labels, tapped to challenge), the
	// cooldown and its clearing, attempts, the streak and rank rewards; the ranking by pages (rows
	// tapped to show that player's equipment and mercenaries, befriended, messaged or visited); the
	// versus screen, and the result after a fight.
	static GameObject BattleTopUI()
	{
		GameObject root = Window("BattleTopUI", 82);
		BattleTopUI ui = root.AddComponent<BattleTopUI>();
		ui.rewardDisableSpName = "disabled";
		ui.challengeablePanel = Build.Child(root, "Challengeable");
		ui.challengeableItem = Build.Prefab("Host/BattleTopOpponent");
		ui.leftTime = Build.Label(ui.challengeablePanel, "LeftTime", string.Empty);
		ui.speedUpButton = Build.Button(ui.challengeablePanel, "SpeedUpBtn", root, "SpeedUp");
		ui.myInfors = NumberedWidgets<UILabel>(ui.challengeablePanel, "Info", 4);
		ui.comboRewards = ToolTipCells(ui.challengeablePanel, "Combo", 4);
		ui.getComboRewardButton = SpriteButton(ui.challengeablePanel, "ComboRewardBtn", root, "GetComboRewards");
		ui.comboRewardTip = Build.Label(ui.challengeablePanel, "ComboTip", string.Empty);
		Build.Button(ui.challengeablePanel, "AddTimesBtn", root, "AddChallengeTimes");
		Build.Button(ui.challengeablePanel, "RankBtn", root, "GoRankPanel");

		ui.rankPanel = Build.Child(root, "Ranking");
		UIGrid ranking;
		ui.rankItemPanel = PagedRankList(ui.rankPanel, out ranking);
		ui.gridParents = new UIGrid[] { Build.Add<UIGrid>(ui.challengeablePanel, "Grid"), ranking };
		ui.rankItem = Build.Prefab("Host/BattleTopRankItem");
		ui.rankRewards = ToolTipCells(ui.rankPanel, "Reward", 4);
		ui.getRankRewardButton = SpriteButton(ui.rankPanel, "RankRewardBtn", root, "GetRankRewards");
		ui.yesterdayRankLabel = Build.Label(ui.rankPanel, "YesterdayRank", string.Empty);
		ui.rank1Rewards = ToolTipCells(ui.rankPanel, "Rank1_", 4);
		ui.rank2Rewards = ToolTipCells(ui.rankPanel, "Rank2_", 4);
		ui.rank3Rewards = ToolTipCells(ui.rankPanel, "Rank3_", 4);
		Build.Button(ui.rankPanel, "NextBtn", root, "PageNext");
		Build.Button(ui.rankPanel, "PreviousBtn", root, "PagePrevious");
		Build.Button(ui.rankPanel, "RefreshBtn", root, "RefreshPage");
		ui.rankPlayerShow = Build.Child(ui.rankPanel, "RankPlayer");
		ui.rankPlayerName = Build.Label(ui.rankPlayerShow, "Name", string.Empty);
		ui.rankPlayerModelParent = Build.Child(ui.rankPlayerShow, "Model").transform;
		ui.rankPlayerEquips = ToolTipCells(ui.rankPlayerShow, "Equip", 8);
		ui.rankPlayerMers = ToolTipCells(ui.rankPlayerShow, "Mer", 3);
		foreach (string handler in new string[] { "AddFriend", "Talk", "GoHome", "UnShowRankerInfor" })
		{
			Build.Button(ui.rankPlayerShow, handler, root, handler);
		}
		ui.rankPlayerShow.SetActive(false);
		ui.rankPanel.SetActive(false);
		Build.Button(root, "CloseBtn", root, "Close");

		ui.challenge = Versus(root, out ui.challengeSelfInfo, out ui.challengeSelfModelParent, out ui.challengeOtherInfo, out ui.challengeOtherModelParent);

		// the result: both sides, and the five places before and after with their arrows
		ui.overAwardPanel = Build.Child(root, "Award");
		ui.successFailTex = Build.Add<UITexture>(ui.overAwardPanel, "SuccessFail");
		ui.successFailTex.material = new Material((Material)null);
		ui.successFailPicName = new string[] { "success", "fail" };
		ui.awardSelfInfo = NumberedWidgets<UILabel>(ui.overAwardPanel, "Self", 4);
		ui.awardOtherInfo = NumberedWidgets<UILabel>(ui.overAwardPanel, "Other", 4);
		ui.awardSelfModelParent = Build.Child(ui.overAwardPanel, "SelfModel").transform;
		ui.awardOtherModelParent = Build.Child(ui.overAwardPanel, "OtherModel").transform;
		ui.allAwardNameInfo = new UILabel[5];
		ui.allAwardRankInfo = new UILabel[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject place = Build.Child(ui.overAwardPanel, "Place" + i);
			ui.allAwardNameInfo[i] = Build.Label(place, "Name", string.Empty);
			ui.allAwardRankInfo[i] = Build.Label(place, "Rank", string.Empty);
			Build.Child(place, "LeftArrow").SetActive(false);
			Build.Child(place, "RightArrow").SetActive(false);
		}
		Build.Button(ui.overAwardPanel, "CloseBtn", root, "CloseAward");
		ui.overAwardPanel.SetActive(false);

		// the ranking's guide: the kid's line
		StepGuide<BattleTopUIGuide>(root, RalmeviaGuideButtonID.AresListGuide, 1);
		return root;
	}

	// an opponent: its model, name, place and strength; tapped, challenged
	static GameObject BattleTopOpponent()
	{
		GameObject item = Build.Root("Opponent");
		item.AddComponent<BoxCollider>();
		BattleTopChallengeableItem opponent = item.AddComponent<BattleTopChallengeableItem>();
		opponent.playerPoint = Build.Child(item, "Model").transform;
		opponent.labels = NumberedWidgets<UILabel>(item, "Label", 3);
		return item;
	}

	// a ranked player: place, name, level, strength; tapped, asked for in detail
	static GameObject BattleTopRankRow()
	{
		GameObject row = Build.Root("RankItem");
		row.AddComponent<BoxCollider>();
		BattleTopRankItem item = row.AddComponent<BattleTopRankItem>();
		item.textLabels = NumberedWidgets<UILabel>(row, "Label", 4);
		item.background = Build.Add<UISprite>(row, "Background");
		item.spriteNames = new string[] { "normal", "selected" };
		return row;
	}

	// UI 93: the time left, the boss's scene, the role's rank and damage, the rewards by rank, the
	// ranking by pages (rows of rank, name and damage).
	static GameObject BossBatRankUI()
	{
		GameObject root = Window("BossBatRankUI", 93);
		BossBatRankUI ui = root.AddComponent<BossBatRankUI>();
		ui.rewardDisableSpName = "disabled";
		ui.rankRewards = ToolTipCells(root, "Reward", 4);
		ui.rank1Rewards = ToolTipCells(root, "Rank1_", 4);
		ui.rank2Rewards = ToolTipCells(root, "Rank2_", 4);
		ui.rank3Rewards = ToolTipCells(root, "Rank3_", 4);
		ui.timeLabel = Build.Label(root, "Time", string.Empty);
		ui.targetSceneLabel = Build.Label(root, "Scene", string.Empty);
		ui.selfRankLabel = Build.Label(root, "SelfRank", string.Empty);
		ui.selfDamageLabel = Build.Label(root, "SelfDamage", string.Empty);
		ui.itemPanel = PagedRankList(root, out ui.itemGrid);
		ui.itemPrefab = Build.Child(root, "RankItem");
		BossBatRankItem row = ui.itemPrefab.AddComponent<BossBatRankItem>();
		row.textLabels = new UILabel[] { Build.Label(ui.itemPrefab, "Rank", ""), Build.Label(ui.itemPrefab, "Name", ""), Build.Label(ui.itemPrefab, "Damage", "") };
		row.tipLabel = Build.Label(ui.itemPrefab, "Tip", "");
		row.background = Build.Add<UISprite>(ui.itemPrefab, "Background");
		ui.itemPrefab.SetActive(false);
		Build.Button(root, "NextBtn", root, "PageNext");
		Build.Button(root, "PreviousBtn", root, "PagePrevious");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// the crossed swords over a fighting player's head, blinking
	static GameObject DLDStatePrefeb()
	{
		GameObject root = Build.Root("DLDStatePrefeb");
		root.AddComponent<DLDStateAnim>().sprite = Build.Add<UISprite>(root, "Sprite");
		return root;
	}

	static GameObject Window(string name, int id)
	{
		GameObject root = Build.Root(name);
		root.AddComponent<MyUI_Id>().Id = id;
		return root;
	}

	// the countdown and the revive button, disabled until it ends
	static GameObject DLDFailUI()
	{
		GameObject root = Window("DLDFailUI", 91);
		DLDFailUI ui = root.AddComponent<DLDFailUI>();
		ui.countLabel = Build.Label(root, "Count", string.Empty);
		GameObject button = Build.Button(root, "ReliveBtn", root, "Relive");
		ui.reLiveBtn = button.AddComponent<UIImageButton>();
		ui.reLiveBtn.normalSprite = "btn_normal";
		ui.reLiveBtn.disabledSprite = "btn_disabled";
		ui.btnSprite = Build.Add<UISprite>(button, "Background");
		return root;
	}

	static GameObject DLDDesUI()
	{
		GameObject root = Window("DLDDesUI", 101);
		DLDDesUIManager ui = root.AddComponent<DLDDesUIManager>();
		ui.desLabel = Build.Label(root, "Des", string.Empty);
		ui.dragTrans = Build.Child(root, "Drag").transform;
		Build.Button(root, "CloseBtn", root, "CloseUI");
		return root;
	}

	// pages of four goods, each its award cell, cost and buy button
	static GameObject DLDBuyUI()
	{
		GameObject root = Window("DLDBuyUI", 102);
		DLDBuyUIManager ui = root.AddComponent<DLDBuyUIManager>();
		ui.titleLabel = Build.Label(root, "Title", string.Empty);
		ui.myDldScore = Build.Label(root, "MyScore", string.Empty);
		ui.curpage = Build.Label(root, "CurPage", string.Empty);
		ui.totalpage = Build.Label(root, "TotalPage", string.Empty);
		ui.diamondLabel = Build.Label(root, "Diamond", string.Empty);
		ui.goldLabel = Build.Label(root, "Gold", string.Empty);
		ui.jifenLabel = Build.Label(root, "Score", string.Empty);
		GameObject scroll = Build.Child(root, "Scroll");
		scroll.SetActive(false);
		ui.myScrollClipUI = scroll.AddComponent<MyScrollClipUI>();
		ui.parentGrid = Build.Add<UIGrid>(scroll, "Pages");
		ui.myScrollClipUI.pageGrid = ui.parentGrid;
		ui.myScrollClipUI.pagePrefab = Build.Root("Page");
		ui.myScrollClipUI.pagePrefab.AddComponent<UIGrid>();
		scroll.SetActive(true);

		GameObject item = Build.Root("BuyItem");
		DLDBuyItemUI buy = item.AddComponent<DLDBuyItemUI>();
		buy.awardItem = Build.Add<AwardItem>(item, "Award");
		buy.awardItem.sprite = Build.Add<UISprite>(buy.awardItem.gameObject, "Icon");
		buy.awardItem.levelSprite = Build.Add<UISprite>(buy.awardItem.gameObject, "Level");
		buy.awardItem.labelcount = Build.Label(buy.awardItem.gameObject, "Count", string.Empty);
		buy.awardItem.labelName = Build.Label(buy.awardItem.gameObject, "Name", string.Empty);
		buy.showToolTips = buy.awardItem.gameObject.AddComponent<ClickShowToolTips>();
		buy.costDes = Build.Label(item, "Cost", string.Empty);
		Build.Button(item, "BuyBtn", item, "Buy");
		ui.buyItemPrefeb = item;
		Build.Button(root, "NextBtn", root, "MoveNextPage");
		Build.Button(root, "PreBtn", root, "MovePrePage");
		Build.Button(root, "CloseBtn", root, "CloseUI");
		return root;
	}

	static GameObject DLDRankUI()
	{
		GameObject root = Window("DLDRankUI", 103);
		DLDRankUIManager ui = root.AddComponent<DLDRankUIManager>();
		ui.timeLabel = Build.Label(root, "Time", string.Empty);
		ui.rankGrid = Build.Add<UIGrid>(root, "Grid");
		ui.rankItemPrefeb = RankItem();
		Build.Button(root, "CloseBtn", root, "CloseUI");
		return root;
	}

	// rank, name, level and wins
	static GameObject RankItem()
	{
		GameObject item = Build.Root("RankItem");
		DLDRankItemUI row = item.AddComponent<DLDRankItemUI>();
		row.rankLabel = Build.Label(item, "Rank", string.Empty);
		row.roleNameLabel = Build.Label(item, "Name", string.Empty);
		row.roleLevel = Build.Label(item, "Level", string.Empty);
		row.roleWinLabel = Build.Label(item, "Win", string.Empty);
		return item;
	}

	static GameObject DLDSuccessUI()
	{
		GameObject root = Window("DLDSuccessUI", 104);
		DLDSuccessUI ui = root.AddComponent<DLDSuccessUI>();
		ui.winLabel = Build.Label(root, "Win", string.Empty);
		ui.scoreLabel = Build.Label(root, "Score", string.Empty);
		Build.Button(root, "CloseBtn", root, "CloseUI");
		return root;
	}

	static GameObject DLDRecordUI()
	{
		GameObject root = Window("DLDRecordUI", 106);
		root.SetActive(false);
		DLDRecordUIManager ui = root.AddComponent<DLDRecordUIManager>();
		ui.parentGrid = Build.Add<UIGrid>(root, "Grid");
		ui.rankItemPrefeb = RankItem();
		Build.Button(root, "CloseBtn", root, "CloseUI");
		root.SetActive(true);
		return root;
	}

	static GameObject BossBatBloodUI()
	{
		GameObject root = Build.Root("BossBatBloodUI");
		BossBatBloodUI ui = root.AddComponent<BossBatBloodUI>();
		ui.timeLabel = Build.Label(root, "Time", string.Empty);
		ui.bloodSlider = Build.Add<UISlider>(root, "Blood");
		ui.bloodLabel = Build.Label(root, "BloodLabel", string.Empty);
		Build.Button(root, "FindPathBtn", root, "FindPath");
		Build.Button(root, "RankBtn", root, "OpenRankUI");
		return root;
	}
}
