using UnityEngine;
using Xunit;

// O. The world boss: the server stand-in's boss appears (1901), is struck (1904) and falls (1902);
// the damage ranking (1903) fills the ranking window (UI 93).
[Collection("Game")]
public class WorldBossTests
{
    [Fact(Skip = "hM unfinished: see the report")]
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

    [Fact(Skip = "hM unfinished: see the report")]
    public void DamageRankingShowsOwnRankAndRows()
    {
        GameHarness.EnterMainCity("伏魔");
        Assert.True(GameHarness.RunUntil(delegate { return CreateSecondaryUI.Instance() != null; }, 500));
        GameHarness.server.StartWorldBoss(1, 6101, 1000, 120);
        GameHarness.server.HitWorldBoss(GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id), 250);
        Assert.True(GameHarness.RunUntil(delegate { return BossBatBloodUI.Instance() != null; }, 500));

        GameObject root = new GameObject("BossBatRankUI");
        root.SetActive(false);
        BossBatRankUI ui = root.AddComponent<BossBatRankUI>();
        ui.rankRewards = Rewards(root, "Reward");
        ui.rank1Rewards = Rewards(root, "Rank1");
        ui.rank2Rewards = Rewards(root, "Rank2");
        ui.rank3Rewards = Rewards(root, "Rank3");
        ui.timeLabel = Build.Label(root, "Time", string.Empty);
        ui.targetSceneLabel = Build.Label(root, "Scene", string.Empty);
        ui.selfRankLabel = Build.Label(root, "SelfRank", string.Empty);
        ui.selfDamageLabel = Build.Label(root, "SelfDamage", string.Empty);
        ui.itemPanel = Build.Add<MyUIDraggablePanel>(root, "Panel");
        ui.itemPanel.gameObject.AddComponent<UIPanel>();
        ui.itemGrid = Build.Add<UIGrid>(ui.itemPanel.gameObject, "Grid");
        ui.itemPrefab = Build.Root("RankItem");
        BossBatRankItem row = ui.itemPrefab.AddComponent<BossBatRankItem>();
        row.textLabels = new UILabel[] { Build.Label(ui.itemPrefab, "Rank", ""), Build.Label(ui.itemPrefab, "Name", ""), Build.Label(ui.itemPrefab, "Damage", "") };
        row.tipLabel = Build.Label(ui.itemPrefab, "Tip", "");
        row.background = Build.Add<UISprite>(ui.itemPrefab, "Background");
        root.SetActive(true);

        Assert.True(GameHarness.RunUntil(delegate { return ui.selfDamageLabel.text == "250"; }, 500));
        Assert.Equal("1", ui.selfRankLabel.text);
        Assert.Equal("清河镇", ui.targetSceneLabel.text);
        Assert.Equal(10, ui.itemGrid.transform.childCount);
    }

    static AwardItem[] Rewards(GameObject parent, string name)
    {
        AwardItem[] items = new AwardItem[4];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Build.Add<AwardItem>(parent, name + i);
            items[i].sprite = Build.Add<UISprite>(items[i].gameObject, "Icon");
            items[i].gameObject.AddComponent<ClickShowToolTips>();
        }
        return items;
    }
}
