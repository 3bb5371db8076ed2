// The bag's windows and assets: UI 56 PersonUI (the bag and character panel with its tooltips and sale dialog), UI 8
// the sale dialog the tooltips open, UI 85 the items a gain brought, the common tooltip
// (A_NewUIPerfabs/ToolTips_Common) that ClickShowToolTips puts under its createPos, UI 80 the four gold packs the
// bag, the forge and the rune lottery open (Show_BuyCoin), and the item icons' atlas.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterBag()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/ToolTips_Common", ToolTips);
		Frames.RegisterPrefab("A_NewUIPerfabs/Show_BuyCoin", BuyCoin);
		Frames.RegisterPrefab("A_NewUIPerfabs/PersonUI", PersonUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/ShowRewardUI", ShowRewardUI);
		Frames.RegisterPrefab("UI/SaleTool", SaleWindow);
		Frames.RegisterPrefab("Host/TipLabel", TipLabel);
		Frames.RegisterPrefab("Host/TipRune", TipRune);
		Frames.RegisterPrefab("Host/TipLine", TipLine);
		Frames.RegisterPrefab("Host/PutOnGlow", PutOnGlow);
		Frames.RegisterPrefab("Host/BagPage", BagPage);
		Frames.RegisterPrefab("Host/RewardItem", RewardItem);
		RegisterForge();
	}

	static GameObject ToolTips()
	{
		GameObject root = Build.Root("ToolTips_Common");
		ToolTipsShow show = root.AddComponent<ToolTipsShow>();
		show.backAll = Build.Child(root, "BackAll").transform;
		show.backBase = Build.Child(root, "BackBase").transform;
		show.backAdd = Build.Child(root, "BackAdd").transform;
		show.equipToolTips = Build.Child(root, "Equip");
		GameObject equip = show.equipToolTips;
		show.iconSprite = Build.Add<UISlicedSprite>(equip, "Icon");
		show.itemEquipGradeShow = Build.Add<UISprite>(equip, "Grade");
		show.name = Build.Label(equip, "Name", string.Empty);
		show.typeShow = Build.Label(equip, "Type", string.Empty);
		show.level_req = Build.Label(equip, "Level", string.Empty);
		show.confilct = Build.Label(equip, "Power", string.Empty);
		show.equipStrengthStart = Stars(equip);
		show.jichu = Build.Child(equip, "Jichu");
		show.fujia = Build.Child(equip, "Fujia");
		show.fuwen = Build.Child(equip, "Fuwen");
		show.jichu_Onclick = Section(show.jichu);
		show.fujia_Onclick = Section(show.fujia);
		show.fuwen_Onclick = Section(show.fuwen);
		show.UIGrid_base = Build.Add<UIGrid>(show.jichu, "Grid");
		show.UIGrid_attribute = Build.Add<UIGrid>(show.fujia, "Grid");
		show.UIGrid_fuwen = Build.Add<UIGrid>(show.fuwen, "Grid");
		show.Labelpre = Build.Prefab("Host/TipLabel");
		show.fuwenpre = Build.Prefab("Host/TipRune");
		show.linepre = Build.Prefab("Host/TipLine");

		// the item half: icon, name, level, (spare), description, type, greatest count
		GameObject item = Build.Child(root, "Item");
		show.itemToolTips = item;
		ToolTipsItemShow itemShow = item.AddComponent<ToolTipsItemShow>();
		itemShow.sprite = Build.Add<UISlicedSprite>(item, "Icon");
		itemShow.itemEquipGradeShow = Build.Add<UISprite>(item, "Grade");
		for (int i = 0; i < itemShow.textLabels.Length; i++)
		{
			itemShow.textLabels[i] = Build.Label(item, "Text" + i, string.Empty);
		}
		Build.Button(item, "Close", item, "Close");
		Build.Button(root, "Close", root, "Close");
		return root;
	}

	// A tooltip's nine strengthening stars.
	static UISprite[] Stars(GameObject parent)
	{
		UISprite[] stars = new UISprite[9];
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i] = Build.Add<UISprite>(parent, "Star" + i);
		}
		return stars;
	}

	// A tooltip section's title, whose tween opens the section.
	static UIButtonTween Section(GameObject section)
	{
		return Build.Label(section, "Title", string.Empty).gameObject.AddComponent<UIButtonTween>();
	}

	// A tooltip's row of text, rune cell and divider; the glow of better equipment.
	static GameObject TipLabel()
	{
		GameObject root = Build.Root("TipLabel");
		root.AddComponent<UILabel>();
		return root;
	}

	static GameObject TipRune()
	{
		GameObject root = Build.Root("TipRune");
		ItemCell(root);
		return root;
	}

	static AwardItem ItemCell(GameObject root)
	{
		AwardItem cell = root.AddComponent<AwardItem>();
		cell.sprite = Build.Add<UISprite>(root, "Icon");
		cell.levelSprite = Build.Add<UISprite>(root, "Grade");
		cell.labelcount = Build.Label(root, "Count", string.Empty);
		cell.labelName = Build.Label(root, "Name", string.Empty);
		return cell;
	}

	static GameObject TipLine()
	{
		GameObject root = Build.Root("TipLine");
		root.AddComponent<UISprite>();
		return root;
	}

	static GameObject PutOnGlow()
	{
		return Build.Root("PutOnGlow");
	}

	// Each pack: icon, name, diamonds; a tap asks before buying.
	static GameObject BuyCoin()
	{
		GameObject root = Build.Root("Show_BuyCoin");
		root.AddComponent<MyUI_Id>().Id = 80;
		Show_BuyCoin ui = root.AddComponent<Show_BuyCoin>();
		Build.Button(root, "CloseBtn", root, "buttonClose");
		ui.commondityIcon = new UISprite[4];
		ui.commodityName = new UILabel[4];
		ui.needDiamond = new UILabel[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject pack = Build.Button(root, "Pack" + (i + 1), root, "button" + (i + 1) + "Buy");
			ui.commondityIcon[i] = Build.Add<UISprite>(pack, "Icon");
			ui.commodityName[i] = Build.Label(pack, "Name", string.Empty);
			ui.needDiamond[i] = Build.Label(pack, "Diamond", string.Empty);
		}
		return root;
	}

	// UI 56, the bag and character panel: the money, the stats, the model's stage, the six worn
	// equipment cells and 24 bag cells (13-24 beyond the 12 open, as far as bagExpend grows the bag), the
	// tabs (2, 3 and 6 lay their items out on pages of cells), the tooltips a cell opens, the sale dialog,
	// the buttons.
	static GameObject PersonUI()
	{
		GameObject root = Build.Root("PersonUI");
		root.tag = "Gui";
		root.AddComponent<MyUI_Id>().Id = 56;
		Bag_Ui ui = root.AddComponent<Bag_Ui>();
		ui.gold_V = Build.Label(root, "Gold", string.Empty);
		ui.diamond_V = Build.Label(root, "Diamond", string.Empty);
		ui.wuhun_V = Build.Label(root, "Wuhun", string.Empty);
		ui.lingxiu_V = Build.Label(root, "Lingxiu", string.Empty);
		ui.largelabel = Build.Label(root, "Large", string.Empty);
		ui.CharacterName = Build.Label(root, "Name", string.Empty);
		ui.CharacterLevel = Build.Label(root, "Level", string.Empty);
		ui.Anim = Build.Child(root, "Anim").transform;
		ui.bagCrModal = Build.Add<Bag_CrModal>(root, "Model");
		foreach (string button in new string[] { "close", "arrange", "sale", "Large", "buttonBuyCoin" })
		{
			Build.Button(root, button, root, button);
		}
		ui.saleLock = Build.Child(root, "SaleLock");
		ui.saleLock.SetActive(false);

		AttributePanel stats = Build.Add<AttributePanel>(root, "Stats");
		stats.bg = Build.Child(stats.gameObject, "Bg");
		stats.content = Build.Child(stats.gameObject, "Content");
		stats.l_desc = Build.Label(stats.gameObject, "Desc", string.Empty);
		Build.Button(stats.gameObject, "Switch", stats.gameObject, "switchPanel");
		GameObject rows = Build.Add<UIGrid>(stats.content, "Rows").gameObject;
		stats.itemHost = Build.Child(rows, "Row");
		stats.itemHostDetail = Build.Child(rows, "DetailRow");
		foreach (GameObject row in new GameObject[] { stats.itemHost, stats.itemHostDetail })
		{
			Build.Label(row, "name", string.Empty);
			Build.Label(row, "value", string.Empty);
			row.SetActive(false);
		}
		ui.attributePanel = stats;

		GameObject bag = Build.Child(root, "Bag");
		for (int slot = -6; slot <= 24; slot++)
		{
			if (slot == 0)
			{
				continue;
			}
			Bag_Grid grid = Build.Add<Bag_Grid>(bag, "Grid" + slot);
			grid.slot = slot;
			grid.gameObject.AddComponent<BoxCollider>();
			grid.icon = Build.Add<UISprite>(grid.gameObject, "Icon");
			grid.label = Build.Label(grid.gameObject, "Count", string.Empty);
			grid.sale = Build.Child(grid.gameObject, "Sale");
		}

		TabSelect tabs = root.AddComponent<TabSelect>();
		tabs.tabItems = new GameObject[6];
		tabs.tabbtn = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			tabs.tabItems[i] = Build.Child(root, "Tab" + (i + 1));
			tabs.tabbtn[i] = Build.Button(root, "TabBtn" + (i + 1), root, "SelectTable" + (i + 1));
			tabs.tabbtn[i].AddComponent<UISprite>();
		}
		tabs.equipTab = Build.Prefab("Host/BagPage");
		tabs.equipTabParent = TabPages(tabs.tabItems[1], "equipTab", TYPE.BAG_EQUIP_DOWN);
		tabs.itemTabParent = TabPages(tabs.tabItems[2], "itemTab", TYPE.BAG_TASK);
		tabs.buildTabParent = Build.Add<UIGrid>(tabs.tabItems[3], "Pages").gameObject;
		tabs.taskTabParent = Build.Add<UIGrid>(tabs.tabItems[4], "Pages").gameObject;
		tabs.tempTbaParent = TabPages(tabs.tabItems[5], "linshiTab", TYPE.BAG_TEMP);
		ui.tabSelect = tabs;

		ui.Tooltip_zhuanbei = EquipTip(root, "EquipTip");
		ui.Tooltip_zhuanbeiCompare = EquipTip(root, "EquipCompare");
		EquipTip(ui.Tooltip_zhuanbeiCompare, "equipCompare_left");
		Build.Button(ui.Tooltip_zhuanbei, "Lianhua", root, "ButtonLianhuaOnXiezai");
		Build.Button(ui.Tooltip_zhuanbeiCompare, "Lianhua", root, "ButtonLianhuaOnZhuangbei");
		ui.Tooltip_Daoju = ItemTip(root, "ItemTip");
		ui.Tooltip_sale = SaleTool(root, "SaleTip");
		foreach (GameObject tip in new GameObject[] { ui.Tooltip_zhuanbei, ui.Tooltip_zhuanbeiCompare, ui.Tooltip_Daoju, ui.Tooltip_sale })
		{
			tip.SetActive(false);
		}
		ClosedByIdOnly(root);

		// the equipment guide: a hand carries a bag item to its cell, then the compared tip's equip button, then close
		BagUIGuide guide = StepGuide<BagUIGuide>(root, RalmeviaGuideButtonID.ZhuangBeiGuide, 0, null, "EquipCompare/Equip", "close");
		guide.equipBtn = guide.stepEnableBtns[1];
		guide.equipBtnMsg = guide.equipBtn.GetComponent<UIButtonMessage>();
		Build.Child(guide.equipBtn, "GuideBtnParent");
		guide.handAnimGuide = GuideHand(root);
		guide.equipGrids = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			guide.equipGrids[i] = root.transform.Find("Bag/Grid" + (-1 - i));
		}
		return root;
	}

	// A tab's parent of pages, found by its tag in sale mode, listing its kind of items.
	static GameObject TabPages(GameObject tab, string tag, TYPE type)
	{
		GameObject pages = Build.Add<UIGrid>(tab, "Pages").gameObject;
		pages.tag = tag;
		pages.AddComponent<Bag_Generic_Data>().Type = (int)type;
		return pages;
	}

	// A page of 16 cells the bag's tabs clone.
	static GameObject BagPage()
	{
		GameObject page = Build.Root("BagPage");
		for (int i = 0; i < 16; i++)
		{
			Bag_Generic cell = Build.Add<Bag_Generic>(page, "Cell" + i);
			cell.gameObject.AddComponent<BoxCollider>();
			cell.sprit = Build.Add<UISlicedSprite>(cell.gameObject, "Icon");
			cell.m_amount = Build.Label(cell.gameObject, "Count", string.Empty);
			cell.sale = Build.Child(cell.gameObject, "Sale");
		}
		return page;
	}

	// The windows the bag's prefab holds that only close themselves by id: 11 taking equipment off,
	// 39 and 40 expanding the bag, 46 using a gained item.
	static void ClosedByIdOnly(GameObject root)
	{
		GameObject unEquip = Build.Child(root, "UnEquipmentAttribute");
		unEquip.AddComponent<UnEquipmentAttribute>();
		Build.Button(unEquip, "EquipBtn", unEquip, "Equip");
		Build.Button(unEquip, "CloseBtn", unEquip, "Close");
		GameObject large = Build.Child(root, "Bag_LargeUI");
		Bag_LargeUI largeUi = large.AddComponent<Bag_LargeUI>();
		largeUi.describe = Build.Label(large, "Describe", string.Empty);
		largeUi.tip = Build.Label(large, "Tip", string.Empty);
		GameObject largeFalse = Build.Child(root, "Bag_LargeFalseUI");
		Bag_LargeFalseUI largeFalseUi = largeFalse.AddComponent<Bag_LargeFalseUI>();
		largeFalseUi.describe = Build.Label(largeFalse, "Describe", string.Empty);
		largeFalseUi.tip = Build.Label(largeFalse, "Tip", string.Empty);
		foreach (GameObject dialog in new GameObject[] { large, largeFalse })
		{
			Build.Button(dialog, "OkBtn", dialog, "resetOK");
			Build.Button(dialog, "CancelBtn", dialog, "resetCancel");
		}
		GameObject use = Build.Child(root, "AcceptItemUse");
		use.AddComponent<BoxCollider>();
		AcceptItemUse useUi = use.AddComponent<AcceptItemUse>();
		useUi.icon = Build.Add<UISprite>(use, "Icon");
		useUi.kidShowParent = use.transform;
		foreach (GameObject window in new GameObject[] { unEquip, large, largeFalse, use })
		{
			window.SetActive(false);
		}
	}

	// The equipment tooltip (the bag's, its compare half "equipCompare_left", the forge's): the
	// equipment's look, stats and runes, and what can be done with it.
	static GameObject EquipTip(GameObject parent, string name)
	{
		GameObject tip = Build.Child(parent, name);
		EquipmentAttribute show = tip.AddComponent<EquipmentAttribute>();
		show.iconSprite = Build.Add<UISlicedSprite>(tip, "Icon");
		show.itemEquipGradeShow = Build.Add<UISprite>(tip, "Grade");
		show.name = Build.Label(tip, "Name", string.Empty);
		show.typeShow = Build.Label(tip, "Type", string.Empty);
		show.level_req = Build.Label(tip, "Level", string.Empty);
		show.confilct = Build.Label(tip, "Power", string.Empty);
		show.equipStrengthStart = Stars(tip);
		show.backAll = Build.Child(tip, "BackAll").transform;
		show.backBase = Build.Child(tip, "BackBase").transform;
		show.backAdd = Build.Child(tip, "BackAdd").transform;
		show.jichu = Build.Child(tip, "Jichu");
		show.fujia = Build.Child(tip, "Fujia");
		show.fuwen = Build.Child(tip, "Fuwen");
		show.jichu_Onclick = Section(show.jichu);
		show.fujia_Onclick = Section(show.fujia);
		show.fuwen_Onclick = Section(show.fuwen);
		show.UIGrid_base = Build.Add<UIGrid>(show.jichu, "Grid");
		show.UIGrid_attribute = Build.Add<UIGrid>(show.fujia, "Grid");
		show.UIGrid_fuwen = Build.Add<UIGrid>(show.fuwen, "Grid");
		show.Labelpre = Build.Prefab("Host/TipLabel");
		show.fuwenpre = Build.Prefab("Host/TipRune");
		show.linepre = Build.Prefab("Host/TipLine");
		show.putOnPos = Build.Child(tip, "PutOnPos");
		show.putOnShowPre = Build.Prefab("Host/PutOnGlow");
		show.ItemDesriptionObject = Build.Child(tip, "Description");
		foreach (string button in new string[] { "Equip", "UnEquip", "Sale", "Close", "openStrengthEquip", "openStrengthEquipByDown", "closeEquipDescription" })
		{
			Build.Button(tip, button, tip, button);
		}
		return tip;
	}

	// The item tooltip: icon, name, level, count, description, type, greatest count; use or sell it.
	static GameObject ItemTip(GameObject parent, string name)
	{
		GameObject tip = Build.Child(parent, name);
		PropUseSale show = tip.AddComponent<PropUseSale>();
		show.sprite = Build.Add<UISlicedSprite>(tip, "Icon");
		show.itemEquipGradeShow = Build.Add<UISprite>(tip, "Grade");
		for (int i = 0; i < show.textLabels.Length; i++)
		{
			show.textLabels[i] = Build.Label(tip, "Text" + i, string.Empty);
		}
		show.itemPopDialog = Build.Child(tip, "Dialog");
		show.jiChuxian = Build.Child(tip, "Line");
		GameObject buttons = Build.Add<UITable>(tip, "Buttons").gameObject;
		show.Use_btn = Build.Button(buttons, "PropUse", tip, "PropUse");
		Build.Button(buttons, "PropSale", tip, "PropSale");
		Build.Button(tip, "Close", tip, "Close");
		return tip;
	}

	// The sale dialog: the item, the count to sell (typed, or one more/less, or all) and its price.
	static GameObject SaleTool(GameObject parent, string name)
	{
		GameObject dialog = parent != null ? Build.Child(parent, name) : Build.Root(name);
		SaleTool sale = dialog.AddComponent<SaleTool>();
		UIInput count = Build.Add<UIInput>(dialog, "Count");
		count.gameObject.AddComponent<BoxCollider>();
		count.label = Build.Label(count.gameObject, "Label", string.Empty);
		sale.SaleLabel = count.label;
		sale.desLabel = new UILabel[] { Build.Label(dialog, "Name", string.Empty), Build.Label(dialog, "Price", string.Empty) };
		sale.now_item = ItemCell(Build.Child(dialog, "Item"));
		foreach (string button in new string[] { "DoSale", "Plus", "Delet", "Maximum", "Close" })
		{
			Build.Button(dialog, button, dialog, button);
		}
		return dialog;
	}

	// UI 8, the sale dialog the tooltips' sell buttons open for the selected cell.
	static GameObject SaleWindow()
	{
		GameObject root = SaleTool(null, "SaleTool");
		MyUI_Id id = root.AddComponent<MyUI_Id>();
		id.Id = 8;
		id.ui_type = 1;
		return root;
	}

	// UI 85, what a gain brought while the bag is open: a cell per item, OK closes it.
	static GameObject ShowRewardUI()
	{
		GameObject root = Build.Root("ShowRewardUI");
		root.AddComponent<MyUI_Id>().Id = 85;
		ShowRewardUI ui = root.AddComponent<ShowRewardUI>();
		ui.tipLabel = Build.Label(root, "Tip", string.Empty);
		ui.grid = Build.Add<UIGrid>(root, "Grid");
		ui.itemPrefab = Build.Prefab("Host/RewardItem");
		GameObject ok = Build.Button(root, "GetReward", root, "GetReward");
		ui.rewardButton = ok.AddComponent<UIImageButton>();
		ui.rewardButton.target = Build.Add<UISprite>(ok, "Background");
		Build.Label(ok, "Label", string.Empty);
		Build.Button(root, "Close", root, "Close");
		return root;
	}

	// One gained item: its cell, whose tap shows its tooltip.
	static GameObject RewardItem()
	{
		GameObject root = Build.Root("RewardItem");
		root.AddComponent<BoxCollider>();
		ItemCell(root);
		root.AddComponent<ClickShowToolTips>().createPos = Build.Child(root, "TipPos").transform;
		return root;
	}
}
