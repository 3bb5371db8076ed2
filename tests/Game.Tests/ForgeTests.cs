using UnityEngine;
using Xunit;

// Equipment forging: the forge window (UI 5) host's main screen and equipment tooltip open, its tabs,
// the bag cells dragged onto its slots, its buttons; the equipment, stones and scrolls bought in the shop.
[Collection("Game")]
public class ForgeTests
{
    static Item_Equip Equip(int slot)
    {
        return Item_Mgr.Instance().GetItem(slot) as Item_Equip;
    }

    // the main screen's button opens the forge; a tab's button shows its panel
    public static EquipChangeManage OpenForge(string tab)
    {
        GameHarness.TapMenu("StrengthenUI");
        EquipChangeManage manage = EquipChangeManage.getInstance();
        if (tab != null)
        {
            GameHarness.Tap(manage, tab);
        }
        return manage;
    }

    // the cell of the open tab's pages that lists the slot
    public static Bag_Generic Listed(int slot)
    {
        EquipChangeManage manage = EquipChangeManage.getInstance();
        foreach (Bag_Generic cell in manage.allGenericData[manage.equipChange].GetItems())
        {
            if (cell.Slot == slot)
            {
                return cell;
            }
        }
        return null;
    }

    // a bag cell of the open tab dragged onto a slot of its panel
    public static void Put(int slot, string target)
    {
        EquipChangeManage manage = EquipChangeManage.getInstance();
        BagTests.Drag(Listed(slot), manage.equipChangeInterface[manage.equipChange].transform.Find(target));
    }

    static void TapPanel(string button)
    {
        EquipChangeManage manage = EquipChangeManage.getInstance();
        GameHarness.Tap(manage.equipChangeInterface[manage.equipChange].transform, button);
    }

    static int[] ListedSlots(Bag_Generic_Data data)
    {
        System.Collections.Generic.List<int> slots = new System.Collections.Generic.List<int>();
        foreach (Bag_Generic cell in data.GetItems())
        {
            if (cell.Slot != CGlobal.QJ_NONE)
            {
                slots.Add(cell.Slot);
            }
        }
        slots.Sort();
        return slots.ToArray();
    }

    // The main screen's button opens the forge on its strengthen tab with the role's gold; a tab
    // button shows its panel on a page of its items and can't be pressed again; close closes it. The
    // bag's equipment tooltip opens it too (from UI/).
    [Fact]
    public void TheForgeOpensOnItsTabsEachListingItsItems()
    {
        BagTests.Enter("炼化");
        int armor = ShopTests.Buy(3101, 1);
        int stone = ShopTests.Buy(3011, 2);
        EquipChangeManage manage = OpenForge(null);
        Assert.Equal(Person_RoleInfo.Instance().gold.ToString("###,###"), manage.roleInfo[0].text);
        Assert.True(manage.equipChangeInterface[0].activeSelf);
        // the strengthen tab: the equipment and the stone, not the potion
        Assert.Equal(new int[] { armor, stone }, ListedSlots(manage.allGenericData[0]));

        GameHarness.Tap(manage, "chongzhu");
        Assert.False(manage.equipChangeInterface[0].activeSelf);
        Assert.True(manage.equipChangeInterface[3].activeSelf);
        Assert.False(manage.strengthTab[3].isEnabled);
        Assert.Equal(new int[] { armor }, ListedSlots(manage.allGenericData[3]));
        Assert.Equal(1, manage.equipCreateByObj[3].transform.childCount);
        Assert.Equal(0, manage.equipCreateByObj[0].transform.childCount);
        GameHarness.Tap(manage, "close");
        GameHarness.Wait(2);
        Assert.Null(GameHarness.Window(5));

        Bag_Ui bag = BagTests.OpenBag();
        GameHarness.Tap(bag, "Bag/Grid" + armor);
        GameHarness.Tap(bag.Tooltip_zhuanbeiCompare.transform, "openStrengthEquip");
        Assert.NotNull(GameHarness.Window(5));
    }

    // The equipment and a stone dropped on the strengthen slots; the button strengthens it with
    // the stone, then (no stone left) with diamonds after asking. A slot shows its equipment's tooltip.
    // With no equipment the button asks for one.
    [Fact]
    public void StrengthenWithAStoneAndThenWithDiamonds()
    {
        BagTests.Enter("强化");
        int armor = ShopTests.Buy(3101, 1);
        int stone = ShopTests.Buy(3011, 1);
        GameHarness.server.BagDice = new BagTests.Dice(0);
        int gold = Person_RoleInfo.Instance().gold;
        OpenForge(null);
        StrengthShow strength = StrengthShow.Instance();
        TapPanel("Strength");
        Assert.True(ShopTests.Prompted("请放入要强化的装备"));

        Put(armor, "Main");
        Put(stone, "Ext");
        Assert.Equal("成功率60%", strength.probabilityLabel.text);
        GameHarness.Tap(strength.mainSlot.gameObject);
        Assert.Contains("精铁护甲", EquipmentAttribute.Instance().name.text);

        GameHarness.Wait(40);
        TapPanel("Strength");
        BagTests.Until(delegate { return Equip(armor).equipStrengthTimes == 1; });
        Assert.Equal("32_QJ_Area01_01", strength.strengthStars[0].spriteName);
        Assert.Equal(0, Item_Mgr.Instance().getItemCountByID(3011));
        Assert.Equal(gold - 100, Person_RoleInfo.Instance().gold);
        BagTests.Until(delegate { return strength.extSlot.Slot == CGlobal.QJ_NONE; });

        // the "use diamonds" confirmation: 20 per next level
        int diamond = Person_RoleInfo.Instance().diamond;
        GameHarness.Wait(40);
        TapPanel("Strength");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        BagTests.Until(delegate { return Equip(armor).equipStrengthTimes == 2; });
        Assert.Equal(diamond - 40, Person_RoleInfo.Instance().diamond);
    }

