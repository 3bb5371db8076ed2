using UnityEngine;
using Xunit;

// Tasks and story: the game's own senders → Server → the stand-in → TaskServer → TaskMgr, the NPCs and StoryShow.
[Collection("Game")]
public class TaskTests
{
    static TaskData Task(int id)
    {
        return TaskMgr.Instance().GetTaskByTaskID(id);
    }

    // A floating message with this text is shown.
    public static bool Prompted(string text)
    {
        foreach (PromptMessage message in Object.FindObjectsOfType<PromptMessage>())
        {
            if (message.messageLabel.text.Contains(text))
            {
                return true;
            }
        }
        return false;
    }

    // A window (a dialog, a prompt) shows this text.
    public static bool Shows(string text)
    {
        foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
        {
            if (label.text == text)
            {
                return true;
            }
        }
        return false;
    }

    // The NPC whose dialog the hand-in comes from, as clicking it sets it.
    static void TalkingTo(int npcId, TaskData task)
    {
        getmission.nowNPC = Pve_Mgr.Instance().GetNpcById(npcId).GetComponent<Npc_Npc>();
        GetMissionPrize.nowData = task;
    }

    static Npc_Npc Npc(int npcId)
    {
        return Pve_Mgr.Instance().GetNpcById(npcId).GetComponent<Npc_Npc>();
    }

    // The scroll over an NPC: its material, or the completed scroll (which keeps its own).
    static string Scroll(int npcId)
    {
        Task_JuanZhou scroll = Npc(npcId).GetComponentInChildren<Task_JuanZhou>();
        return scroll == null ? null : scroll.name.StartsWith("Complete") ? "Complete" : scroll.meshRender.material.name;
    }

    // The player walks up to the NPC and taps it.
    static void TapNpc(int npcId)
    {
        GameObject.FindWithTag("Player").transform.position = Npc(npcId).transform.position + new Vector3(1f, 0f, 0f);
        GameHarness.Tap(Npc(npcId).gameObject);
    }

    // The NPC dialog's row of that task.
    static missionDate Row(getmission dialog, int taskId)
    {
        foreach (missionDate each in dialog.parent.GetComponentsInChildren<missionDate>())
        {
            if (each.myTask.ID == taskId)
            {
                return each;
            }
        }
        return null;
    }

    // The task log's row of that task.
    static Task_Item LogRow(Component log, int taskId)
    {
        foreach (Task_Item each in log.GetComponentsInChildren<Task_Item>())
        {
            if (each.GetID() == taskId)
            {
                return each;
            }
        }
        return null;
    }

    // The player walked up to the NPC (TaskListen stops once the player does).
    public static bool WalkedTo(int npcId)
    {
        return GameHarness.RunUntil(delegate
        {
            return !TaskListen.Instance().IsAutoPath()
                && Vector3.Distance(GameObject.FindWithTag("Player").transform.position, Npc(npcId).transform.position) <= 2f;
        }, 1500);
    }

    // A floor tap there, and the walk.
    static void WalkTo(Vector3 spot)
    {
        GameHarness.TapFloor(spot);
        Assert.True(GameHarness.RunUntil(delegate { return Vector3.Distance(GameObject.FindWithTag("Player").transform.position, spot) < 0.5f; }, 600));
        GameHarness.Wait(1);
    }

    // The main screen's task trace: the traced task's title item and its line.
    static Task_TitleItem TraceTitle()
    {
        return Task_Main.Instance().taskGrid.GetComponentInChildren<Task_TitleItem>();
    }

    static UILabel TraceText()
    {
        return TraceTitle().GetComponentInChildren<Task_ContentItem>().content;
    }

