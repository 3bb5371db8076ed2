using System.Collections.Generic;
using UnityEngine;
using Xunit;

// M. The single arena (擂台): the game's own window, senders and handlers against the server stand-in,
// whose ranking opens with ten defenders (6001 strongest .. 6010 weakest, level 1).
[Collection("Game")]
public class ArenaTests
{
    // The arena window (UI 67) with what its code touches; PVP_ChallengeOther.Start asks for the
    // opponents (403) as it does when the window opens.
    public static PVP_ChallengeOther OpenArena()
    {
        GameObject root = new GameObject("PvPRankUI");
        root.SetActive(false);
        PVP_ChallengeOther ui = root.AddComponent<PVP_ChallengeOther>();
        ui.danren = Build.Child(root, "Danren");
        ui.paihang = Build.Child(root, "Paihang");
        ui.parentGrids = new UIGrid[] { Build.Add<UIGrid>(root, "SingleGrid"), Build.Add<UIGrid>(root, "RankGrid") };
        GameObject single = Build.Root("SinglePVP");
        single.AddComponent<SinglePVP>().textLabels = Labels(single, 4);
        GameObject rankRow = Build.Root("RankItem");
        PVP_RankItem rankItem = rankRow.AddComponent<PVP_RankItem>();
        rankItem.textLabels = Labels(rankRow, 4);
        rankItem.background = Build.Add<UISprite>(rankRow, "Background");
        rankItem.spriteNames = new string[] { "normal", "selected" };
        ui.prefabs = new GameObject[] { single, rankRow };
        ui.drLabels = Labels(root, 3);
        ui.rewardLeftTime = Build.Label(root, "RewardLeftTime", string.Empty);
        ui.myIndexLabel = Build.Label(root, "MyIndex", string.Empty);
        ui.militaryRankRewardButton = ImageButton(root, "MilitaryReward");
        ui.singlePVPRankRewardButton = ImageButton(root, "RankReward");
        ui.rankPanel = Build.Add<MyUIDraggablePanel>(root, "RankPanel");
        ui.rankPanel.gameObject.AddComponent<UIPanel>();
        ui.rankPanel.gameObject.AddComponent<SpringPanel>();
        Build.Child(ui.rankPanel.gameObject, "Content");
        ui.mulitaryRewards = Rewards(root, "Military");
        ui.rankingRewards1 = Rewards(root, "Ranking1");
        ui.rankingRewards2 = Rewards(root, "Ranking2");
        ui.rankingRewards3 = Rewards(root, "Ranking3");
        ui.challenge = Build.Child(root, "Challenge");
        Build.Add<TweenPosition>(ui.challenge, "Player01");
        Build.Add<TweenPosition>(ui.challenge, "Player02");
        Build.Add<TweenScale>(ui.challenge, "Texture");
        ui.challengeSelfInfo = Labels(ui.challenge, 4);
        ui.challengeOtherInfo = Labels(ui.challenge, 4);
        ui.challengeSelfModelParent = Build.Child(ui.challenge, "Self").transform;
        ui.challengeOtherModelParent = Build.Child(ui.challenge, "Other").transform;
        ui.challengeDelay = 0f;
        ui.rankPlayerShow = Build.Child(root, "RankPlayer");
        ui.rankPlayerName = Build.Label(ui.rankPlayerShow, "Name", string.Empty);
        ui.rankPlayerModelParent = Build.Child(ui.rankPlayerShow, "Model").transform;
        root.SetActive(true);
        Assert.True(GameHarness.RunUntil(delegate { return ui.GetMyIndex() != -1; }, 500));
        return ui;
    }

    static UILabel[] Labels(GameObject parent, int count)
    {
        UILabel[] labels = new UILabel[count];
        for (int i = 0; i < count; i++)
        {
            labels[i] = Build.Label(parent, "Label" + i, string.Empty);
        }
        return labels;
    }

    static UIImageButton ImageButton(GameObject parent, string name)
    {
        UIImageButton button = Build.Add<UIImageButton>(parent, name);
        button.gameObject.AddComponent<BoxCollider>();
        button.target = Build.Add<UISprite>(button.gameObject, "Background");
        Build.Label(button.gameObject, "Label", string.Empty);
        return button;
    }

