using System;
using UnityEngine;
using Xunit;

// C. Bag and items: the game's senders (Bag_RequestServer) and UI handlers, the server stand-in, and
// Bag_ReceiveMessage filling Item_Mgr, Bag_Mgr and Person_RoleInfo.
[Collection("Game")]
public class BagTests
{
    // a roll the test chooses (the server's BagDice)
    public class Dice : System.Random
    {
        int value;
        public Dice(int value) { this.value = value; }
        public override int Next(int maxValue) { return Math.Min(value, maxValue - 1); }
    }

    public static long Enter(string name)
    {
        GameHarness.EnterMainCity(name);
        return Person_RoleInfo.Instance().Id;
    }

    // the server gives an item (707 gain) and the client holds it; its bag slot
    public static int Give(int itemId, int count)
    {
        int before = Item_Mgr.Instance().getItemCountByID(itemId);
        GameHarness.server.BagGive(Person_RoleInfo.Instance().Id, itemId, count);
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().getItemCountByID(itemId) == before + count; }, 300));
        return Item_Mgr.Instance().GetItemByID(itemId).Slot;
    }

    public static RoleState Role()
    {
        return GameHarness.server.BagRole(Person_RoleInfo.Instance().Id);
    }

    public static void Until(Func<bool> condition)
    {
        Assert.True(GameHarness.RunUntil(condition, 300));
    }

    static Item At(int slot)
    {
        return Item_Mgr.Instance().GetItem(slot) as Item;
    }

    // a bag cell as the bag screen holds it (it registers with Bag_Mgr)
    static Bag_Grid Grid(int slot)
    {
        GameObject go = new GameObject("Grid" + slot);
        Bag_Grid grid = go.AddComponent<Bag_Grid>();
        grid.slot = slot;
        grid.icon = go.AddComponent<UISprite>();
        grid.label = new GameObject("Label").AddComponent<UILabel>();
        grid.label.transform.parent = go.transform;
        grid.sale = new GameObject("Sale");
        return grid;
    }

    [Fact]
    public void TheBagListArrivesAfterTheRoleRecord()
    {
        Enter("背包");
        Assert.Equal(12, Bag_Mgr.Instance().GridCount);
        Assert.Equal(12, Bag_Ui.largeNumber);
        Assert.Equal(101, At(1).Id);
        Assert.Equal(5, At(1).count);
    }

    [Fact]
    public void GainsArriveAsItemChangesWithASystemNotice()
    {
        Enter("得宝");
        int slot = Give(3101, 1);
        Item_Equip armor = At(slot) as Item_Equip;
        Assert.Equal("精铁护甲", armor.Name);
        Assert.Equal(-3, armor.EquipSlot);
        Assert.Single(armor.ach_attris);
        Chat_Message[] notices = Chat_MessageRecord.getInstance().getChatSystemRecord();
        Assert.True(Array.Exists(notices, delegate(Chat_Message m) { return m != null && m.content.Contains("<精铁护甲>"); }));
    }

    [Fact]
    public void AMovedItemKeepsItsNewSlotThroughATidy()
    {
        Enter("挪位");
        Give(3011, 2);
        Bag_RequestServer.Move(1, 7);
        Until(delegate { return Role().ItemAt(7) != null; });
        Assert.Equal(101, Role().ItemAt(7).ItemId);
        Assert.False(Bag_Ui.isDrag);

        Bag_RequestServer.TidyBag();
        Until(delegate { return At(7) == null; });
        Assert.Equal(101, At(1).Id);
        Assert.Equal(3011, At(2).Id);
    }

    [Fact]
    public void ExpandingTheBagSpendsDiamondsFromTheTable()
    {
        Enter("扩包");
        int diamond = Person_RoleInfo.Instance().diamond;
        Bag_RequestServer.LargeBag();
        Until(delegate { return Bag_Ui.largeNumber == 16; });
        Assert.Equal(diamond - 20, Person_RoleInfo.Instance().diamond);

        // the server refuses when the diamonds are short (bagExpend 16 -> 20 costs 40)
        Role().Diamond = 10;
        Person_RoleInfo.Instance().diamond = 10;
        Bag_RequestServer.LargeBag();
        GameHarness.Wait(50);
        Assert.Equal(16, Bag_Ui.largeNumber);
        Assert.Equal(10, Person_RoleInfo.Instance().diamond);
    }

    [Fact]
    public void SellingTakesTheCountAndPaysGold()
    {
        Enter("卖药");
        int gold = Person_RoleInfo.Instance().gold;
        Bag_RequestServer.Sale(1, 2);
        // a second sale while the first is pending is refused by the client (record -700)
        Bag_RequestServer.Sale(1, 1);
        Until(delegate { return !Home_PlayerDataManage.getInstance().idContains(-700L); });
        Assert.Equal(3, At(1).count);
        Assert.Equal(gold + 20, Person_RoleInfo.Instance().gold);
        Assert.Equal(3, Role().ItemAt(1).Count);
    }

    [Fact]
    public void UsingAGiftBoxGivesItsItemsAndGold()
    {
        Enter("开箱");
        int slot = Give(3001, 1);
        int gold = Person_RoleInfo.Instance().gold;
        Bag_RequestServer.Use((short)slot);
        Until(delegate { return !CGlobal.isHaveSameMsgId(709); });
        Assert.Null(At(slot));
        Assert.Equal(7, Item_Mgr.Instance().getItemCountByID(101));
        Assert.Equal(gold + 200, Person_RoleInfo.Instance().gold);

        // equipment cannot be used: nothing changes, the pending 709 is cleared
        int armor = Give(3101, 1);
        Bag_RequestServer.Use((short)armor);
        Until(delegate { return !CGlobal.isHaveSameMsgId(709); });
        Assert.NotNull(At(armor));
    }

    [Fact]
    public void ABuffItemAddsItsBuffAndUsingItAgainRenewsIt()
    {
        Enter("修炼");
        Give(3002, 2);
        Bag_RequestServer.Use((short)Item_Mgr.Instance().GetItemByID(3002).Slot);
        Until(delegate { return Person_RoleInfo.Instance().getAllBuff().ContainsKey(3002); });
        long firstEnd = Person_RoleInfo.Instance().getAllBuff()[3002];
        GameHarness.Wait(20);
        // 720 removes the old one before 719 adds the new one (a second add would throw)
        Bag_RequestServer.Use((short)Item_Mgr.Instance().GetItemByID(3002).Slot);
        Until(delegate { return Item_Mgr.Instance().getItemCountByID(3002) == 0 && !CGlobal.isHaveSameMsgId(709); });
        Assert.True(Person_RoleInfo.Instance().getAllBuff()[3002] >= firstEnd);
        Assert.True(Role().Buffs.ContainsKey(3002));
    }

    [Fact]
    public void PuttingOnAndTakingOffEquipmentMovesItBetweenBagAndBody()
    {
        Enter("穿戴");
        int slot = Give(3101, 1);
        Grid(slot).SetSelect(true);
        Grid(-3);
        Bag_RequestServer.PutOnEquipment((short)slot);
        Until(delegate { return !Home_PlayerDataManage.getInstance().idContains(-700L); });
        Assert.Equal(3101, Item_Mgr.Instance().GetItem(-3).Id);
        Assert.Equal(3101, Role().ItemAt(-3).ItemId);

        Bag_RequestServer.TakeOffEquipment(-3, (short)slot);
        Until(delegate { return !Home_PlayerDataManage.getInstance().idContains(-700L); });
        Assert.Null(Item_Mgr.Instance().GetItem(-3));
        Assert.Equal(3101, At(slot).Id);
        Assert.Equal(3101, Role().ItemAt(slot).ItemId);
    }

    [Fact]
    public void OtherCampsWeaponsAreRefusedAndGainsBeyondAFullBagWaitInTheTemporaryBag()
    {
        Enter("规矩");
        RoleState role = Role();
        int sword = Give(2002, 1);
        Bag_RequestServer.PutOnEquipment((short)sword);
        Until(delegate { return !Home_PlayerDataManage.getInstance().idContains(-700L); });
        Assert.Null(role.ItemAt(-5));

        GameHarness.server.BagGive(role.Id, 3101, 11);
        Until(delegate { return Item_Mgr.Instance().getBagState() == 1; });
        Assert.Equal(3101, role.ItemAt(13).ItemId);
    }

    [Fact]
    public void AnItemWithAShelfLifeExpiresFromTheBag()
    {
        Enter("限时");
        int slot = Give(3003, 1);
        Assert.Equal(3003, Role().ItemAt(slot).ItemId);
        // Items LifeTime 2: 716 names the slot, 706 takes it
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().getItemCountByID(3003) == 0; }, 5000));
        Assert.Null(Role().ItemAt(slot));
        Assert.Null(At(slot));
    }

    [Fact]
    public void TooltipsShowAnItemAndTheForgeShowsOneTooltipAtATime()
    {
        Enter("看看");
        GameObject cell = new GameObject("Cell");
        ClickShowToolTips click = cell.AddComponent<ClickShowToolTips>();
        click.createPos = new GameObject("TipPos").transform;
        // nothing set: a click shows nothing
        cell.SendMessage("OnClick");
        Assert.Equal(0, click.createPos.childCount);
        click.SetItemId(101);
        cell.SendMessage("OnClick");
        ToolTipsItemShow tip = click.createPos.GetChild(0).GetComponentInChildren<ToolTipsItemShow>();
        Assert.Equal("金疮药", tip.textLabels[0].text);
        Assert.Equal("行走江湖必备的疗伤药。", tip.textLabels[3].text);
        Assert.Equal("99", tip.textLabels[5].text);
        // a second click reuses the shown tooltip
        cell.SendMessage("OnClick");
        Assert.Equal(1, click.createPos.childCount);

        // D7: the forge's compare tooltips
        GameObject forge = new GameObject("StrengthTip");
        EquipStrengthToolTip compare = forge.AddComponent<EquipStrengthToolTip>();
        compare.equipToolTip = new GameObject("EquipTip");
        compare.itemToolTip = new GameObject("ItemTip");
        compare.openItemToolTip();
        compare.openEquipToolTip();
        Assert.True(compare.equipToolTip.activeSelf);
        Assert.False(compare.itemToolTip.activeSelf);
        compare.closeToolTip();
        Assert.False(compare.equipToolTip.activeSelf);
    }

    [Fact]
    public void TheMainScreenWarnsOfItemsInTheTemporaryBag()
    {
        Enter("满包");
        CreateSecondaryUI main = CreateSecondaryUI.Instance();
        // nothing waits: no warning
        main.gameObject.SendMessage("PromptTips");
        Assert.Null(GameObject.Find("CommonPromptDialog(Clone)"));

        GameHarness.server.BagGive(Role().Id, 3101, 12);
        Until(delegate { return Item_Mgr.Instance().getBagState() == 1; });
        main.gameObject.SendMessage("PromptTips");
        Assert.Equal("请整理临时背包", GameObject.Find("CommonPromptDialog(Clone)").GetComponent<CommonPromptDialog>().message.text);
        main.PromptHasBagTemp = new GameObject("BagTempMark");
        main.CloseBagTemp();
        Assert.False(main.PromptHasBagTemp.activeSelf);
    }

    // UI 56, the bag and character panel, as its prefab gives it: the stats, the model's stage, 16
    // cells (13-16 beyond the 12 open), the tabs (tab 3 the items on a page of cells), the buttons.
    static void RegisterBagWindow()
    {
        Frames.RegisterPrefab("A_NewUIPerfabs/PersonUI", delegate
        {
            GameObject root = Build.Root("PersonUI");
            root.tag = "Gui";
            root.AddComponent<MyUI_Id>().Id = 56;
            Bag_Ui ui = root.AddComponent<Bag_Ui>();
            ui.gold_V = Build.Label(root, "Gold", string.Empty);
            ui.largelabel = Build.Label(root, "Large", string.Empty);
            ui.CharacterName = Build.Label(root, "Name", string.Empty);
            ui.Anim = Build.Child(root, "Anim").transform;
            ui.bagCrModal = Build.Add<Bag_CrModal>(root, "Model");
            ui.Tooltip_sale = Build.Child(root, "SaleTip");
            Build.Button(root, "BuyCoin", root, "buttonBuyCoin");

            AttributePanel stats = Build.Add<AttributePanel>(root, "Stats");
            stats.bg = Build.Child(stats.gameObject, "Bg");
            stats.content = Build.Child(stats.gameObject, "Content");
            GameObject rows = Build.Add<UIGrid>(stats.content, "Rows").gameObject;
            stats.itemHost = Build.Child(rows, "Row");
            stats.itemHostDetail = Build.Child(rows, "DetailRow");
            foreach (GameObject row in new GameObject[] { stats.itemHost, stats.itemHostDetail })
            {
                Build.Label(row, "name", string.Empty);
                Build.Label(row, "value", string.Empty);
            }
            ui.attributePanel = stats;

            GameObject bag = Build.Child(root, "Bag");
            for (int slot = 1; slot <= 16; slot++)
            {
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
            }
            tabs.equipTab = Build.Child(root, "Page");
            tabs.equipTab.SetActive(false);
            for (int i = 0; i < 16; i++)
            {
                Bag_Generic cell = Build.Add<Bag_Generic>(tabs.equipTab, "Cell" + i);
                cell.sprit = Build.Add<UISlicedSprite>(cell.gameObject, "Icon");
                cell.m_amount = Build.Label(cell.gameObject, "Count", string.Empty);
                cell.sale = Build.Child(cell.gameObject, "Sale");
            }
            tabs.itemTabParent = Build.Add<UIGrid>(tabs.tabItems[2], "Pages").gameObject;
            tabs.itemTabParent.AddComponent<Bag_Generic_Data>().Type = (int)TYPE.BAG_TASK;
            ui.tabSelect = tabs;
            return root;
        });
    }

    // C1: the main screen's button opens the bag on the role's money, stats and model, the first 12
    // cells open; the items tab lays the bag out on a page; the model's stage is hidden and shown.
    [Fact]
    public void TheBagOpensOnItsCellsTabsAndTheRolesModel()
    {
        Enter("开包");
        RegisterBagWindow();
        CreateSecondaryUI.Instance().PersonUI();
        GameHarness.Wait(2);
        Bag_Ui ui = Bag_Ui.Instance();
        Assert.Equal(Person_RoleInfo.Instance().gold.ToString("###,###"), ui.gold_V.text);
        Assert.Equal("12", ui.largelabel.text);
        Assert.Equal(Person_RoleInfo.Instance().ernergy.ToString(), ui.attributePanel.itemHost.transform.Find("value").GetComponent<UILabel>().text);
        Assert.Equal(string.Empty, Grid(ui, 12).icon.spriteName);
        Assert.Equal("suozhu01", Grid(ui, 13).icon.spriteName);
        Assert.Equal("5", Grid(ui, 1).label.text);
        Assert.Equal(1, ui.bagCrModal.transform.childCount);

        ui.gameObject.SendMessage("SelectTable3");
        Assert.Equal(3, TabSelect.select);
        Assert.False(ui.tabSelect.tabItems[0].activeSelf);
        Bag_Generic first = ui.tabSelect.itemTabParent.GetComponentInChildren<Bag_Generic>();
        Assert.Equal(1, first.Slot);
        Assert.Equal("5", first.m_amount.text);

        ui.closePersonMomel();
        Assert.False(ui.bagCrModal.gameObject.activeSelf);
        ui.openPersonMomel();
        Assert.True(ui.bagCrModal.gameObject.activeSelf);

        // the same button closes it
        CreateSecondaryUI.Instance().PersonUI();
        GameHarness.Wait(2);
        Assert.Null(Bag_Ui.Instance());
    }

    static Bag_Grid Grid(Bag_Ui ui, int slot)
    {
        return ui.transform.Find("Bag/Grid" + slot).GetComponent<Bag_Grid>();
    }

    // C16: the bag's button opens the gold packs (UI 80); a pack asks first: "no" buys nothing,
    // "yes" pays its diamonds for its gold.
    [Fact]
    public void GoldPacksAreBoughtFromTheBag()
    {
        ShopTests.EnterWithFreshShop("买元宝");
        RegisterBagWindow();
        CreateSecondaryUI.Instance().PersonUI();
        GameHarness.Wait(2);
        HomeTests.Click(Bag_Ui.Instance().transform.Find("BuyCoin").gameObject);
        GameHarness.Wait(1);
        Show_BuyCoin packs = (Show_BuyCoin)UnityEngine.Object.FindObjectOfType(typeof(Show_BuyCoin));
        Assert.Equal("五千元宝", packs.commodityName[1].text);
        Assert.Equal("45", packs.needDiamond[1].text);

        int gold = Person_RoleInfo.Instance().gold;
        int diamond = Person_RoleInfo.Instance().diamond;
        HomeTests.Click(packs.transform.Find("Pack2").gameObject);
        Until(delegate { return HomeTests.Dialog() != null; });
        Assert.Equal("确定是否购买五千元宝元宝？", HomeTests.Dialog().message.text);
        HomeTests.Click(HomeTests.Dialog().cancelButton.gameObject);
        GameHarness.Wait(20);
        Assert.Equal(diamond, Person_RoleInfo.Instance().diamond);

        HomeTests.Click(packs.transform.Find("Pack2").gameObject);
        Until(delegate { return HomeTests.Dialog() != null; });
        HomeTests.Click(HomeTests.Dialog().yesButton.gameObject);
        Until(delegate { return Person_RoleInfo.Instance().gold == gold + 5000; });
        Assert.Equal(diamond - 45, Person_RoleInfo.Instance().diamond);
    }
}
