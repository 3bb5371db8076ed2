using UnityEngine;
using Xunit;

// The world boss: the server stand-in's boss appears (1901), is struck (1904) and falls (1902);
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

    // a role (of the server's start level) in the main city when the stand-in's clock brings the boss
    // (NPC 6101) there, to (10, 16): at once, not 30 seconds after the start
    static BossBatBloodUI Appear(string name, short level)
    {
        GameHarness.EnterMainCity(name, level);
        Assert.True(GameHarness.RunUntil(delegate { return CreateSecondaryUI.Instance() != null; }, 500));
        GameHarness.server.BossAfterSeconds = 0;
        Assert.True(GameHarness.RunUntil(delegate { return BossBatBloodUI.Instance() != null && Pve_Mgr.Instance().GetNpcById(6101) != null; }, 3000));
        return BossBatBloodUI.Instance();
    }

    static bool Said(string text)
    {
        foreach (Chat_Message line in Chat_MessageRecord.getInstance().getChatSystemRecord())
        {
            if (line != null && line.content == text)
            {
                return true;
            }
        }
        return false;
    }

    // The boss comes on its own, told in chat (902); the bar's way to it ends in its fight, and a
    // strong role's fight takes all its health: it falls (1902), told in chat too.
    [Fact]
    public void TheBossComesOnItsOwnAndFallsToAStrongRole()
    {
        BossBatBloodUI bar = Appear("屠龙者", 99);
        Assert.True(GameHarness.RunUntil(delegate { return Said("龙王出现在清河镇，各路英雄速去讨伐！"); }, 300));
        Assert.Equal("3000/3000", bar.bloodLabel.text);
        GameHarness.Tap(bar, "FindPathBtn");
        Assert.True(GameHarness.RunUntil(delegate { return BossBatBloodUI.Instance() == null; }, 1500));
        Assert.True(GameHarness.RunUntil(delegate { return Said("龙王被屠龙者击败了"); }, 300));
    }

    [Fact]
    public void TheBarWalksToTheBoss()
    {
        BossBatBloodUI bar = Appear("寻龙", 1);
        RoleState me = GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id);
        GameHarness.Tap(bar, "FindPathBtn");
        Assert.True(TaskListen.Instance().IsAutoPath());
        Assert.True(GameHarness.RunUntil(delegate { return Vector2.Distance(new Vector2(me.X, me.Y), new Vector2(10f, 16f)) < 2f; }, 1500));
    }

    // A new role's fight takes some health off the boss (1904) and is lost: played to its end, the
    // role is dead and offered the revive (JSON type 7); the boss tapped again offers it again.
    [Fact]
    public void BeatenByTheBossARoleRevivesForDiamonds()
    {
        BossBatBloodUI bar = Appear("复活者", 1);
        RoleState me = GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id);
        Player player = Pve_Mgr.Instance().GetPlayerById(me.Id);
        GameHarness.Tap(bar, "FindPathBtn");
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null; }, 1500));
        Assert.Equal(1, player.dLDIsDie);
        Assert.Equal("花费10钻石立即复活", GameHarness.Dialog().message.text);
        Assert.Equal((3000 - me.BossDamage) + "/3000", bar.bloodLabel.text);
        Assert.True(me.BossDamage > 0);

        // too few diamonds: still dead
        me.Diamond = 5;
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        GameHarness.Wait(20);
        Assert.Equal(1, player.dLDIsDie);
        me.Diamond = 30;
        GameHarness.Wait(70);
        GameHarness.Tap(Pve_Mgr.Instance().GetNpcById(6101).gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null; }, 500));
        int diamonds = Person_RoleInfo.Instance().diamond;
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return player.dLDIsDie == 0; }, 500));
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().diamond == diamonds - 10; }, 100));
        Assert.Equal(20, me.Diamond);
    }
}
