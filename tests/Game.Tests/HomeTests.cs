using System;
using Object = UnityEngine.Object;
using UnityEngine;
using Xunit;

// The shared start of the skill, home, mercenary and prison tests.
public static class SkillHome
{
    // A new role in the main city with its skills and its home loaded.
    public static RoleState Enter(string name)
    {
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

    // The own home, from the main screen's button.
    public static void GoHome()
    {
        GameHarness.Tap(CreateSecondaryUI.Instance(), "AnchorBottom/HomeBtn");
        Assert.True(Until(delegate { return Home_Ctr.IsAtSelfHome(); }));
    }

    // The open dialog's "yes".
    public static void Yes()
    {
        Assert.True(Until(delegate { return GameHarness.Dialog() != null; }));
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
    }
}

// Home: buildings, build queue, production land.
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

    // the tavern's window from the tavern, and its upgrade button
    static Home_WineUI UpgradeTavern()
    {
        GameHarness.Tap(Home_Ctr.Instance(), "JiuGuan");
        Assert.True(SkillHome.Until(delegate { return Home_WineUI.Instance() != null; }));
        GameHarness.Tap(Home_WineUI.Instance(), "LevelUp");
        return Home_WineUI.Instance();
    }

    // The tavern's window refuses to raise the tavern above the role's level; at level 10 it
    // upgrades it for 200 gold, and the home screen's queue and the building list show it counting down.
    [Fact]
    public void ABuildingIsUpgradedFromItsWindowAndQueued()
    {
        RoleState role = SkillHome.Enter("家园乙");
        SkillHome.GoHome();
        Home_MainUI ui = Home_MainUI.Instance();
        Assert.Equal("队列1", ui.buildingUpInfors[0].text);
        UpgradeTavern();
        Assert.True(SkillHome.Until(delegate { return ShopTests.Prompted("建筑等级不得超过玩家等级，无法升级"); }));

        SkillHome.Update(role, delegate { role.Level = 10; });
        Home_WineUI wine = UpgradeTavern();
        Home_Building tavern = Home_PlayerDataManage.getInstance().getJiuGuanBuilding();
        Assert.True(SkillHome.Until(delegate { return tavern.buildingLevel == 2 && Person_RoleInfo.Instance().gold == 800; }));
        Assert.True(SkillHome.Until(delegate { return wine.wineBtnLabel.text == "加速"; }));
        Assert.Equal("Lv: 2", wine.wineInfors[4].text);
        Assert.True(SkillHome.Until(delegate { return ui.buildingUpInfors[0].text == "酒馆1→2" && ui.buildingUpInfors[1].text != "-"; }));
        // the countdown runs on the server clock (CGlobal.SystemTime, a second a second)
        Assert.Matches("^00:(10:00|09:5[0-9])$", ui.buildingUpInfors[1].text);
        Home_BuildingListItem slot = Home_BuildingList.Instance().buildingItems[0];
        Assert.True(SkillHome.Until(delegate { return slot.listName.text == "酒馆"; }));
        Assert.Matches("^0:(10:0|9:5[0-9])$", slot.listTime.text);
        Assert.Equal("酒馆 Lv.2", Home_Ctr.Instance().allNames[0].text);
    }

    // The tavern's window opens at the tavern's top level (3), which has no next level to show.
    [Fact]
    public void TheTavernsWindowOpensAtItsTopLevel()
    {
        RoleState role = SkillHome.Enter("家园顶");
        role.BuildingOfType(3).Level = 3;
        GameHarness.SignInAgain();
        SkillHome.GoHome();
        GameHarness.Tap(Home_Ctr.Instance(), "JiuGuan");
        Assert.True(SkillHome.Until(delegate { return Home_WineUI.Instance() != null; }));
        Home_WineUI wine = Home_WineUI.Instance();
        Assert.Equal("Lv: 3", wine.wineInfors[4].text);
        Assert.Equal("今日5/5免费机会", wine.freeRecruitCountInfors[0].text);
    }

