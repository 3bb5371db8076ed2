using UnityEngine;
using Xunit;

// K. Dungeons: entering and leaving the first dungeon, clearing it (307), resetting (315) and sweeping
// (316) it, through the game's senders and handlers.
[Collection("Game")]
public class DungeonTests
{
    // Beats the monster that stands first in the scene's list; true once its award shows.
    static void BeatOneMonster()
    {
        BattleTests.Touch(Pve_Mgr.Instance().GetAllMonsters()[0]);
        Assert.True(GameHarness.RunUntil(delegate { return BattleTests.AwardText() != string.Empty; }, 3000));
        MyUI_SceneMgr.Instance().CloseUI(12);
        GameHarness.Wait(5);
    }

    [Fact]
    public void EnteringAndLeavingTheDungeon()
    {
        BattleTests.EnterDungeon("行者");
        Assert.Equal(BattleTests.Dungeon, Person_RoleInfo.Instance().sceneID);
        Assert.Equal(1, Person_RoleInfo.Instance().lastSceneID);
        // what the exit's confirmation (CreateSecondaryUI.ExitFubenCallBack) sends
        Sence_RequestServer.Instance().SenceChange(Person_RoleInfo.Instance().lastSceneID);
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "MainCity02" && GameObject.FindWithTag("Player") != null; }, 600));
        Assert.Equal(1, Person_RoleInfo.Instance().sceneID);
    }

    [Fact]
    public void ClearingResettingAndSweepingTheDungeon()
    {
        BattleTests.EnterDungeon("猎户");
        Pve_Mgr pve = Pve_Mgr.Instance();
        // sweeping a dungeon never cleared is not answered
        new Daily_SendMessageHandler().fubenClear(BattleTests.Dungeon);
        GameHarness.Wait(20);
        Assert.False(pve.isBeforeCompleteFb(BattleTests.Dungeon));

        for (int i = 0; i < 3; i++)
        {
            BeatOneMonster();
        }
        Assert.Empty(pve.GetAllMonsters());
        Assert.NotNull(GameObject.Find("mainCityGate(Clone)"));
        Assert.True(GameHarness.RunUntil(delegate { return pve.isTodayCompleteFb(BattleTests.Dungeon); }, 100));

        // sweeping it gives its monsters' rewards at once
        int gold = Person_RoleInfo.Instance().gold;
        new Daily_SendMessageHandler().fubenClear(BattleTests.Dungeon);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().gold == gold + 60; }, 100));

        // a reset (20 diamonds of 100) lets it be fought again today
        int diamonds = Person_RoleInfo.Instance().diamond;
        new Daily_SendMessageHandler().powerFBRest(1001);
        Assert.True(GameHarness.RunUntil(delegate { return !pve.isTodayCompleteFb(BattleTests.Dungeon); }, 100));
        Assert.Equal(1, pve.GetFbTodayResetCountById(BattleTests.Dungeon));
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().diamond == diamonds - 20; }, 100));

        // four more resets cost 80: the fifth finds too few diamonds
        for (int i = 0; i < 4; i++)
        {
            new Daily_SendMessageHandler().powerFBRest(1001);
        }
        Assert.True(GameHarness.RunUntil(delegate { return pve.GetFbTodayResetCountById(BattleTests.Dungeon) == 5; }, 100));
        new Daily_SendMessageHandler().powerFBRest(1001);
        GameHarness.Wait(20);
        Assert.Equal(5, pve.GetFbTodayResetCountById(BattleTests.Dungeon));
        Assert.Equal(0, Person_RoleInfo.Instance().diamond);
    }

    [Fact]
    public void TheOldModelChooserSwitchesBetweenSingleAndTeam()
    {
        GameObject screen = new GameObject("DupModelSelect");
        screen.SetActive(false);
        PVE_DupModelSelect select = screen.AddComponent<PVE_DupModelSelect>();
        select.parentObj = new GameObject("Parent");
        select.prefabObjs = new GameObject[] { new GameObject("Single"), new GameObject("Team") };
        PVE_DupModelSelect.sceneID = 0;
        screen.SetActive(true);
        GameHarness.Wait(1);
        Assert.Equal("Single(Clone)", select.parentObj.transform.GetChild(0).name);
        screen.SendMessage("TeamModel");
        GameHarness.Wait(1);
        Assert.Equal(1, select.parentObj.transform.childCount);
        Assert.Equal("Team(Clone)", select.parentObj.transform.GetChild(0).name);
        // the chosen model again changes nothing
        screen.SendMessage("TeamModel");
        screen.SendMessage("SingleModel");
        GameHarness.Wait(1);
        Assert.Equal("Single(Clone)", select.parentObj.transform.GetChild(0).name);
    }
}
