// Stand-in for the game server (not rebuilt): tasks (accept, progress, hand in, cancel), NPC talk and story pages.
using System.Collections.Generic;

public partial class GameServer
{
    // Resources quest_prototype / quest_condition, as the stand-in needs them
    static readonly Dictionary<int, StandInTask> tasks = TaskRows();

    static void AddTask(Dictionary<int, StandInTask> rows, StandInTask task)
    {
        rows[task.Id] = task;
    }

    static Dictionary<int, StandInTask> TaskRows()
    {
        Dictionary<int, StandInTask> rows = new Dictionary<int, StandInTask>();
        // 1000 the welcome task (no objective), asked for by the welcome screen and the sign-in window
        AddTask(rows, new StandInTask(1000, 1, -1, 50, 0, 10, new int[0][], new StandInCondition[0]));
        // 1001 talk to 102; 1002 kill 3×201 in 100001; 1003 talk to 101, the camp's weapon
        AddTask(rows, new StandInTask(1001, 1, -1, 100, 0, 50, new int[][] { new int[] { 101, 2 } },
            new StandInCondition[] { new StandInCondition(1, 1, 102, 1) }));
        AddTask(rows, new StandInTask(1002, 1, 1001, 200, 0, 120, new int[][] { new int[] { 101, 3 } },
            new StandInCondition[] { new StandInCondition(2, 2, 201, 3) }));
        AddTask(rows, new StandInTask(1003, 1, 1002, 300, 10, 200,
            new int[][] { new int[] { 2001, 1 }, new int[] { 2002, 1 }, new int[] { 2003, 1 }, new int[] { 2004, 1 } },
            new StandInCondition[] { new StandInCondition(3, 1, 101, 1) }));
        // 1005 the tutorial fight, a side task from 赵铁匠: the first touch of the second 山贼 plays the local
        // battle (PVE_State), which the stand-in never sees, so the other two count
        AddTask(rows, new StandInTask(1005, 2, 1003, 100, 0, 50, new int[0][],
            new StandInCondition[] { new StandInCondition(4, 2, 201, 2) }));
        // 7001 side task at 林长老 with no objective and a story on accepting (StoryMessage 1)
        AddTask(rows, new StandInTask(7001, 2, -1, 50, 0, 20, new int[0][], new StandInCondition[0]));
        // 7002 side task at 林长老 with no objective whose hand-in breaks a golden egg (break_egg_rule 1)
        AddTask(rows, new StandInTask(7002, 2, -1, 30, 0, 10, new int[0][], new StandInCondition[0]));
        return rows;
    }

    partial void RegisterTask()
    {
        handlers[802] = AcceptTask;
        handlers[803] = CompleteTask;
        handlers[804] = CancelTask;
        handlers[1801] = TalkToNpc;
        handlers[1802] = SelectTask;
        handlers[1803] = CloseNpc;
        handlers[1804] = StoryNextPage;
        handlers[1805] = ShowStory;
    }

    // Team replies (802, 803) list the roles it went through for and those it failed for.
    static PacketWriter TaskTeamResult(int taskId, long roleId, int reason)
    {
        PacketWriter w = new PacketWriter().Int(taskId);
        if (reason < 0)
        {
            return w.Byte(1).Long(roleId).Byte(0);
        }
        return w.Byte(0).Byte(1).Long(roleId).Byte(reason);
    }

    //802 i taskId -> i taskId, b nOk, {l roleId}, b nFail, {l roleId, b reason}: 1 accepted already,
    // 2 done, 3 level, 4 previous task not done
    void AcceptTask(Session session, PacketReader request)
    {
        int taskId = request.ReadInt();
        RoleState role = session.Role;
        StandInTask task;
        if (role == null || !tasks.TryGetValue(taskId, out task))
        {
            Log("802 for unknown task " + taskId + ": not answered");
            return;
        }
        int reason = -1;
        if (role.AcceptedTasks.ContainsKey(taskId))
        {
            reason = 1;
        }
        else if (role.DoneTasks.ContainsKey(taskId) && (task.Type != 2 || role.DoneTasks[taskId] >= TaskTodayMillis()))
        {
            // a side task (type 2) is open again the day after it was done
            reason = 2;
        }
        else if (role.Level < task.MinLevel || role.Level > task.MaxLevel)
        {
            reason = 3;
        }
        else if (task.PrevTask != -1 && !role.DoneTasks.ContainsKey(task.PrevTask))
        {
            reason = 4;
        }
        if (reason >= 0)
        {
            session.Reply(802, TaskTeamResult(taskId, role.Id, reason), "refused (reason " + reason + ")");
            return;
        }

        Dictionary<int, byte> progress = new Dictionary<int, byte>();
        foreach (StandInCondition condition in task.Conditions)
        {
            progress[condition.Id] = (byte)(condition.Type == 3 ? System.Math.Min(role.QuestCountOf(condition.ObjId), condition.Count) : 0);
        }
        role.AcceptedTasks[taskId] = progress;
        session.Reply(802, TaskTeamResult(taskId, role.Id, -1), "ok (task " + taskId + ")");
    }

