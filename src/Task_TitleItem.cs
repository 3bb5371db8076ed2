/*
 * Shows one task's title entry and decides where to send the player when it is clicked. CreateItem
 * adds a single content item under contentGrid, and UpdateItem reuses contentGrid's first child,
 * so CreateItem must run first. OnClick works through ordered checks: guide notice and xinghuan
 * path reset, the non-leader stop, level gating in towns, and the end-of-main-scene move to a
 * monster or door. It then auto-paths to the begin NPC, the end NPC or a condition target, with
 * some task ids opening panels instead.
 */
using UnityEngine;

/// <summary>
/// Title center Item, so an item under one task
/// </summary>
public class Task_TitleItem : MonoBehaviour
{
    public GameObject contentItemPrefab;//this is a every content center item
    public UIGrid contentGrid;//parent of the content item

    /// <summary>
    /// Stays null if CreateItem only ever got null. In that case OnClick does its scene check and
    /// then returns before any path is started.
    /// </summary>
    TaskData taskData = null;//the taskdata of the task title item base on

    int SceneMessageId = 10;

    void SetTitle(TaskData taskData)
    {
        this.taskData = taskData;
    }

    public void CreateItem(TaskData taskData)
    {
        // A null argument keeps the earlier taskData rather than clearing it.
        if (taskData != null)
        {
            SetTitle(taskData);
        }

        GameObject obj = (GameObject)Object.Instantiate(contentItemPrefab);

        obj.transform.parent = contentGrid.transform;

        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        Task_ContentItem ci = obj.GetComponent("Task_ContentItem") as Task_ContentItem;

        if (taskData != null)
            ci.ShowContent(taskData);
        else
            ci.setNoTaskShow();

        contentGrid.repositionNow = true;
    }

    public void UpdateItem(TaskData taskData)
    {
        SetTitle(taskData);

        // Requires that CreateItem has already added a child. With no child, GetChild(0) throws.
        Transform objTrans = contentGrid.transform.GetChild(0);
        objTrans.transform.localScale = Vector3.one;

        Task_ContentItem ci = objTrans.GetComponent("Task_ContentItem") as Task_ContentItem;
        ci.ShowContent(taskData);

        contentGrid.repositionNow = true;
    }