    // The well keeper answers a talk with its options (JSON type 2) in the NPC dialog (UI 30); the
    // prayer chosen is paid with diamonds and its answer told; the close button ends the talk.
    [Fact]
    public void AnNpcOffersItsOptionsAndAnswersTheOneChosen()
    {
        GameHarness.EnterMainCity("祈福人");
        int diamond = Person_RoleInfo.Instance().diamond;
        TapNpc(GameServer.WellNpc);
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Window(30) != null; }, 300));
        getmission dialog = GameHarness.Window(30).GetComponent<getmission>();
        Assert.True(dialog.jsonSelectPanel.activeSelf);
        NpcJsonSelectItem[] options = dialog.jsonSelectGrid.GetComponentsInChildren<NpcJsonSelectItem>();
        Assert.Equal("祈福（十钻石）", options[1].description.text);
        GameHarness.Tap(options[1].gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Prompted("祈福成功") && Person_RoleInfo.Instance().diamond == diamond - 10; }, 300));
        GameHarness.Tap(dialog, "CloseBtn");
        Assert.Null(GameHarness.Window(30));
    }

    // The meditation master answers a talk with a timer (JSON type 6), which the player keeps;
    // the scene shows its countdown (UI 91, from 317), then the button sends its option (317), whose
    // answer is told.
    [Fact]
    public void AnNpcsTimerCountsDownAndItsOptionIsAnswered()
    {
        GameHarness.EnterMainCity("静坐人");
        TapNpc(GameServer.SitNpc);
        Player player = Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id);
        Assert.True(GameHarness.RunUntil(delegate { return player.sceneJson != null && DLDFailUI.instance() != null; }, 300));
        Assert.Equal(3, ((JsonTimer)player.sceneJson).countdown);
        DLDFailUI timer = DLDFailUI.instance();
        Assert.False(timer.reLiveBtn.collider.enabled);
        Assert.True(GameHarness.RunUntil(delegate { return timer.reLiveBtn.collider.enabled; }, 1000));
        GameHarness.Tap(timer.reLiveBtn.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Prompted("你静坐片刻，神清气爽"); }, 300));
    }

    [Fact]
    public void AnNpcListsItsTasksAndOneIsTakenFromItsRewardDialog()
    {
        GameHarness.EnterMainCity("问路");
        // the elder offers main tasks (yellow scroll); the smith has nothing yet
        Assert.Equal("Yellow", Scroll(101));
        Assert.Null(Scroll(102));

        TapNpc(101);
        Assert.True(GameHarness.RunUntil(delegate { return getmission.Instance() != null; }, 100));
        getmission dialog = getmission.Instance();
        missionDate row = Row(dialog, 1001);
        Assert.Equal("主", row.MianOrBranch.text);
        GameHarness.Tap(row.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return dialog.getPrizePanel.activeSelf; }, 300));
        GetMissionPrize prize = dialog.getPrizePanel.GetComponent<GetMissionPrize>();
        Assert.Equal(Task(1001).BeginDes, prize.missionDscribe.text);
        // the potions, the gold and the experience
        Assert.Equal(3, prize.parent.transform.childCount);

        GameHarness.Tap(prize.changeButton);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).hasAccept; }, 300));
        // the task ends at the smith: grey there until it is done
        Assert.Equal("Gray", Scroll(102));
    }

    [Fact]
    public void WalkingIntoTheAreaOfATalkObjectivePlaysItsCutsceneFor14Seconds()
    {
        GameHarness.EnterMainCity("过场");
        // (the camera follows the player after a second)
        GameHarness.Wait(30);
        // the smith's area, which the player walks into
        TaskRangeDetect zone = Npc(102).GetComponentInChildren<TaskRangeDetect>();
        GameObject mainCamera = Camera.main.gameObject;

        // nothing while no such task is accepted
        WalkTo(Npc(102).transform.position);
        Assert.False(zone.SceneEffect.gameObject.activeSelf);
        WalkTo(new Vector3(8f, 0f, 10f));

        Task_RequestServer.AcceptTask(1001);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).hasAccept; }, 500));
        WalkTo(Npc(102).transform.position);
        Assert.False(mainCamera.activeSelf);
        Assert.True(zone.SceneEffect.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("CutScene(Clone)"));
        Assert.True(GameHarness.RunUntil(delegate { return mainCamera.activeSelf; }, 14 * 30 + 10));
        GameHarness.Wait(1);
        Assert.Null(GameObject.Find("CutScene(Clone)"));
    }

    // Walking into the city's teleport NPC lists its dungeons (UI 21) under its name; the entry's
    // normal way leads into the dungeon.
    [Fact]
    public void WalkingIntoTheTeleportNpcListsItsDungeonsAndOneIsEntered()
    {
        GameHarness.EnterMainCity("问津");
        GameHarness.Wait(30);
        Transform teleport = Pve_Mgr.Instance().GetNpcById(105);
        WalkTo(teleport.position + new Vector3(2f, 0f, 0f));
        Assert.False(MyUI_SceneMgr.Instance().HasOpened(21));
        // the list stops the walk where the player comes into it
        GameHarness.TapFloor(teleport.position);
        Assert.True(GameHarness.RunUntil(delegate { return MyUI_SceneMgr.Instance().HasOpened(21); }, 300));
        Task_FuBen list = GameHarness.Window(21).GetComponent<Task_FuBen>();
        Assert.Equal("传送使者", list.fubenName.text);
        Task_FuBenItem entry = list.GetComponentInChildren<Task_FuBenItem>();
        Assert.Equal("竹林小径", entry.taskName.text);
        // the entry knows once it has started whether the player may go
        GameHarness.Wait(1);
        GameHarness.Tap(entry.gameObject);
        GameHarness.Tap(list, "Parent/FuBenList(Clone)/EnterDuplication(Clone)/NormalBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Person_RoleInfo.Instance().sceneID == 100001; }, 600));
    }

    // The entry's hard way leads into the first dungeon's hard scene (teleport 5001, 竹林深处)
    [Fact]
    public void TheTeleportNpcsEntryTakesTheHardWay()
    {
        GameHarness.EnterMainCity("闯深处");
        GameHarness.Wait(30);
        GameHarness.TapFloor(Pve_Mgr.Instance().GetNpcById(105).position);
        Assert.True(GameHarness.RunUntil(delegate { return MyUI_SceneMgr.Instance().HasOpened(21); }, 300));
        Task_FuBen list = GameHarness.Window(21).GetComponent<Task_FuBen>();
        GameHarness.Wait(1);
        GameHarness.Tap(list.GetComponentInChildren<Task_FuBenItem>().gameObject);
        GameHarness.Tap(list, "Parent/FuBenList(Clone)/EnterDuplication(Clone)/HardBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Person_RoleInfo.Instance().sceneID == 5001 && GameObject.FindWithTag("Player") != null; }, 600));
    }

    [Fact]
    public void MainTaskIsAcceptedTalkedThroughAndHandedInForItsReward()
    {
        GameHarness.EnterMainCity("接任务");
        int gold = Person_RoleInfo.Instance().gold;
        int potions = Item_Mgr.Instance().getItemCountByID(101);

        Task_RequestServer.AcceptTask(1001);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).hasAccept; }, 500));
        Assert.False(Task(1001).IsComplete);
        Assert.Same(Task(1001), TaskMgr.Instance().GetAcceptedMainTask());

        // the talk objective: tapped, 赵铁匠 is talked to for 3 seconds (a bar)
        TapNpc(102);
        GameHarness.Wait(60);
        Assert.NotNull(Object.FindObjectOfType<Task_Collect>());
        Assert.False(Task(1001).IsComplete);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).IsComplete; }, 100));
        Assert.Null(Object.FindObjectOfType<Task_Collect>());
        Assert.Equal("Complete", Scroll(102));

        // tapped again, he takes the task in from his dialog
        TapNpc(102);
        Assert.True(GameHarness.RunUntil(delegate { return getmission.Instance() != null; }, 100));
        getmission dialog = getmission.Instance();
        GameHarness.Tap(Row(dialog, 1001).gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return dialog.getPrizePanel.activeSelf; }, 300));
        GameHarness.Tap(dialog.getPrizePanel.GetComponent<GetMissionPrize>().changeButton);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).IsHandOver && Person_RoleInfo.Instance().gold == gold + 100; }, 500));
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().getItemCountByID(101) == potions + 2; }, 500));
        // His dialog offers the next main task at once and takes it; a guide's task cannot be given
        // up in the log
        Assert.True(GameHarness.RunUntil(delegate { return getmission.Instance() != null && getmission.Instance().getPrizePanel.activeSelf; }, 300));
        GetMissionPrize offer = getmission.Instance().getPrizePanel.GetComponent<GetMissionPrize>();
        Assert.Equal(Task(1002).BeginDes, offer.missionDscribe.text);
        GameHarness.Tap(offer.changeButton);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1002).hasAccept; }, 500));
        GameHarness.TapMenu("TaskPanel");
        GameHarness.Tap(GameHarness.Window(28).GetComponent<Task_Control>(), "GiveUpBtn");
        Assert.True(Shows("新手任务，不能放弃"));
        Assert.True(Task(1002).hasAccept);
    }

    [Fact]
    public void TasksAreRefusedOutOfOrderAndCanBeGivenUp()
    {
        GameHarness.EnterMainCity("乱序");
        Task_RequestServer.AcceptTask(1002);
        Assert.True(GameHarness.RunUntil(delegate { return Prompted("前置任务不满足"); }, 500));
        Assert.False(Task(1002).hasAccept);

        // handing in before the objective is met changes nothing
        Task_RequestServer.AcceptTask(1001);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).hasAccept; }, 500));
        TalkingTo(102, Task(1001));
        Task_RequestServer.CompleteTask(1001);
        GameHarness.Wait(100);
        Assert.False(Task(1001).IsHandOver);

        // given up from the task log, it can be accepted again
        GameHarness.TapMenu("TaskPanel");
        GameHarness.Tap(GameHarness.Window(28).GetComponent<Task_Control>(), "GiveUpBtn");
        Assert.False(Task(1001).hasAccept);
        GameHarness.Wait(50);
        Task_RequestServer.AcceptTask(1001);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).hasAccept; }, 500));
    }

    [Fact]
    public void AcceptingATaskPlaysItsStoryOncePageByPage()
    {
        GameHarness.EnterMainCity("听故事");
        PlayerPrefs.DeleteKey("juqing1");
        Task_RequestServer.AcceptTask(7001);
        Assert.True(GameHarness.RunUntil(delegate { return StoryShow.Instance() != null; }, 500));
        // no objective: done as soon as accepted
        Assert.True(Task(7001).IsComplete);
        Assert.Equal("林长老：少侠留步。", StoryShow.Instance().contentLabel.text);
        Assert.Equal("1/2", StoryShow.Instance().pageLabel.text);

        GameObject next = StoryShow.Instance().transform.Find("NextBtn").gameObject;
        next.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.True(GameHarness.RunUntil(delegate { return StoryShow.Instance().pageLabel.text == "2/2"; }, 500));
        next.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.True(GameHarness.RunUntil(delegate { return StoryShow.Instance() == null; }, 500));
    }

    [Fact]
    public void TheTaskLogShowsTheAcceptedTaskAndItsButtonWalksToTheTarget()
    {
        GameHarness.EnterMainCity("任务簿");
        Task_RequestServer.AcceptTask(1001);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).hasAccept; }, 500));
        GameHarness.TapMenu("TaskPanel");
        Task_Control log = GameHarness.Window(28).GetComponent<Task_Control>();
        Assert.Equal(1001, log.GetCurTaskId());
        Assert.Equal(Task(1001).BeginDes, log.taskDes.text);
        Assert.Equal("前往清河镇与赵铁匠交谈", log.taskTarget.text);
        Assert.True(log.delet_btn.activeSelf);
        Assert.False(log.accept_btn.activeSelf);
        // the potions, the gold and the experience
        Assert.Equal(3, log.transform.Find("AwardGrid").childCount);

        // the row's go button: to 赵铁匠, whom the player talks to on arrival
        GameHarness.Tap(LogRow(log, 1001), "FlyBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).IsComplete; }, 1500));
        Assert.True(Vector3.Distance(GameObject.FindWithTag("Player").transform.position, Npc(102).transform.position) <= 2f);

        // another row tapped shows only its own rewards, the gold and the experience
        GameHarness.Tap(LogRow(log, 7001).gameObject);
        Assert.Equal(7001, log.GetCurTaskId());
        Assert.Equal(2, log.transform.Find("AwardGrid").childCount);
    }

    [Fact]
    public void TheMainScreenTracesTheMainTaskAndTappingItWalksToTheTarget()
    {
        GameHarness.EnterMainCity("追踪");
        Assert.Equal("初入清河", TraceText().text);

        Task_RequestServer.AcceptTask(1001);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).hasAccept; }, 500));
        Assert.Equal(Color.yellow, TraceText().color);
        GameHarness.Tap(TraceTitle().gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).IsComplete; }, 1500));
        Assert.Equal(Color.green, TraceText().color);

        // the task area folds away and back
        GameHarness.Tap(Task_Main.Instance(), "Area/FoldBtn");
        Assert.False(Task_Main.Instance().transform.Find("Area/Grid").gameObject.activeSelf);
        GameHarness.Tap(Task_Main.Instance(), "Area/UnfoldBtn");
        Assert.Equal(5, Task_Main.Instance().transform.Find("Area/Grid").childCount);

        // on the way to another task's NPC from the task log, the trace tapped turns the walk to its NPC
        GameHarness.TapMenu("TaskPanel");
        Task_Item other = LogRow(GameHarness.Window(28).transform, 7001);
        GameHarness.Tap(other.gameObject);
        GameHarness.Tap(other, "FlyBtn");
        Assert.True(TaskListen.Instance().IsAutoPath());
        GameHarness.Tap(TraceTitle().gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return !TaskListen.Instance().IsAutoPath(); }, 1500));
        Vector3 at = GameObject.FindWithTag("Player").transform.position;
        Assert.True(Vector3.Distance(at, Npc(102).transform.position) < Vector3.Distance(at, Npc(101).transform.position));
    }

    // The NPC tapped, the task's row in its dialog, its reward panel's button.
    static void HandIn(int npcId, int taskId)
    {
        TapNpc(npcId);
        Assert.True(GameHarness.RunUntil(delegate { return getmission.Instance() != null && Row(getmission.Instance(), taskId) != null; }, 300));
        GameHarness.Tap(Row(getmission.Instance(), taskId).gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return getmission.Instance().getPrizePanel.activeSelf; }, 300));
        GameHarness.Tap(getmission.Instance().getPrizePanel.GetComponent<GetMissionPrize>().changeButton);
    }

    // Handed in, 1003's weapon comes into a bag slot of its own, which the better-equipment prompt
    // puts on; handed in with a full bag, the task is refused and nothing given.
    [Fact]
    public void ATasksRewardWeaponComesIntoTheBagAndIsPutOn()
    {
        GameHarness.EnterMainCity("赏兵", 5);
        GameHarness.server.BagDice = new BagTests.Dice(0);
        RoleState role = GameHarness.server.FindRoleByName("赏兵");
        role.DoneTasks[1001] = 1L;
        role.DoneTasks[1002] = 1L;
        GameHarness.SignInAgain();
        Task_RequestServer.AcceptTask(1003);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1003).hasAccept; }, 500));
        // the talk with 林长老
        TapNpc(101);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1003).IsComplete; }, 500));
        BagTests.Give(3101, 11);

        HandIn(101, 1003);
        Assert.True(GameHarness.RunUntil(delegate { return Prompted("背包已满，请整理。"); }, 300));
        Assert.False(Task(1003).IsHandOver);

        // an armour put on from the prompt frees a slot; handed in again, the weapon is offered there
        Transform offer = CreateSecondaryUI.Instance().transform.Find("AnchorBottom/PromptUseEquip");
        GameHarness.Tap(offer.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().GetItem(-3) != null; }, 300));
        // (an NPC answers one tap in 2 s)
        GameHarness.Wait(120);
        HandIn(101, 1003);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1003).IsHandOver && offer.gameObject.activeSelf; }, 300));
        Assert.True(Item_Mgr.Instance().GetItemByID(2001).Slot > 0);
        GameHarness.Tap(offer.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().outAttackAddition == 12; }, 300));
        Assert.Equal(2001, Item_Mgr.Instance().GetItem(-5).Id);
    }
}
