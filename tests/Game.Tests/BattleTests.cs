using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Battle: a monster of the first dungeon closes in on the player, PVE_State sends 401, the stand-in
// answers a whole battle script, and Battle_Ctr plays it on the frame loop to its end and award.
[Collection("Game")]
public class BattleTests
{
    public const int Dungeon = 100001;

    // A new role in the first dungeon (the chooser's first, entered alone), its three monsters made.
    public static void EnterDungeon(string name)
    {
        GameHarness.EnterMainCity(name);
        GameHarness.Tap(DungeonTests.OpenChooser(), "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate
        {
            return Application.loadedLevelName == "Fuben01" && GameObject.FindWithTag("Player") != null
                && Pve_Mgr.Instance().GetAllMonsters().Count == 3;
        }, 600));
    }

    // The player stands next to a monster: it closes in and starts the fight.
    public static void Touch(Transform monster)
    {
        GameObject.FindWithTag("Player").transform.position = monster.position + new Vector3(1f, 0f, 0f);
    }

    // the reward lines of the award panel (UI 12), empty until it shows
    public static string AwardText()
    {
        GameObject panel = MyUI_SceneMgr.Instance().GetSceneObj(12);
        return panel != null ? panel.GetComponent<Battle_AwardPanel>().describe_battleText.text : string.Empty;
    }

    [Fact]
    public void TouchingAMonsterPlaysTheFightToItsAward()
    {
        EnterDungeon("侠客");
        Person_RoleInfo role = Person_RoleInfo.Instance();
        int exp = role.experience;
        Transform monster = Pve_Mgr.Instance().GetMonsterByIndex(0);
        Touch(monster);

        Assert.True(GameHarness.RunUntil(delegate { return Battle_Scene.Instance() != null; }, 300));
        Assert.True(MyUI_SceneMgr.Instance().HasOpened(44));
        Assert.Equal(1, Battle_Ctr.Instance().Group_self.Count);
        Assert.Equal("山贼", Battle_Ctr.Instance().GetFirstEnemey().m_name);

        // each blow lands as the attack clip's event fires: the health bars drop, the bandit dies
        int cell = Battle_Ctr.Instance().GetFirstEnemey().m_index;
        Assert.True(GameHarness.RunUntil(delegate { return Battle_Ctr.Instance().GetBatObj(1, cell) != null; }, 100));
        Battle_Obj bandit = Battle_Ctr.Instance().GetBatObj(1, cell).GetComponent<Battle_Obj>();
        BloodValueProgress bars = MyUI_SceneMgr.Instance().GetSceneObj(44).GetComponent<BloodValueProgress>();
        int hp = bandit.GetHp();
        Assert.True(GameHarness.RunUntil(delegate { return bandit.GetHp() < hp; }, 300));
        Assert.True(bars.enemyCurValue < 1f);
        Assert.True(GameHarness.RunUntil(delegate { return bandit.GetHp() == 0; }, 1000));
        Assert.Equal(0f, bars.enemyCurValue);
        Assert.True(bars.selfCurValue < 1f);
        Assert.True(bandit.animation.IsPlaying("Dead"));

        Assert.True(GameHarness.RunUntil(delegate { return AwardText() != string.Empty; }, 3000));
        Assert.Null(Battle_Scene.Instance());
        Assert.True(Battle_Ctr.Instance().GetIsWin());
        BattleGains gains = Battle_Ctr.Instance().GetBattleGains();
        Assert.Equal(30, gains.experience);
        Assert.Equal("元宝： 20\n经验： 30\n", AwardText());
        Assert.Equal(2, Pve_Mgr.Instance().GetAllMonsters().Count);
        Assert.True(GameHarness.RunUntil(delegate { return role.experience == exp + 30; }, 100));
    }

    [Fact]
    public void TheFormationsMercenaryFightsBesideTheRole()
    {
        GameHarness.EnterMainCity("镖师");
        Person_RoleInfo role = Person_RoleInfo.Instance();
        // the mercenary a new role holds, put in cell 3 of formation 2 (the role in 5) in the team window
        Assert.Equal(1, Home_PlayerDataManage.getInstance().getAllSoldierInfos().Count);
        Home_SoldierInfo soldier = Home_PlayerDataManage.getInstance().getAllSoldierInfos()[0];
        TeamControl team = TeamTests.OpenTeamWindow();
        GameHarness.Tap(team, "Formations/2");
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().GetMatrixIndex() == 2; }, 100));
        Assert.Equal(5, Team_Mgr.Instance().GetMatrixPosition());
        TeamTests.Drop(TeamTests.Row(team, soldier.id).transform.FindChild("TeamList/TeamHead/ItemP"), team.rightSelectedmatrix[0].transform.FindChild("3/ItemP"));
        Assert.True(GameHarness.RunUntil(delegate { return soldier.matrixIndex == 3; }, 100));
        GameHarness.Tap(team, "CloseBtn");

        GameHarness.Tap(DungeonTests.OpenChooser(), "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Pve_Mgr.Instance() != null && Pve_Mgr.Instance().GetAllMonsters().Count == 3 && GameObject.FindWithTag("Player") != null; }, 600));
        Touch(Pve_Mgr.Instance().GetMonsterByIndex(1));
        Assert.True(GameHarness.RunUntil(delegate { return Battle_Scene.Instance() != null; }, 300));
        List<PlayerInfo> self = Battle_Ctr.Instance().Group_self;
        Assert.Equal(2, self.Count);
        Assert.Equal(3, self[0].m_index);
        Assert.Equal(soldier.id, self[0].m_id);
        Assert.Equal(5, self[1].m_index);
        Assert.Equal(role.Id, self[1].m_id);
        Assert.True(GameHarness.RunUntil(delegate { return AwardText() != string.Empty; }, 3000));
    }

    [Fact]
    public void TheSkipButtonEndsTheFightAtOnce()
    {
        EnterDungeon("急客");
        Touch(Pve_Mgr.Instance().GetMonsterByIndex(0));
        Assert.True(GameHarness.RunUntil(delegate { return Battle_Scene.Instance() != null; }, 300));
        // the fight has begun (the scene and the fight screen started)
        GameHarness.Wait(2);
        GameObject skip = MyUI_SceneMgr.Instance().GetSceneObj(44).GetComponent<Battle_UIScene>().skipBatButton;
        Assert.True(skip.activeSelf);
        skip.SendMessage("OnClick");
        GameHarness.Wait(2);
        Assert.Null(Battle_Scene.Instance());
        Assert.False(MyUI_SceneMgr.Instance().HasOpened(44));
        Assert.True(GameHarness.RunUntil(delegate { return AwardText() == "元宝： 20\n经验： 30\n"; }, 30));
    }

    [Fact]
    public void Task1005sFightPlaysTheLocalScriptAfterTheCameraGuides()
    {
        EnterDungeon("新手");
        // 1001-1003 done: 1005 accepted as 赵铁匠's dialog accepts it, its objective still open
        RoleState role = BagTests.Role();
        foreach (int id in new int[] { 1001, 1002, 1003 })
        {
            role.DoneTasks[id] = 1L;
        }
        TaskData task = TaskMgr.Instance().GetTaskByTaskID(1005);
        Task_RequestServer.AcceptTask(1005);
        Assert.True(GameHarness.RunUntil(delegate { return task.hasAccept; }, 300));
        Assert.False(task.IsComplete);
        Touch(Pve_Mgr.Instance().GetMonsterByIndex(1));

        // the local script (camp 1's line of LocalBattle): the camp's young hero against two bandits;
        // the fight waits for the raise/lower guide (UI 53), then the zoom guide (UI 54)
        Assert.True(GameHarness.RunUntil(delegate { return MyUI_SceneMgr.Instance().HasOpened(53); }, 300));
        Assert.Equal("少侠", Battle_Ctr.Instance().Group_self[0].m_name);
        Assert.Equal(2, Battle_Ctr.Instance().Group_enmy.Count);
        Assert.True(Battle_Ctr.Instance().IsGuidingHigh());
        Assert.True(GameHarness.RunUntil(delegate { return MyUI_SceneMgr.Instance().HasOpened(54); }, 300));
        Assert.False(MyUI_SceneMgr.Instance().HasOpened(53));
        Assert.True(GameHarness.RunUntil(delegate { return !MyUI_SceneMgr.Instance().HasOpened(54); }, 300));

        Assert.True(GameHarness.RunUntil(delegate { return MyUI_SceneMgr.Instance().HasOpened(12); }, 3000));
        Assert.True(Battle_Ctr.Instance().GetIsWin());
        Assert.Null(Pve_Mgr.Instance().GetMonsterByIndex(1));
        // the server saw no fight; another bandit's counts
        Assert.Empty(role.Killed);
        HomeTests.Click(MyUI_SceneMgr.Instance().GetSceneObj(12).transform.Find("CloseBtn").gameObject);
        Touch(Pve_Mgr.Instance().GetMonsterByIndex(0));
        Assert.True(GameHarness.RunUntil(delegate { return task.conditions[0].curCount == 1; }, 3000));
        Assert.False(task.IsComplete);
    }
}
