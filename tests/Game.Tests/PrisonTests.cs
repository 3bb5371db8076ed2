using UnityEngine;
using Xunit;

// I. Prison and slaves: players to capture, capturing, the slave's work, release, ransom, the notices.
[Collection("Game")]
public class PrisonTests
{
    static Home_PlayerDataManage Home()
    {
        return Home_PlayerDataManage.getInstance();
    }

    // the own role and another player, and the first prison holding that player
    static Home_Building Captured(RoleState role, RoleState other)
    {
        Home_Building prison = Home().getPrisonBuilding(role.Id)[0];
        new Home_SendMessageHandler().prisonSlave(other.Id, prison.playerBuildingId, other.Name);
        Assert.True(SkillHome.Until(delegate { return prison.salveId == other.Id && prison.prisonState == 1; }));
        return prison;
    }

    [Fact]
    public void PlayersToCaptureAndEnemiesAreListed()
    {
        RoleState role = SkillHome.Enter("监牢甲");
        RoleState other = GameHarness.server.AddOtherRole("路人甲", 2, 5);
        GameHarness.server.AddOtherRole("高手", 3, 40);
        new Home_SendMessageHandler().getPrisonPlayers(0);
        Assert.True(SkillHome.Until(delegate { return Home().getAllCanSalves().Count == 1; }));
        Assert.Equal("路人甲", Home().getAllCanSalves()[0].name);

        Assert.Equal(0, GameHarness.server.Enslave(other, role, -1));
        new Home_SendMessageHandler().getPrisonEnemys();
        Assert.True(SkillHome.Until(delegate { return Home().getAllEnemys().Count == 1; }));
    }

    [Fact]
    public void APlayerIsCapturedButNotTwiceNorFromFarAbove()
    {
        RoleState role = SkillHome.Enter("监牢乙");
        RoleState other = GameHarness.server.AddOtherRole("路人乙", 1, 3);
        RoleState strong = GameHarness.server.AddOtherRole("高手乙", 1, 30);
        Home_Building prison = Captured(role, other);
        Assert.Equal("路人乙", prison.salveName);

        Home_Building second = Home().getPrisonBuilding(role.Id)[1];
        new Home_SendMessageHandler().prisonSlave(strong.Id, second.playerBuildingId, strong.Name);
        new Home_SendMessageHandler().prisonSlave(other.Id, second.playerBuildingId, other.Name);
        GameHarness.Wait(30);
        Assert.Equal(CGlobal.QJ_NONE, second.salveId);
    }

