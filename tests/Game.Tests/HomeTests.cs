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

    // G1: another player's home, from level 10 on; its screen offers the way back and the capture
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

        Click(ui.backHomeButton);
        Assert.True(Home_Ctr.IsAtSelfHome());
        Assert.True(ui.buildingUpQueue.activeSelf && Home_Ctr.Instance().prisionNames[0].activeSelf);
        Assert.False(ui.backHomeButton.activeSelf);
    }

    // G7, B12: the main screen's home button enters the own home (the camera goes to the home's spot),
    // the home screen's button returns to the city (the camera back at the role).
    [Fact]
    public void TheHomeIsEnteredFromTheMainScreenAndLeftForTheCity()
    {
        SkillHome.Enter("家园庚");
        CreateSecondaryUI.Instance().EnterHome();
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.IsAtSelfHome(); }));
        Assert.Equal(Home_Ctr.Instance().HomeCam.transform.position, Camera.main.transform.position);

        Click(Home_MainUI.Instance().transform.Find("ReturnMainCity").gameObject);
        Assert.False(Home_Ctr.IsAtHome());
        Assert.Equal(GameObject.FindWithTag("Player").transform.position, Camera.main.transform.position);
        Assert.True(Camera.main.GetComponent<SceneCameraControl>().enabled);
    }

    // G6: the home screen shows the upgrade in the queue's first slot with its countdown; its speed-up
    // asks for the diamonds the time left costs.
    [Fact]
    public void TheBuildQueueShowsOnTheHomeScreen()
    {
        RoleState role = SkillHome.Enter("家园辛");
        SkillHome.Update(role, delegate { role.Level = 10; });
        CreateSecondaryUI.Instance().EnterHome();
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.IsAtSelfHome(); }));
        Home_MainUI ui = Home_MainUI.Instance();
        Assert.Equal("队列1", ui.buildingUpInfors[0].text);
        Assert.Equal("开启", ui.button2Label.text);

        new Home_SendMessageHandler().buildingUp(Home_PlayerDataManage.getInstance().getJiuGuanBuilding().playerBuildingId);
        Assert.True(SkillHome.Until(delegate { return ui.buildingUpInfors[0].text == "酒馆1→2"; }));
        // the countdown runs on the server clock (CGlobal.SystemTime, a second a second)
        Assert.True(SkillHome.Until(delegate { return ui.buildingUpInfors[1].text != "-"; }));
        Assert.Matches("^00:(10:00|09:5[0-9])$", ui.buildingUpInfors[1].text);
        Assert.Equal("酒馆 Lv.2", Home_Ctr.Instance().allNames[0].text);
        Click(ui.transform.Find("BuildingUpQueue/SpeedUp1").gameObject);
        Assert.True(SkillHome.Until(delegate { return Dialog() != null; }));
        Assert.Equal("是否花费47钻石清除建筑物冷却时间", Dialog().message.text);
    }

    // G9: one finger dragging up and to the right turns the view round its centre and raises it.
    [Fact]
    public void TheHomeCameraTurnsAndRisesWithADrag()
    {
        SkillHome.Enter("家园壬");
        GameObject center = new GameObject("HomeCenter");
        GameObject cam = new GameObject("HomeCamera");
        cam.AddComponent<Camera>();
        HomeCameraControl control = cam.AddComponent<HomeCameraControl>();
        control.target = center.transform;
        GameHarness.Wait(2);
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
        Assert.True(center.transform.eulerAngles.y > 0f);
        Object.Destroy(cam);
        Object.Destroy(center);
    }

    // G8: in the own home, a tap on the tavern opens UI 50, on the lingxiu hall UI 13; the home
    // screen's buttons open the mercenaries (UI 92) and the tasks (UI 28). The windows' own jobs are
    // tested with them (the mercenaries' here with its prefab, the others as bare windows).
    [Fact]
    public void TheBuildingsAndButtonsOpenTheHomesWindows()
    {
        SkillHome.Enter("家园癸");
        MercenaryTests.RegisterMercenaryWindow();
        int[] ids = { 50, 13, 28 };
        string[] names = { "Home_WineUI", "XinfaUI", "TaskUI" };
        for (int i = 0; i < ids.Length; i++)
        {
            int id = ids[i];
            Frames.RegisterPrefab("A_NewUIPerfabs/" + names[i], delegate
            {
                GameObject window = Build.Root("Window" + id);
                window.AddComponent<MyUI_Id>().Id = id;
                return window;
            });
        }
        CreateSecondaryUI.Instance().EnterHome();
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.IsAtSelfHome(); }));

        Click(Home_Ctr.Instance().transform.Find("JiuGuan").gameObject);
        Assert.Equal(1, Opened(50));
        Click(Home_Ctr.Instance().transform.Find("LingXiuDian").gameObject);
        Assert.Equal(1, Opened(13));
        Click(Home_MainUI.Instance().soldierButton);
        GameHarness.Wait(2);
        Assert.Equal(1, Opened(92));
        Assert.NotNull(Home_MercenaryUI.Instance());
        Click(Home_MainUI.Instance().transform.Find("Task").gameObject);
        Assert.Equal(1, Opened(28));
    }

    // the windows of that id in the scene (not the prefab)
    static int Opened(int id)
    {
        int count = 0;
        foreach (Object found in Object.FindObjectsOfType(typeof(MyUI_Id)))
        {
            if (((MyUI_Id)found).Id == id)
            {
                count++;
            }
        }
        return count;
    }

    public static void Click(GameObject go)
    {
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    public static CommonDialog Dialog()
    {
        return (CommonDialog)Object.FindObjectOfType(typeof(CommonDialog));
    }
}
