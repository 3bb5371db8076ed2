using UnityEngine;
using Xunit;

// D. Equipment forging: the forge window's StrengthShow (strengthen) and EquipmenStrength (recast,
// bless) with the widgets its prefab would give them, and the divide and inherit senders.
[Collection("Game")]
public class ForgeTests
{
    static T Slot<T>(GameObject parent, string name) where T : Bag_Generic
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        T slot = go.AddComponent<T>();
        slot.Slot = CGlobal.QJ_NONE;
        return slot;
    }

    static UILabel[] Labels(GameObject parent, int count)
    {
        UILabel[] labels = new UILabel[count];
        for (int i = 0; i < count; i++)
        {
            labels[i] = new GameObject("Label" + i).AddComponent<UILabel>();
            labels[i].transform.parent = parent.transform;
        }
        return labels;
    }

    // the forge window (UI 5): the strengthen tab and the recast/bless tab
    static GameObject Forge(out StrengthShow strength, out EquipmenStrength recast)
    {
        GameObject root = new GameObject("StrengthUI");
        root.SetActive(false);
        strength = root.AddComponent<StrengthShow>();
        strength.mainSlot = Slot<Bag_EquipStrength>(root, "Main");
        strength.mainSlot.type = Bag_EquipStrength.TYPE.main;
        strength.extSlot = Slot<Bag_EquipStrength>(root, "Ext");
        strength.extSlot.type = Bag_EquipStrength.TYPE.ext;
        for (int i = 0; i < strength.strengthStars.Length; i++)
        {
            strength.strengthStars[i] = new GameObject("Star" + i).AddComponent<UISprite>();
        }
        strength.probabilityLabel = Labels(root, 1)[0];

        // the recast tab
        GameObject tab = new GameObject("Recast");
        tab.transform.parent = root.transform;
        recast = tab.AddComponent<EquipmenStrength>();
        recast.m_equip = Slot<Bag_EquipRe>(tab, "Equip");
        recast.curAttribute = Labels(tab, 4);
        recast.newAttribute = Labels(tab, 4);
        recast.newCompareV = Labels(tab, 4);
        recast.chongzhuXiaohao = Labels(tab, 1)[0];
        recast.zhufuXiaohao = Labels(tab, 1)[0];
        recast.effectParent = new GameObject("Effects").transform;
        recast.effectAnim = new GameObject("Effect");
        recast.mainAnim = new GameObject("MainAnim");
        recast.upAndDownSprite = new UISlicedSprite[4];
        for (int i = 0; i < 4; i++)
        {
            recast.upAndDownSprite[i] = new GameObject("Arrow" + i).AddComponent<UISlicedSprite>();
        }
        root.SetActive(true);
        // the main screen's flash on a success
        if (CreateSecondaryUI.Instance() != null)
        {
            CreateSecondaryUI.Instance().strengthObj = new GameObject("StrengthFlash");
        }
        return root;
    }

    static Item_Equip Equip(int slot)
    {
        return Item_Mgr.Instance().GetItem(slot) as Item_Equip;
    }

    [Fact]
    public void StrengthenWithAStoneAndThenWithDiamonds()
    {
        BagTests.Enter("强化");
        StrengthShow strength;
        EquipmenStrength recast;
        Forge(out strength, out recast);
        int armor = BagTests.Give(3101, 1);
        int stone = BagTests.Give(3011, 2);
        GameHarness.server.BagDice = new BagTests.Dice(0);
        int gold = Person_RoleInfo.Instance().gold;

        strength.setInfoBySlot(armor);
        strength.setExtBySlot(stone);
        Assert.Equal("成功率60%", strength.probabilityLabel.text);
        strength.gameObject.SendMessage("Strength");
        BagTests.Until(delegate { return Equip(armor).equipStrengthTimes == 1; });
        Assert.Equal("32_QJ_Area01_01", strength.strengthStars[0].spriteName);
        Assert.Equal(1, Item_Mgr.Instance().getItemCountByID(3011));
        Assert.Equal(gold - 100, Person_RoleInfo.Instance().gold);
        Assert.Equal(stone, strength.extSlot.Slot);

        // the "use diamonds" confirmation: 20 per next level
        int diamond = Person_RoleInfo.Instance().diamond;
        strength.gameObject.SendMessage("sureDiamond");
        BagTests.Until(delegate { return Equip(armor).equipStrengthTimes == 2; });
        Assert.Equal(diamond - 40, Person_RoleInfo.Instance().diamond);
    }

    [Fact]
    public void AFailedStrengthenSpendsTheStoneAndNineIsTheMost()
    {
        BagTests.Enter("失手");
        int armor = BagTests.Give(3101, 1);
        BagTests.Give(3011, 1);
        GameHarness.server.BagDice = new BagTests.Dice(99);
        Bag_RequestServer.equipStrength((short)armor, 3011, false);
        BagTests.Until(delegate { return Item_Mgr.Instance().getItemCountByID(3011) == 0; });
        GameHarness.Wait(20);
        Assert.Equal(0, Equip(armor).equipStrengthTimes);

        // a tenth strengthening is refused (result 3), nothing is paid
        BagTests.Role().ItemAt(armor).Strength = 9;
        int diamond = Person_RoleInfo.Instance().diamond;
        Bag_RequestServer.equipStrength((short)armor, 82, true);
        GameHarness.Wait(50);
        Assert.Equal(diamond, Person_RoleInfo.Instance().diamond);
    }

    [Fact]
    public void RecastRerollsTheAttributesWithScrollsOrDiamonds()
    {
        BagTests.Enter("重铸");
        StrengthShow strength;
        EquipmenStrength recast;
        Forge(out strength, out recast);
        GameHarness.server.BagDice = new BagTests.Dice(0);
        int armor = BagTests.Give(3101, 1);
        BagTests.Give(15, 1);
        recast.m_equip.SetSlot(armor);
        recast.SetText(Equip(armor));
        Assert.Equal("1/1", recast.chongzhuXiaohao.text);

        GameHarness.server.BagDice = new BagTests.Dice(5);
        recast.gameObject.SendMessage("Recast");
        BagTests.Until(delegate { return Equip(armor).ach_attris[0].type == 6; });
        Assert.StartsWith("气血: 6", recast.curAttribute[0].text);
        Assert.Equal(0, Item_Mgr.Instance().getItemCountByID(15));

        // no scrolls left: the dialog's OK pays equip_recast_diamond for the missing one
        int diamond = Person_RoleInfo.Instance().diamond;
        GameHarness.server.BagDice = new BagTests.Dice(2);
        recast.gameObject.SendMessage("sureDiamond");
        BagTests.Until(delegate { return Equip(armor).ach_attris[0].type == 3; });
        Assert.Equal(diamond - 10, Person_RoleInfo.Instance().diamond);
    }

    [Fact]
    public void BlessRaisesTheAttributesWhileScrollsLast()
    {
        BagTests.Enter("祝福");
        StrengthShow strength;
        EquipmenStrength recast;
        Forge(out strength, out recast);
        GameHarness.server.BagDice = new BagTests.Dice(0);
        int armor = BagTests.Give(3101, 1);
        BagTests.Give(16, 1);
        recast.m_equip.SetSlot(armor);
        recast.SetText(Equip(armor));

        recast.gameObject.SendMessage("Bless");
        BagTests.Until(delegate { return Equip(armor).ach_attris[0].nvalue == 2; });
        Assert.Equal("10_QJ_Area05_05", recast.upAndDownSprite[0].spriteName);

        // no scroll: refused (result 2), nothing changes
        recast.gameObject.SendMessage("Bless");
        GameHarness.Wait(50);
        Assert.Equal(2, Equip(armor).ach_attris[0].nvalue);
        Assert.Equal(2, BagTests.Role().ItemAt(armor).Attrs[0].Value);
    }

    [Fact]
    public void DividingEquipmentGivesStonesAndAScroll()
    {
        BagTests.Enter("分解");
        int armor = BagTests.Give(3102, 1);
        Bag_RequestServer.itemDivide((short)armor);
        BagTests.Until(delegate { return Item_Mgr.Instance().getItemCountByID(3011) == 2; });
        Assert.Equal(1, Item_Mgr.Instance().getItemCountByID(15));
        Assert.Null(Equip(armor));
    }

    [Fact]
    public void InheritancePassesStrengthAndAttributesToTheTarget()
    {
        BagTests.Enter("传承");
        GameHarness.server.BagDice = new BagTests.Dice(3);
        int src = BagTests.Give(3101, 1);
        int des = BagTests.Give(3102, 1);
        BagTests.Role().ItemAt(src).Strength = 4;
        Bag_RequestServer.itemInheritance((short)src, (short)des);
        BagTests.Until(delegate { return Equip(src) == null; });
        // same level: one star less
        Assert.Equal(3, Equip(des).equipStrengthTimes);
        Assert.Single(Equip(des).ach_attris);

        // a target of another kind is refused
        int weapon = BagTests.Give(2001, 1);
        Bag_RequestServer.itemInheritance((short)des, (short)weapon);
        GameHarness.Wait(50);
        Assert.NotNull(Equip(des));
    }

    // UI 5, the forge window, as its prefab gives it: the strengthen slots, the workshop's six tabs
    // (a button, a panel and a page parent listing its items each), a page of cells, the money.
    static void RegisterForgeWindow()
    {
        string[] tabs = { "qianghua", "xiangqian", "hecheng", "chongzhu", "ClickEquipDivide", "ClickEquipInheritance" };
        int[] types = { (int)TYPE.BAG_STRENGTH, (int)TYPE.BAG_GEM, (int)TYPE.BAG_COMPOSITE, (int)TYPE.BAG_REFINE, (int)TYPE.BAG_EQUIP, (int)TYPE.BAG_EQUIP };
        Frames.RegisterPrefab("A_NewUIPerfabs/StrengthUI", delegate
        {
            GameObject root = Build.Root("StrengthUI");
            root.AddComponent<MyUI_Id>().Id = 5;
            StrengthShow strength = root.AddComponent<StrengthShow>();
            strength.mainSlot = Slot<Bag_EquipStrength>(root, "Main");
            strength.extSlot = Slot<Bag_EquipStrength>(root, "Ext");
            for (int i = 0; i < strength.strengthStars.Length; i++)
            {
                strength.strengthStars[i] = Build.Add<UISprite>(root, "Star" + i);
            }
            strength.probabilityLabel = Labels(root, 1)[0];

            EquipChangeManage manage = root.AddComponent<EquipChangeManage>();
            manage.roleInfo = Labels(root, 4);
            manage.myScroll = Build.Add<UIScrollBar>(root, "Scroll");
            manage.equipChangeInterface = new GameObject[6];
            manage.equipCreateByObj = new GameObject[6];
            manage.strengthTab = new UIImageButton[6];
            manage.allGenericData = new Bag_Generic_Data[6];
            for (int i = 0; i < 6; i++)
            {
                manage.strengthTab[i] = Build.Button(root, tabs[i], root, tabs[i]).AddComponent<UIImageButton>();
                manage.equipChangeInterface[i] = Build.Child(root, "Panel" + i);
                manage.equipCreateByObj[i] = Build.Child(root, "Pages" + i);
                manage.allGenericData[i] = manage.equipCreateByObj[i].AddComponent<Bag_Generic_Data>();
                manage.allGenericData[i].Type = types[i];
            }
            manage.equipCreatePre = new GameObject[] { Build.Prefab("ForgeTests/Page") };
            return root;
        });
        // the page, a prefab of its own: 20 cells
        Frames.RegisterPrefab("ForgeTests/Page", delegate
        {
            GameObject page = Build.Root("Page");
            for (int i = 0; i < 20; i++)
            {
                Bag_Generic cell = Slot<Bag_Generic>(page, "Cell" + i);
                cell.sprit = Build.Add<UISlicedSprite>(cell.gameObject, "Icon");
                cell.m_amount = Build.Label(cell.gameObject, "Count", string.Empty);
            }
            return page;
        });
    }

    static int[] Listed(Bag_Generic_Data data)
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

    // D1: the main screen's button opens the forge on its strengthen tab with the role's gold; a tab
    // button shows its panel on a page of its items and can't be pressed again; the button closes it.
    [Fact]
    public void TheForgeOpensOnItsTabsEachListingItsItems()
    {
        BagTests.Enter("炼化");
        RegisterForgeWindow();
        int armor = BagTests.Give(3101, 1);
        int stone = BagTests.Give(3011, 2);
        CreateSecondaryUI.Instance().StrengthenUI();
        GameHarness.Wait(2);
        EquipChangeManage manage = EquipChangeManage.getInstance();
        Assert.Equal(Person_RoleInfo.Instance().gold.ToString("###,###"), manage.roleInfo[0].text);
        Assert.True(manage.equipChangeInterface[0].activeSelf);
        // the strengthen tab: the equipment and the stone, not the potion
        Assert.Equal(new int[] { armor, stone }, Listed(manage.allGenericData[0]));

        HomeTests.Click(manage.strengthTab[3].gameObject);
        Assert.Equal(3, manage.equipChange);
        Assert.False(manage.equipChangeInterface[0].activeSelf);
        Assert.True(manage.equipChangeInterface[3].activeSelf);
        Assert.False(manage.strengthTab[3].isEnabled);
        Assert.Equal(new int[] { armor }, Listed(manage.allGenericData[3]));
        Assert.Equal(1, manage.equipCreateByObj[3].transform.childCount);
        Assert.Equal(0, manage.equipCreateByObj[0].transform.childCount);

        CreateSecondaryUI.Instance().StrengthenUI();
        GameHarness.Wait(2);
        Assert.Null(EquipChangeManage.getInstance());
    }
}
