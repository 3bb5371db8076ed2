using UnityEngine;
using Xunit;

// N. BattleTop (战神榜): the game's senders and handlers fill BattleTop_DataManage (the window reads it);
// the ranking opens with the server stand-in's ten defenders, the weakest (6010) at rank 10.
[Collection("Game")]
public class BattleTopTests
{
    static BattleTop_DataManage Data()
    {
        return BattleTop_DataManage.getInstance();
    }

    static RoleState ServerRole()
    {
        return GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id);
    }

    // the opponents list (414), as the window asks for it when it opens
    static void Refresh(BattleTop_SendMessageHandler send)
    {
        Data().battleTopSelfRank = 0;
        send.getCanBattlePlayerData();
        Assert.True(GameHarness.RunUntil(delegate { return Data().battleTopSelfRank != 0; }, 500));
    }

    [Fact]
    public void OpponentsRankingAndAPlayersDetails()
    {
        GameHarness.EnterMainCity("榜上客");
        BattleTop_SendMessageHandler send = new BattleTop_SendMessageHandler();
        Refresh(send);
        Assert.Equal(11, Data().battleTopSelfRank);
        Assert.Equal(4, Data().getCurrentCanBattlePlayer().Count);
        Assert.Equal(5, Data().battleTopCanBattleTimes);

        send.getBattleTopRankData(1);
        Assert.True(GameHarness.RunUntil(delegate { return Data().getCurrentBattleTopRankPlayer().Count == 10; }, 500));
        Assert.Equal(6001, Data().getCurrentBattleTopRankPlayer()[0].id);
        send.getBattleTopRankData(2);
        Assert.True(GameHarness.RunUntil(delegate { return Data().getCurrentBattleTopRankPlayer().Count == 1; }, 500));
        Assert.Equal("榜上客", Data().getCurrentBattleTopRankPlayer()[0].name);

        send.getBattleTopRankData(1);
        Assert.True(GameHarness.RunUntil(delegate { return Data().getCurrentBattleTopRankPlayer().Count == 10; }, 500));
        Data().getCurrenBattleTopRankPlayerById(6002).camp = 0;
        send.inquiryRankPlayerInfo(2, 6002);
        Assert.True(GameHarness.RunUntil(delegate { return Data().getCurrenBattleTopRankPlayerById(6002).camp == 2; }, 500));
    }

    [Fact]
    public void AWinTakesThePlaceRaisesTheStreakAndStartsTheCooldown()
    {
        GameHarness.EnterMainCity("战神");
        BattleTop_SendMessageHandler send = new BattleTop_SendMessageHandler();
        Refresh(send);
        BattleTop_Player weakest = Data().getCurrentCanBattlePlayer()[3];
        Assert.Equal(6010, weakest.id);
        send.battleTopStartBattle(weakest.BattleTopRank, weakest.id);
        Assert.True(GameHarness.RunUntil(delegate { return Data().battleTopContinueWinTimes == 1; }, 500));
        Assert.Equal(4, Battle_Ctr.Instance().battleType);
        Refresh(send);
        Assert.Equal(10, Data().battleTopSelfRank);
        Assert.Equal(4, Data().battleTopCanBattleTimes);
        Assert.True(Data().getBattleTopBattleTime() > TimeControl.SwitchServerTime(CGlobal.SystemTime));

        // the opponent's place has changed: refused, nothing spent
        send.battleTopStartBattle(10, 6010);
        GameHarness.Wait(20);
        Assert.Equal(4, ServerRole().TopTimes);

        // clearing the cooldown costs 5 diamonds per started 30 s (5 minutes: 50)
        int diamonds = Person_RoleInfo.Instance().diamond;
        send.battleTopReduceTime();
        Assert.True(GameHarness.RunUntil(delegate { return Data().getBattleTopBattleTime() < TimeControl.SwitchServerTime(CGlobal.SystemTime); }, 500));
        GameHarness.Wait(10);
        Assert.Equal(diamonds - 50, Person_RoleInfo.Instance().diamond);
    }

    [Fact]
    public void StreakAndRankRewards()
    {
        GameHarness.EnterMainCity("领赏");
        BattleTop_SendMessageHandler send = new BattleTop_SendMessageHandler();
        Refresh(send);
        int gold = Person_RoleInfo.Instance().gold;

        // no streak of 3 yet: refused; with one, 500 silver and a horn, the streak back to 0
        send.getContinueWinEncourage();
        GameHarness.Wait(20);
        Assert.Equal(gold, Person_RoleInfo.Instance().gold);
        ServerRole().TopWinStreak = 3;
        Data().battleTopContinueWinTimes = 3;
        send.getContinueWinEncourage();
        Assert.True(GameHarness.RunUntil(delegate { return Data().battleTopContinueWinTimes == 0; }, 500));
        GameHarness.Wait(10);
        Assert.Equal(gold + 500, Person_RoleInfo.Instance().gold);

        // no rank yesterday: refused; after the daily settlement rank 11 takes its reward
        send.getRankEncourage();
        GameHarness.Wait(20);
        Assert.Equal(0, ServerRole().TopLastRankReward);
        GameHarness.server.SettleBattleTop();
        send.getRankEncourage();
        Assert.True(GameHarness.RunUntil(delegate { return ServerRole().TopLastRankReward != 0; }, 500));
        GameHarness.Wait(10);
        Assert.Equal(gold + 1500, Person_RoleInfo.Instance().gold);
    }

    [Fact]
    public void AttemptsAreBoughtInTheShop()
    {
        ShopTests.EnterWithFreshShop("买战帖");
        Refresh(new BattleTop_SendMessageHandler());
        int diamonds = Person_RoleInfo.Instance().diamond;
        // the commodity BattleTopUI.AddChallengeTimes opens the shop at: 10 diamonds an attempt
        int commodity = QJFile.Instance().getConstantTableValue("increase_battle_chance_goods_id");
        ShopMgr.Instance().PurchaseCommodity(commodity, 2);
        Assert.True(GameHarness.RunUntil(delegate { return Data().battleTopCanBattleTimes == 7; }, 500));
        GameHarness.Wait(10);
        Assert.Equal(diamonds - 20, Person_RoleInfo.Instance().diamond);
    }
}
