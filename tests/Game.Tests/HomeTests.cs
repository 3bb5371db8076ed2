using System;
using UnityEngine;
using Xunit;

// The shared start of the skill, home, mercenary and prison tests.
public static class SkillHome
{
    // A new role in the main city with its skills and its home loaded. The home, skill and queue
    // singletons are emptied first, as the game does when the account changes (PlateformConnect.ChangeAccount).
    public static RoleState Enter(string name)
    {
        Home_PlayerDataManage.getInstance().clearAllHomePlayerData();
        Home_BuildingUpQueue.getIntance().clearAllPlayerBuildingUpQueue();
        Skill_Mgr.Instance().clearForReset();
        GameHarness.EnterMainCity(name);
        Assert.True(GameHarness.RunUntil(delegate
        {
            return Home_PlayerDataManage.getInstance().getJiuGuanBuilding() != null && Skill_Mgr.Instance().GetSkillDataById(1000) != null;
        }, 300));
        return GameHarness.server.FindRoleByName(name);
    }

    // The role changed on the server (level, money, points), and its record sent again.
    public static void Update(RoleState role, Action change)
    {
        change();
        // the client's own level first, so the record is not taken for a level-up
        Person_RoleInfo.Instance().level = role.Level;
        GameHarness.server.PushRoleRecord(role);
        Assert.True(GameHarness.RunUntil(delegate
        {
            Person_RoleInfo me = Person_RoleInfo.Instance();
            return me.gold == role.Gold && me.diamond == role.Diamond && me.skillPoints == role.SkillPoints && me.wuhunCounts == role.Wuhun;
        }, 200));
    }

    public static bool Until(Func<bool> condition)
    {
        return GameHarness.RunUntil(condition, 300);
    }
}

// G. Home: buildings, build queue, production land.
[Collection("Game")]
public class HomeTests
{
    [Fact]
    public void TheHomeArrivesAfterLogin()
    {
        RoleState role = SkillHome.Enter("家园甲");
        Home_PlayerDataManage home = Home_PlayerDataManage.getInstance();
        Assert.Equal(1, home.getJiuGuanBuilding().buildingLevel);
        Assert.NotNull(home.getLingXiuDianBuilding());
        Assert.Equal(2, home.getPrisonBuilding(role.Id).Count);
        Assert.Equal(role.Id, home.roleId);
    }

    [Fact]
    public void ABuildingIsUpgradedAndFinishedWithDiamonds()
    {
        RoleState role = SkillHome.Enter("家园乙");
        Home_Building tavern = Home_PlayerDataManage.getInstance().getJiuGuanBuilding();
        Home_SendMessageHandler sender = new Home_SendMessageHandler();

        // level 1 may not raise the tavern above itself: refused, nothing changes
        sender.buildingUp(tavern.playerBuildingId);
        GameHarness.Wait(20);
        Assert.Equal(1, tavern.buildingLevel);

        SkillHome.Update(role, delegate { role.Level = 10; });
        Home_PlayerDataManage.getInstance().removeBuildingMsgId(tavern.playerBuildingId, 1202);
        sender.buildingUp(tavern.playerBuildingId);
        Assert.True(SkillHome.Until(delegate { return tavern.buildingLevel == 2 && Person_RoleInfo.Instance().gold == 800; }));
        Assert.Contains(tavern.playerBuildingId, Home_BuildingUpQueue.getIntance().getBuilingTimeId());

        // 600 s left: ceil(600^0.6) = 47 diamonds
        int diamonds = Person_RoleInfo.Instance().diamond;
        sender.reduceUpTime(tavern.playerBuildingId);
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().diamond == diamonds - 47; }));
        Assert.Equal(TimeSpan.Zero, Home_BuildingUpQueue.getIntance().getBuildingTime(tavern.playerBuildingId));
    }

    [Fact]
    public void ASecondBuildQueueCostsDiamonds()
    {
        RoleState role = SkillHome.Enter("家园丙");
        Home_SendMessageHandler sender = new Home_SendMessageHandler();
        SkillHome.Update(role, delegate { role.Diamond = 50; });
        sender.buildingUpQueueCount();
        GameHarness.Wait(20);
        Assert.Equal(1, Person_RoleInfo.Instance().buildingUpQueueCounts);

        SkillHome.Update(role, delegate { role.Diamond = 150; });
        sender.buildingUpQueueCount();
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().buildingUpQueueCounts == 2; }));
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().diamond == 50; }));
    }

    [Fact]
    public void AProductionLandIsAdded()
    {
        RoleState role = SkillHome.Enter("家园丁");
        new Home_SendMessageHandler().buildingUpCount(1);
        Assert.True(SkillHome.Until(delegate { return Home_PlayerDataManage.getInstance().getAllProduceLands(role.Id).Count == 1; }));
    }

    [Fact]
    public void TheOwnHomeOpensWithItsBuildingNames()
    {
        RoleState role = SkillHome.Enter("家园戊");
        CreateSecondaryUI.GoHome(role.Id, role.Name);
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.IsAtSelfHome(); }));
        Assert.Equal("酒馆 Lv.1", Home_Ctr.Instance().allNames[0].text);
        Assert.Equal("灵修殿 Lv.1", Home_Ctr.Instance().allNames[1].text);
        Assert.Equal("监牢 Lv.1", Home_Ctr.Instance().allNames[2].text);
    }
}
