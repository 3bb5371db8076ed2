// The shop and the welfare windows: UI 83 the shop, UI 74 a commodity's count and price; the windows the
// game opens itself on its first scene load (Pve_Server.OnLevelWasLoaded) and when the login reward is
// offered (1602): UI 77 LoginRewardUI and UI 78 ActivityUI.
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
