using UnityEngine;
using Xunit;

// Q. Tasks and story: the game's own senders → Server → the stand-in → TaskServer → TaskMgr, the NPCs and StoryShow.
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
        Npc(npcId).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    static void Click(GameObject button)
    {
        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    // A prefab the window holds (cloned as the game clones it).
    public static GameObject Prefab(string path, System.Func<GameObject> build)
    {
        Frames.RegisterPrefab(path, build);
        return Resources.Load(path) as GameObject;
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

    // The main screen's task trace (Task_Main) with its title item, as the main screen holds it.
    public static Task_Main MainTrace()
    {
        GameObject root = new GameObject("TaskTrace");
        Task_Main trace = root.AddComponent<Task_Main>();
        trace.taskHand = Build.Child(root, "Hand");
        trace.taskTrace = Build.Child(root, "Trace");
        trace.taskGrid = Build.Child(trace.taskTrace, "Grid").AddComponent<UIGrid>();
        trace.taskItemPrefab = Prefab("TaskTests/TitleItem", delegate
        {
            GameObject title = new GameObject("TitleItem");
            title.AddComponent<BoxCollider>();
            Task_TitleItem item = title.AddComponent<Task_TitleItem>();
            item.contentGrid = Build.Child(title, "Grid").AddComponent<UIGrid>();
            item.contentItemPrefab = Prefab("TaskTests/ContentItem", delegate
            {
                GameObject content = new GameObject("ContentItem");
                content.AddComponent<Task_ContentItem>().content = Build.Label(content, "Label", string.Empty);
                return content;
            });
            return title;
        });
        trace.xinghuanPrefab = Prefab("TaskTests/RingItem", delegate { return new GameObject("RingItem"); });
        trace.XHLabel = Build.Label(root, "RingLabel", string.Empty);
        trace.SJLabel = Build.Label(root, "BountyLabel", string.Empty);
        GameHarness.Wait(1);
        return trace;
    }

    static UILabel TraceText(Task_Main trace)
    {
        return trace.taskGrid.GetComponentInChildren<Task_ContentItem>().content;
    }

    // UI 28, the task log: the task rows (fly / hand-in buttons), the selected task's text, target and
    // rewards, and the accept / give-up buttons.
    static Task_Control TaskLog()
    {
        GameObject root = new GameObject("TaskUI");
        root.AddComponent<MyUI_Id>().Id = 28;
        Task_Control log = root.AddComponent<Task_Control>();
        MissisonGrid grid = new MissisonGrid();
        grid.taskGrid = Build.Child(root, "TaskGrid").AddComponent<UIGrid>();
        grid.taskAwardGrid = Build.Child(root, "AwardGrid").AddComponent<UIGrid>();
        grid.taskItemPrefab = Prefab("TaskTests/TaskItem", delegate
        {
            GameObject row = new GameObject("TaskItem");
            row.AddComponent<BoxCollider>();
            Task_Item item = row.AddComponent<Task_Item>();
            item.TaskContentLabel = Build.Label(row, "Name", string.Empty);
            item.background = Build.Child(row, "Background").AddComponent<UISlicedSprite>();
            item.flyButton = Build.Child(row, "FlyBtn");
            item.ReceviceButton = Build.Child(row, "HandInBtn");
            item.finish = Build.Child(row, "Finish");
            item.unfinish = Build.Child(row, "Unfinish");
            return row;
        });
        grid.taskAwardPrefab = Prefab("TaskTests/TaskAward", delegate
        {
            GameObject award = new GameObject("TaskAward");
            award.AddComponent<AwardItem>().labelcount = Build.Label(award, "Count", string.Empty);
            award.AddComponent<ClickShowToolTips>();
            return award;
        });
        typeof(Task_Control).GetField("missionGrid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(log, grid);
        log.taskDes = Build.Label(root, "Describe", string.Empty);
        log.taskTarget = Build.Label(root, "Target", string.Empty);
        log.accept_btn = Build.Child(root, "AcceptBtn");
        log.delet_btn = Build.Child(root, "GiveUpBtn");
        log.toolTipsPos = Build.Child(root, "ToolTips").transform;
        GameHarness.Wait(1);
        return log;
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
        missionDate row = null;
        foreach (missionDate each in dialog.parent.GetComponentsInChildren<missionDate>())
        {
            if (each.myTask.ID == 1001)
            {
                row = each;
            }
        }
        Assert.Equal("主", row.MianOrBranch.text);
        Click(row.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return dialog.getPrizePanel.activeSelf; }, 300));
        GetMissionPrize prize = dialog.getPrizePanel.GetComponent<GetMissionPrize>();
        Assert.Equal(Task(1001).BeginDes, prize.missionDscribe.text);
        // the potions, the gold and the experience
        Assert.Equal(3, prize.parent.transform.childCount);

        Click(prize.changeButton);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).hasAccept; }, 300));
        // the task ends at the smith: grey there until it is done
        Assert.Equal("Gray", Scroll(102));
    }

    [Fact]
    public void TappingTheNpcOfATalkObjectiveGathersForThreeSeconds()
    {
        GameHarness.EnterMainCity("采集");
        Task_RequestServer.AcceptTask(1001);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).hasAccept; }, 500));
        TapNpc(102);
        GameHarness.Wait(1);
        Task_Collect bar = Object.FindObjectOfType<Task_Collect>();
        Assert.NotNull(bar);
        GameHarness.Wait(60);
        Assert.False(Task(1001).IsComplete);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).IsComplete; }, 100));
        Assert.Null(Object.FindObjectOfType<Task_Collect>());
        Assert.Equal("Complete", Scroll(102));
    }

    [Fact]
    public void EnteringTheAreaOfATalkObjectivePlaysItsCutsceneFor14Seconds()
    {
        GameHarness.EnterMainCity("过场");
        GameObject zone = new GameObject("TaskRange");
        zone.AddComponent<BoxCollider>().isTrigger = true;
        TaskRangeDetect detect = zone.AddComponent<TaskRangeDetect>();
        detect.detectConditionType = 1;
        detect.cutScenePref = new GameObject("CutScene");
        detect.cutScenePref.AddComponent<Camera>();
        detect.SceneEffect = new GameObject("Effect").transform;
        detect.SceneEffect.gameObject.SetActive(false);
        Collider player = GameObject.FindWithTag("Player").collider;
        GameObject mainCamera = Camera.main.gameObject;

        // nothing while no such task is accepted
        zone.SendMessage("OnTriggerEnter", player);
        Assert.False(detect.SceneEffect.gameObject.activeSelf);

        Task_RequestServer.AcceptTask(1001);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).hasAccept; }, 500));
        zone.SendMessage("OnTriggerEnter", player);
        Assert.False(mainCamera.activeSelf);
        Assert.True(detect.SceneEffect.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("CutScene(Clone)"));
        Assert.True(GameHarness.RunUntil(delegate { return mainCamera.activeSelf; }, 14 * 30 + 10));
        GameHarness.Wait(1);
        Assert.Null(GameObject.Find("CutScene(Clone)"));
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

        // the talk objective: the 3-second bar at 赵铁匠 ends in 1801, the stand-in pushes 805
        Task_RequestServer.MutualTask(102, 0, string.Empty);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).IsComplete; }, 500));
        Assert.Equal(1, Task(1001).conditions[0].curCount);

        TalkingTo(102, Task(1001));
        Task_RequestServer.CompleteTask(1001);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).IsHandOver && Person_RoleInfo.Instance().gold == gold + 100; }, 500));
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().getItemCountByID(101) == potions + 2; }, 500));
        // the next main task is offered now
        Assert.Same(Task(1002), TaskMgr.Instance().getCanZhuTaskList());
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

        // given up (the log resets the task itself), it can be accepted again
        Task_RequestServer.CancelTask(1001);
        Task(1001).hasAccept = false;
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
        Task_Control log = TaskLog();
        Assert.Equal(1001, log.GetCurTaskId());
        Assert.Equal(Task(1001).BeginDes, log.taskDes.text);
        Assert.Equal("前往清河镇与赵铁匠交谈", log.taskTarget.text);
        Assert.True(log.delet_btn.activeSelf);
        Assert.False(log.accept_btn.activeSelf);
        // the potions, the gold and the experience
        Assert.Equal(3, log.transform.Find("AwardGrid").childCount);

        // the row's go button: to 赵铁匠, whom the player talks to on arrival
        Task_Item row = null;
        foreach (Task_Item each in log.GetComponentsInChildren<Task_Item>())
        {
            if (each.GetID() == 1001)
            {
                row = each;
            }
        }
        row.fly();
        Assert.True(TaskListen.Instance().IsAutoPath());
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).IsComplete; }, 1500));
        Assert.True(Vector3.Distance(GameObject.FindWithTag("Player").transform.position, Npc(102).transform.position) <= 2f);
    }

    [Fact]
    public void TheMainScreenTracesTheMainTaskAndTappingItWalksToTheTarget()
    {
        GameHarness.EnterMainCity("追踪");
        Task_Main trace = MainTrace();
        Assert.Equal("无主线任务", TraceText(trace).text);

        Task_RequestServer.AcceptTask(1001);
        Assert.True(GameHarness.RunUntil(delegate { return TraceText(trace).text == "初入清河"; }, 500));
        Click(trace.taskGrid.GetComponentInChildren<Task_TitleItem>().gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Task(1001).IsComplete; }, 1500));
        Task_ContentItem item = trace.taskGrid.GetComponentInChildren<Task_ContentItem>();
        Assert.Equal(item.completeColor, item.content.color);

        trace.SetTraceName("前往赵铁匠处");
        Assert.Equal("前往赵铁匠处", TraceText(trace).text);
        trace.UnshowTaskTrace();
        Assert.False(trace.taskTrace.activeSelf);
        trace.ShowTaskTrace();
        Assert.True(trace.taskTrace.activeSelf);
    }

    [Fact]
    public void TheSmithListsTheBambooPathAndItsEntryTakesThePlayerIn()
    {
        GameHarness.EnterMainCity("老副本");
        GameObject window = new GameObject("TaskFuBen");
        Task_FuBen fuben = window.AddComponent<Task_FuBen>();
        fuben.parentObj = Build.Child(window, "Parent");
        fuben.fubenName = Build.Label(window, "Name", string.Empty);
        // the NPC's dungeon list; each entry opens the normal / hard choice (PVE_EnterDuplication)
        GameObject enter = Prefab("TaskTests/EnterDuplication", delegate
        {
            GameObject panel = new GameObject("EnterDuplication");
            panel.AddComponent<PVE_EnterDuplication>().parentObj = Build.Child(panel, "Model");
            return panel;
        });
        GameObject list = Prefab("TaskTests/FuBenList", delegate
        {
            GameObject root = new GameObject("FuBenList");
            GameObject entry = Build.Child(root, "Entry");
            Task_FuBenItem item = entry.AddComponent<Task_FuBenItem>();
            item.icon = Build.Child(entry, "Icon").AddComponent<UISprite>();
            item.taskName = Build.Label(entry, "Name", string.Empty);
            item.prefab = enter;
            return root;
        });
        Task_FuBenItem dungeon = fuben.CreateContent(list, 102).GetComponentInChildren<Task_FuBenItem>();
        GameHarness.Wait(1);
        Assert.Equal("赵铁匠", fuben.fubenName.text);
        Assert.Equal("竹林小径", dungeon.taskName.text);
        Assert.Equal(100001, dungeon.GetGeneralID());
        Assert.Equal("Fuben_Monster_huang", dungeon.icon.spriteName);

        dungeon.OnClick();
        PVE_EnterDuplication.Instance().Gerneral();
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Person_RoleInfo.Instance().sceneID == 100001; }, 600));
    }

    [Fact]
    public void ADungeonEntryNeedsTheEnergyItCosts()
    {
        GameHarness.EnterMainCity("没精力");
        Person_RoleInfo.Instance().ernergy = 0;
        GameObject entry = new GameObject("Entry");
        Task_FuBenItem item = entry.AddComponent<Task_FuBenItem>();
        item.icon = entry.AddComponent<UISprite>();
        item.taskName = Build.Label(entry, "Name", string.Empty);
        item.SetGeneralID(100001);
        GameHarness.Wait(1);
        Assert.Equal("Fuben_Monster_hui", item.icon.spriteName);
        item.OnClick();
        Assert.True(GameHarness.RunUntil(delegate { return Shows("精力值不足"); }, 100));
    }
}