    //803 i taskId -> as 802; reasons 0 items in the temporary bag, 1 bag full, 2 not accepted or not done
    void CompleteTask(Session session, PacketReader request)
    {
        int taskId = request.ReadInt();
        RoleState role = session.Role;
        StandInTask task;
        if (role == null || !tasks.TryGetValue(taskId, out task))
        {
            Log("803 for unknown task " + taskId + ": not answered");
            return;
        }
        int reason = -1;
        if (!role.AcceptedTasks.ContainsKey(taskId) || !TaskDone(role, task))
        {
            reason = 2;
        }
        else
        {
            int slots = 0;
            foreach (int[] award in task.AwardItems)
            {
                if (role.QuestSuitsCamp(award[0]))
                {
                    slots += role.QuestSlotsNeeded(award[0], award[1]);
                }
            }
            if (slots > role.QuestFreeSlots())
            {
                reason = 1;
            }
        }
        if (reason >= 0)
        {
            session.Reply(803, TaskTeamResult(taskId, role.Id, reason), "refused (reason " + reason + ")");
            return;
        }

        role.AcceptedTasks.Remove(taskId);
        role.DoneTasks[taskId] = NowMillis();
        List<BagItem> changed = new List<BagItem>();
        foreach (int[] award in task.AwardItems)
        {
            if (role.QuestSuitsCamp(award[0]))
            {
                changed.AddRange(role.QuestGiveItem(award[0], award[1]));
            }
        }
        session.Reply(803, TaskTeamResult(taskId, role.Id, -1), "ok (task " + taskId + ")");
        PushQuestRewards(session, role, task.Gold, task.Diamond, task.Exp, changed);
    }

    // 702 gold, 703 diamonds, the experience (GiveExp), 707 the bag slots gained
    void PushQuestRewards(Session session, RoleState role, int gold, int diamond, int exp, List<BagItem> changed)
    {
        if (gold != 0)
        {
            role.Gold += gold;
            session.Push(702, new PacketWriter().Int(gold));
        }
        if (diamond != 0)
        {
            role.Diamond += diamond;
            session.Push(703, new PacketWriter().Int(diamond));
        }
        GiveExp(session, role, exp);
        if (changed.Count > 0)
        {
            PacketWriter w = new PacketWriter().Byte(1).Byte(changed.Count);
            foreach (BagItem item in changed)
            {
                w.Int(item.ItemId).Short(item.Pos).Int(item.Count).Byte(0).Byte(0).Byte(0);
            }
            session.Push(707, w);
        }
    }

    // today's local midnight, as the client's TimeControl shows server times
    static long TaskTodayMillis()
    {
        return (long)(System.DateTime.Today.ToUniversalTime() - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds;
    }

    static bool TaskDone(RoleState role, StandInTask task)
    {
        foreach (StandInCondition condition in task.Conditions)
        {
            if (role.AcceptedTasks[task.Id][condition.Id] < condition.Count)
            {
                return false;
            }
        }
        return true;
    }

    //804 i taskId -> b 0 (b 1 when the task is not accepted)
    void CancelTask(Session session, PacketReader request)
    {
        int taskId = request.ReadInt();
        RoleState role = session.Role;
        if (role == null || !role.AcceptedTasks.Remove(taskId))
        {
            session.Reply(804, new PacketWriter().Byte(1), "refused (task " + taskId + " not accepted)");
            return;
        }
        session.Reply(804, new PacketWriter().Byte(0));
    }

    //805 push: i taskId, i conditionId, i value, for each objective of the given type and object
    // that moved on
    void AdvanceTasks(Session session, RoleState role, int type, int objId, int count)
    {
        foreach (int taskId in new List<int>(role.AcceptedTasks.Keys))
        {
            foreach (StandInCondition condition in tasks[taskId].Conditions)
            {
                byte value = role.AcceptedTasks[taskId][condition.Id];
                if (condition.Type == type && condition.ObjId == objId && value < condition.Count)
                {
                    value = (byte)System.Math.Min(condition.Count, value + count);
                    role.AcceptedTasks[taskId][condition.Id] = value;
                    session.Push(805, new PacketWriter().Int(taskId).Int(condition.Id).Int(value));
                }
            }
        }
    }

    // A monster of a kill objective was beaten (for the battle's handler to call).
    public void TaskMonsterKilled(Session session, int monsterId, int count)
    {
        if (session.Role != null)
        {
            AdvanceTasks(session, session.Role, 2, monsterId, count);
            DailyTalk(session, monsterId);
        }
    }

    //1801 i npcId, b isJson, [str actionTag] -> i npcId, b 0 (no JSON); talking moves talk objectives on
    void TalkToNpc(Session session, PacketReader request)
    {
        int npcId = request.ReadInt();
        if (ArenaNpc(session, npcId, request) || SceneNpc(session, npcId, request))
        {
            return;
        }
        if (session.Role != null)
        {
            AdvanceTasks(session, session.Role, 1, npcId, 1);
            DailyTalk(session, npcId);
        }
        session.Reply(1801, new PacketWriter().Int(npcId).Byte(0));
    }

    //1802 i taskId -> i taskId (the reward dialog of that task)
    void SelectTask(Session session, PacketReader request)
    {
        int taskId = request.ReadInt();
        session.Reply(1802, new PacketWriter().Int(taskId));
    }

    //1803: the NPC dialog closed -> empty
    void CloseNpc(Session session, PacketReader request)
    {
        session.Reply(1803, new PacketWriter());
    }

    //1804: next story page -> empty (the whole team turns the page)
    void StoryNextPage(Session session, PacketReader request)
    {
        session.Reply(1804, new PacketWriter());
    }

    //1805 i storyId -> i storyId (play it)
    void ShowStory(Session session, PacketReader request)
    {
        int storyId = request.ReadInt();
        session.Reply(1805, new PacketWriter().Int(storyId));
    }
}
