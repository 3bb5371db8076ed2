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
}