    [Fact]
    public void ASlaveWorksIsSpedUpAndItsGainCollected()
    {
        RoleState role = SkillHome.Enter("监牢丙");
        Home_Building prison = Captured(role, GameHarness.server.AddOtherRole("路人丙", 4, 1));
        // the reply names no prison: it is the one chosen in the prison view
        GameObject view = new GameObject("Prisons");
        Home_PrisionCtr ctr = view.AddComponent<Home_PrisionCtr>();
        typeof(Home_PrisionCtr).GetField("curSelectedPrision", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ctr, prison);

        new Home_SendMessageHandler().slaveProduce(prison.playerBuildingId, 2);
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 2; }));
        Assert.True(Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(-prison.playerBuildingId));

        // not done yet: nothing to collect
        new Home_SendMessageHandler().getSlaveGain(prison.playerBuildingId, 2);
        GameHarness.Wait(20);
        Assert.Equal(0, Person_RoleInfo.Instance().skillPoints);

        new Home_SendMessageHandler().addSlaveProduceSpeed(prison.playerBuildingId);
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 3; }));
        new Home_SendMessageHandler().getSlaveGain(prison.playerBuildingId, 2);
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 1 && Person_RoleInfo.Instance().skillPoints == 10; }));
        Object.Destroy(view);
    }

    [Fact]
    public void ASlaveIsReleased()
    {
        RoleState role = SkillHome.Enter("监牢丁");
        RoleState other = GameHarness.server.AddOtherRole("路人丁", 2, 1);
        Home_Building prison = Captured(role, other);
        new Home_SendMessageHandler().releaseSlave(prison.playerBuildingId);
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 0 && prison.salveName == string.Empty; }));
        Assert.Equal(0, other.OwnerId);
    }

    [Fact]
    public void AnEnslavedRoleIsToldAndBuysItselfFree()
    {
        RoleState role = SkillHome.Enter("监牢戊");
        RoleState master = GameHarness.server.AddOtherRole("恶霸", 1, 5);
        Assert.Equal(0, GameHarness.server.Enslave(master, role, -1));
        Assert.True(SkillHome.Until(delegate { return Home().getSlaveOwner(role.Id) != null; }));
        Assert.Equal("恶霸", Home().getSlaveOwner(role.Id).ownerName);

        // a fight with a master of higher level is lost; 50 diamonds set the slave free
        new Home_SendMessageHandler().slaveRansom(1);
        GameHarness.Wait(20);
        Assert.NotNull(Home().getSlaveOwner(role.Id));
        new Home_SendMessageHandler().slaveRansom(2);
        Assert.True(SkillHome.Until(delegate { return Home().getSlaveOwner(role.Id) == null && Person_RoleInfo.Instance().diamond == 50; }));
    }

    // I1: a tap on the empty prison in the home opens its window with its level and the players to
    // capture; one is captured from there and named on the prison's board.
    [Fact]
    public void AnEmptyPrisonsWindowCapturesAPlayer()
    {
        SkillHome.Enter("监牢己");
        RoleState other = GameHarness.server.AddOtherRole("路人己", 2, 1);
        CreateSecondaryUI.Instance().EnterHome();
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.IsAtSelfHome(); }));
        HomeTests.Click(Home_PrisionCtr.Instance().transform.Find("Prison1").gameObject);
        Home_PrisionUI ui = null;
        Assert.True(SkillHome.Until(delegate
        {
            ui = Home_PrisionUI.Instance();
            return ui != null && ui.availablePlayer.transform.Find("Infor/mingzi").GetComponent<UILabel>().text != string.Empty;
        }));
        Assert.Equal("Lv.1", ui.prisionLevel.text);
        Assert.Equal("监牢1级：奴隶产出10点", ui.upgradeInfos[0].text);
        Assert.Equal("路人己", ui.availablePlayer.transform.Find("Infor/mingzi").GetComponent<UILabel>().text);

        HomeTests.Click(ui.availablePlayer);
        Assert.True(SkillHome.Until(delegate { return HomeTests.Dialog() != null; }));
        Assert.Equal("确定要抓获路人己吗", HomeTests.Dialog().message.text);
        HomeTests.Click(HomeTests.Dialog().yesButton.gameObject);
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.Instance().allNames[2].text == "路人己"; }));
        Assert.Equal(Person_RoleInfo.Instance().Id, other.OwnerId);
    }

    // I11: an enslaved role sees its master's head, level and the time left on the main screen.
    [Fact]
    public void TheMastersHeadShowsOnTheMainScreen()
    {
        RoleState role = SkillHome.Enter("监牢庚");
        Assert.Equal(0, GameHarness.server.Enslave(GameHarness.server.AddOtherRole("恶霸乙", 3, 5), role, -1));
        MainCityUIShow show = CreateSecondaryUI.Instance().GetComponent<MainCityUIShow>();
        Assert.True(SkillHome.Until(delegate { return show.masterHeadObj.activeSelf && show.salveLeftTime.text != string.Empty; }));
        Assert.Equal("主人恶霸乙", show.masterName.text);
        Assert.Equal("3", show.masterHead.spriteName);
        Assert.Equal("5", show.masterLevel.text);
        // a whole day left shows as 00:00:00 (the days are not shown), then 23:59:59
        Assert.Matches("^(00:00:00|23:59:5[0-9])$", show.salveLeftTime.text);
    }

    // I12: in the own home, a prison whose slave's time ends is emptied when it ends (Home_PrisionUpdate
    // waits for that moment on the server clock), and the next home from the server agrees.
    [Fact]
    public void APrisonIsEmptiedWhenItsSlavesTimeEnds()
    {
        RoleState role = SkillHome.Enter("监牢辛");
        Home_Building prison = Captured(role, GameHarness.server.AddOtherRole("路人辛", 2, 1));
        long end = CGlobal.SystemTime + 3000;
        role.Building(prison.playerBuildingId).SlaveEnd = end;
        new Home_SendMessageHandler().getHomeInfo(role.Id);
        Assert.True(SkillHome.Until(delegate { return Home().getPrisonBuilding(role.Id)[0].salveEndTime == end; }));
        prison = Home().getPrisonBuilding(role.Id)[0];
        CreateSecondaryUI.Instance().EnterHome();
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.IsAtSelfHome() && Home_Ctr.Instance().allNames[2].text == "路人辛"; }));

        // the clock runs a second a second on its own thread
        System.DateTime giveUp = System.DateTime.Now.AddSeconds(6);
        while (CGlobal.SystemTime <= end && System.DateTime.Now < giveUp)
        {
            System.Threading.Thread.Sleep(50);
        }
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 0 && prison.salveId == CGlobal.QJ_NONE; }));
        Assert.Equal("监牢 Lv.1", Home_Ctr.Instance().allNames[2].text);

        new Home_SendMessageHandler().getHomeInfo(role.Id);
        Assert.True(SkillHome.Until(delegate { return role.Building(prison.playerBuildingId).SlaveId == 0; }));
        Assert.Equal(0, GameHarness.server.FindRoleByName("路人辛").OwnerId);
    }

    // I12: every 5 minutes of the clock, a prison whose slave's gain waits to be collected has the
    // main screen's helper say so.
    [Fact]
    public void AWaitingGainIsToldEveryFiveMinutes()
    {
        RoleState role = SkillHome.Enter("监牢壬");
        Home_Building prison = Captured(role, GameHarness.server.AddOtherRole("路人壬", 2, 1));
        GameObject view = new GameObject("Prisons");
        Home_PrisionCtr ctr = view.AddComponent<Home_PrisionCtr>();
        typeof(Home_PrisionCtr).GetField("curSelectedPrision", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ctr, prison);
        new Home_SendMessageHandler().slaveProduce(prison.playerBuildingId, 2);
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 2; }));
        new Home_SendMessageHandler().addSlaveProduceSpeed(prison.playerBuildingId);
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 3; }));
        Object.Destroy(view);

        // the main screen's helper and its kid
        Frames.RegisterPrefab("PrisonTests/Kid", delegate
        {
            GameObject kid = Build.Root("Kid");
            RalmeviaGuideKidShow show = kid.AddComponent<RalmeviaGuideKidShow>();
            show.chatBg = Build.Add<UISprite>(kid, "Bg");
            show.chatLabel = Build.Label(kid, "Label", string.Empty);
            show.showWordSpace = 0.01f;
            return kid;
        });
        MyUI_SceneMgr.Instance().guidePrefabs = new GameObject[] { null, Build.Prefab("PrisonTests/Kid") };
        ZhuJieMianGuide helper = new GameObject("ZhuJieMianGuide").AddComponent<ZhuJieMianGuide>();
        helper.xunbaoKidParent = new GameObject("XunbaoKid").transform;

        // the 5-minute mark is the next tick of the clock
        MsgGenerate clock = (MsgGenerate)Object.FindObjectOfType(typeof(MsgGenerate));
        typeof(MsgGenerate).GetField("timeCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(clock, 299);
        UILabel said = null;
        Assert.True(GameHarness.RunUntil(delegate
        {
            System.Threading.Thread.Sleep(10);
            said = helper.xunbaoKidParent.GetComponentInChildren<UILabel>();
            return said != null && said.text == "家园内现在可收获武魂和灵修";
        }, 400));
        Object.Destroy(helper.gameObject);
    }
}