    // The home screen's first queue slot asks for the diamonds the time left costs (600 s:
    // ceil(600^0.6) = 47) and ends the upgrade.
    [Fact]
    public void AnUpgradeIsFinishedWithDiamondsFromTheQueue()
    {
        RoleState role = SkillHome.Enter("家园辛");
        SkillHome.Update(role, delegate { role.Level = 10; });
        SkillHome.GoHome();
        UpgradeTavern();
        GameHarness.Tap(Home_WineUI.Instance(), "CloseBtn");
        Home_Building tavern = Home_PlayerDataManage.getInstance().getJiuGuanBuilding();
        Assert.True(SkillHome.Until(delegate { return Home_BuildingUpQueue.getIntance().getBuilingTimeId().Contains(tavern.playerBuildingId); }));

        GameHarness.Tap(Home_MainUI.Instance(), "BuildingUpQueue/SpeedUp1");
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null; }));
        Assert.Equal("是否花费47钻石清除建筑物冷却时间", GameHarness.Dialog().message.text);
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().diamond == 53; }));
        Assert.Equal(TimeSpan.Zero, Home_BuildingUpQueue.getIntance().getBuildingTime(tavern.playerBuildingId));
    }

    // The home screen's second queue slot opens for 100 diamonds; with too few the recharge
    // dialog comes instead.
    [Fact]
    public void ASecondBuildQueueCostsDiamonds()
    {
        RoleState role = SkillHome.Enter("家园丙");
        SkillHome.Update(role, delegate { role.Diamond = 50; });
        SkillHome.GoHome();
        Home_MainUI ui = Home_MainUI.Instance();
        Assert.Equal("开启", ui.button2Label.text);
        GameHarness.Tap(ui, "BuildingUpQueue/SpeedUp2");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null && GameHarness.Dialog().message.text != "是否花费100钻石开启列队2"; }));
        GameHarness.Tap(GameHarness.Dialog().cancelButton.gameObject);
        Assert.Equal(1, Person_RoleInfo.Instance().buildingUpQueueCounts);

        SkillHome.Update(role, delegate { role.Diamond = 150; });
        GameHarness.Tap(ui, "BuildingUpQueue/SpeedUp2");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().buildingUpQueueCounts == 2 && Person_RoleInfo.Instance().diamond == 50; }));
    }

    // The production area's upgrade has no button (Home_SendMessageHandler.buildingUpCount has no caller): the reply's land.
    [Fact]
    public void AProductionLandIsAdded()
    {
        RoleState role = SkillHome.Enter("家园丁");
        new Home_SendMessageHandler().buildingUpCount(1);
        Assert.True(SkillHome.Until(delegate { return Home_PlayerDataManage.getInstance().getAllProduceLands(role.Id).Count == 1; }));
    }

    // Another player's home, from level 10 on; its screen offers the way back and the capture
    // (not the build queue); its empty prisons hide their names. Back home, the own screen returns.
    [Fact]
    public void AnotherPlayersHomeIsVisitedFromLevel10()
    {
        RoleState role = SkillHome.Enter("家园己");
        RoleState other = GameHarness.server.AddOtherRole("邻居", 2, 12);
        CreateSecondaryUI.GoHome(other.Id, other.Name, other.Level);
        Assert.True(SkillHome.Until(delegate { return ShopTests.Prompted("人物等级达到10才可执行该操作"); }));
        Assert.False(Home_Ctr.IsAtHome());

        SkillHome.Update(role, delegate { role.Level = 10; });
        CreateSecondaryUI.GoHome(other.Id, other.Name, other.Level);
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.IsAtHome() && Home_Ctr.homeOwnerId == other.Id; }));
        Home_MainUI ui = Home_MainUI.Instance();
        Assert.True(ui.backHomeButton.activeSelf && ui.slaveButton.activeSelf);
        Assert.False(ui.buildingUpQueue.activeSelf);
        Assert.False(Home_Ctr.Instance().prisionNames[0].activeSelf);

        GameHarness.Tap(ui.backHomeButton);
        Assert.True(Home_Ctr.IsAtSelfHome());
        Assert.True(ui.buildingUpQueue.activeSelf && Home_Ctr.Instance().prisionNames[0].activeSelf);
        Assert.False(ui.backHomeButton.activeSelf);

        // visited from the own home, the other home's tavern is shut again
        CreateSecondaryUI.GoHome(other.Id, other.Name, other.Level);
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.homeOwnerId == other.Id && ui.backHomeButton.activeSelf; }));
        Assert.False(Home_Ctr.Instance().mayDisabledColliders[0].enabled);
        Assert.False(Home_Ctr.Instance().mayDisabledBuildingNames[0].activeSelf);
    }

    // The main screen's home button enters the own home with its buildings' names (the
    // camera goes to the home's spot), the home screen's button returns to the city (the camera back at
    // the role, which it follows).
    [Fact]
    public void TheHomeIsEnteredFromTheMainScreenAndLeftForTheCity()
    {
        SkillHome.Enter("家园庚");
        SkillHome.GoHome();
        Assert.Equal(Home_Ctr.Instance().HomeCam.transform.position, Camera.main.transform.position);
        Assert.Equal("酒馆 Lv.1", Home_Ctr.Instance().allNames[0].text);
        Assert.Equal("灵修殿 Lv.1", Home_Ctr.Instance().allNames[1].text);
        Assert.Equal("监牢 Lv.1", Home_Ctr.Instance().allNames[2].text);

        GameHarness.Tap(Home_MainUI.Instance(), "ReturnMainCity");
        Assert.False(Home_Ctr.IsAtHome());
        // the city's camera follows the role again
        Assert.True(Camera.main.GetComponent<SceneCameraControl>().enabled);
        Assert.True(Vector3.Distance(GameObject.FindWithTag("Player").transform.position, Camera.main.transform.position) < 20f);
    }

    // One finger dragging up and to the right turns the home's view round its centre and raises it.
    [Fact]
    public void TheHomeCameraTurnsAndRisesWithADrag()
    {
        SkillHome.Enter("家园壬");
        SkillHome.GoHome();
        HomeCameraControl control = Home_Ctr.Instance().GetComponentInChildren<HomeCameraControl>();
        float height = control.height;
        try
        {
            Input.touchList = new Touch[] { new Touch(new Vector2(100, 100), Vector2.zero, TouchPhase.Began) };
            GameHarness.Wait(1);
            Input.touchList = new Touch[] { new Touch(new Vector2(160, 150), new Vector2(60, 50), TouchPhase.Moved) };
            GameHarness.Wait(1);
        }
        finally
        {
            Input.touchList = new Touch[0];
        }
        Assert.True(control.height > height);
        Assert.True(control.target.eulerAngles.y > 0f);
    }

    // In the own home, a tap on the tavern opens UI 50, on the lingxiu hall UI 13; the home
    // screen's button opens the mercenaries (UI 92); each window's close button closes it.
    [Fact]
    public void TheBuildingsAndButtonsOpenTheHomesWindows()
    {
        SkillHome.Enter("家园癸");
        SkillHome.GoHome();
        GameHarness.Tap(Home_Ctr.Instance(), "JiuGuan");
        Assert.NotNull(GameHarness.Window(50));
        GameHarness.Tap(GameHarness.Window(50).transform, "CloseBtn");
        GameHarness.Tap(Home_Ctr.Instance(), "LingXiuDian");
        Assert.NotNull(GameHarness.Window(13));
        GameHarness.Tap(GameHarness.Window(13).transform, "CloseBtn");
        GameHarness.Tap(Home_MainUI.Instance().soldierButton);
        Assert.NotNull(Home_MercenaryUI.Instance());
        GameHarness.Tap(Home_MercenaryUI.Instance(), "CloseBtn");
        Assert.True(SkillHome.Until(delegate { return GameHarness.Window(50) == null && GameHarness.Window(13) == null && Home_MercenaryUI.Instance() == null; }));
    }

    public static void Click(GameObject go)
    {
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
