using System;
using UnityEngine;
using Xunit;

// BattleTop (战神榜, UI 82) from the main screen's button: the ranking opens with the server
// stand-in's ten defenders, the weakest (6010) at rank 10.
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

    // the window as the main screen's button opens it, its opponents listed (414)
    public static BattleTopUI Open()
    {
        GameHarness.TapMenu("BattleTopUI");
        BattleTopUI ui = GameHarness.Window(82).GetComponent<BattleTopUI>();
        Assert.True(GameHarness.RunUntil(delegate { return ui.gridParents[0].transform.childCount == 4; }, 500));
        return ui;
    }

    static string Text(Transform row, int label)
    {
        return row.FindChild("Label" + label).GetComponent<UILabel>().text;
    }

    [Fact]
    public void OpponentsRankingAndAPlayersDetails()
    {
        GameHarness.EnterMainCity("榜上客");
        BattleTopUI ui = Open();
        // place 11, five attempts; the four above
        Assert.Equal("11", ui.myInfors[2].text);
        Assert.Equal("5", ui.myInfors[1].text);
        Assert.Equal("名次:7", Text(ui.gridParents[0].transform.GetChild(0), 1));

        GameHarness.Tap(ui, "Challengeable/RankBtn");
        Transform grid = ui.gridParents[1].transform;
        Assert.True(GameHarness.RunUntil(delegate { return grid.childCount == 10 && Text(grid.GetChild(0), 0) == "1"; }, 500));
        GameHarness.Tap(ui, "Ranking/NextBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Text(grid.GetChild(0), 1) == "榜上客"; }, 500));
        GameHarness.Tap(ui, "Ranking/PreviousBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Text(grid.GetChild(1), 0) == "2"; }, 500));

        // the second's details (417): name and camp, the rank's halo on the model
        GameHarness.Tap(grid.GetChild(1).gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return ui.rankPlayerShow.activeSelf; }, 500));
        Assert.Equal(Text(grid.GetChild(1), 1), ui.rankPlayerName.text);
        Assert.Equal(2, Data().getCurrenBattleTopRankPlayerById(6002).camp);
    }

    [Fact]
    public void AWinTakesThePlaceRaisesTheStreakAndStartsTheCooldown()
    {
        GameHarness.EnterMainCity("战神");
        BattleTopUI ui = Open();
        Transform weakest = ui.gridParents[0].transform.GetChild(3);
        Assert.Equal("名次:10", Text(weakest, 1));
        GameHarness.Tap(weakest.gameObject);
        // another opponent tapped during the challenge's intro is refused and changes nothing
        GameHarness.Tap(ui.gridParents[0].transform.GetChild(0).gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Data().battleTopContinueWinTimes == 1; }, 500));
        Assert.Equal(4, Battle_Ctr.Instance().battleType);

        // after the fight the window shows the result, then the new place and the cooldown
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Window(82) != null && BattleTopUI.Instance().overAwardPanel.activeSelf; }, 3000));
        ui = BattleTopUI.Instance();
        GameHarness.Tap(ui, "Award/CloseBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ui.myInfors[2].text == "10"; }, 500));
        Assert.Equal("4", ui.myInfors[1].text);
        GameHarness.Tap(ui.gridParents[0].transform.GetChild(0).gameObject);
        Assert.Equal("挑战冷却中", TeamTests.Tip());

        // clearing the cooldown costs 5 diamonds per started 30 s (5 minutes: 50)
        int diamonds = Person_RoleInfo.Instance().diamond;
        GameHarness.Tap(ui, "Challengeable/SpeedUpBtn");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return ui.leftTime.text == "--:--:--"; }, 500));
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().diamond == diamonds - 50; }, 100));
    }

    [Fact]
    public void StreakAndRankRewards()
    {
        GameHarness.EnterMainCity("领赏");
        // no streak of 3 nor a rank yesterday: nothing to claim
        BattleTopUI ui = Open();
        Assert.False(ui.getComboRewardButton.collider.enabled);
        GameHarness.Tap(ui, "Challengeable/RankBtn");
        Assert.False(ui.getRankRewardButton.collider.enabled);
        GameHarness.Tap(ui, "CloseBtn");

        // a streak of 3 and the daily settlement at the stand-in's day change, told in chat (rank 11):
        // 500 silver and a horn, then 1000 silver
        ServerRole().TopWinStreak = 3;
        GameHarness.server.Day = DateTime.Today.AddDays(-1);
        Assert.True(GameHarness.RunUntil(delegate { return Chat_MessageRecord.getInstance().getChatSystemRecord()[1] != null; }, 3000));
        Assert.Equal("战神榜今日排名已结算，可领取排名奖励", Chat_MessageRecord.getInstance().getChatSystemRecord()[1].content);
        int gold = Person_RoleInfo.Instance().gold;
        ui = Open();
        GameHarness.Tap(ui, "Challengeable/ComboRewardBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().gold == gold + 500; }, 500));
        Assert.Equal("0", ui.myInfors[0].text);
        GameHarness.Tap(ui, "Challengeable/RankBtn");
        GameHarness.Tap(ui, "Ranking/RankRewardBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().gold == gold + 1500; }, 500));
    }

    [Fact]
    public void AttemptsAreBoughtInTheShop()
    {
        GameHarness.EnterMainCity("买战帖");
        BattleTopUI ui = Open();
        int diamonds = Person_RoleInfo.Instance().diamond;
        // the commodity BattleTopUI.AddChallengeTimes opens the shop at: 10 diamonds an attempt
        int commodity = QJFile.Instance().getConstantTableValue("increase_battle_chance_goods_id");
        ShopMgr.Instance().PurchaseCommodity(commodity, 2);
        Assert.True(GameHarness.RunUntil(delegate { return ui.myInfors[1].text == "7"; }, 500));
        GameHarness.Wait(10);
        Assert.Equal(diamonds - 20, Person_RoleInfo.Instance().diamond);
    }
}
