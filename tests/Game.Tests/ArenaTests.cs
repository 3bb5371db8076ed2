using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The single arena (擂台, UI 67) from the main screen's button, and the team match (UI 22), against
// the server stand-in, whose ranking opens with ten defenders (6001 strongest .. 6010 weakest, level 1).
[Collection("Game")]
public class ArenaTests
{
    // The arena window as the main screen's button opens it; its Start asks for the opponents (403).
    public static PVP_ChallengeOther OpenArena()
    {
        GameHarness.TapMenu("PvPRankUI");
        PVP_ChallengeOther ui = GameHarness.Window(67).GetComponent<PVP_ChallengeOther>();
        Assert.True(GameHarness.RunUntil(delegate { return ui.GetMyIndex() != -1; }, 500));
        return ui;
    }

    // the arena window closed and opened again after a fight (it stays open through it)
    static PVP_ChallengeOther Reopened()
    {
        Assert.True(GameHarness.RunUntil(delegate { return Battle_Scene.Instance() == null; }, 3000));
        GameHarness.Tap(GameHarness.Window(67).transform, "CloseBtn");
        return OpenArena();
    }

    static string Text(Transform row, int label)
    {
        return row.FindChild("Label" + label).GetComponent<UILabel>().text;
    }

    // the ranking's row of that place, on the page that holds it, tapped
    static void TapRanked(PVP_ChallengeOther ui, int rank)
    {
        GameHarness.Tap(ui, "RankBtn");
        Transform grid = ui.parentGrids[1].transform;
        Assert.True(GameHarness.RunUntil(delegate { return grid.childCount == 10; }, 500));
        if (rank > 10)
        {
            GameHarness.Tap(ui, "Paihang/NextBtn");
            Assert.True(GameHarness.RunUntil(delegate { return Text(grid.GetChild(0), 0) == "11"; }, 500));
        }
        GameHarness.Tap(grid.GetChild((rank - 1) % 10).gameObject);
    }

