using System;
using UnityEngine;
using Xunit;

// Bag and items, the character's attributes: the pushes filling Item_Mgr, Bag_Mgr and Person_RoleInfo,
// and the bag window (UI 56) the main screen opens, played with host's cells, tooltips and buttons.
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

    // the main screen's button opens the bag
    public static Bag_Ui OpenBag()
    {
        GameHarness.TapMenu("PersonUI");
        return Bag_Ui.Instance();
    }

    // a press held on a cell until the finger carries its item, let go over another cell
    public static void Drag(Component from, Component to)
    {
        object hit = new RaycastHit();
        typeof(RaycastHit).GetField("m_Collider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(hit, from.collider);
        UICamera.lastHit = (RaycastHit)hit;
        from.SendMessage("OnPress", true);
        Until(delegate { return MyUI_Cursor.Instance().mSprite.atlas != null; });
        to.SendMessage("OnDrop", from.gameObject);
        from.SendMessage("OnPress", false);
        GameHarness.Wait(5);
    }

    static string Prompt()
    {
        return ((CommonPromptDialog)UnityEngine.Object.FindObjectOfType(typeof(CommonPromptDialog))).message.text;
    }

    static Bag_Grid Cell(Bag_Ui ui, int slot)
    {
        return ui.transform.Find("Bag/Grid" + slot).GetComponent<Bag_Grid>();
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

    // The main screen's button opens the bag on the role's money, stats and model, the first 12
    // cells open; the stats unfold; the items tab lays the bag out on a page; its close button closes it.
    [Fact]
    public void TheBagOpensOnItsCellsTabsStatsAndTheRolesModel()
    {
        Enter("开包");
        Bag_Ui ui = OpenBag();
        Person_RoleInfo role = Person_RoleInfo.Instance();
        Assert.Equal(role.gold.ToString("###,###"), ui.gold_V.text);
        Assert.Equal("12", ui.largelabel.text);
        Assert.Equal(string.Empty, Cell(ui, 12).icon.spriteName);
        Assert.Equal("suozhu01", Cell(ui, 13).icon.spriteName);
        Assert.Equal("5", Cell(ui, 1).label.text);
        Assert.Equal(1, ui.bagCrModal.transform.childCount);

        // six basic rows, the first being energy, and the detail rows beside them; the detail unfolds
        AttributePanel stats = ui.attributePanel;
        Assert.Equal(role.ernergy.ToString(), stats.itemHost.transform.Find("value").GetComponent<UILabel>().text);
        Assert.Equal((role.force + role.forceAddition).ToString(), stats.itemHostDetail.transform.Find("value").GetComponent<UILabel>().text);
        GameHarness.Tap(stats, "Switch");
        Assert.Equal("[009900]-----------------------------", stats.l_desc.text);
        Until(delegate { return stats.bg.transform.localScale.y == 530; });

        foreach (string tab in new string[] { "TabBtn2", "TabBtn4", "TabBtn5", "TabBtn6", "TabBtn3" })
        {
            GameHarness.Tap(ui, tab);
        }
        Assert.False(ui.tabSelect.tabItems[0].activeSelf);
        Bag_Generic first = ui.tabSelect.itemTabParent.GetComponentInChildren<Bag_Generic>();
        Assert.Equal(1, first.Slot);
        Assert.Equal("5", first.m_amount.text);

        GameHarness.Tap(ui, "close");
        GameHarness.Wait(2);
        Assert.Null(GameHarness.Window(56));
    }

    // An item dragged to another cell moves there; the tidy button sorts it back.
    [Fact]
    public void AMovedItemKeepsItsNewSlotThroughATidy()
    {
        Enter("挪位");
        Give(3011, 2);
        Bag_Ui ui = OpenBag();
        Drag(Cell(ui, 1), Cell(ui, 7));
        Until(delegate { return At(1) == null && At(7) != null; });
        Assert.Equal(101, At(7).Id);
        Assert.Equal("5", Cell(ui, 7).label.text);

        GameHarness.Tap(ui, "arrange");
        Until(delegate { return At(7) == null; });
        Assert.Equal(101, At(1).Id);
        Assert.Equal(3011, At(2).Id);
    }

    // A locked cell offers to open four more for bagExpend's diamonds, which the role must have.
    [Fact]
    public void ExpandingTheBagSpendsDiamondsFromTheTable()
    {
        Enter("扩包");
        SkillHome.Update(Role(), delegate { Role().Diamond = 10; });
        Bag_Ui ui = OpenBag();
        GameHarness.Tap(ui, "Bag/Grid13");
        Assert.Equal("扩充背包需要消耗 20 个钻石", GameHarness.Dialog().message.text);
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.Equal("钻石数不足", Prompt());
        Assert.Equal(12, Bag_Ui.largeNumber);

        SkillHome.Update(Role(), delegate { Role().Diamond = 100; });
        GameHarness.Tap(ui, "Bag/Grid13");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Until(delegate { return Bag_Ui.largeNumber == 16; });
        Assert.Equal(80, Person_RoleInfo.Instance().diamond);
        Assert.Equal("16", ui.largelabel.text);
        Assert.Equal(string.Empty, Cell(ui, 13).icon.spriteName);

        // the page's locked cells past 16 grow it on to 24, four at a time: the last one offers 17-20
        GameHarness.Tap(ui, "Bag/Grid24");
        Assert.Equal("扩充背包需要消耗 40 个钻石", GameHarness.Dialog().message.text);
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Until(delegate { return Bag_Ui.largeNumber == 20; });
        Assert.Equal(string.Empty, Cell(ui, 20).icon.spriteName);
        Assert.Equal("suozhu01", Cell(ui, 24).icon.spriteName);
        SkillHome.Update(Role(), delegate { Role().Diamond = 80; });
        GameHarness.Tap(ui, "Bag/Grid21");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Until(delegate { return Bag_Ui.largeNumber == 24; });
        Assert.Equal(string.Empty, Cell(ui, 24).icon.spriteName);
    }

    // In sale mode a tap on a cell offers its whole stack; one less each tap, then sold for gold.
    // UI 8, the item tooltip's sale dialog, refuses a count of 0 or more than held; it shows again for
    // a second sale, from the armour's tooltip.
    [Fact]
    public void SellingTakesTheCountAndPaysGold()
    {
        Enter("卖药");
        int armour = ShopTests.Buy(3101, 1);
        int gold = Person_RoleInfo.Instance().gold;
        Bag_Ui ui = OpenBag();
        GameHarness.Tap(ui, "sale");
        GameHarness.Tap(ui, "Bag/Grid1");
        SaleTool sale = ui.Tooltip_sale.GetComponent<SaleTool>();
        Assert.Equal("5", sale.SaleLabel.text);
        Assert.Equal("50", sale.desLabel[1].text);
        for (int i = 0; i < 3; i++)
        {
            GameHarness.Tap(sale, "Delet");
        }
        Assert.Equal("20", sale.desLabel[1].text);
        GameHarness.Tap(sale, "DoSale");
        Until(delegate { return At(1).count == 3; });
        Assert.Equal(gold + 20, Person_RoleInfo.Instance().gold);
        Assert.False(ui.Tooltip_sale.activeSelf);

        GameHarness.Tap(ui, "sale");
        GameHarness.Tap(ui, "Bag/Grid1");
        GameHarness.Tap(ui.Tooltip_Daoju.transform, "Buttons/PropSale");
        SaleTool dialog = GameHarness.Window(8).GetComponent<SaleTool>();
        Assert.Equal("3", dialog.SaleLabel.text);
        dialog.transform.Find("Count").GetComponent<UIInput>().text = "0";
        dialog.SendMessage("OnSubmit");
        Assert.True(ShopTests.Prompted("出售数量不能为0"));
        Assert.Equal("3", dialog.SaleLabel.text);
        dialog.transform.Find("Count").GetComponent<UIInput>().text = "9";
        dialog.SendMessage("OnSubmit");
        Assert.True(ShopTests.Prompted("出售数量不能大于道具数量"));
        GameHarness.Tap(dialog, "DoSale");
        Until(delegate { return At(1) == null; });
        Assert.False(dialog.gameObject.activeSelf);

        GameHarness.Tap(ui, "Bag/Grid" + armour);
        GameHarness.Tap(ui.Tooltip_zhuanbeiCompare.transform, "Sale");
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("1", dialog.SaleLabel.text);
    }

    // A gift box's tooltip tells what it is and its use button opens it: its items and gold
    // arrive, and UI 85 lists what came, each with its own tooltip, until OK.
    [Fact]
    public void UsingAGiftBoxGivesItsItemsAndGold()
    {
        Enter("开箱");
        int slot = ShopTests.Buy(3001, 1);
        int gold = Person_RoleInfo.Instance().gold;
        Bag_Ui ui = OpenBag();
        GameHarness.Tap(ui, "Bag/Grid" + slot);
        PropUseSale tip = ui.Tooltip_Daoju.GetComponent<PropUseSale>();
        Assert.Equal(At(slot).Name, tip.textLabels[0].text);
        GameHarness.Tap(tip, "Buttons/PropUse");
        Until(delegate { return GameHarness.Window(85) != null; });
        Assert.Null(At(slot));
        Assert.Equal(7, Item_Mgr.Instance().getItemCountByID(101));
        Assert.Equal(gold + 200, Person_RoleInfo.Instance().gold);

        ShowRewardUI reward = GameHarness.Window(85).GetComponent<ShowRewardUI>();
        AwardItem cell = reward.grid.GetComponentInChildren<AwardItem>();
        Assert.Equal("2", cell.labelcount.text);
        GameHarness.Tap(cell.gameObject);
        Assert.Equal("金疮药", cell.GetComponentInChildren<ToolTipsItemShow>().textLabels[0].text);
        GameHarness.Tap(reward, "GetReward");
        Assert.Null(GameHarness.Window(85));
    }

    // A gift box used from the items tab leaves the list one cell shorter.
    [Fact]
    public void AGiftBoxUsedFromTheItemsTabShortensItsList()
    {
        Enter("空格");
        int slot = ShopTests.Buy(3001, 1);
        int stone = ShopTests.Buy(3011, 1);
        Bag_Ui ui = OpenBag();
        GameHarness.Tap(ui, "TabBtn3");
        Bag_Generic[] cells = ui.tabSelect.itemTabParent.GetComponentsInChildren<Bag_Generic>();
        Assert.Equal(slot, cells[1].Slot);
        Assert.Equal(stone, cells[2].Slot);
        GameHarness.Tap(cells[1].gameObject);
        GameHarness.Tap(ui.Tooltip_Daoju.GetComponent<PropUseSale>(), "Buttons/PropUse");
        Until(delegate { return GameHarness.Window(85) != null; });
        Assert.Equal(stone, cells[1].Slot);
        Assert.Equal(CGlobal.QJ_NONE, cells[2].Slot);
        Assert.Null(cells[2].sprit.atlas);
    }

    // A buff item's use adds its buff; using another renews it.
    [Fact]
    public void ABuffItemAddsItsBuffAndUsingItAgainRenewsIt()
    {
        Enter("修炼");
        int slot = ShopTests.Buy(3002, 2);
        Bag_Ui ui = OpenBag();
        GameHarness.Tap(ui, "Bag/Grid" + slot);
        GameHarness.Tap(ui.Tooltip_Daoju.transform, "Buttons/PropUse");
        Until(delegate { return Person_RoleInfo.Instance().getAllBuff().ContainsKey(3002); });
        long firstEnd = Person_RoleInfo.Instance().getAllBuff()[3002];
        GameHarness.Wait(20);
        // 720 removes the old one before 719 adds the new one (a second add would throw)
        GameHarness.Tap(ui, "Bag/Grid" + slot);
        GameHarness.Tap(ui.Tooltip_Daoju.transform, "Buttons/PropUse");
        Until(delegate { return Item_Mgr.Instance().getItemCountByID(3002) == 0 && !CGlobal.isHaveSameMsgId(709); });
        Assert.True(Person_RoleInfo.Instance().getAllBuff()[3002] >= firstEnd);
    }

    // A bag equipment's tooltip puts it on, a worn one's takes it off into the bag, and the
    // role record's additions follow (the armour's defence and its 力道 on the stats); another camp's
    // weapon is refused.
    [Fact]
    public void PuttingOnAndTakingOffEquipmentMovesItBetweenBagAndBody()
    {
        Enter("穿戴");
        GameHarness.server.BagDice = new Dice(0);
        int slot = ShopTests.Buy(3101, 1);
        int sword = Give(2000 + (Person_RoleInfo.Instance().camp == 2 ? 1 : 2), 1);
        Bag_Ui ui = OpenBag();
        GameHarness.Tap(ui, "Bag/Grid" + slot);
        Assert.Contains("精铁护甲", ui.Tooltip_zhuanbeiCompare.GetComponent<EquipmentAttribute>().name.text);
        GameHarness.Tap(ui.Tooltip_zhuanbeiCompare.transform, "Equip");
        Until(delegate { return Item_Mgr.Instance().GetItem(-3) != null; });
        Assert.Equal(3101, Item_Mgr.Instance().GetItem(-3).Id);
        Assert.Null(At(slot));
        Person_RoleInfo role = Person_RoleInfo.Instance();
        Until(delegate { return role.outDefenceAddition == 8; });
        Assert.Equal((role.force + 1).ToString(), ui.attributePanel.itemHostDetail.transform.Find("value").GetComponent<UILabel>().text);

        GameHarness.Tap(ui, "Bag/Grid-3");
        GameHarness.Tap(ui.Tooltip_zhuanbei.transform, "UnEquip");
        Until(delegate { return Item_Mgr.Instance().GetItem(-3) == null; });
        Until(delegate { return role.outDefenceAddition == 0 && role.forceAddition == 0; });
        Assert.True(Item_Mgr.Instance().GetItemByID(3101).Slot > 0);

        GameHarness.Tap(ui, "Bag/Grid" + sword);
        GameHarness.Tap(ui.Tooltip_zhuanbeiCompare.transform, "Equip");
        Assert.True(ShopTests.Prompted("门派不符，无法进行装备"));
        Assert.Null(Item_Mgr.Instance().GetItem(-5));
    }

    // Twelve armours bought at once: those beyond a full bag wait in the temporary bag, which the
    // bag's last tab lists, and the main screen says to tidy.
    [Fact]
    public void GainsBeyondAFullBagWaitInTheTemporaryBag()
    {
        Enter("满包");
        ShopTests.Buy(3101, 12);
        Until(delegate { return Item_Mgr.Instance().getBagState() == 1; });
        Until(delegate { return UnityEngine.Object.FindObjectOfType(typeof(CommonPromptDialog)) != null; });
        Assert.Equal("请整理临时背包", Prompt());
        Bag_Ui ui = OpenBag();
        GameHarness.Tap(ui, "TabBtn6");
        Assert.Equal(13, ui.tabSelect.tempTbaParent.GetComponentInChildren<Bag_Generic>().Slot);
    }

    [Fact]
    public void AnItemWithAShelfLifeExpiresFromTheBag()
    {
        Enter("限时");
        int slot = ShopTests.Buy(3003, 1);
        // Items LifeTime 2: 716 names the slot, 706 takes it
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().getItemCountByID(3003) == 0; }, 5000));
        Assert.Null(At(slot));
    }

    // The bag's button opens the gold packs (UI 80); a pack asks first: "no" buys nothing,
    // "yes" pays its diamonds for its gold.
    [Fact]
    public void GoldPacksAreBoughtFromTheBag()
    {
        GameHarness.EnterMainCity("买元宝");
        GameHarness.Tap(OpenBag(), "buttonBuyCoin");
        Show_BuyCoin packs = GameHarness.Window(80).GetComponent<Show_BuyCoin>();
        Assert.Equal("五千元宝", packs.commodityName[1].text);
        Assert.Equal("45", packs.needDiamond[1].text);

        int gold = Person_RoleInfo.Instance().gold;
        int diamond = Person_RoleInfo.Instance().diamond;
        GameHarness.Tap(packs, "Pack2");
        Until(delegate { return GameHarness.Dialog() != null; });
        Assert.Equal("确定是否购买五千元宝元宝？", GameHarness.Dialog().message.text);
        GameHarness.Tap(GameHarness.Dialog().cancelButton.gameObject);
        GameHarness.Wait(20);
        Assert.Equal(diamond, Person_RoleInfo.Instance().diamond);

        GameHarness.Tap(packs, "Pack2");
        Until(delegate { return GameHarness.Dialog() != null; });
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Until(delegate { return Person_RoleInfo.Instance().gold == gold + 5000; });
        Assert.Equal(diamond - 45, Person_RoleInfo.Instance().diamond);
    }
}