    void OnClick()
    {
        ZhuJieMianGuide zjm = ZhuJieMianGuide.Instance();
        if (zjm != null)
            zjm.ClickedGuideBtn();
        // The xinghuan path is cleared on every click, before the team check, so even a
        // non-leader's click clears it.
        CGlobal.clearXinghuanTaskPath();

        if (Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader())
        {
            return;
        }

        //如果等级不足, 开启动画
        if (taskData != null && Person_RoleInfo.Instance().level < taskData.minLevelLimit)
        {
            TeleportAndTown teledata = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
            // Null-checked here, like the later GetTeleport calls.
            if (teledata != null && teledata.town == 1)
            {
                ZhuJieMianGuide guide = ZhuJieMianGuide.Instance();
                if (guide != null)
                    guide.DuandianSpecialGuide();
                //断点的处理
                return;
            }
        }

        // At or past the last main-task scene, in a non-town scene, the player walks to the top
        // monster or, when there is none, to the door. That branch always returns, whatever
        // taskData is.
        if (Person_RoleInfo.Instance().sceneID >= Pve_Mgr.Instance().GetMainTaskSceneMaxId())
        {
            TeleportAndTown teledata = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
            if (teledata != null && teledata.town == 0)
            {
                Transform topMonsterTransform = Pve_Mgr.Instance().GetMonsterTop();
                GameObject playerObj = GameObject.FindWithTag("Player");
                if (null != playerObj)
                {
                    Player player = playerObj.GetComponent<Player>();
                    if (null != topMonsterTransform)
                    {
                        player.MoveSend(topMonsterTransform.transform.position);
                    }
                    else //场景中没有怪物
                    {
                        //开始做一个寻门的动作, 吸入传送门动画, 然后进行传送位置发送
                        GameObject doorObj = GameObject.FindGameObjectWithTag("Door");
                        if (null != doorObj)
                        {
                            // Before walking to the door, a completed task records its end NPC
                            // path.
                            if (taskData != null && taskData.IsComplete)
                                CGlobal.setMainTaskPath(new TaskPathData { SceneId = taskData.endSenceId, TargetId = taskData.EndNpcId, TaskId = taskData.ID });
                            player.MoveSend(doorObj.transform.position);
                        }
                    }
                }
                return;
            }
        }

        if (taskData == null)
        {
            return;
        }

        TeleportAndTown teledata2 = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
        // In a non-town scene, a completed task records its end NPC path before any auto-path
        // starts.
        if (teledata2 != null && teledata2.town == 0 && taskData.IsComplete)
        {
            CGlobal.setMainTaskPath(new TaskPathData { SceneId = taskData.endSenceId, TargetId = taskData.EndNpcId, TaskId = taskData.ID });
        }

        // A task that is not accepted paths to its begin NPC in its begin scene.
        if (!taskData.hasAccept)
        {
            TaskPathData pathData = new TaskPathData();
            pathData.SceneId = taskData.beginSenceID;
            pathData.TargetId = taskData.BeginNpcId;
            pathData.TaskId = taskData.ID;

            TaskListen.Instance().StartAutoPath(pathData);
        }
        else
        {
            TaskPathData pathData = new TaskPathData();

            // A completed task, or an accepted task with no conditions, goes straight to the end
            // NPC.
            if (taskData.IsComplete || taskData.conditions.Count == 0)
            {
                pathData.SceneId = taskData.endSenceId;
                pathData.TargetId = taskData.EndNpcId;
                pathData.TaskId = taskData.ID;

                TaskListen.Instance().StartAutoPath(pathData);
            }
            else //活动任务, 进入各种副本
            {
                // Tasks 141 and 145 only message the guide. With no guide the click does nothing,
                // but it still returns.
                if (taskData.ID == 141 || taskData.ID == 145) //强化任务
                {
                    // zjm is null when there is no guide.
                    if (zjm != null)
                        zjm.SendMessage("StrengthenUI");
                    return;
                }

                // In a team, the player gets a message and no panel opens. Solo players get UI 57.
                if (taskData != null && taskData.ID == 136 && !taskData.IsComplete) //打败10个英雄
                {
                    if (Team_Mgr.Instance() != null && Team_Mgr.Instance().IsHaveTeam())
                    {
                        if (null != MyUI_SceneMgr.Instance())
                        {
                            MyUI_SceneMgr.Instance().OpenUI(SceneMessageId, "队伍状态不可以进行英雄杀任务");
                        }
                        return;
                    }

                    MyUI_SceneMgr.Instance().OpenUI(57, true);
                    return;
                }

                // When CreateSecondaryUI is missing, task 115 falls through to the condition scan.
                if (taskData.ID == 115 && CreateSecondaryUI.Instance() != null) //PVP任务
                {
                    CreateSecondaryUI.Instance().PvPRankUI();
                    return;
                }

                TaskCondition defaultCondition = null;
                TaskCondition mapKillCondition = null;

                // Finished conditions are skipped. Types 2, 4 and 37 act on the first unfinished
                // one and return. Types 3 and 1/20/21 only keep the last match and the scan
                // continues. For example, with an unfinished type 1 condition and an unfinished
                // type 3 condition, the player paths to the type 3 map. With a type 1 condition
                // followed by a type 2 condition, the type 2 NPC path starts inside the loop.
                for (int i = 0; i < taskData.conditions.Count; i++)
                {
                    TaskCondition condition = taskData.conditions[i];

                    if (condition.curCount == condition.objCount)
                    {
                        continue;
                    }

                    if (condition.type == 2 || condition.type == 4)
                    {
                        //寻路到npc
                        pathData.SceneId = condition.SceneId;
                        pathData.TargetId = condition.objId;
                        pathData.TaskId = condition.QuestId;

                        TaskListen.Instance().StartAutoPath(pathData);

                        //如果是副本
                        if (condition.SceneId >= 100000 && condition.SceneId < 200000)
                        {
                            if (zjm != null)
                                zjm.SendMessage("OpenDungeon");

                            return;
                        }

                        return;
                    }
                    else if (condition.type == 3)
                    {
                        //寻路到地图
                        mapKillCondition = condition;
                        continue;
                    }
                    else if (condition.type == 1 || condition.type == 20 || condition.type == 21)
                    {
                        //寻路到怪物
                        defaultCondition = condition;
                        continue;
                    }
                    else if (condition.type == 37)
                    {
                        // Only objId 2 and objId 6 open a panel. Any other objId returns without
                        // starting a path.
                        if (condition.objId == 2)// 飞到每日星环领取面板
                        {
                            xinhuanShow.GetReward();
                            MyUI_SceneMgr.Instance().OpenUI(58, true);
                        }
                        else if (condition.objId == 6)
                        {
                            ShangjinShow.GetReward();
                            MyUI_SceneMgr.Instance().OpenUI(87, true);
                        }
                        return;
                    }
                }

                if (mapKillCondition != null)
                {
                    pathData.SceneId = mapKillCondition.SceneId;

                    // In another scene the target is the condition's objId. In the same scene it
                    // is Pve_Mgr's first monster id, or objId when that id is -1. If Pve_Mgr is
                    // null in the same scene, TargetId is not set.
                    if (Person_RoleInfo.Instance().sceneID != mapKillCondition.SceneId)//不是这个scene寻到怪物
                    {
                        pathData.TargetId = mapKillCondition.objId;
                    }
                    else if (null != Pve_Mgr.Instance())
                    {
                        //寻找地图中id较小的, 通常这个是普通怪
                        //地图中怪物没有了, 之前也发送寻路会导致 1.左上角寻路; 2.寻下一张地图; 3.点击任务又会去上一个地图
                        int monsterIdArr = Pve_Mgr.Instance().GetFirstMonsterId();
                        if (monsterIdArr == -1)
                        {
                            pathData.TargetId = mapKillCondition.objId;
                        }
                        else
                        {
                            pathData.TargetId = monsterIdArr;
                        }
                    }

                    pathData.TaskId = mapKillCondition.QuestId;
                    TaskListen.Instance().StartAutoPath(pathData);
                    return;
                }

                if (defaultCondition != null)
                {
                    pathData.SceneId = defaultCondition.SceneId;
                    pathData.TargetId = defaultCondition.objId;
                    pathData.TaskId = defaultCondition.QuestId;

                    TaskListen.Instance().StartAutoPath(pathData);

                    return;
                }

                // Reached when every condition is finished or has an unhandled type, so the player
                // goes to the end NPC.
                pathData.SceneId = taskData.endSenceId;
                pathData.TargetId = taskData.EndNpcId;
                pathData.TaskId = taskData.ID;

                TaskListen.Instance().StartAutoPath(pathData);
            }
        }
    }

    void xinghuanAutoPathInFB()
    {

    }
}