    static RoleState ServerRole()
    {
        return GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id);
    }

    [Fact]
    public void ArenaListsOpponentsAboveAndTheRankingByPage()
    {
        GameHarness.EnterMainCity("擂主");
        PVP_ChallengeOther ui = OpenArena();
        // a new role joins below the ten defenders and sees the four above it
        Assert.Equal("11", ui.myIndexLabel.text);
        Transform single = ui.parentGrids[0].transform;
        Assert.Equal(4, single.childCount);
        Assert.Equal("擂台守卫庚", Text(single.GetChild(0), 0));

        GameHarness.Tap(ui, "RankBtn");
        Transform grid = ui.parentGrids[1].transform;
        Assert.True(GameHarness.RunUntil(delegate { return grid.childCount == 10; }, 500));
        Assert.Equal("擂台守卫甲", Text(grid.GetChild(0), 1));
        GameHarness.Tap(ui, "Paihang/NextBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Text(grid.GetChild(0), 1) == "擂主"; }, 500));
        Assert.Equal("11", Text(grid.GetChild(0), 0));
    }

    [Fact]
    public void ChallengeWinsThePlaceAndPushesRenownRankAndCounts()
    {
        GameHarness.EnterMainCity("挑战者");
        PVP_ChallengeOther ui = OpenArena();
        // the weakest above (rank 10, level 1), tapped, is beaten by a level-1 challenger striking first
        Transform single = ui.parentGrids[0].transform;
        GameHarness.Tap(single.GetChild(single.childCount - 1).gameObject);
        Assert.True(ui.challenge.activeSelf);
        Person_RoleInfo me = Person_RoleInfo.Instance();
        // the fight plays in its scene and UI 44, then the arena window opens again with the result
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Window(44) != null; }, 500));
        Assert.Equal(2, Battle_Ctr.Instance().battleType);
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Window(67) != null && PVP_ChallengeOther.Instance().pvpAwardObject.activeSelf; }, 3000));
        ui = PVP_ChallengeOther.Instance();
        Assert.Equal(1, me.battleWinTimes);
        Assert.Equal(1, me.rank);
        Assert.Equal("挑战成功\n当前排名: 10", ui.pvpAwardObject.GetComponent<PVP_Award>().resultLabel.text);
        Assert.Equal("10", ui.myIndexLabel.text);
        Assert.Equal(new string[] { "士卒", "10", "9" }, new string[] { ui.drLabels[0].text, ui.drLabels[1].text, ui.drLabels[2].text });
        Assert.Empty(Battle_Ctr.Instance().Group_self);
        GameHarness.Tap(ui, "Award/CloseBtn");

        // a BattleTop fight after it still plays
        GameHarness.Tap(ui, "CloseBtn");
        BattleTopUI top = BattleTopTests.Open();
        GameHarness.Tap(top.gridParents[0].transform.GetChild(3).gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Window(44) != null; }, 500));
        Assert.Equal(4, Battle_Ctr.Instance().battleType);
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Window(82) != null && BattleTopUI.Instance().overAwardPanel.activeSelf; }, 3000));
        GameHarness.Tap(BattleTopUI.Instance(), "CloseBtn");

        // no attempts left: the window refuses before anything is sent
        me.remainChallengeAmount = 0;
        ui = OpenArena();
        GameHarness.Tap(ui.parentGrids[0].transform.GetChild(0).gameObject);
        Assert.Equal("当天剩余挑战次数不足", TeamTests.Tip());
        Assert.False(ui.challenge.activeSelf);
    }

    [Fact]
    public void MoreAttemptsCostHeroTokens()
    {
        GameHarness.EnterMainCity("买次数");
        // what the old attempts dialog (AddChallenge.OK, which nothing in the game opens) sends
        Person_RequestServer.AddChallengeTimes(2);
        GameHarness.Wait(20);
        Assert.Equal(10, Person_RoleInfo.Instance().remainChallengeAmount);

        ServerRole().Items.Add(new BagItem(47, 2, 2));
        Person_RequestServer.AddChallengeTimes(2);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().remainChallengeAmount == 12; }, 500));
    }

    // the arena's add button offers the attempts commodity (6002); bought, the attempts rise by one
    [Fact]
    public void MoreAttemptsAreBoughtFromTheArenasButton()
    {
        GameHarness.EnterMainCity("买擂台帖");
        PVP_ChallengeOther ui = OpenArena();
        GameHarness.Tap(ui, "AddTimesBtn");
        Shop_UI_Show buy = GameHarness.Window(74).GetComponent<Shop_UI_Show>();
        Assert.Equal("擂台帖", buy.buyItemName.text);
        GameHarness.Tap(buy, "BuyBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ui.drLabels[2].text == "11"; }, 300));
        Assert.Equal(11, Person_RoleInfo.Instance().remainChallengeAmount);
    }

    [Fact]
    public void DailyRewardsAreClaimedOnceAndNeedBagRoom()
    {
        GameHarness.EnterMainCity("领奖");
        Person_RoleInfo me = Person_RoleInfo.Instance();
        // the military-rank reward holds a horn, which a full bag cannot take
        ServerRole().BagSlots = 1;
        PVP_ChallengeOther ui = OpenArena();
        GameHarness.Tap(ui, "MilitaryRewardBtn");
        GameHarness.Wait(20);
        Assert.Equal(0, me.lastMilitaryRankRewardTime);
        ServerRole().BagSlots = 12;

        // rank 11 is in the second band (up to 25): 3000 silver, 30 diamonds, 300 experience, 3 horns
        int gold = me.gold;
        GameHarness.Tap(ui, "RankRewardBtn");
        Assert.True(GameHarness.RunUntil(delegate { return me.lastSinglePVPRankRewardTime != 0; }, 500));
        GameHarness.Wait(10);
        Assert.Equal(gold + 3000, me.gold);
        Assert.Equal(3, Item_Mgr.Instance().getItemCountByID(47));
        // claimed, its button is greyed until tomorrow
        Assert.False(ui.singlePVPRankRewardButton.collider.enabled);
    }

    [Fact]
    public void TheTeamMatchWindowHasNoBetsNorTeamsSignedUp()
    {
        GameHarness.EnterMainCity("观战");
        GameHarness.TapMenu("PVPTeamMatch");
        PVP_TeamVS teams = GameHarness.Window(22).GetComponent<PVP_TeamVS>();
        AddRecord record = teams.GetComponentInChildren<AddRecord>();
        // the records are asked for as the window opens; the match table by its sender (no caller in the game)
        Person_RequestServer.GetMatchTeamInfo();
        Assert.True(GameHarness.RunUntil(delegate { return teams.seasonLabel.text == "第1赛季"; }, 500));
        Assert.Equal("第0轮", teams.stageLabel.text);
        Assert.Equal(0, record.grid.transform.childCount);
        Assert.Equal(0, teams.teamGrid.transform.childCount);
        GameHarness.Tap(teams, "CloseBtn");
        Assert.Null(GameHarness.Window(22));
    }

    [Fact]
    public void ChallengeFromTheRankingEndsAsAnArenaBattle()
    {
        GameHarness.EnterMainCity("榜挑战");
        PVP_ChallengeOther ui = OpenArena();
        // oneself is not challenged
        TapRanked(ui, 11);
        GameHarness.Tap(ui, "Paihang/RankPlayer/ChallengeBtn");
        Assert.Equal("不能挑战自己", TeamTests.Tip());

        TapRanked(ui, 10);
        Assert.Equal("擂台守卫癸", ui.rankPlayerName.text);
        GameHarness.Tap(ui, "Paihang/RankPlayer/ChallengeBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().battleTimes == 1; }, 500));
        Assert.Equal(2, Battle_Ctr.Instance().battleType);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().battleWinTimes == 1; }, 100));
        Assert.Equal("10", Reopened().myIndexLabel.text);
    }

    [Fact]
    public void AnOpponentsHomeIsVisitedFromLevelTen()
    {
        GameHarness.EnterMainCity("串门");
        RoleState neighbour = GameHarness.server.AddOtherRole("邻居", 2, 12);
        GameHarness.server.JoinArena(neighbour);
        PVP_ChallengeOther ui = OpenArena();
        TapRanked(ui, 11);
        Assert.Equal("邻居", ui.rankPlayerName.text);

        // level 1: the window refuses
        GameHarness.Tap(ui, "Paihang/RankPlayer/GoHomeBtn");
        Assert.Equal("人物等级达到10才可执行该操作", TeamTests.Tip());
        Assert.False(Home_Ctr.IsAtHome());

        Person_RoleInfo.Instance().level = 10;
        GameHarness.Tap(ui, "Paihang/RankPlayer/GoHomeBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Home_Ctr.IsAtHome() && Home_Ctr.homeOwnerId == neighbour.Id; }, 500));
    }
}
