/*
 * Holds every task in one lazily created singleton and answers queries over it by the accept,
 * complete and hand-over flags, by Type (1 is main per the field's comment), by level range and by
 * previous task. GetTaskByTaskID also filters the found task's award items by the player's camp
 * and stores the filtered list back on the task. The prerequisite checks in
 * GetCanAcceptSubTaskList and getCanZhuTaskList call it, so they filter the previous tasks'
 * rewards too. ClearTaskData drops the singleton, so the next Instance call starts with an empty
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskMgr
{
    private static TaskMgr mInstance;

    /// <summary>
    /// Kept in insertion order with duplicate ids allowed; lookups by id use the first match.
    /// </summary>
    List<TaskData> Tasks = new List<TaskData>();

    int finishcoutn = 0;

    #region 初始化
    /// <summary>
    /// Creates the manager on first use, or again after ClearTaskData has nulled it.
    /// </summary>
    public static TaskMgr Instance()
    {
        if (mInstance == null)
        {
            mInstance = new TaskMgr();
        }
        return mInstance;
    }

    /// <summary>
    /// Returns the live list, so changes made by callers change the manager's tasks.
    /// </summary>
    public List<TaskData> GetTaskList()
    {
        return Tasks;
    }

    /// <summary>
    /// Null is ignored; ids are not checked for duplicates.
    /// </summary>
    public void AddTaskData(TaskData data)
    {
        if (data == null)
            return;
        Tasks.Add(data);
    }

    /// <summary>
    /// Updates only the first task with this id; an unknown id is silently ignored.
    /// </summary>
    public void SetTaskState(int Id, bool IsComplete)
    {
        for (int i = 0; i < Tasks.Count; ++i)
        {
            if (Tasks[i].ID == Id)
            {
                Tasks[i].IsComplete = IsComplete;
                break;
            }
        }
    }

    /// <summary>
    /// Collects tasks where the NPC is giver or receiver; a task with the same NPC for both is
    /// added once.
    /// </summary>
    public TaskData[] GetTasksById(int NpcId)
    {
        List<TaskData> Temp = new List<TaskData>();

        for (int i = 0; i < Tasks.Count; ++i)
        {
            if (Tasks[i].BeginNpcId == NpcId || Tasks[i].EndNpcId == NpcId)
            {
                Temp.Add(Tasks[i]);
            }
        }

        return Temp.ToArray();
    }

    /// <summary>
    /// Besides returning the task, replaces its awardItems with only the items whose FItem Clamp
    /// contains the player's camp as a string. Items with no FItem entry are dropped.
    /// </summary>
    public TaskData GetTaskByTaskID(int id)
    {
        foreach (TaskData data in Tasks)
        {
            if (id == data.ID)
            {
                
                Person_RoleInfo roleInfo = Person_RoleInfo.Instance();

                List<TaskItem> listItems = data.awardItems;
                List<TaskItem> newList = new List<TaskItem>();
                foreach (TaskItem info in listItems)
                {
                    FItem itemdata = QJFile.Instance().GetFItem(info.itemID);
                    if (itemdata != null)
                    {
                        if (itemdata.Clamp.Contains(roleInfo.camp.ToString()))
                        {
                            newList.Add(info);
                        }
                    }
                }
                data.awardItems = newList;
                return data;
            }
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Accepted and not yet handed over, whether complete or not.
    /// </summary>
    public List<TaskData> GetAcceptedTaskList()
    {
        List<TaskData> AcceptedTasks = new List<TaskData>();
        foreach (TaskData data in Tasks)
        {
            if (data.hasAccept && !data.IsHandOver)
            {
                AcceptedTasks.Add(data);
            }
        }
        return AcceptedTasks;
    }


    /// <summary>
    /// Complete tasks, including those already handed over.
    /// </summary>
    public List<TaskData> getAllCompleteTask()
    {
        List<TaskData> AcceptedTasks = new List<TaskData>();

        foreach (TaskData data in Tasks)
        {
            if (data.IsComplete)
            {
                AcceptedTasks.Add(data);
            }
        }
        return AcceptedTasks;
    }

    #region 获取任务列表
    /// <summary>
    /// Returns the first accepted, unfinished main task in list order, or null.
    /// </summary>
    public TaskData GetAcceptedMainTask()
    {
        for (int i = 0; i < Tasks.Count; i++)
        {
            if (Tasks[i].hasAccept && !Tasks[i].IsHandOver && Tasks[i].Type == 1)
            {
                return Tasks[i];
            }
        }

        return null;
    }

    public List<TaskData> GetCanAcceptSubTaskList()
    {
        List<TaskData> list = new List<TaskData>();
        int curLevel = Person_RoleInfo.Instance().level;

        for (int i = 0; i < Tasks.Count; i++)
        {
            TaskData Data = Tasks[i];

            // Non-main tasks within the inclusive level range qualify. Example: level 10 fits a
            // 5–10 range, and level 11 does not.
            if (Data.Type != 1  &&
                (curLevel >= Data.minLevelLimit && curLevel <= Data.maxLevelLimit))
            {
                TaskData preData = GetTaskByTaskID(Data.previousTaskID);
                // A previousTaskID that matches no task (for example 0) counts as no prerequisite.
                if (preData == null)
                {
                    if (!Data.hasAccept)
                        list.Add(Data);
                }
                else
                {
                    // A sub task opens only after its prerequisite was accepted and handed over.
                    if (preData.IsHandOver && preData.hasAccept && !Data.hasAccept)
                    {
                        list.Add(Data);
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Returns the first unaccepted main task, without a level check. Unlike sub tasks, its
    /// prerequisite only needs to be accepted and complete, not handed over.
    /// </summary>
    public TaskData getCanZhuTaskList()
    {
        int curLevel = Person_RoleInfo.Instance().level;

        for (int i = 0; i < Tasks.Count; i++)
        {
            TaskData Data = Tasks[i];
            TaskData preData = GetTaskByTaskID(Data.previousTaskID);

            if (preData == null)
            {
                if (!Data.hasAccept &&  Data.Type == 1)
                    return Data;
            }
            else
            {
                if (preData.IsComplete && preData.hasAccept && !Data.hasAccept && Data.Type == 1)
                {
                    return Data;
                }
            }
        }
        return null;
    }

    #endregion
    public void SetFinishCount(int count)
    {
        this.finishcoutn = count;
    }

    public int GetFinishCount()
    {
        return this.finishcoutn;
    }

    /// <summary>
    /// Only nulls the singleton; the old task list is not emptied for callers that kept the
    /// previous instance or its list.
    /// </summary>
    public void ClearTaskData()
    {
        #region 清空数据
        if (mInstance != null)
        {
            mInstance = null;
        }

        #endregion
    }
}
