using UnityEngine;
using Xunit;

// F. Skills and heart-law (心法): the skill list, upgrades, the skill bar, specialisation, slots.
[Collection("Game")]
public class SkillTests
{
    static Skill_Dat Skill(int id)
    {
        return Skill_Mgr.Instance().GetSkillDataById(id) as Skill_Dat;
    }

    [Fact]
    public void TheSkillListArrivesAtLogin()
    {
        RoleState role = SkillHome.Enter("技能甲");
        // the common attack in the first gift slot, the camp's skill in the first heart-law slot
        Assert.Equal(1, Skill(1000).CurLevel);
        Assert.Contains(100, Skill(1000).slots);
        Assert.Contains(500, Skill(10001 + role.Camp * 100).slots);
    }

    [Fact]
    public void ASkillIsUpgradedWithMoneyAndNotAboveTheRolesLevel()
    {
        RoleState role = SkillHome.Enter("技能乙");
        Person_RequestServer.SkillUpGrade(1000, 0);
        GameHarness.Wait(20);
        Assert.Equal(1, Skill(1000).CurLevel);

        SkillHome.Update(role, delegate { role.Level = 2; });
        Person_RequestServer.SkillUpGrade(1000, 0);
        Assert.True(SkillHome.Until(delegate { return Skill(1000).CurLevel == 2 && Person_RoleInfo.Instance().gold == 800; }));
    }

    [Fact]
    public void AChartSkillIsUpgraded()
    {
        RoleState role = SkillHome.Enter("技能丙");
        SkillHome.Update(role, delegate { role.Level = 2; });
        Person_RequestServer.SkillUpGrade(1000, 6);
        Assert.True(SkillHome.Until(delegate { return Skill(1000).CurLevel == 2; }));
    }

    [Fact]
    public void TheSkillBarIsSavedAndComesBackWithTheList()
    {
        RoleState role = SkillHome.Enter("技能丁");
        int campSkill = 10001 + role.Camp * 100;
        Person_RequestServer.Equipment(1, new byte[] { 1 }, new int[] { campSkill });
        GameHarness.Wait(20);
        Skill_Mgr.Instance().clearForReset();
        Person_RequestServer.QuerySkill();
        Assert.True(SkillHome.Until(delegate { return Skill_Mgr.Instance().GetSkillData(1) != null; }));
        Assert.Equal(campSkill, ((Skill_Dat)Skill_Mgr.Instance().GetSkillData(1)).Id);
    }

