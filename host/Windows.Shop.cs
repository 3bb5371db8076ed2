// The shop, recharge and welfare windows: UI 83 the shop, UI 74 a commodity's count and price; UI 37 the
// recharge, 76 VIP, 151 the welfare hub, 94 the recharge bonus pages, 90 the activities of page 2; and the
// windows the game opens itself on its first scene load (Pve_Server.OnLevelWasLoaded) and when the login
// reward is offered (1602): UI 77 LoginRewardUI and UI 78 ActivityUI.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterShop()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/LoginRewardUI", LoginRewardUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/ActivityUI", ActivityUI);
		Frames.RegisterPrefab("Host/ActivityTitle", ActivityTitle);
		Frames.RegisterPrefab("A_NewUIPerfabs/TaobaoShop", TaobaoShop);
		Frames.RegisterPrefab("A_NewUIPerfabs/Shop_UI_Show", Shop_UI_Show);
		Frames.RegisterPrefab("A_NewUIPerfabs/RechargeUI", RechargeUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/VIP_UIShow", VIP_UIShow);
		Frames.RegisterPrefab("A_NewUIPerfabs/FuliUI", FuliUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/RechargeJsUI", RechargeJsUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/AwardActivity_UIShow", AwardActivity_UIShow);
		Frames.RegisterPrefab("Host/AwardTip", AwardTip);
		Frames.RegisterPrefab("Host/RJShouchong", RJShouchong);
		Frames.RegisterPrefab("Host/RJLeichong", RJLeiji);
		Frames.RegisterPrefab("Host/RJYueka", MonthCard);
		Frames.RegisterPrefab("Host/RJXianshi", LimitTimeActivity);
		Frames.RegisterPrefab("Host/ItemLine", ItemLine);
		Frames.RegisterPrefab("Host/LimitTimeLine", LimitTimeLine);
	}

	// UI 37: a row per recharge (diamonds, price, bonus and its button, the row named after the recharge),
	// the empty space whose tenth tap asks the test recharge, the VIP and close buttons.
	static GameObject RechargeUI()
	{
		GameObject root = Build.Root("RechargeUI");
		root.AddComponent<MyUI_Id>().Id = 37;
		GameObject space = Build.Child(root, "Space");
		space.AddComponent<BoxCollider>();
		RechargeUI ui = root.AddComponent<RechargeUI>();
		ui.notVisiable = space;
		ui.diamondCounts = new UILabel[3];
		ui.prices = new UILabel[3];
		ui.donateDiamonds = new UILabel[3];
		ui.rechargeBtns = new UIImageButton[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject row = Build.Child(root, "Row" + i);
			ui.diamondCounts[i] = Build.Label(row, "Diamonds", string.Empty);
			ui.prices[i] = Build.Label(row, "Price", string.Empty);
			ui.donateDiamonds[i] = Build.Label(row, "Donate", string.Empty);
			ui.rechargeBtns[i] = GreyButton(row, "RechargeBtn", root, "GoRecharge");
		}
		ui.rechargeTip = Build.Label(root, "Tip", string.Empty);
		Build.Button(root, "VipBtn", root, "buttonOpenVIP");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// UI 76: a button per VIP level (named by its level), the chosen level's cost, privileges and
	// welfare, the welfare button, recharge and close.
	static GameObject VIP_UIShow()
	{
		GameObject root = Build.Root("VIP_UIShow");
		root.AddComponent<MyUI_Id>().Id = 76;
		VIP_UIShow ui = root.AddComponent<VIP_UIShow>();
		ui.fgSprites = new UISprite[3];
		ui.vipBtns = new UIImageButton[3];
		ui.normalBtnLabels = new UILabel[3];
		ui.clickBtnLabels = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			ui.fgSprites[i] = Build.Add<UISprite>(root, "Fg" + (i + 1));
			ui.vipBtns[i] = GreyButton(root, (i + 1).ToString(), root, "ClickVipLevel");
			ui.normalBtnLabels[i] = Build.Label(ui.vipBtns[i].gameObject, "Normal", string.Empty);
			ui.clickBtnLabels[i] = Build.Label(ui.vipBtns[i].gameObject, "Clicked", string.Empty);
		}
		ui.curVipLevelLabel = Build.Label(root, "CurLevel", string.Empty);
		ui.selectVipLevelLabels = new UILabel[] { Build.Label(root, "SelectLevel", string.Empty) };
		ui.costLabel = Build.Label(root, "Cost", string.Empty);
		ui.hideLabels = new UILabel[] { Build.Label(root, "CostText", string.Empty) };
		ui.tequanPanel = Build.Add<UIPanel>(root, "Privileges").gameObject.AddComponent<UIDraggablePanel>();
		ui.tequanLabel = Build.Label(ui.tequanPanel.gameObject, "Text", string.Empty);
		ui.fuliPanel = Build.Add<UIPanel>(root, "Welfare").gameObject.AddComponent<UIDraggablePanel>();
		ui.itemGrid = Build.Add<UIGrid>(ui.fuliPanel.gameObject, "Items");
		ui.itemPrefab = Build.Prefab("Host/AwardTip");
		ui.fuliButton = GreyButton(root, "FuliBtn", root, "GetFuli");
		Build.Button(root, "RechargeBtn", root, "OpenRechargeUI");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// A reward cell with its tooltip.
	static GameObject AwardTip()
	{
		GameObject root = Build.Root("AwardTip");
		AwardItem item = root.AddComponent<AwardItem>();
		item.sprite = Build.Add<UISprite>(root, "Icon");
		item.labelcount = Build.Label(root, "Count", string.Empty);
		root.AddComponent<ClickShowToolTips>();
		return root;
	}

	// UI 151, the welfare hub: the online, VIP, month-card and recharge panels, each with its claim
	// button (named 1 to 4) and the last three with their details button.
	static GameObject FuliUI()
	{
		GameObject root = Build.Root("FuliUI");
		root.AddComponent<MyUI_Id>().Id = 151;
		FuliUI ui = root.AddComponent<FuliUI>();
		GameObject online = Build.Child(root, "Online");
		ui.onlinePanel = new FuliUI.OnlinePanel();
		ui.onlinePanel.parentGrid = Build.Add<UIGrid>(online, "Items");
		ui.onlinePanel.lastTimeLabel = Build.Label(online, "Time", string.Empty);
		ui.onlinePanel.getRewardBtn = GreyButton(online, "1", root, "GetReward");
		ui.onlinePanel.itemPrefab = Build.Prefab("Host/AwardTip");
		GameObject vip = Build.Child(root, "Vip");
		ui.vipPanel = new FuliUI.VipPanel();
		ui.vipPanel.parentGrid = Build.Add<UIGrid>(vip, "Items");
		ui.vipPanel.isVip = Build.Label(vip, "Text", string.Empty);
		ui.vipPanel.getRewardBtn = GreyButton(vip, "2", root, "GetReward");
		ui.vipPanel.itemPrefab = Build.Prefab("Host/AwardTip");
		ui.vipPanel.openDetailBtn = GreyButton(vip, "Detail2", root, "OpenDetailUI");
		GameObject month = Build.Child(root, "Month");
		ui.monthPanel = new FuliUI.MonthCardPanel();
		ui.monthPanel.diamondItem = Build.Add<AwardItem>(month, "Diamond");
		ui.monthPanel.diamondItem.sprite = Build.Add<UISprite>(ui.monthPanel.diamondItem.gameObject, "Icon");
		ui.monthPanel.diamondItem.labelcount = Build.Label(ui.monthPanel.diamondItem.gameObject, "Count", string.Empty);
		ui.monthPanel.tipLabel = Build.Label(month, "Text", string.Empty);
		ui.monthPanel.getRewardBtn = GreyButton(month, "3", root, "GetReward");
		ui.monthPanel.openDetailBtn = GreyButton(month, "Detail3", root, "OpenDetailUI");
		GameObject recharge = Build.Child(root, "Recharge");
		ui.rechargePanel = new FuliUI.RechargePanel();
		ui.rechargePanel.parentGrid = Build.Add<UIGrid>(recharge, "Items");
		ui.rechargePanel.tipLabel = Build.Label(recharge, "Text", string.Empty);
		ui.rechargePanel.getRewardBtn = GreyButton(recharge, "4", root, "GetReward");
		ui.rechargePanel.itemPrefab = Build.Prefab("Host/AwardTip");
		ui.rechargePanel.openDetailBtn = GreyButton(recharge, "Detail4", root, "OpenDetailUI");
		Build.Button(root, "RechargeBtn", root, "OpenRechargeUI");
		Build.Button(root, "VipBtn", root, "OpenVipUI");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// UI 94: a tab per recharge activity (the template is the first), and the activity's page under
	// Content: first recharge, accumulated recharge, month card, limited-time recharge.
	static GameObject RechargeJsUI()
	{
		GameObject root = Build.Root("RechargeJsUI");
		root.AddComponent<MyUI_Id>().Id = 94;
		GameObject tab = Tab(Build.Add<UITable>(root, "Tabs").gameObject).gameObject;
		RechargeJsUI ui = root.AddComponent<RechargeJsUI>();
		ui.btnHost = tab;
		ui.conn = Build.Child(root, "Content");
		ui.contents = new GameObject[] { Build.Prefab("Host/RJShouchong"), Build.Prefab("Host/RJLeichong"), Build.Prefab("Host/RJYueka"), Build.Prefab("Host/RJXianshi") };
		Build.Button(root, "VipBtn", root, "OpenVipUI");
		Build.Button(root, "RechargeBtn", root, "OpenRechargeUI");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// A tab of the recharge pages, which answers its taps itself (UIEventListener).
	static UIImageButton Tab(GameObject parent)
	{
		GameObject tab = Build.Child(parent, "Tab");
		tab.AddComponent<BoxCollider>();
		UIImageButton button = tab.AddComponent<UIImageButton>();
		button.target = Build.Add<UISprite>(tab, "Sprite");
		Build.Label(tab, "Label", string.Empty);
		return button;
	}

	// The first-recharge page: the model wearing the pack, the two packs' prices, the items and the
	// equipment (each template the first of its grid).
	static GameObject RJShouchong()
	{
		GameObject root = Build.Root("RJShouchong");
		RJShouchong page = root.AddComponent<RJShouchong>();
		page.playerConn = Build.Child(root, "Player");
		page.price1 = PriceDigits(root, "Price1");
		page.price2 = PriceDigits(root, "Price2");
		page.itemHost = GridCell(root, "Items");
		page.equipHost = GridCell(root, "Equips");
		page.labEquipsName = Build.Label(root, "EquipsName", string.Empty);
		return root;
	}

	static RJUint PriceDigits(GameObject parent, string name)
	{
		RJUint digits = Build.Add<RJUint>(parent, name);
		digits.numberHost = new string[] { "n0", "n1", "n2", "n3", "n4", "n5", "n6", "n7", "n8", "n9" };
		return digits;
	}

	static GameObject GridCell(GameObject parent, string name)
	{
		GameObject cell = AwardTip();
		cell.transform.parent = Build.Add<UIGrid>(parent, name).transform;
		return cell;
	}

	// The accumulated-recharge awards: the next goal, and a line per award (ItemPur_UIShow).
	static GameObject ItemPur(GameObject root)
	{
		ItemPur_UIShow pur = root.AddComponent<ItemPur_UIShow>();
		pur.labTitle = Build.Label(Build.Add<UITable>(root, "Title").gameObject, "Label", string.Empty);
		pur.parentGrid = Build.Add<UIGrid>(root, "Lines");
		pur.linePrefab = Build.Prefab("Host/ItemLine");
		return root;
	}

	// An award line: its text, its items and the claim button.
	static GameObject ItemLine()
	{
		GameObject root = Build.Root("ItemLine");
		ItemLine_UIShow line = root.AddComponent<ItemLine_UIShow>();
		line.labDes = Build.Label(Build.Add<UITable>(root, "Des").gameObject, "Label", string.Empty);
		line.parentGrid = Build.Add<UIGrid>(root, "Items");
		line.itemPrefab = Build.Prefab("Host/AwardTip");
		line.btnGet = GreyButton(root, "GetBtn", root, "getAward");
		return root;
	}

	// The accumulated-recharge page: a tab per tier of charge_activity_prototype (the template is the
	// first), and the tier's two pictures with their VIP level, title and text.
	static GameObject RJLeiji()
	{
		GameObject root = Build.Root("RJLeichong");
		RJLeiji page = root.AddComponent<RJLeiji>();
		page.indexHost = Tab(Build.Add<UIGrid>(root, "Tabs").gameObject);
		page.allImages = new Texture[2];
		page.textures = new UITexture[2];
		page.vipLevels = new UILabel[2];
		page.titles = new UILabel[2];
		page.contents = new UILabel[2];
		for (int i = 0; i < 2; i++)
		{
			page.allImages[i] = (Texture)Resources.Load("RJLeiji/" + (i + 1), typeof(Texture));
			GameObject slot = Build.Child(root, "Slot" + (i + 1));
			page.textures[i] = Build.Add<UITexture>(slot, "Picture");
			page.textures[i].material = new Material(null);
			page.vipLevels[i] = Build.Label(slot, "Vip", string.Empty);
			page.titles[i] = Build.Label(slot, "Title", string.Empty);
			page.contents[i] = Build.Label(slot, "Content", string.Empty);
		}
		return root;
	}

	// The month-card page: the total and daily diamonds, the price, today's, the days and diamonds left.
	static GameObject MonthCard()
	{
		GameObject root = Build.Root("RJYueka");
		MonthCardUI card = root.AddComponent<MonthCardUI>();
		card.totalLabel = Build.Label(root, "Total", string.Empty);
		card.rewardLabel = Build.Label(root, "Reward", string.Empty);
		card.everyLabel = Build.Label(root, "Every", string.Empty);
		card.cardPrice = Build.Label(root, "Price", string.Empty);
		card.todayLabel = Build.Label(root, "Today", string.Empty);
		card.lastDayLabel = Build.Label(root, "LastDay", string.Empty);
		card.lastDiamondLabel = Build.Label(root, "LastDiamond", string.Empty);
		card.getRewardBtn = GreyButton(root, "GetBtn", root, "GetStagingAward");
		return root;
	}

	// The limited-time recharge page: time left, recharged so far, a line per tier.
	static GameObject LimitTimeActivity()
	{
		GameObject root = Build.Root("RJXianshi");
		LimitTimeActivityUI ui = root.AddComponent<LimitTimeActivityUI>();
		ui.timelabel = Build.Label(root, "Time", string.Empty);
		ui.chargelabel = Build.Label(root, "Charged", string.Empty);
		ui.parentGrid = Build.Add<UIGrid>(root, "Lines");
		ui.activityPrefeb = Build.Prefab("Host/LimitTimeLine");
		return root;
	}

	static GameObject LimitTimeLine()
	{
		GameObject root = Build.Root("LimitTimeLine");
		LimitTimeItemLine line = root.AddComponent<LimitTimeItemLine>();
		line.desLabel = Build.Label(root, "Des", string.Empty);
		line.parentGrid = Build.Add<UIGrid>(root, "Items");
		line.itemPrefeb = Build.Prefab("Host/AwardTip");
		line.getRewardBtn = GreyButton(root, "GetBtn", root, "GetReward");
		return root;
	}

	// UI 90, the operations activities of page 2: as UI 78, with the accumulated-recharge awards.
	static GameObject AwardActivity_UIShow()
	{
		GameObject root = Build.Root("AwardActivity_UIShow");
		root.AddComponent<MyUI_Id>().Id = 90;
		AwardActivity_UIShow show = root.AddComponent<AwardActivity_UIShow>();
		show.activityGrid = Build.Add<UIGrid>(root, "TitleGrid");
		show.activityTitleObj = Build.Prefab("Host/ActivityTitle");
		GameObject content = Build.Child(root, "Content");
		show.activityTitle = Build.Label(content, "Title", string.Empty);
		show.activityTitle_1 = Build.Label(content, "Title1", string.Empty);
		show.activityContent = Build.Label(content, "Text", string.Empty);
		show.rightDragPanel = Build.Add<UIDraggablePanel>(content, "DragPanel");
		show.rightDragObj = Build.Child(content, "DragBar").transform;
		show.awardDiamondObj = Build.Child(content, "AwardDiamond");
		show.awardItemObj = ItemPur(Build.Child(content, "AwardItem"));
		show.awardTdAndOtherObj = Build.Child(content, "AwardBig");
		show.awardDesObj = Build.Child(content, "AwardDes");
		show.duiHuanObj = Build.Child(content, "DuiHuan");
		show.RedemptionCodeLabel = TypeBox(show.duiHuanObj, "CodeInput").label;
		Build.Button(show.duiHuanObj, "GetAwardBtn", root, "buttonGetAward");
		Build.Button(root, "DontShowBtn", root, "buttonDontShow");
		Build.Button(root, "CloseBtn", root, "buttonClose");
		return root;
	}

	// UI 83: today's goods, a row each; the first row is the template the others are cloned from.
	static GameObject TaobaoShop()
	{
		GameObject root = Build.Root("TaobaoShop");
		root.AddComponent<MyUI_Id>().Id = 83;
		GameObject grid = Build.Add<UIGrid>(root, "Grid").gameObject;
		GameObject row = Build.Child(grid, "Item");
		TaobaoShop_Item item = row.AddComponent<TaobaoShop_Item>();
		item.btnBuy = GreyButton(row, "BuyBtn", row, "selectCommodity");
		item.nullPanel = Build.Child(row, "Null");
		item.wellPanel = Build.Child(row, "Well");
		GameObject icon = Build.Child(item.wellPanel, "Icon");
		icon.AddComponent<ClickShowToolTips>();
		item.iconImg = Build.Add<UISprite>(icon, "Sprite");
		item.iconFrame = Build.Add<UISprite>(icon, "Frame");
		item.iconCount = Build.Label(icon, "Count", string.Empty);
		item.iconName = Build.Label(item.wellPanel, "Name", string.Empty);
		item.descLabel = Build.Label(item.wellPanel, "Desc", string.Empty);
		item.saleAll = Build.Add<UISprite>(row, "SaleAll");
		item.discountState = Build.Child(item.wellPanel, "Discount");
		item.discountState_nCost = Build.Label(item.discountState, "Cost", string.Empty);
		item.discountState_nUnit = Build.Add<UISprite>(item.discountState, "Unit");
		item.discountState_dCost = Build.Label(item.discountState, "DiscountCost", string.Empty);
		item.discountState_dUnit = Build.Add<UISprite>(item.discountState, "DiscountUnit");
		item.normalState = Build.Child(item.wellPanel, "Normal");
		item.normalState_nCost = Build.Label(item.normalState, "Cost", string.Empty);
		item.normalState_nUnit = Build.Add<UISprite>(item.normalState, "Unit");
		TaobaoShop shop = root.AddComponent<TaobaoShop>();
		shop.itemHost = item;
		Build.Button(root, "CloseBtn", root, "buttonClose");
		return root;
	}

	// UI 74: one commodity, the count to buy (typed or stepped), what it costs and what the role has.
	static GameObject Shop_UI_Show()
	{
		GameObject root = Build.Root("Shop_UI_Show");
		root.AddComponent<MyUI_Id>().Id = 74;
		Shop_UI_Show show = root.AddComponent<Shop_UI_Show>();
		show.buyItemName = Build.Label(root, "Name", string.Empty);
		show.buyItemIcon = Build.Add<AwardItem>(root, "Icon");
		show.buyItemIcon.sprite = Build.Add<UISprite>(show.buyItemIcon.gameObject, "Sprite");
		show.buyItemAllCount = Build.Label(root, "AllCount", string.Empty);
		show.buyItemCount = TypeBox(root, "Count").label;
		show.buyItemNeedDiamond = Build.Label(root, "Cost", string.Empty);
		show.roleDiamondLabel = Build.Label(root, "Have", string.Empty);
		show.unitImg = Build.Add<UISprite>(root, "Unit");
		Build.Button(root, "AddBtn", root, "buttonAdd");
		Build.Button(root, "ReduceBtn", root, "buttonReduce");
		Build.Button(root, "BuyBtn", root, "buttonBuy");
		Build.Button(root, "CloseBtn", root, "buttonClose");
		return root;
	}

	// UI 77, the daily login reward: what it gives, take it or close.
	static GameObject LoginRewardUI()
	{
		GameObject root = Build.Root("LoginRewardUI");
		root.AddComponent<MyUI_Id>().Id = 77;
		root.AddComponent<KeptOnLoad>();
		Activity_Reward reward = root.AddComponent<Activity_Reward>();
		reward.desLabel = Build.Label(root, "Des", string.Empty);
		reward.itemName = Build.Label(root, "ItemName", string.Empty);
		Build.Button(root, "GetBtn", root, "GetReward");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// UI 78, the operations activities of page 1: a tab per activity, its text, the gift-code box.
	static GameObject ActivityUI()
	{
		GameObject root = Build.Root("ActivityUI");
		root.AddComponent<MyUI_Id>().Id = 78;
		Activity_UIShow show = root.AddComponent<Activity_UIShow>();
		show.activityGrid = Build.Add<UIGrid>(root, "TitleGrid");
		show.activityTitleObj = Build.Prefab("Host/ActivityTitle");

		GameObject content = Build.Child(root, "Content");
		show.activityTitle = Build.Label(content, "Title", string.Empty);
		show.activityTitle_1 = Build.Label(content, "Title1", string.Empty);
		show.activityContent = Build.Label(content, "Text", string.Empty);
		show.rightDragPanel = Build.Add<UIDraggablePanel>(content, "DragPanel");
		show.rightDragObj = Build.Child(content, "DragBar").transform;
		show.awardDiamondObj = Build.Child(content, "AwardDiamond");
		show.awardItemObj = Build.Child(content, "AwardItem");
		show.awardTdAndOtherObj = Build.Child(content, "AwardBig");
		show.awardDesObj = Build.Child(content, "AwardDes");

		show.duiHuanObj = Build.Child(content, "DuiHuan");
		UIInput code = Build.Add<UIInput>(show.duiHuanObj, "CodeInput");
		code.gameObject.AddComponent<BoxCollider>();
		code.label = Build.Label(code.gameObject, "Label", string.Empty);
		show.RedemptionCodeLabel = code.label;
		Build.Button(show.duiHuanObj, "GetAwardBtn", root, "buttonGetAward");

		Build.Button(root, "DontShowBtn", root, "buttonDontShow");
		Build.Button(root, "CloseBtn", root, "buttonClose");
		return root;
	}

	// One activity tab, cloned per activity into the grid.
	static GameObject ActivityTitle()
	{
		GameObject root = Build.Root("ActivityTitle");
		root.AddComponent<BoxCollider>();
		Activity_TitleUIShow title = root.AddComponent<Activity_TitleUIShow>();
		title.titleBack = Build.Add<UISprite>(root, "Background");
		title.title = Build.Label(root, "Label", string.Empty);
		return root;
	}
}
