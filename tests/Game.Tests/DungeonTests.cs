using System;
using UnityEngine;
using Xunit;

// Dungeons: the chooser (UI 64) from the main screen's button, entering the first dungeon, clearing,
// leaving and sweeping it, the party queue; from the activity hub the dragon-city trial (45) and the nine-path samsara (86).
[Collection("Game")]
public class DungeonTests
{
    // Beats the monster that stands first in the scene's list; true once its award shows.
    static void BeatOneMonster()
    {
        BattleTests.Touch(Pve_Mgr.Instance().GetAllMonsters()[0]);
        Assert.True(GameHarness.RunUntil(delegate { return BattleTests.AwardText() != string.Empty; }, 3000));
        GameHarness.Tap(GameHarness.Window(12).transform, "CloseBtn");
    }

    // Beats the first dungeon's three bandits. The gate out appears where the last one stands as the one
    // before it falls: the player meets it three steps off that spot.
    static void BeatTheBandits()
    {
        Pve_Mgr pve = Pve_Mgr.Instance();
        BeatOneMonster();
        BattleTests.Touch(pve.GetAllMonsters()[0]);
        Assert.True(GameHarness.RunUntil(delegate { return pve.GetAllMonsters().Count == 1; }, 3000));
        Assert.Null(GameObject.FindWithTag("Door"));
        GameObject.FindWithTag("Player").transform.position = pve.GetAllMonsters()[0].position + new Vector3(3f, 0f, 0f);
        Assert.True(GameHarness.RunUntil(delegate { return pve.GetAllMonsters().Count == 0; }, 3000));
        Assert.True(GameHarness.RunUntil(delegate { return BattleTests.AwardText() != string.Empty; }, 3000));
        GameHarness.Tap(GameHarness.Window(12).transform, "CloseBtn");
    }

    // the chooser as the main screen's button opens it (it starts on the next frame)
    public static DungeonSelect OpenChooser()
    {
        GameHarness.TapMenu("OpenDungeon");
        GameHarness.Wait(3);
        return GameHarness.Window(64).GetComponent<DungeonSelect>();
    }

    // a new role at the level that opens an entry of the activity hub
    static void EnterAtLevel(string name, short level)
    {
        GameHarness.EnterMainCity(name);
        RoleState role = GameHarness.server.FindRoleByName(name);
        SkillHome.Update(role, delegate { role.Level = level; });
    }

    // a window as the activity hub's entry opens it (the hub from the main screen's button)
    static GameObject FromHub(string entry, int id)
    {
        GameHarness.TapMenu("ActivityPanel");
        GameHarness.Tap(GameHarness.Window(48).transform, entry);
        GameHarness.Wait(2);
        return GameHarness.Window(id);
    }

