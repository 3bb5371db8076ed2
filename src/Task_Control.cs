/*
 * Drives a task window. RefreshAllTaskItem clears old widgets, gathers tasks from TaskMgr and
 * builds a left-hand list of rows, selecting one row as it goes. SelectTaskItem then fills the
 * right side with description, target text and reward icons, and toggles the accept and give-up
 * buttons. Task_Item rows reach this window through the static Instance to select, accept or hand
 * over a task. AcceptTask and HandOverTask build a TaskPathData, start pathing through TaskListen
 * and close the window. CancelTask sends a cancel request, resets the local task copy and rebuilds
 * the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Task_Control : MonoBehaviour {
    [SerializeField]
    MissisonGrid missionGrid;

    public UILabel taskDes;
    public UILabel taskTarget;
    /// <summary>
    /// Return codes of TaskAcceptType; the switch in SelectTaskItem and Task_Item.SetTaskContent
    /// rely on these same literal values 0, 1 and 2.
    /// </summary>
    const int COMPLETED = 0;
    const int HAS_ACCEPTED = 1;
    const int CAN_ACCEPT = 2;

    //右侧的显示信息
    bool isFinish;
    GameObject panelObj;
    List<TaskData> taskList = new List<TaskData>();//左侧类表
    /// <summary>
    /// CreateTaskItem resets this to QJ_NONE so the same-id guard in SelectTaskItem does not skip
    /// the first selection after a rebuild.
    /// </summary>
    int currentTaskID = CGlobal.QJ_NONE;	//当前点击的TASK_ID
    /// <summary>
    /// Widgets created for the list and the right panel, kept so CleanTaskList can destroy them on
    /// the next refresh.
    /// </summary>
    List<GameObject> leftTasks = new List<GameObject>();
    List<GameObject> rightAward = new List<GameObject>();
    List<GameObject> rightDes = new List<GameObject>();
    public GameObject accept_btn;
    public GameObject delet_btn;
    public Transform toolTipsPos;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance returns null while no window exists;
    /// callers check for that.
    /// </summary>
    static Task_Control mInstance = null;

    void Awake()
    {
        mInstance = this;	
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    public static Task_Control Instance()
    {
        return mInstance;
    }

    void Start()
    {
        RefreshAllTaskItem();
    }

    void RefreshAllTaskItem()
    {
        CleanTaskList();
        taskList = TaskMgr.Instance().GetAcceptedTaskList();
        
        // An acceptable main task is added only while no main task is accepted.
        if (TaskMgr.Instance().GetAcceptedMainTask() == null)
        {
            taskList.Add(TaskMgr.Instance().getCanZhuTaskList());
        }
        taskList.AddRange(TaskMgr.Instance().GetCanAcceptSubTaskList());

        // With nothing to list, no row gets selected to set the buttons and texts, so they are
        // blanked here.
        if (taskList.Count == 0)
        {
            if (null != accept_btn) accept_btn.SetActive(false);
            if (null != delet_btn) delet_btn.SetActive(false);
           
            if (null != taskDes) taskDes.text = string.Empty;
            if (null != taskTarget) taskTarget.text = string.Empty;

        }

        CreateTaskItem();
    }
	

    /// <summary>
    /// Static click-throttle keys: each is built on first use and then reused by every later call,
    /// including from later windows.
    /// </summary>
    private static string giveUpTaskClickKey = string.Empty;
    private static string acceptTaskclickKey = string.Empty;

	/// <summary>
	/// 创建内容
	/// </summary>
    void CreateTaskItem()
    {
        // Clearing the selection lets SelectTaskItem run for whichever row is picked below, even
        // if it has the old id.
        currentTaskID = CGlobal.QJ_NONE;
        bool find = false;
        bool isFirst = true;
        //先放主线任务
        for (int i = 0; i < taskList.Count; i++)
        {
            // Only the first entry with Type 1 gets a row here; the break ends the loop after it,
            // even if more exist.
            if (taskList[i].Type != 1) continue;
            GameObject child = NGUITools.AddChild(missionGrid.taskGrid.gameObject, missionGrid.taskItemPrefab);

            if (child == null) break;
            Task_Item ti = child.GetComponent<Task_Item>();
            if (null != ti)
            {
                ti.SetTaskContent(taskList[i].ID, taskList[i].Type, taskList[i].taskName, TaskAcceptType(taskList[i]));
                //左侧任务列表
                SelectTaskItem(taskList[i].ID);
            }
            leftTasks.Add(child); 
            // find is set even when the row has no Task_Item, which still stops the second loop
            // from selecting a row.
            find = true;
            break;
        }

        //放副本和其他任务
        for (int i = 0; i < taskList.Count; i++)
        {
            
            if (taskList[i].Type == 1) continue;
            GameObject child = NGUITools.AddChild(missionGrid.taskGrid.gameObject, missionGrid.taskItemPrefab);

            Task_Item ti = child.GetComponent<Task_Item>();
            if (ti != null)
            {
                ti.SetTaskContent(taskList[i].ID, taskList[i].Type, taskList[i].taskName, TaskAcceptType(taskList[i]));
                
                //左侧任务列表
                if (!find && isFirst)
                {
                    isFirst = false;
                    SelectTaskItem(taskList[i].ID);
                }
            }
            
            leftTasks.Add(child);
        }
        // Asks the NGUI grid to lay out the newly added rows on its next update.
        missionGrid.taskGrid.repositionNow = true;
    }

    /// <summary>
    /// Ignores a repeat of the current id, then updates row highlights before looking the task up,
    /// so an unknown id still moves the highlight and becomes current. With a known task it sets
    /// the buttons, the description, the rewards and the target text.
    /// </summary>
    public void SelectTaskItem(int id)
    {
        if (currentTaskID == id) 
            return;

        currentTaskID = id;
        SelectedTaskItem();
        TaskData tData = TaskMgr.Instance().GetTaskByTaskID(id);
        if (tData == null)
        {
            return;
        }
        int acceptType = TaskAcceptType(tData);

        // Completed (0) and accepted (1) both show the give-up button; only acceptable (2) shows
        // accept.
        switch (acceptType)
        {
            case 0:
                delet_btn.SetActive(true);
                accept_btn.SetActive(false);
                break;
            case 1:
                delet_btn.SetActive(true);
                accept_btn.SetActive(false);
                break;
            case 2:
                delet_btn.SetActive(false);
                accept_btn.SetActive(true);
                break;
        }
        
	
        //左侧任务描述
        isFinish = tData.IsComplete;	//是否完成
        if (tData.IsComplete)
        {
            taskDes.text = tData.EndDes;
        }
        else
        {
            taskDes.text = tData.BeginDes;
        }

        //奖励列表
        TaskAwardItem(tData);

        //任务目标
        TaskTargetItem(tData);
        
    }

    /// <summary>
    /// The target text comes from Task_ContentItem.CreateFullContent; a missing label is skipped.
    /// </summary>
    void TaskTargetItem(TaskData tData)
    {
        
        string targetDescription = Task_ContentItem.CreateFullContent(tData);
        if (null != taskTarget)
        {
            taskTarget.text = targetDescription;
        }
    }




    /// <summary>
    /// Rebuilds the reward grid by destroying every child, then adding one icon per item with a
    /// positive count, and after that one row each for gold, experience and diamond when above
    /// zero, in that order. For example, one item plus awardGold 50 and awardExperience 0 gives two
    /// rows.
    /// </summary>
    void TaskAwardItem(TaskData tData)
    {
        CleanGridList(missionGrid.taskAwardGrid);

        int count = tData.awardItems.Count;
        for (int i = 0; i < count; i++)
        {
            if (tData.awardItems[i].itemCount > 0)
            {
                GameObject child = NGUITools.AddChild(missionGrid.taskAwardGrid.gameObject, missionGrid.taskAwardPrefab);

                AwardItem ai = child.GetComponent<AwardItem>();
                int id = tData.awardItems[i].itemID;
                FItem item = QJFile.Instance().GetFItem(id);
                // A row is still added and tracked when the AwardItem or the QJFile item is
                // missing; it is just left unset.
                if (null != ai && item != null)
                {
                    ai.SetText(item.IconId.ToString(), tData.awardItems[i].itemCount,item.Quality);
                    var click = ai.GetComponent<ClickShowToolTips>();
                    click.createPos = toolTipsPos;
                    click.SetItemId(id);
                }
                rightAward.Add(child);
            }
        }


        if (tData.awardGold > 0)
        {
            GameObject child = NGUITools.AddChild(missionGrid.taskAwardGrid.gameObject, missionGrid.taskAwardPrefab);
            AwardItem ai = child.GetComponent<AwardItem>();
            if (null != ai)
            {
                // Currency rows pass CGlobal.QJ_NONE as quality and a fixed item id for their
                // tooltip.
                ai.SetText("gold", tData.awardGold, CGlobal.QJ_NONE);
                var click = ai.GetComponent<ClickShowToolTips>();
                click.createPos = toolTipsPos;
                
                click.SetItemId(90);
            }
            rightAward.Add(child);
        }

        if (tData.awardExperience > 0)
        {
            GameObject child = NGUITools.AddChild(missionGrid.taskAwardGrid.gameObject, missionGrid.taskAwardPrefab);
            AwardItem ai = child.GetComponent<AwardItem>();
            if (null != ai)
            {
                ai.SetText("experience", tData.awardExperience, CGlobal.QJ_NONE);
                var click = ai.GetComponent<ClickShowToolTips>();
                click.createPos = toolTipsPos;
                
                click.SetItemId(164);
            }
            rightAward.Add(child);
        }

        if (tData.awardDiamond > 0)
        {
            GameObject child = NGUITools.AddChild(missionGrid.taskAwardGrid.gameObject, missionGrid.taskAwardPrefab);
            AwardItem ai = child.GetComponent<AwardItem>();
            if (null != ai)
            {
                ai.SetText("diamond", tData.awardDiamond, CGlobal.QJ_NONE);
                var click = ai.GetComponent<ClickShowToolTips>();
                click.createPos = toolTipsPos;
                
                click.SetItemId(82);
            }
            rightAward.Add(child);
        }

        missionGrid.taskAwardGrid.repositionNow = true;
    }

    void Close()
    {
        // The window id comes from the MyUI_Id component on this object, so that component must be
        // present.
        int uiWindowID = this.transform.GetComponent<MyUI_Id>().Id;
        MyUI_SceneMgr.Instance().CloseUI(uiWindowID);
    }

	

	/// <summary>
	/// 移交任务开始自动寻路
	/// </summary>
    public void HandOverTask()
    {
        // When finished, paths to the end NPC in endSenceId. Otherwise it paths to the first
        // condition whose curCount is below objCount: e.g. conditions at 3/3 and 1/5 target the
        // second. If none is outstanding, the fresh TaskPathData is passed unchanged.
        if (isFinish)
        {
            TaskPathData tPath = new TaskPathData();
            TaskData t = TaskMgr.Instance().GetTaskByTaskID(currentTaskID);
            if (t != null)
            {
                tPath.SceneId = t.endSenceId;
                tPath.TargetId = t.EndNpcId;
                tPath.TaskId = t.ID;
                TaskListen.Instance().StartAutoPath(tPath);
                Close();
            }
        }
        else
        {
            TaskPathData tPath = new TaskPathData();
            TaskData t = TaskMgr.Instance().GetTaskByTaskID(currentTaskID);
            if (t == null)
            {
                return;
            }

            foreach (TaskCondition condition in t.conditions)
            {
                if (condition.curCount < condition.objCount)
                {
                    tPath.SceneId = condition.SceneId;
                    tPath.TargetId = condition.objId;
                    tPath.TaskId = condition.QuestId;
                    break;
                }
            }

            TaskListen.Instance().StartAutoPath(tPath);
            Close();
        }
    }

	/// <summary>
	/// 放弃任务请求
	/// </summary>
	void CancelTask()
	{
		if(Task_Control.Instance() != null)
		{
            // Tasks that have a guide entry in QJFile cannot be given up; a dialog is shown
            // instead.
            RalmeviaGuide guide = QJFile.Instance().GetGuideByTaskId(Task_Control.Instance().GetCurTaskId());
            if (guide != null)
            {
                MyUI_SceneMgr.Instance().OpenDialog("新手任务，不能放弃");
                return;
            }
            if (giveUpTaskClickKey == string.Empty)
            {
                giveUpTaskClickKey = "giveUpTaskClickKey" + Time.time;
            }
            if (!GlobalFunc.canClick(giveUpTaskClickKey, 2))
            {

                return;
            }
			if (currentTaskID != CGlobal.QJ_NONE)
			{
				// The local state is reset right after the request without waiting for a reply.
				// Flags are cleared and every condition count is zeroed, so TaskAcceptType now
				// returns CAN_ACCEPT for this task.
				Task_RequestServer.CancelTask(currentTaskID);
                TaskData tData = TaskMgr.Instance().GetTaskByTaskID(currentTaskID);
                if (tData != null)
                {
                    tData.IsComplete = false;
                    tData.IsHandOver = false;
                    tData.hasAccept = false;
                    foreach (TaskCondition tCondison in tData.conditions)
                    {
                        tCondison.curCount = 0;
                    }

                    // The rebuild runs before the scene NPCs and the main task view are told to
                    // update, so all three read the reset state.
                    RefreshAllTaskItem();

                    if (Pve_Mgr.Instance() != null)
                    {
                        Pve_Mgr.Instance().UpdateSceneNpcTask();
                    }
                    if (Task_Main.Instance() != null)
                    {
                        Task_Main.Instance().UpdateMainTaskItem();
                    }
                }
			}
		}
	}

	/// <summary>
	/// 接取任务自动寻路
	/// </summary>
    public void AcceptTask()
    {
        // Refused at home and for team members who are not the leader; both checks come before the
        // click throttle, so refusals do not consume it.
        if (Home_Ctr.IsAtHome())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "家园中无法自动寻路，请返回场景!");
            return;
        }

        Team_Mgr team = Team_Mgr.Instance();
        if (team != null && team.IsHaveTeam() && !team.IsLeader())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "队员无法退出副本,请离队!");
            return;
        }
        if (acceptTaskclickKey == string.Empty)
        {
            acceptTaskclickKey = "acceptTaskclickKey" + Time.time;
        }
        if (!GlobalFunc.canClick(acceptTaskclickKey, 2))
        {

            return;
        }
        TaskPathData tPath = new TaskPathData();
        TaskData tData = TaskMgr.Instance().GetTaskByTaskID(currentTaskID);

        

        if (tData != null)
        {

            // For a task not yet accepted, minLevelLimit is checked against the role level, then
            // the player is pathed to the begin NPC in beginSenceID.
            if (!tData.hasAccept)
            {
                if (tData.minLevelLimit > Person_RoleInfo.Instance().level)
                {
                    MyUI_SceneMgr.Instance().OpenDialog("等级不足，无法领取任务");
                    return;
                }
                tPath.SceneId = tData.beginSenceID;
                tPath.TargetId = tData.BeginNpcId;
                tPath.TaskId = tData.ID;
                TaskListen.Instance().StartAutoPath(tPath);
            }
            else
            {
                TaskPathData tPathEnd = new TaskPathData();
                // A task with no conditions goes straight to its end NPC, just like a completed
                // one.
                if (tData.IsComplete || tData.conditions.Count == 0)
                {
                    tPathEnd.SceneId = tData.endSenceId;
                    tPathEnd.TargetId = tData.EndNpcId;
                    tPathEnd.TaskId = tData.ID;
                    TaskListen.Instance().StartAutoPath(tPathEnd);
                }
                else
                {
                    TaskCondition monsterConditon = null;
                    TaskCondition npcCondition = null;

                    // Conditions whose curCount equals objCount are skipped. The first open type 2
                    // condition is pathed at once; for type 3 and for types 1/21 the last open one
                    // of each is kept. Priority is 2, then 3, then 1/21, then the end NPC; e.g.
                    // [type 1 open, type 3 open] targets the type 3 condition.
                    for (int i = 0; i < tData.conditions.Count; i++)
                    {
                        TaskCondition tCondition = tData.conditions[i];
                        if (tCondition.curCount == tCondition.objCount)
                        {
                            continue;
                        }

                        if (tCondition.type == 2)
                        {
                            tPathEnd.SceneId = tCondition.SceneId;
                            tPathEnd.TargetId = tCondition.objId;
                            tPathEnd.TaskId = tCondition.QuestId;
                            TaskListen.Instance().StartAutoPath(tPathEnd);
                            return;
                        }
                        else if (tCondition.type == 3)
                        {
                            npcCondition = tCondition;
                        }
                        else if(tCondition.type == 1 || tCondition.type == 21)
                        {
                            monsterConditon = tCondition;
                        }

                    }
                 
                    if (npcCondition != null)
                    {
                        tPathEnd.SceneId = npcCondition.SceneId;
                        // In another scene the target is objId. In the same scene it is the first
                        // monster from Pve_Mgr, with objId when that returns -1. Without a
                        // Pve_Mgr, TargetId keeps its initial value.
                        if (Person_RoleInfo.Instance().sceneID != npcCondition.SceneId)
                        {
                            tPathEnd.TargetId = npcCondition.objId;
                        }
                        else
                        {
                            if (Pve_Mgr.Instance() != null)
                            {
                                int monsterId = Pve_Mgr.Instance().GetFirstMonsterId();
                                if (monsterId == -1)
                                {
                                    tPathEnd.TargetId = npcCondition.objId;
                                }
                                else
                                {
                                    tPathEnd.TargetId = monsterId;
                                }
                            }
                            
                        }
                        
                        tPathEnd.TaskId = npcCondition.QuestId;
                        TaskListen.Instance().StartAutoPath(tPathEnd);
                        // These early returns skip the Close call below, so the window stays open
                        // after pathing starts.
                        return;
                    }
                    else if (monsterConditon != null)
                    {
                        
                        tPathEnd.SceneId = monsterConditon.SceneId;
                        tPathEnd.TargetId = monsterConditon.objId;
                        
                        tPathEnd.TaskId = monsterConditon.QuestId;
                        TaskListen.Instance().StartAutoPath(tPathEnd);
                        return;
                    }
                    else
                    {
                        tPathEnd.SceneId = tData.endSenceId;
                        tPathEnd.TargetId = tData.EndNpcId;
                        tPathEnd.TaskId = tData.ID;
                        
                        TaskListen.Instance().StartAutoPath(tPathEnd);
                    }
                }


            }	

            // Reached after the begin-NPC path or an end-NPC path; a null task or a failed level
            // check never gets here.
            Close();
        }
    }



    /// <summary>
    /// 接受中，完成，未完成
    /// </summary>
    static public int TaskAcceptType(TaskData tData)
    {
        // Completion is checked first, so a task that is both accepted and complete returns
        // COMPLETED (0).
        if (tData.IsComplete)
        {
            return COMPLETED;
        }
        else if (tData.hasAccept)
        {
            return HAS_ACCEPTED;
        }
        else
        {
            return CAN_ACCEPT;
        }
    }
    /// <summary>
    /// Destroys the list rows and right-panel widgets and blanks the description; taskTarget keeps
    /// its text.
    /// </summary>
    void CleanTaskList()
    {
        if (leftTasks != null)
        {
            for (int i = 0; i < leftTasks.Count; i++)
            {
                NGUITools.Destroy(leftTasks[i]);
            }
            leftTasks.Clear();
        }
        
        taskDes.text = string.Empty;
        if (rightDes != null)
        {
            for (int i = 0; i < rightDes.Count; i++)
            {
                NGUITools.Destroy(rightDes[i]);
            }
            rightDes.Clear();
        }
        if (rightAward != null)
        {
            for (int i = 0; i < rightAward.Count; i++)
            {
                NGUITools.Destroy(rightAward[i]);
            }
            rightAward.Clear();
        }
    }
    void CleanGridList(UIGrid grid)
    {
        // Walks the children backwards and destroys each one's gameObject under the grid.
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(grid.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 选中item状态
    /// </summary>
    void SelectedTaskItem()
    {
        // Every Task_Item under the list grid is set to normal except the one matching
        // currentTaskID, which is set to selected.
        Task_Item[] arrTask = missionGrid.taskGrid.transform.GetComponentsInChildren<Task_Item>();
        foreach (Task_Item task in arrTask)
        {
            if (task.GetID() == currentTaskID)
            {
                task.SetSelected();
            }
            else
            {
                task.SetNormal();
            }
        }
    }



    void setGridBackColor(int grade,UISprite level)
    {
		AwardItem.setGridBackColor(grade, level);
    }

    public int GetCurTaskId()
    {
        return this.currentTaskID;
    }

}