    // The recast tab rerolls the dropped equipment's attributes with a scroll, then (none left) with
    // diamonds after asking.
    [Fact]
    public void RecastRerollsTheAttributesWithScrollsOrDiamonds()
    {
        BagTests.Enter("重铸");
        GameHarness.server.BagDice = new BagTests.Dice(0);
        int armor = ShopTests.Buy(3101, 1);
        ShopTests.Buy(15, 1);
        OpenForge("chongzhu");
        Put(armor, "Equip");
        EquipmenStrength recast = EquipmenStrength.Instance();
        Assert.Equal("1/1", recast.chongzhuXiaohao.text);

        GameHarness.server.BagDice = new BagTests.Dice(5);
        TapPanel("Recast");
        BagTests.Until(delegate { return Equip(armor).ach_attris[0].type == 6; });
        Assert.StartsWith("气血: 6", recast.curAttribute[0].text);
        Assert.Equal(0, Item_Mgr.Instance().getItemCountByID(15));

        // no scrolls left: the dialog's OK pays equip_recast_diamond for the missing one
        int diamond = Person_RoleInfo.Instance().diamond;
        GameHarness.server.BagDice = new BagTests.Dice(2);
        GameHarness.Wait(80);
        TapPanel("Recast");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        BagTests.Until(delegate { return Equip(armor).ach_attris[0].type == 3; });
        Assert.Equal(diamond - 10, Person_RoleInfo.Instance().diamond);
    }

    // A worn armour strengthened with diamonds, then blessed: the role record's additions follow
    // (defence 8 strengthened once: 9).
    [Fact]
    public void ForgingAWornPieceRaisesTheRolesAttributes()
    {
        BagTests.Enter("锻身");
        GameHarness.server.BagDice = new BagTests.Dice(0);
        int armor = ShopTests.Buy(3101, 1);
        ShopTests.Buy(16, 1);
        Bag_Ui bag = BagTests.OpenBag();
        GameHarness.Tap(bag, "Bag/Grid" + armor);
        GameHarness.Tap(bag.Tooltip_zhuanbeiCompare.transform, "Equip");
        Person_RoleInfo role = Person_RoleInfo.Instance();
        BagTests.Until(delegate { return role.outDefenceAddition == 8 && role.forceAddition == 1; });
        GameHarness.Tap(bag, "close");

        OpenForge(null);
        Put(-3, "Main");
        TapPanel("Strength");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        BagTests.Until(delegate { return role.outDefenceAddition == 9; });
        GameHarness.Tap(EquipChangeManage.getInstance(), "chongzhu");
        Put(-3, "Equip");
        TapPanel("Bless");
        BagTests.Until(delegate { return role.forceAddition == 2; });
    }

    // Bless raises the attributes while scrolls last.
    [Fact]
    public void BlessRaisesTheAttributesWhileScrollsLast()
    {
        BagTests.Enter("祝福");
        GameHarness.server.BagDice = new BagTests.Dice(0);
        int armor = ShopTests.Buy(3101, 1);
        ShopTests.Buy(16, 1);
        OpenForge("chongzhu");
        Put(armor, "Equip");
        TapPanel("Bless");
        BagTests.Until(delegate { return Equip(armor).ach_attris[0].nvalue == 2; });
        Assert.Equal("10_QJ_Area05_05", EquipmenStrength.Instance().upAndDownSprite[0].spriteName);

        // no scroll: refused
        TapPanel("Bless");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("祝福卷轴不足，无法进行装备祝福。"); }, 100));
        Assert.Equal(2, Equip(armor).ach_attris[0].nvalue);
    }

    // The divide tab breaks the dropped equipment into stones and a scroll.
    [Fact]
    public void DividingEquipmentGivesStonesAndAScroll()
    {
        BagTests.Enter("分解");
        int armor = ShopTests.Buy(3102, 1);
        OpenForge("ClickEquipDivide");
        Put(armor, "Main");
        TapPanel("ClickDivide");
        BagTests.Until(delegate { return Item_Mgr.Instance().getItemCountByID(3011) == 2; });
        Assert.Equal(1, Item_Mgr.Instance().getItemCountByID(15));
        Assert.Null(Equip(armor));
    }

    // The inherit tab passes the source's strengthening and attributes to the target.
    [Fact]
    public void InheritancePassesStrengthAndAttributesToTheTarget()
    {
        BagTests.Enter("传承");
        GameHarness.server.BagDice = new BagTests.Dice(3);
        int src = ShopTests.Buy(3101, 1);
        int des = ShopTests.Buy(3102, 1);
        BagTests.Role().ItemAt(src).Strength = 4;
        OpenForge("ClickEquipInheritance");
        Put(src, "Src");
        Put(des, "Des");
        TapPanel("Inheritance");
        BagTests.Until(delegate { return Equip(src) == null; });
        // same level: one star less
        Assert.Equal(3, Equip(des).equipStrengthTimes);
        Assert.Single(Equip(des).ach_attris);
    }
}