    [Fact]
    public void TheChooserShowsTheDungeonsDifficultiesAndEntersOne()
    {
        GameHarness.EnterMainCity("选路人");
        DungeonSelect select = OpenChooser();
        // the first chapter, easy: its story, its energy and the camp's drop
        Assert.Equal("第一章·竹林", select.curTitle.text);
        Assert.Equal("城外竹林中的小路，近来常有山贼出没。", select.curDescription.text);
        Assert.Equal("所需精力5/100", select.needEnergy.text);
        Assert.Equal(1, select.dungeonDropGrid.transform.childCount);
        Assert.Equal("第一章·竹林\n[00ff00]等级1", select.dungeonChooseItem.transform.FindChild("Name").GetComponent<UILabel>().text);
        GameHarness.Tap(select, "HardBtn");
        Assert.Equal("竹林深处山贼的老巢，更为凶险。", select.curDescription.text);
        Assert.Equal("所需精力10/100", select.needEnergy.text);
        // the party dungeons: only the second chapter, hard
        GameHarness.Tap(select, "PartyBtn");
        Assert.Equal("第二章·山寨", select.curTitle.text);
        Assert.Equal("山寨的深处，须两人同往。", select.curDescription.text);
        Assert.True(select.joinBtn.gameObject.activeSelf);
        Assert.False(select.startBtn.gameObject.activeSelf);

        // alone, the first chapter's easy way is entered
        GameHarness.Tap(select, "SingleBtn");
        GameHarness.Tap(select, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Person_RoleInfo.Instance().sceneID == BattleTests.Dungeon; }, 600));
        // from a dungeon the chooser does not open
        GameHarness.TapMenu("OpenDungeon");
        Assert.Equal("已经在副本中,不能打开副本选择界面", TeamTests.Tip());
        Assert.Null(GameHarness.Window(64));
    }

    [Fact]
    public void AClearedDungeonIsLeftAndSwept()
    {
        GameHarness.EnterMainCity("猎户");
        // a dungeon never cleared is not swept
        GameHarness.Tap(OpenChooser(), "ClearBtn");
        Assert.Equal("只有通过一次后的副本才可以进行扫荡", TeamTests.Tip());
        GameHarness.Tap(GameHarness.Window(64).transform, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate
        {
            return Application.loadedLevelName == "Fuben01" && GameObject.FindWithTag("Player") != null
                && Pve_Mgr.Instance().GetAllMonsters().Count == 3;
        }, 600));
        Pve_Mgr pve = Pve_Mgr.Instance();
        BeatTheBandits();
        Assert.NotNull(GameObject.Find("mainCityGate(Clone)"));
        Assert.True(GameHarness.RunUntil(delegate { return pve.isTodayCompleteFb(BattleTests.Dungeon); }, 100));

        // the main screen's exit asks first, then takes the player back to the town left
        LeaveDungeon();
        Assert.Equal(1, Person_RoleInfo.Instance().sceneID);

        // swept, it gives its monsters' rewards 5 seconds later, in a row of the sweep panel
        int gold = Person_RoleInfo.Instance().gold;
        DungeonSelect select = OpenChooser();
        GameHarness.Tap(select, "ClearBtn");
        GameHarness.Tap(select, "Sweep/StartBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().gold == gold + 60; }, 300));
        Assert.Equal(1, select.fbClearState.encourageGrid.transform.childCount);
    }

    // The dungeon left by the main screen's exit, for the town it came from.
    static void LeaveDungeon()
    {
        GameHarness.Tap(CreateSecondaryUI.Instance(), "AnchorTopRight/FubenExit");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "MainCity02" && GameObject.FindWithTag("Player") != null; }, 600));
    }

    // The chooser's way entered (the hard one when asked), its monsters there.
    static void EnterFromChooser(bool hard, int monsters)
    {
        DungeonSelect select = OpenChooser();
        if (hard)
        {
            GameHarness.Tap(select, "HardBtn");
        }
        GameHarness.Tap(select, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate
        {
            return Application.loadedLevelName == "Fuben01" && GameObject.FindWithTag("Player") != null
                && Pve_Mgr.Instance().GetAllMonsters().Count == monsters;
        }, 600));
    }

    // Every fight's experience goes through the server's one rule, whose role record (103) tells
    // the client a new level: the first dungeon's three bandits (90), then, entered again, one of them
    // once more (120 of the 100 the first level takes).
    [Fact]
    public void TheFightsExperienceRaisesTheLevelTheClientShows()
    {
        GameHarness.EnterMainCity("升级者");
        EnterFromChooser(false, 3);
        BeatTheBandits();
        Assert.Equal(90, Person_RoleInfo.Instance().experience);
        LeaveDungeon();
        EnterFromChooser(false, 3);
        BeatOneMonster();
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().level == 2; }, 300));
        Assert.Equal(20, Person_RoleInfo.Instance().experience);
        Assert.Equal(200, Person_RoleInfo.Instance().maxExperience);
    }

    // An entry takes the energy the chooser asks (the hard way's 10, the easy one's 5), and the
    // hard way, 竹林深处, is a dungeon of its own; with too little left the chooser says so.
    [Fact]
    public void AnEntryTakesTheChoosersEnergyAndTheHardWayIsEntered()
    {
        GameHarness.EnterMainCity("探路者");
        EnterFromChooser(true, 4);
        Assert.Equal(5001, Person_RoleInfo.Instance().sceneID);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().ernergy == 90; }, 100));
        LeaveDungeon();

        RoleState role = GameHarness.server.FindRoleByName("探路者");
        SkillHome.Update(role, delegate { role.Energy = 8; });
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().ernergy == 8; }, 100));
        DungeonSelect select = OpenChooser();
        GameHarness.Tap(select, "HardBtn");
        Assert.Equal("所需精力10/8", select.needEnergy.text);
        GameHarness.Tap(select, "StartBtn");
        Assert.Equal("精力值不足,无法进入当前副本", TeamTests.Tip());
        GameHarness.Tap(select, "EasyBtn");
        GameHarness.Tap(select, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().sceneID == BattleTests.Dungeon && Person_RoleInfo.Instance().ernergy == 3; }, 600));
    }

    // The gate appears where the last bandit stood once it is beaten; walking into it takes the
    // player back to the town left, and the exit the main screen showed since the dungeon's 302 goes.
    [Fact]
    public void WalkingIntoTheGateAfterTheLastBanditLeavesTheDungeon()
    {
        GameHarness.EnterMainCity("出林人");
        EnterFromChooser(false, 3);
        BeatTheBandits();
        GameObject gate = GameObject.FindWithTag("Door");
        Assert.Equal("Fuben01", Application.loadedLevelName);
        GameObject exit = CreateSecondaryUI.Instance().FubenExit;
        Assert.True(exit.activeSelf);

        GameHarness.TapFloor(gate.transform.position);
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "MainCity02" && GameObject.FindWithTag("Player") != null; }, 600));
        Assert.Equal(1, Person_RoleInfo.Instance().sceneID);
        Assert.False(exit.activeSelf);
    }

    // The chooser's energy button offers the energy commodity; bought, the energy rises by its 20
    [Fact]
    public void EnergyIsBoughtFromTheChooser()
    {
        GameHarness.EnterMainCity("买精力");
        int energy = Person_RoleInfo.Instance().ernergy;
        GameHarness.Tap(OpenChooser(), "AddEnergyBtn");
        Shop_UI_Show buy = GameHarness.Window(74).GetComponent<Shop_UI_Show>();
        Assert.Equal("二十点精力", buy.buyItemName.text);
        GameHarness.Tap(buy, "BuyBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().ernergy == energy + 20; }, 300));
    }

    [Fact]
    public void AWaitingPartyShoutsForTheMissingMember()
    {
        GameHarness.EnterMainCity("喊人者");
        Chat_State.Instance().lastSendChatMessageTime = DateTime.Now.AddSeconds(-10);
        // a horn for the world channel
        ShopMgr.Instance().PurchaseCommodity(2, 1);
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().GetItemByID(47) != null; }, 300));
        DungeonSelect select = OpenChooser();
        GameHarness.Tap(select, "PartyBtn");
        GameHarness.Tap(select, "JoinBtn");
        Assert.True(GameHarness.RunUntil(delegate { return PlayerPrototypeManage.getInstance().getAllDungeonPartyRole().Count == 1; }, 300));
        Assert.True(select.pipeiArea.activeSelf);
        Assert.Equal("喊人者", select.name[0].text);

        GameHarness.Tap(select, "ShoutBtn");
        Chat_Message[] world = Chat_MessageRecord.getInstance().getChatWorldRecord();
        Assert.True(GameHarness.RunUntil(delegate { return world[0] != null; }, 300));
        Assert.Equal("山寨[困难]缺少1人", world[0].content);
        // a second shout within 2 seconds is refused
        GameHarness.Tap(select, "ShoutBtn");
        Assert.Equal("你喊话太频繁了，请2秒后再喊", TeamTests.Tip());
        GameHarness.Tap(select, "QuitBtn");
        Assert.True(GameHarness.RunUntil(delegate { return !PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont(); }, 300));
        Assert.Equal("退出成功", TeamTests.Tip());
    }

    [Fact]
    public void TwoQueuedPlayersConfirmAndEnterThePartyDungeon()
    {
        GameHarness.EnterMainCity("丑");
        DungeonSelect select = OpenChooser();
        GameHarness.Tap(select, "PartyBtn");
        GameHarness.Tap(select, "JoinBtn");
        Assert.True(GameHarness.RunUntil(delegate { return PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont(); }, 300));
        int dungeon = DungeonSelect.curMatchFBId;

        // a second player joins: the countdown asks both, both confirm and enter together
        OtherPlayer other = new OtherPlayer("寅");
        other.EnterScene(1);
        other.Send(625, new PacketWriter().Int(dungeon));
        PacketReader notice = other.WaitFor(626);
        Assert.Equal(dungeon, notice.ReadInt());
        Assert.Equal(2, notice.ReadByte());
        other.WaitFor(629);
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null && GameHarness.Dialog().message.text == "即将进入地下城"; }, 100));
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        other.Send(624, new PacketWriter());
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Person_RoleInfo.Instance().sceneID == dungeon; }, 600));
        // the energy the chooser asked for the mountain camp's deep end (所需精力10)
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().ernergy == 90; }, 100));
        other.Dispose();
    }

    [Fact]
    public void TheOldModelChooserSwitchesBetweenSingleAndTeam()
    {
        GameHarness.EnterMainCity("选模式");
        DungeonSelect select = OpenChooser();
        Transform parent = select.transform.FindChild("ModelSelect/Parent");
        Assert.Equal("Single(Clone)", parent.GetChild(0).name);
        GameHarness.Tap(select, "ModelSelect/TeamBtn");
        Assert.Equal(1, parent.childCount);
        Assert.Equal("Team(Clone)", parent.GetChild(0).name);
        GameHarness.Tap(select, "ModelSelect/SingleBtn");
        Assert.Equal("Single(Clone)", parent.GetChild(0).name);
    }

    [Fact]
    public void TheDragonCityTrialOpensFloorByFloor()
    {
        EnterAtLevel("登塔人", 20);
        TowerTrial trial = FromHub("Tower", 45).GetComponent<TowerTrial>();

        // the first floor is open and chosen, the second locked; nothing cleared, nothing to reset
        Assert.Equal("（LV.1-99）", trial.levelTipLabel.text);
        Assert.Equal("龙城一层", trial.fbNameLabel.text);
        Assert.Equal("selected", trial.fbListSprites[0].spriteName);
        Assert.Equal("locked", trial.fbListSprites[1].spriteName);
        Assert.NotEqual(string.Empty, trial.dropItemLabel.text);
        Assert.False(trial.resetBtn.collider.enabled);
        GameHarness.Tap(trial, "2");
        Assert.Equal("龙城二层", trial.fbNameLabel.text);
        Assert.False(trial.startBtn.collider.enabled);
        GameHarness.Tap(trial, "HardBtn");
        Assert.Equal("龙城一层·难", trial.fbNameLabel.text);
        // the hard floor is a scene with its monster
        GameHarness.Tap(trial, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate
        {
            return Person_RoleInfo.Instance().sceneID == 5201 && GameObject.FindWithTag("Player") != null && Pve_Mgr.Instance().GetAllMonsters().Count == 1;
        }, 600));
    }

    [Fact]
    public void TheTrialGoesOnToTheNextFloorAndIsReset()
    {
        EnterAtLevel("重置者", 20);
        GameHarness.Tap(FromHub("Tower", 45).transform, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate
        {
            return Person_RoleInfo.Instance().sceneID == 5101 && GameObject.FindWithTag("Player") != null
                && Pve_Mgr.Instance().GetAllMonsters().Count == 1;
        }, 600));
        BeatOneMonster();
        Assert.True(GameHarness.RunUntil(delegate { return Pve_Mgr.Instance().isTodayCompleteFb(5101); }, 100));
        // the floor cleared, the next one is offered and entered
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null && GameHarness.Dialog().message.text == "您已经通关龙城一层,是否继续挑战?"; }, 100));
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().sceneID == 5102 && GameObject.FindWithTag("Player") != null; }, 600));
        LeaveDungeon();

        // the cleared floor can be reset for the price shown (level 20: 20 / 5 * 25 = 100 diamonds), and
        // it is open again
        TowerTrial trial = FromHub("Tower", 45).GetComponent<TowerTrial>();
        Assert.Equal("cleared", trial.fbListSprites[0].spriteName);
        int diamonds = Person_RoleInfo.Instance().diamond;
        GameHarness.Tap(trial, "ResetBtn");
        Assert.Equal("重置全部需要100钻石", GameHarness.Dialog().message.text);
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return !Pve_Mgr.Instance().isTodayCompleteFb(5101); }, 100));
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().diamond == diamonds - 100; }, 100));
        Assert.NotEqual("cleared", trial.fbListSprites[0].spriteName);
    }

    [Fact]
    public void TheSamsaraQueuesForItsPathAndLeavesTheQueue()
    {
        EnterAtLevel("轮回客", 29);
        SamsaraUI ui = FromHub("Jiudao", 86).GetComponent<SamsaraUI>();
        GameHarness.Wait(1);

        // the first path is the next to beat; the second is not open yet
        Assert.Equal("轮回客", ui.selfName.text);
        Assert.False(ui.fbBtns[0].isEnabled);
        Assert.Equal("[00ff00]今日本道可挑战次数 1/1", ui.leftTimes.text);
        GameHarness.Tap(ui, "2");
        Assert.False(ui.startBtn.isEnabled);
        GameHarness.Tap(ui, "1");
        Assert.True(ui.startBtn.isEnabled);
        GameHarness.Tap(ui, "DropBtn");
        Assert.Equal(1, ui.dropItemGrid.transform.childCount);

        GameHarness.Tap(ui, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ui.quitBtn.gameObject.activeSelf; }, 300));
        Assert.False(ui.startBtn.gameObject.activeSelf);
        Assert.True(GameHarness.RunUntil(delegate { return ui.otherLevel.text == "匹配中..."; }, 300));
        // while queued the path cannot change
        GameHarness.Tap(ui, "HardBtn");
        Assert.Equal("正在匹配中，不能变更副本选项!请先退出匹配。", TeamTests.Tip());
        GameHarness.Tap(ui, "QuitBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ui.startBtn.gameObject.activeSelf; }, 300));
        Assert.False(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont());
    }

    // A matched party enters the first path together and clears it; its reset costs the level, and
    // a second reset with nothing cleared is refused
    [Fact]
    public void TheSamsarasPartyEntersItsPathAndTheResetCostsTheLevelOnce()
    {
        EnterAtLevel("轮回者", 29);
        GameHarness.Tap(FromHub("Jiudao", 86).transform, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate { return PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont(); }, 300));
        OtherPlayer other = new OtherPlayer("轮回伴");
        other.EnterScene(1);
        other.Send(625, new PacketWriter().Int(5301));
        other.WaitFor(629);
        SkillHome.Yes();
        other.Send(624, new PacketWriter());
        Assert.True(GameHarness.RunUntil(delegate
        {
            return Person_RoleInfo.Instance().sceneID == 5301 && GameObject.FindWithTag("Player") != null && Pve_Mgr.Instance().GetAllMonsters().Count == 1;
        }, 600));
        other.Dispose();
        BeatOneMonster();
        Assert.True(GameHarness.RunUntil(delegate { return Pve_Mgr.Instance().isTodayCompleteFb(5301); }, 100));
        LeaveDungeon();

        SamsaraUI ui = FromHub("Jiudao", 86).GetComponent<SamsaraUI>();
        GameHarness.Wait(1);
        GameHarness.Tap(ui, "ResetBtn");
        Assert.Equal("重置所有需要29钻石", GameHarness.Dialog().message.text);
        SkillHome.Yes();
        Assert.True(GameHarness.RunUntil(delegate { return !Pve_Mgr.Instance().isTodayCompleteFb(5301) && Person_RoleInfo.Instance().diamond == 71; }, 100));
        GameHarness.Tap(ui, "ResetBtn");
        SkillHome.Yes();
        GameHarness.Wait(30);
        Assert.Equal(71, Person_RoleInfo.Instance().diamond);
        Assert.Equal(71, GameHarness.server.FindRoleByName("轮回者").Diamond);
    }
}