    static AwardItem[] Rewards(GameObject parent, string name)
    {
        AwardItem[] items = new AwardItem[6];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Build.Add<AwardItem>(parent, name + i);
            items[i].gameObject.AddComponent<ClickShowToolTips>();
            Build.Child(items[i].gameObject, "Anim").SetActive(false);
        }
        return items;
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
        Assert.Equal(11, ui.GetMyIndex());
        Assert.Equal("11", ui.myIndexLabel.text);
        Assert.Equal(4, ui.parentGrids[0].transform.childCount);
        Assert.Equal("擂台守卫庚", ui.getAllRoleInfos()[0].m_name);

        ui.SendMessage("GoRank");
        Assert.True(GameHarness.RunUntil(delegate { return ui.parentGrids[1].transform.childCount == 10; }, 500));
        Assert.Equal("擂台守卫甲", ui.getAllRoleInfos()[0].m_name);
        Assert.Equal(6001, ui.getAllRoleInfos()[0].m_id);
        Assert.True(ui.PageNext());
        Assert.True(GameHarness.RunUntil(delegate { return ui.getAllRoleInfos().Count == 1; }, 500));
        Assert.Equal("擂主", ui.getAllRoleInfos()[0].m_name);
        Assert.False(ui.PageNext());
    }

    [Fact]
    public void ChallengeWinsThePlaceAndPushesRenownRankAndCounts()
    {
        GameHarness.EnterMainCity("挑战者");
        PVP_ChallengeOther ui = OpenArena();
        List<PVP_RoleInfo> opponents = ui.getAllRoleInfos();
        // the weakest defender (rank 10, level 1) is beaten by a level-1 challenger striking first
        ui.SetSelectedPlayer(opponents[opponents.Count - 1]);
        ui.ChallengeRandom();
        Person_RoleInfo me = Person_RoleInfo.Instance();
        Assert.True(GameHarness.RunUntil(delegate { return me.battleTimes == 1; }, 500));
        GameHarness.Wait(10);
        Assert.Equal(1, me.battleWinTimes);
        Assert.Equal(9, me.remainChallengeAmount);
        Assert.Equal(10, me.renown);
        Assert.Equal(1, me.rank);
        Assert.Equal("士卒", ui.drLabels[0].text);
        Assert.True(Pvp_Mgr.Instance().Group_self.Count > 0);

        Person_RequestServer.ChallengeRoleInfo(1);
        Assert.True(GameHarness.RunUntil(delegate { return ui.GetMyIndex() == 10; }, 500));

        // no attempts left: the window refuses before anything is sent
        me.remainChallengeAmount = 0;
        ui.ChallengeRandom();
        GameHarness.Wait(20);
        Assert.Equal(9, ServerRole().RemainChallenge);
    }

    [Fact]
    public void MoreAttemptsCostHeroTokens()
    {
        GameHarness.EnterMainCity("买次数");
        Person_RequestServer.AddChallengeTimes(2);
        GameHarness.Wait(20);
        Assert.Equal(10, Person_RoleInfo.Instance().remainChallengeAmount);

        ServerRole().Items.Add(new BagItem(47, 2, 2));
        Person_RequestServer.AddChallengeTimes(2);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().remainChallengeAmount == 12; }, 500));
    }

    [Fact]
    public void DailyRewardsAreClaimedOnceAndNeedBagRoom()
    {
        GameHarness.EnterMainCity("领奖");
        Person_RoleInfo me = Person_RoleInfo.Instance();
        // the military-rank reward holds a horn, which a full bag cannot take
        ServerRole().BagSlots = 1;
        new Daily_SendMessageHandler().GetPVPDailyReward(0);
        GameHarness.Wait(20);
        Assert.Equal(0, me.lastMilitaryRankRewardTime);
        ServerRole().BagSlots = 12;

        int gold = me.gold;
        new Daily_SendMessageHandler().GetPVPDailyReward(1);
        Assert.True(GameHarness.RunUntil(delegate { return me.lastSinglePVPRankRewardTime != 0; }, 500));
        GameHarness.Wait(10);
        // rank 11 is in the second band (up to 25): 3000 silver, 30 diamonds, 300 experience, 3 horns
        Assert.Equal(gold + 3000, me.gold);
        Assert.Equal(3, ServerRole().CountOf(47));

        long claimed = me.lastSinglePVPRankRewardTime;
        new Daily_SendMessageHandler().GetPVPDailyReward(1);
        GameHarness.Wait(20);
        Assert.Equal(claimed, me.lastSinglePVPRankRewardTime);
        Assert.Equal(gold + 3000, me.gold);
    }

    [Fact]
    public void MultiArenaHasNoBetsNorTeamsSignedUp()
    {
        GameHarness.EnterMainCity("观战");
        GameObject records = new GameObject("AddRecord");
        records.SetActive(false);
        AddRecord record = records.AddComponent<AddRecord>();
        record.grid = Build.Add<UIGrid>(records, "Grid");
        records.SetActive(true);

        GameObject vs = new GameObject("TeamVS");
        PVP_TeamVS teams = vs.AddComponent<PVP_TeamVS>();
        teams.teamGrid = Build.Add<UIGrid>(vs, "Teams");
        teams.teamMemberGrid = Build.Add<UIGrid>(vs, "Members");
        teams.stageLabel = Build.Label(vs, "Stage", string.Empty);
        teams.seasonLabel = Build.Label(vs, "Season", string.Empty);
        Person_RequestServer.GetMatchTeamInfo();
        Assert.True(GameHarness.RunUntil(delegate { return teams.seasonLabel.text == "第1赛季"; }, 500));
        Assert.Equal("第0轮", teams.stageLabel.text);
        Assert.Equal(0, record.grid.transform.childCount);
        Assert.Equal(0, teams.teamGrid.transform.childCount);
    }

    // the ranking page that holds the given rank
    static PVP_RoleInfo RankListed(PVP_ChallengeOther ui, int rank)
    {
        ui.SendMessage("GoRank");
        if (rank > 10)
        {
            Assert.True(GameHarness.RunUntil(delegate { return ui.parentGrids[1].transform.childCount > 0; }, 500));
            ui.PageNext();
        }
        PVP_RoleInfo found = null;
        Assert.True(GameHarness.RunUntil(delegate
        {
            found = ui.getAllRoleInfos().Find(delegate(PVP_RoleInfo r) { return r.m_index == rank; });
            return found != null;
        }, 500));
        return found;
    }

    [Fact]
    public void ChallengeFromTheRankingEndsAsAnArenaBattle()
    {
        GameHarness.EnterMainCity("榜挑战");
        PVP_ChallengeOther ui = OpenArena();
        ui.SelectRankPlayer(RankListed(ui, 10));
        ui.SendMessage("ChallengeRankList");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().battleTimes == 1; }, 500));
        Assert.Equal(2, Battle_Ctr.Instance().battleType);
        Assert.Equal(1, ServerRole().BattleWins);
        Person_RequestServer.ChallengeRoleInfo(1);
        Assert.True(GameHarness.RunUntil(delegate { return ui.GetMyIndex() == 10; }, 500));
    }

    [Fact]
    public void AnOpponentsHomeIsVisitedFromLevelTen()
    {
        GameHarness.EnterMainCity("串门");
        RoleState neighbour = GameHarness.server.AddOtherRole("邻居", 2, 12);
        GameHarness.server.JoinArena(neighbour);
        PVP_ChallengeOther ui = OpenArena();
        ui.SelectRankPlayer(RankListed(ui, 11));

        // level 1: the window refuses
        ui.SendMessage("GoHome");
        GameHarness.Wait(20);
        Assert.False(Home_Ctr.IsAtHome());

        Person_RoleInfo.Instance().level = 10;
        ui.SendMessage("GoHome");
        Assert.True(GameHarness.RunUntil(delegate { return Home_Ctr.IsAtHome() && Home_Ctr.homeOwnerId == neighbour.Id; }, 500));
    }
}
