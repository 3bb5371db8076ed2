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

    [Fact(Skip = "unfinished")]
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

    [Fact(Skip = "unfinished")]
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