    [Fact]
    public void ASkillSlotIsOpenedAtVip4()
    {
        RoleState role = SkillHome.Enter("技能戊");
        byte slots = Person_RoleInfo.Instance().skillSlotCount;
        Person_RequestServer.Large();
        GameHarness.Wait(20);
        Assert.Equal(slots, Person_RoleInfo.Instance().skillSlotCount);

        SkillHome.Update(role, delegate { role.VipLevel = 4; });
        Person_RequestServer.Large();
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().skillSlotCount == slots + 1; }));
    }

    [Fact]
    public void ASpecialistPointIsBoughtUsedAndReset()
    {
        RoleState role = SkillHome.Enter("技能己");
        SkillHome.Update(role, delegate { role.VipLevel = 5; role.Diamond = 300; });
        Person_RequestServer.LargeSpecialist(1);
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().specialistPoint == 1; }));

        // specialising waits in the lingxiu hall's record until its answer
        long hall = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding().playerBuildingId;
        Person_RequestServer.Specialize(1000);
        Assert.True(SkillHome.Until(delegate { return !Home_PlayerDataManage.getInstance().buildingMsgContains(hall, 504) && role.Specialized.Count == 1; }));

        // 100 diamonds a point used
        Person_RequestServer.Reset();
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().diamond == 100; }));
    }

    [Fact]
    public void AHeartLawIsUpgradedWithLingxiuFromItsWindow()
    {
        RoleState role = SkillHome.Enter("心法甲");
        int heart = 10001 + role.Camp * 100;
        SkillHome.Update(role, delegate { role.Level = 2; role.SkillPoints = 120; });

        GameObject window = new GameObject("XinfaUI");
        HeartGrid_Mgr grid = window.AddComponent<HeartGrid_Mgr>();
        GameObject slotObj = new GameObject("Heart1");
        HeartSlot slot = slotObj.AddComponent<HeartSlot>();
        slot.Slot = 500;
        slot.SetSelect(true);
        HeartGui gui = window.AddComponent<HeartGui>();
        gui.aimPre = new GameObject("Aim");
        gui.level_lingxiu = new GameObject("Level").AddComponent<UILabel>();
        gui.up_btn_Des = new GameObject("Up").AddComponent<UIImageButton>();
        gui.up_btn_Des.gameObject.AddComponent<BoxCollider>();
        gui.up_btn_Des.target = new GameObject("Sprite").AddComponent<UISprite>();
        gui.up_btn_label = new GameObject("UpLabel").AddComponent<UILabel>();
        gui.buttons = new GameObject[] { new GameObject("Build"), new GameObject("SpeedUp") };
        gui.buttionSprites = new UISlicedSprite[] { new GameObject("BuildSprite").AddComponent<UISlicedSprite>() };
        GameHarness.Wait(2);

        // 110 lingxiu at hall level 1: floor(110 / 1.11) = 99
        window.SendMessage("heartup");
        Assert.True(SkillHome.Until(delegate { return Skill(heart).CurLevel == 2 && Person_RoleInfo.Instance().skillPoints == 21; }));
        Object.Destroy(window);
        Object.Destroy(slotObj);
    }

    [Fact]
    public void WithoutALingxiuHallTheHeartLawWindowStillChecksTheCost()
    {
        RoleState role = SkillHome.Enter("心法乙");
        // the hall forgotten, as before the home arrives
        Home_PlayerDataManage.getInstance().clearAllPlayerBulidingData();
        GameObject window = new GameObject("XinfaUI");
        window.AddComponent<HeartGrid_Mgr>();
        GameObject slotObj = new GameObject("Heart1");
        HeartSlot slot = slotObj.AddComponent<HeartSlot>();
        slot.Slot = 500;
        slot.SetSelect(true);
        HeartGui gui = window.AddComponent<HeartGui>();
        gui.count_LX = new GameObject("Cost").AddComponent<UILabel>();
        gui.aimPre = new GameObject("Aim");
        gui.up_btn_Des = new GameObject("Up").AddComponent<UIImageButton>();
        gui.up_btn_Des.gameObject.AddComponent<BoxCollider>();
        gui.up_btn_Des.target = new GameObject("Sprite").AddComponent<UISprite>();
        gui.up_btn_label = new GameObject("UpLabel").AddComponent<UILabel>();
        gui.updateWindow();
        // 110 lingxiu with no hall: 110 / 1.1f = 100; the role has none, so no request goes out
        Assert.Equal("所需灵修: 100", gui.count_LX.text);
        window.SendMessage("heartup");
        GameHarness.Wait(20);
        Assert.Equal(1, Skill(10001 + role.Camp * 100).CurLevel);
        Object.Destroy(window);
        Object.Destroy(slotObj);
    }

    // UI 3, the skill window, as its prefab gives it: the two tabs ("0" skills, "1" chart), the
    // list's grid and its row (a prefab of its own), the selected skill's details, the buttons.
    static void RegisterSkillWindow()
    {
        Frames.RegisterPrefab("A_NewUIPerfabs/SkillUI", delegate
        {
            GameObject root = Build.Root("SkillUI");
            root.AddComponent<MyUI_Id>().Id = 3;
            Skill_GUI ui = root.AddComponent<Skill_GUI>();
            ui.skillTabs = new UIImageButton[] {
                Build.Button(root, "0", root, "SelectedTab").AddComponent<UIImageButton>(),
                Build.Button(root, "1", root, "SelectedTab").AddComponent<UIImageButton>() };
            ui.skillPanel = Build.Child(root, "SkillPanel");
            ui.chartPanel = Build.Child(root, "ChartPanel");
            ui.parent = Build.Add<UIGrid>(ui.skillPanel, "List");
            ui.prefab = Build.Prefab("SkillTests/Row");
            ui.specializeButton = Build.Button(ui.skillPanel, "Specialize", root, "SpecializeSkill");
            Build.Label(ui.specializeButton, "Label", "专精");
            ui.fetch = Build.Button(ui.skillPanel, "Fetch", root, "equipAllSkill");
            Build.Label(ui.fetch, "Label", string.Empty);
            ui.skillIcon = Build.Add<UISlicedSprite>(ui.skillPanel, "Icon");
            ui.specialistCount = Build.Label(ui.skillPanel, "SpecialistCount", string.Empty);
            ui.Name = Build.Label(ui.skillPanel, "Name", string.Empty);
            ui.rate = Build.Label(ui.skillPanel, "Rate", string.Empty);
            ui.cur_Level = Build.Label(ui.skillPanel, "Level", string.Empty);
            ui.PlayerLevel = Build.Label(ui.skillPanel, "PlayerLevel", string.Empty);
            ui.skillBookNeedNum = Build.Label(ui.skillPanel, "Books", string.Empty);
            ui.describe = Build.Label(ui.skillPanel, "Describe", string.Empty);
            ui.nextDescribe = Build.Label(ui.skillPanel, "NextDescribe", string.Empty);
            ui.specializeDescribe = Build.Label(ui.skillPanel, "SpecializeDescribe", string.Empty);
            ui.rateC = Build.Label(ui.skillPanel, "RateC", string.Empty);
            ui.decribeC = Build.Label(ui.skillPanel, "DescribeC", string.Empty);
            ui.nextdexribeC = Build.Label(ui.skillPanel, "NextDescribeC", string.Empty);
            ui.specializeC = Build.Label(ui.skillPanel, "SpecializeC", string.Empty);
            ui.skillType = Build.Label(ui.skillPanel, "Type", string.Empty);
            ui.skillUnit = Build.Label(ui.skillPanel, "Unit", string.Empty);
            return root;
        });
        // a row of the list: the cell (a tap selects it), its mark, name and level, its buttons
        Frames.RegisterPrefab("SkillTests/Row", delegate
        {
            GameObject row = Build.Root("Row");
            Skill_Slot slot = Build.Add<Skill_Slot>(row, "Slot");
            slot.gameObject.AddComponent<BoxCollider>();
            slot.bg = Build.Child(row, "Selected");
            slot.rise = Build.Add<UISlicedSprite>(row, "Rise");
            slot.favoritor = Build.Add<UISlicedSprite>(row, "Favoritor");
            slot.equip = Build.Add<UISlicedSprite>(row, "Equip");
            slot.nameAndLevel = Build.Label(row, "NameAndLevel", string.Empty);
            slot.upbutton = Build.Button(row, "Up", slot.gameObject, "openUpGUI");
            slot.zjbutton = Build.Button(row, "Specialize", slot.gameObject, "skill_zhuanjing");
            return row;
        });
    }

    // F2: the main screen's button opens the skills of the role's camp; a tap on one shows its
    // details; the chart tab shows the chart; the button closes the window.
    [Fact]
    public void TheSkillWindowListsTheCampsSkillsAndShowsTheOneTapped()
    {
        RoleState role = SkillHome.Enter("技能庚");
        RegisterSkillWindow();
        CreateSecondaryUI.Instance().SendMessage("FightSkill");
        GameHarness.Wait(2);
        Skill_GUI ui = Skill_GUI.Instance();
        Skill_Slot row = ui.parent.GetComponentInChildren<Skill_Slot>();
        Assert.Single(ui.parent.GetComponentsInChildren<Skill_Slot>());
        Skill_Dat heart = Skill(10001 + role.Camp * 100);
        Assert.Equal(500, row.Slot);
        Assert.Equal(heart.name + "[1/" + heart.GetMaxLevel() + "]", row.nameAndLevel.text);

        HomeTests.Click(row.gameObject);
        Assert.True(row.IsSelect());
        Assert.True(row.bg.activeSelf);
        Assert.Equal(heart.name, ui.Name.text);
        Assert.Equal("1", ui.cur_Level.text);
        Assert.Equal(heart.GetLevel(1).Descript, ui.describe.text);
        Assert.Equal(heart.GetLevel(2).Descript, ui.nextDescribe.text);

        HomeTests.Click(ui.skillTabs[1].gameObject);
        Assert.False(ui.skillPanel.activeSelf);
        Assert.True(ui.chartPanel.activeSelf);
        HomeTests.Click(ui.skillTabs[0].gameObject);
        Assert.True(ui.skillPanel.activeSelf);

        CreateSecondaryUI.Instance().SendMessage("FightSkill");
        GameHarness.Wait(2);
        Assert.Null(Skill_GUI.Instance());
    }
}
