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
}
