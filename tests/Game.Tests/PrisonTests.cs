using UnityEngine;
using Xunit;

// Prison and slaves: the prisons in the home, their windows (UI 152 to capture, UI 153 round a
// held slave), the slave's work and gain, release, ransom, the notices.
[Collection("Game")]
public class PrisonTests
{
    static Home_PlayerDataManage Home()
    {
        return Home_PlayerDataManage.getInstance();
    }

    // a tap on the own home's prison (1 or 2)
    static void TapPrison(int number)
    {
        if (!Home_Ctr.IsAtSelfHome())
        {
            SkillHome.GoHome();
        }
        GameHarness.Tap(Home_PrisionCtr.Instance(), "Prison" + number);
    }

    // UI 152 of the empty first prison, once it lists the players to capture
    static Home_PrisionUI EmptyPrison()
    {
        TapPrison(1);
        Assert.True(SkillHome.Until(delegate { return Home_PrisionUI.Instance() != null && Shown(Home_PrisionUI.Instance().availablePlayer) != string.Empty; }));
        return Home_PrisionUI.Instance();
    }

    // the name a player row of UI 152 shows
    static string Shown(GameObject player)
    {
        return player.transform.Find("Infor/mingzi").GetComponent<UILabel>().text;
    }

    // the only player to capture, captured from the empty first prison's window by the fight won
    static Home_Building Captured(RoleState other)
    {
        GameHarness.Tap(EmptyPrison().availablePlayer);
        SkillHome.Yes();
        Home_Building prison = Home().getPrisonBuilding(Person_RoleInfo.Instance().Id)[0];
        Assert.True(FightSays(other.Name + "已被你抓为奴隶\n快回家让他工作吧"));
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return prison.salveId == other.Id && prison.prisonState == 1; }));
        return prison;
    }

    // the prison's fight (401 type 3) played to the dialog (UI 51) or prompt (UI 52) it ends with
    static bool FightSays(string text)
    {
        return GameHarness.RunUntil(delegate
        {
            foreach (CommonPromptDialog prompt in Object.FindObjectsOfType(typeof(CommonPromptDialog)))
            {
                if (prompt.message.text == text)
                {
                    return true;
                }
            }
            return GameHarness.Dialog() != null && GameHarness.Dialog().message.text == text;
        }, 3000);
    }

    // at home, a tap on the master who stands at its centre, until the ransom's choice asks
    static void TapMaster()
    {
        Transform center = Home_PrisionCtr.Instance().homeCenter;
        Assert.True(SkillHome.Until(delegate { return center.childCount == 1; }));
        GameHarness.Tap(center.GetChild(0).gameObject);
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null; }));
    }

    // UI 153 round the first prison's slave, once its ring has turned in (it closes only then)
    static Home_PrisionItem Ring()
    {
        Assert.True(SkillHome.Until(delegate { return GameHarness.Window(153) == null; }));
        TapPrison(1);
        Assert.NotNull(GameHarness.Window(153));
        float opened = Time.time;
        GameHarness.RunUntil(delegate { return Time.time > opened + 0.6f; }, 200);
        return GameHarness.Window(153).GetComponent<Home_PrisionItem>();
    }

    // The empty prison's window lists the players near the role's level (not one far
    // above), again on a refresh, and the enemies who enslaved the role; its upgrade waits for the
    // role's level.
    [Fact]
    public void PlayersToCaptureAndEnemiesAreListed()
    {
        RoleState role = SkillHome.Enter("监牢甲");
        RoleState other = GameHarness.server.AddOtherRole("路人甲", 2, 5);
        GameHarness.server.AddOtherRole("高手", 3, 40);
        Assert.Equal(0, GameHarness.server.Enslave(other, role, -1));
        Assert.True(SkillHome.Until(delegate { return Home().getSlaveOwner(role.Id) != null; }));
        Home_PrisionUI ui = EmptyPrison();
        Assert.Equal("路人甲", Shown(ui.availablePlayer));
        Assert.Single(ui.availableGrid.GetComponentsInChildren<BoxCollider>());
        GameHarness.server.AddOtherRole("路人乙", 4, 3);
        GameHarness.Tap(ui, "RefreshBtn");
        Assert.True(SkillHome.Until(delegate { return ui.availableGrid.GetComponentsInChildren<BoxCollider>().Length == 2; }));
        Assert.True(SkillHome.Until(delegate { return ui.enemyPlayer.activeSelf; }));
        Assert.Equal("路人甲", Shown(ui.enemyPlayer));

        GameHarness.Tap(ui, "UpgradeBtn");
        Assert.True(SkillHome.Until(delegate { return ShopTests.Prompted("建筑等级不得超过玩家等级，无法升级"); }));
    }

    // The prison's upgrade from its window; signed in again while it runs, the window still shows
    // the time it counts down.
    [Fact]
    public void APrisonsUpgradeStillCountsDownAfterANewSignIn()
    {
        RoleState role = SkillHome.Enter("监牢升");
        SkillHome.Update(role, delegate { role.Level = 10; });
        TapPrison(1);
        Assert.True(SkillHome.Until(delegate { return Home_PrisionUI.Instance() != null; }));
        GameHarness.Tap(Home_PrisionUI.Instance(), "UpgradeBtn");
        Assert.True(SkillHome.Until(delegate { return Home().getPrisonBuilding(role.Id)[0].buildingLevel == 2; }));
        GameHarness.Tap(Home_PrisionUI.Instance(), "CloseBtn");

        GameHarness.SignInAgain();
        TapPrison(1);
        Assert.True(SkillHome.Until(delegate { return Home_PrisionUI.Instance() != null && Home_PrisionUI.Instance().upgradeTimeLabels[0].text == "冷却时间："; }));
    }

    // A tap on the empty prison in the home opens its window with its level and the players to
    // capture; one is captured from there by the fight it plays and named on the prison's board.
    [Fact]
    public void AnEmptyPrisonsWindowCapturesAPlayer()
    {
        SkillHome.Enter("监牢己");
        RoleState other = GameHarness.server.AddOtherRole("路人己", 2, 1);
        Home_PrisionUI ui = EmptyPrison();
        Assert.Equal("Lv.1", ui.prisionLevel.text);
        Assert.Equal("监牢1级：奴隶产出10点", ui.upgradeInfos[0].text);
        Assert.Equal("路人己", Shown(ui.availablePlayer));

        GameHarness.Tap(ui.availablePlayer);
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null; }));
        Assert.Equal("确定要抓获路人己吗", GameHarness.Dialog().message.text);
        SkillHome.Yes();
        Assert.Equal(3, Battle_Ctr.Instance().battleType);
        Assert.True(FightSays("路人己已被你抓为奴隶\n快回家让他工作吧"));
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.Instance().allNames[2].text == "路人己"; }));
        Assert.Equal(other.Id, Home().getPrisonBuilding(Person_RoleInfo.Instance().Id)[0].salveId);
    }

    // A capture whose fight is lost (a stronger player, within 10 levels) leaves the prison empty.
    [Fact]
    public void ACaptureLostInItsFightLeavesThePrisonEmpty()
    {
        SkillHome.Enter("监牢癸");
        RoleState other = GameHarness.server.AddOtherRole("路人癸", 2, 10);
        GameHarness.Tap(EmptyPrison().availablePlayer);
        SkillHome.Yes();
        Assert.True(FightSays("你的实力不足，没能抓获路人癸\n再努力一下吧"));
        Assert.Equal(CGlobal.QJ_NONE, Home().getPrisonBuilding(Person_RoleInfo.Instance().Id)[0].salveId);
        Assert.Equal(0, other.OwnerId);
    }

    // The ring puts the slave to look for lingxiu, speeds the search up for diamonds (with
    // too few, it offers the recharge); the lingxiu found shows by the prison and a tap collects it.
    [Fact]
    public void ASlaveWorksIsSpedUpAndItsGainCollected()
    {
        RoleState role = SkillHome.Enter("监牢丙");
        Home_Building prison = Captured(GameHarness.server.AddOtherRole("路人丙", 4, 1));
        GameHarness.Tap(Ring(), "Work");
        GameHarness.Tap(GameHarness.Window(153).transform, "WorkType/Lingxiu");
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 2 && Home_PrisionCtr.Instance().prisionInfos[0].text.StartsWith("寻找灵修中"); }));
        Assert.True(Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(-prison.playerBuildingId));

        // an hour's search: ceil(60 * 1 / 10) = 6 diamonds
        SkillHome.Update(role, delegate { role.Diamond = 3; });
        Home_PrisionItem ring = Ring();
        GameHarness.Tap(ring, "SpeedUp");
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null; }));
        Assert.Equal("您的钻石不足，请前往充值", GameHarness.Dialog().message.text);
        GameHarness.Tap(GameHarness.Dialog().cancelButton.gameObject);
        SkillHome.Update(role, delegate { role.Diamond = 100; });
        // the ring's speed-up takes a tap each 2 seconds
        float tapped = Time.time;
        GameHarness.RunUntil(delegate { return Time.time > tapped + 2f; }, 400);
        GameHarness.Tap(ring, "SpeedUp");
        SkillHome.Yes();
        Transform lingxiu = Home_PrisionCtr.Instance().transform.Find("Prison1/Products/Product2");
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 3 && lingxiu.gameObject.activeSelf; }));
        Assert.Equal(94, Person_RoleInfo.Instance().diamond);

        GameHarness.Tap(lingxiu.gameObject);
        Assert.NotNull(lingxiu.parent.Find("EffectPos/effect"));
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 1 && Person_RoleInfo.Instance().skillPoints == 10; }));
    }

    // The ring frees a slave not yet at work, after asking.
    [Fact]
    public void ASlaveIsReleased()
    {
        SkillHome.Enter("监牢丁");
        RoleState other = GameHarness.server.AddOtherRole("路人丁", 2, 1);
        Home_Building prison = Captured(other);
        GameHarness.Tap(Ring(), "Free");
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null; }));
        Assert.Equal("奴隶还没有派遣\n确定要释放么", GameHarness.Dialog().message.text);
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 0 && prison.salveName == string.Empty; }));
        Assert.Equal("监牢 Lv.1", Home_Ctr.Instance().allNames[2].text);
    }

    // An enslaved role is told its master, who stands in its home; a tap on him offers the
    // ransom, and the diamonds set the role free.
    [Fact]
    public void AnEnslavedRoleIsToldAndBuysItselfFree()
    {
        RoleState role = SkillHome.Enter("监牢戊");
        RoleState master = GameHarness.server.AddOtherRole("恶霸", 1, 5);
        Assert.Equal(0, GameHarness.server.Enslave(master, role, -1));
        Assert.True(SkillHome.Until(delegate { return Home().getSlaveOwner(role.Id) != null; }));
        Assert.Equal("恶霸", Home().getSlaveOwner(role.Id).ownerName);

        SkillHome.GoHome();
        TapMaster();
        Assert.Equal("请选择战斗赎身或者钻石赎身", GameHarness.Dialog().message.text);
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null && GameHarness.Dialog().message.text == "是否消耗100钻石进行赎身"; }));
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Home().getSlaveOwner(role.Id) == null && Person_RoleInfo.Instance().diamond == 0; }));
    }

    // The fight for freedom against the master (401 type 3): lost at level 1 against his 5, won
    // once the role is stronger.
    [Fact]
    public void AnEnslavedRoleFightsItsMasterForFreedom()
    {
        RoleState role = SkillHome.Enter("监牢子");
        Assert.Equal(0, GameHarness.server.Enslave(GameHarness.server.AddOtherRole("恶霸丁", 1, 5), role, -1));
        Assert.True(SkillHome.Until(delegate { return Home().getSlaveOwner(role.Id) != null; }));
        SkillHome.GoHome();
        TapMaster();
        GameHarness.Tap(GameHarness.Dialog().cancelButton.gameObject);
        Assert.True(FightSays("战斗失败，未能赎身\n请再接再厉"));
        Assert.NotNull(Home().getSlaveOwner(role.Id));

        SkillHome.Update(role, delegate { role.Level = 15; });
        TapMaster();
        GameHarness.Tap(GameHarness.Dialog().cancelButton.gameObject);
        Assert.True(FightSays("你已经获得自由啦!"));
        Assert.Null(Home().getSlaveOwner(role.Id));
    }

    // An enslaved role sees its master's head, level and the time left on the main screen.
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

    // In the own home, a prison whose slave's time ends is emptied when it ends (Home_PrisionUpdate
    // waits for that moment on the server clock), and the next home from the server (as after a login)
    // agrees.
    [Fact]
    public void APrisonIsEmptiedWhenItsSlavesTimeEnds()
    {
        RoleState role = SkillHome.Enter("监牢辛");
        Home_Building prison = Captured(GameHarness.server.AddOtherRole("路人辛", 2, 1));
        long end = CGlobal.SystemTime + 3000;
        role.Building(prison.playerBuildingId).SlaveEnd = end;
        new Home_SendMessageHandler().getHomeInfo(role.Id);
        Assert.True(SkillHome.Until(delegate { return Home().getPrisonBuilding(role.Id)[0].salveEndTime == end; }));
        prison = Home().getPrisonBuilding(role.Id)[0];
        // the home entered again counts down to the new end
        GameHarness.Tap(Home_MainUI.Instance(), "ReturnMainCity");
        SkillHome.GoHome();
        Assert.Equal("路人辛", Home_Ctr.Instance().allNames[2].text);

        // the clock runs a second a second on its own thread
        System.DateTime giveUp = System.DateTime.Now.AddSeconds(6);
        while (CGlobal.SystemTime <= end && System.DateTime.Now < giveUp)
        {
            System.Threading.Thread.Sleep(50);
        }
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 0 && prison.salveId == CGlobal.QJ_NONE; }));
        Assert.Equal("监牢 Lv.1", Home_Ctr.Instance().allNames[2].text);

        new Home_SendMessageHandler().getHomeInfo(role.Id);
        GameHarness.Wait(20);
        Assert.Equal(CGlobal.QJ_NONE, Home().getPrisonBuilding(role.Id)[0].salveId);
        Assert.Equal("监牢 Lv.1", Home_Ctr.Instance().allNames[2].text);
    }

    // Every 5 minutes of the clock, a prison whose slave's gain waits to be collected has the
    // main screen's helper (ZhuJieMianGuide, with the UI root's guide kid) say so.
    [Fact]
    public void AWaitingGainIsToldEveryFiveMinutes()
    {
        SkillHome.Enter("监牢壬");
        Home_Building prison = Captured(GameHarness.server.AddOtherRole("路人壬", 2, 1));
        GameHarness.Tap(Ring(), "Work");
        GameHarness.Tap(GameHarness.Window(153).transform, "WorkType/Lingxiu");
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 2; }));
        GameHarness.Tap(Ring(), "SpeedUp");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return prison.prisonState == 3; }));

        // back in the city, the main screen's helper
        GameHarness.Tap(Home_MainUI.Instance(), "ReturnMainCity");
        Assert.True(SkillHome.Until(delegate { return Application.loadedLevelName == CGlobal.SCENE_NAME && ZhuJieMianGuide.Instance() != null; }));
        ZhuJieMianGuide helper = ZhuJieMianGuide.Instance();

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
    }
}
