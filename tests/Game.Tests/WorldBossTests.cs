using UnityEngine;
using Xunit;

// O. The world boss: the server stand-in's boss appears (1901), is struck (1904) and falls (1902);
// the damage ranking (1903) fills the ranking window (UI 93).
[Collection("Game")]
public class WorldBossTests
{
    [Fact]
    public void BossBarFollowsTheBossUntilItFalls()
    {
        GameHarness.EnterMainCity("屠龙");
        Assert.True(GameHarness.RunUntil(delegate { return CreateSecondaryUI.Instance() != null; }, 500));
        GameHarness.server.StartWorldBoss(1, 6101, 1000, 120);
        Assert.True(GameHarness.RunUntil(delegate { return BossBatBloodUI.Instance() != null; }, 500));
        BossBatBloodUI bar = BossBatBloodUI.Instance();
        Assert.Equal(1, bar.GetTargetScene());
        Assert.Equal(6101, bar.GetBossNpcId());
        Assert.Equal("1000/1000", bar.bloodLabel.text);
        Assert.InRange(bar.GetLeftSeconds(), 110, 120);

        RoleState me = GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id);
        GameHarness.server.HitWorldBoss(me, 300);
        Assert.True(GameHarness.RunUntil(delegate { return bar.bloodLabel.text == "700/1000"; }, 500));
        GameHarness.server.HitWorldBoss(me, 900);
        Assert.True(GameHarness.RunUntil(delegate { return BossBatBloodUI.Instance() == null; }, 500));
    }

    [Fact]
    public void DamageRankingShowsOwnRankAndRows()
    {
        GameHarness.EnterMainCity("伏魔");
        Assert.True(GameHarness.RunUntil(delegate { return CreateSecondaryUI.Instance() != null; }, 500));
        GameHarness.server.StartWorldBoss(1, 6101, 1000, 120);
        GameHarness.server.HitWorldBoss(GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id), 250);
        Assert.True(GameHarness.RunUntil(delegate { return BossBatBloodUI.Instance() != null; }, 500));

        GameHarness.Tap(BossBatBloodUI.Instance(), "RankBtn");
        BossBatRankUI ui = GameHarness.Window(93).GetComponent<BossBatRankUI>();
        Assert.True(GameHarness.RunUntil(delegate { return ui.selfDamageLabel.text == "250"; }, 500));
        Assert.Equal("1", ui.selfRankLabel.text);
        Assert.Equal("清河镇", ui.targetSceneLabel.text);
        Assert.Equal(10, ui.itemGrid.transform.childCount);
        Assert.Equal("伏魔", ui.itemGrid.transform.GetChild(0).FindChild("Name").GetComponent<UILabel>().text);
        GameHarness.Tap(ui, "CloseBtn");
        Assert.Null(GameHarness.Window(93));
    }

    // a role in the main city when the boss (NPC 6101) appears there and stands at (10, 16)
    static BossBatBloodUI Appear(string name)
    {
        GameHarness.EnterMainCity(name);
        Assert.True(GameHarness.RunUntil(delegate { return CreateSecondaryUI.Instance() != null; }, 500));
        GameHarness.server.StartWorldBoss(1, 6101, 1000, 120);
        Assert.True(GameHarness.RunUntil(delegate { return BossBatBloodUI.Instance() != null && Pve_Mgr.Instance().GetNpcById(6101) != null; }, 500));
        return BossBatBloodUI.Instance();
    }

    [Fact]
    public void TheBarWalksToTheBoss()
    {
        BossBatBloodUI bar = Appear("寻龙");
        RoleState me = GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id);
        GameHarness.Tap(bar, "FindPathBtn");
        Assert.True(TaskListen.Instance().IsAutoPath());
        Assert.True(GameHarness.RunUntil(delegate { return Vector2.Distance(new Vector2(me.X, me.Y), new Vector2(10f, 16f)) < 2f; }, 1500));
    }

    [Fact]
    public void BeatenByTheBossARoleRevivesForDiamonds()
    {
        BossBatBloodUI bar = Appear("复活者");
        RoleState me = GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id);
        Player player = Pve_Mgr.Instance().GetPlayerById(me.Id);
        GameHarness.server.KillByBoss(me);
        Assert.True(GameHarness.RunUntil(delegate { return player.dLDIsDie == 1; }, 500));

        // talking to the boss offers the revive (JSON type 7)
        Task_RequestServer.MutualTask(6101);
        Assert.True(GameHarness.RunUntil(delegate { return GameObject.Find("CommonDialog(Clone)") != null; }, 500));
        CommonDialog dialog = GameHarness.Dialog();
        Assert.Equal("花费10元宝立即复活", dialog.message.text);

        // too few diamonds: still dead
        me.Diamond = 5;
        GameHarness.Tap(dialog.yesButton.gameObject);
        GameHarness.Wait(20);
        Assert.Equal(1, player.dLDIsDie);

        me.Diamond = 30;
        int diamonds = Person_RoleInfo.Instance().diamond;
        Task_RequestServer.MutualTask(6101);
        Assert.True(GameHarness.RunUntil(delegate { return GameObject.Find("CommonDialog(Clone)") != null; }, 500));
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return player.dLDIsDie == 0; }, 500));
        GameHarness.Wait(5);
        Assert.Equal(20, me.Diamond);
        Assert.Equal(diamonds - 10, Person_RoleInfo.Instance().diamond);
    }
}
