/*
 * Drives a scene NPC: it rebuilds the NPC's task lists and marker from TaskMgr, shows a
 * billboarded name label, periodically toggles its own clipping, and can walk back and forth along
 * PathPos. A click opens the sign-up UI, starts a collect step for a matching talk condition, or
 * sends a task request to the server. GuideCsShow offers a teleport dialog whose confirm calls
 * ChuansongYes. The accept methods load the shared getmission fields before starting or opening
 * the mission UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Npc_Npc : MonoBehaviour
{
    public JsonBase npcJson = null;
    public float moveSpeed = 2;
    public float TalkLastTime = 3f;
    public float TalkOffset = 2;
    /// <summary>
    /// NPC id compared with task BeginNpcId and EndNpcId, condition objId, guide npcId and
    /// NpcSignUpID.
    /// </summary>
    internal int id;
    public bool IsPathMove;
    public Vector3[] PathPos;
    public float TalkDis = 5f;
    public Transform TalkPrefab;
    public string TalkContent;
    public string Name;
    private Transform NameClone;
    public string greet;
    /// <summary>
    /// UI id passed to OpenUI when no getmission instance exists yet.
    /// </summary>
    private int mySceneId = 30;
    private Path_Move path_move;
    public float PosY;
    private bool fix = false;
    /// <summary>
    /// UI id opened when the clicked NPC is the sign-up NPC.
    /// </summary>
    private int SignUpId = 18;
    private bool StartPathMove;
    private int MoveIndex;
    private int MoveStep;
    private Transform Talk;
    public Transform JzCrPos;
    internal GameObject juanZhou;
    public int NpcSignUpID = 1015;

    /// <summary>
    /// Set while a collect object spawned by OnClick exists; OnClick returns early while it is
    /// non-null.
    /// </summary>
    private GameObject collectObj = null;
    private UIPanel namePanel;

    
    /// <summary>
    /// Filled by UpdateTask and cleared by Clean at its start; the getters return these same list
    /// objects, so callers see them change on the next update.
    /// </summary>
    private List<TaskData> Tasks = new List<TaskData>();
    private List<TaskData> completeList = new List<TaskData>();
    private List<TaskData> canAcceptList = new List<TaskData>();
    private float withNpcTalkDistance = 5f;
    /// <summary>
    /// Scene picked by GuideCsShow and read later by ChuansongYes when the dialog is confirmed.
    /// </summary>
    private int TargetSceneId = CGlobal.QJ_NONE;
    private void Clean()
    {
        Tasks.Clear();
        completeList.Clear();
        canAcceptList.Clear();
    }

    public List<TaskData> GetCompletedTaskList()
    {
        return completeList;
    }

    public List<TaskData> GetCanAcceptTaskList()
    {
        return canAcceptList;
    }

    /// <summary>
    /// 更新任务
    /// </summary>
    public void UpdateTask()
    {
        // Clears all three lists first so a repeat call does not duplicate entries.
        Clean();
        TaskData[] tasks = TaskMgr.Instance().GetTasksById(id);
        int level = Person_RoleInfo.Instance().level;
        List<TaskData> finalTasks = new List<TaskData>();
        List<TaskData> pastTasks = new List<TaskData>();
        for (int i = 0; i < tasks.Length; i++)
        {
            // Bounds are inclusive: with minLevelLimit 10 and maxLevelLimit 30, levels 10 through
            // 30 pass and 31 does not.
            if (level >= tasks[i].minLevelLimit && level <= tasks[i].maxLevelLimit)
            {
                finalTasks.Add(tasks[i]);
            }
        }
        foreach (var item in finalTasks)
        {
            // A null lookup is treated as having no prerequisite.
            TaskData data = TaskMgr.Instance().GetTaskByTaskID(item.previousTaskID);

            //如果没有前置任务或者前置任务已交
            if (data == null)
            {
                //如果任务没交则加入队列
                if (!item.IsHandOver)
                {
                    pastTasks.Add(item);
                }
            }
            else
            {
                //如果有前置任务, 且前置任务已完成, 加入队列
                if (data.IsHandOver && !item.IsHandOver)
                {
                    pastTasks.Add(item);
                }
            }
        }


        if (pastTasks.Count <= 0)
        {
            // With nothing eligible the marker is cleared and both lists stay empty.
            TaskUI.Instance().JzNone(transform);
            return;
        }
        Tasks.AddRange(pastTasks);

        //1 先检查完成
        bool isComplete = false;
        bool isYellow = false;
        bool isBlue = false;
        bool isGray = false;
        // Each task lands in at most one list. A completed task that is not handed over goes to
        // completeList if this NPC ends it; an accepted task ending here, or an unaccepted one
        // beginning here, goes to canAcceptList.
        foreach (var item in Tasks)
        {
            if (item.IsComplete)
            {
                if (!item.IsHandOver)
                {
                    if (item.EndNpcId == this.id)
                    {
                        isComplete = true;
                        completeList.Add(item);
                    }
                }
            }
            else
            {
                if (item.hasAccept)
                {
                    //如果接受了这个任务
                    if (item.EndNpcId == this.id)
                    {
                        isGray = true;
                        canAcceptList.Add(item);
                    }
                }
                else
                {
                    //如果没有接受这个任务
                    if (item.Type == 2)
                    {
                        if (item.BeginNpcId == this.id)
                        {
                            isBlue = true;
                            canAcceptList.Add(item);
                        }
                    }
                    else
                    {
                        if (item.BeginNpcId == this.id)
                        {
                            isYellow = true;
                            canAcceptList.Add(item);
                        }
                    }
                }
            }
        }

        // The marker is reset first, then one is set by priority: complete, then yellow, blue and
        // gray; if no flag is set it stays cleared.
        TaskUI.Instance().JzNone(transform);
        if (isComplete)
        {
            TaskUI.Instance().JzComplete(transform);
            return;
        }
        else if (isYellow)
        {
            TaskUI.Instance().JzYellow(transform);
            return;
        }
        else if (isBlue)
        {
            TaskUI.Instance().JzBlue(transform);
            return;
        }
        else if (isGray)
        {
            TaskUI.Instance().JzGray(transform);
            return;
        }
    }

    void Start()
    {
        if (null != JzCrPos)
        {
            // The label sits 0.35 above JzCrPos and is parented to the NPC so it follows it;
            // without JzCrPos no label or panel exists and LateUpdate skips the billboard.
            NameClone = Instantiate(MyUI_SceneMgr.Instance().NamePrefab, JzCrPos.position + new Vector3(0, 0.35f, 0), Quaternion.identity) as Transform;
            NameClone.GetComponentInChildren<UILabel>().text = Name;
            NameClone.GetComponentInChildren<UILabel>().color = MyUI_SceneMgr.Instance().npcNameColor;
            NameClone.GetComponentInChildren<UILabel>().effectColor = MyUI_SceneMgr.Instance().npcNameTint;
            NameClone.parent = transform;
            namePanel = NameClone.GetComponent<UIPanel>();
        }
        // m_bClipLost holds the current clip state. When CanClipActiveObject disagrees,
        // ClipActiveObject is called with the old value and the flag flips, so the call happens
        // only on a change.
        if (m_bClipLost != GlobalFunc.CanClipActiveObject(gameObject, 30f))
        {
            GlobalFunc.ClipActiveObject(gameObject, m_bClipLost);
            m_bClipLost = !m_bClipLost;
        }
        // Repeats the same check every second after a one-second delay.
        InvokeRepeating("ClipSelf", 1.0f, 1.0f);
        if (IsPathMove)
        {
            path_move = gameObject.AddComponent<Path_Move>();
            StartCoroutine("AutoPath");
            path_move.Speed = moveSpeed;
        }
    }
    IEnumerator AutoPath()
    {
        // PathPos needs at least one point; with none, ListPos[0] throws on the first pass.
        int SumSteps = PathPos.Length;
        List<Vector3> ListPos = new List<Vector3>();
        for (int i = 0; i < SumSteps; i++)
        {
            ListPos.Add(PathPos[i]);
        }
        Vector3 TempPos = CGlobal.QJ_VECTOR3_NONE;
        while (true)
        {
            // Reversing at the end gives a back-and-forth walk: points A, B, C are visited A, B,
            // C, then C, B, A. The reversed list starts with the point just reached, so it counts
            // as reached at once and the NPC idles a second two-second spell at each end.
            if (MoveStep >= SumSteps)
            {
                MoveStep = 0;
                ListPos.Reverse();
            }
            // Within 0.5 units the point counts as reached.
            if (Vector3.Distance(ListPos[MoveStep], transform.position) > 0.5f)
            {
                // TempPos remembers the point already sent, so Move is issued once per point
                // rather than every frame; it is reset on arrival so the next point gets sent.
                if (TempPos != ListPos[MoveStep])
                {
                    path_move.Move(ListPos[MoveStep]);
                    TempPos = ListPos[MoveStep];
                }
            }

            else
            {
                MoveStep++;
                TempPos = CGlobal.QJ_VECTOR3_NONE;
                animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE]);
                // Idles two seconds at each reached point before the next.
                yield return new WaitForSeconds(2);
            }
            // Waits one frame between checks.
            yield return 1;
        }
    }
    float CurTime;
    void ClipSelf()
    {
        // Skips a call that arrives less than 0.5 seconds after the last one; at the one-second
        // repeat rate every call passes.
        if (Time.time - CurTime < 0.5f)
        {
            return;
        }

        if (m_bClipLost != GlobalFunc.CanClipActiveObject(gameObject, 30f))
        {
            GlobalFunc.ClipActiveObject(gameObject, m_bClipLost);
            m_bClipLost = !m_bClipLost;
        }
        CurTime = Time.time;
    }

    void LateUpdate()
    {
        // Turns the name label toward the camera after movement each frame, only while its panel
        // is enabled.
        if (null != namePanel && namePanel.enabled)
        {
            GlobalFunc.BillBoard(NameClone);
        }
    }

    public void SetName(string name)
    {
        Name = name;
    }

    void TalkOver()
    {
        StartPathMove = true;
        MoveIndex = 0;
        if (Talk)
        {
            Destroy(Talk.gameObject);
        }
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// 检查攻略
    /// </summary>
    public bool GuideCsShow()
    {
        //任务引导检测
        GuideCs[] gcs = QJFile.Instance().GetAllGcs();
        List<TaskData> taskItems = TaskMgr.Instance().GetAcceptedTaskList();//当前接受的任务
        int targetScdeneId = CGlobal.QJ_NONE;
        // The inner break only leaves the task loop, so if several guide entries match, the last
        // one in gcs sets the scene.
        for (int i = 0; i < gcs.Length; i++)//攻略
        {
            for (int j = 0; j < taskItems.Count; j++)
            {
                if (gcs[i].taskId == taskItems[j].ID && gcs[i].npcId == id && !taskItems[j].IsComplete)
                {
                    targetScdeneId = gcs[i].sceneId;
                    break;
                }
            }
        }

        // With no guide match, the current daily task supplies the target, but only if it belongs
        // to the player's current scene and its taskState is 0.
        if (targetScdeneId == CGlobal.QJ_NONE)
        {
            DailyTaskPrototype xinghuanTaiShuTask = Daily_DataManage.getInstance().getCurrentXingHuanTianShuTask();
            if (xinghuanTaiShuTask != null)
            {
                if (xinghuanTaiShuTask.cityIdInFb == Person_RoleInfo.Instance().sceneID && xinghuanTaiShuTask.taskState == 0)
                {
                    targetScdeneId = xinghuanTaiShuTask.taskTargetSceneId;
                }
            }
        }

        if (targetScdeneId != CGlobal.QJ_NONE)
        {
            //判断当前是否玩家在副本中玩
            if (!GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().canShowFBDialog)
            {
                return false;
            }
            TargetSceneId = targetScdeneId;
            TeleportAndTown ttData = QJFile.Instance().GetTeleport(TargetSceneId);
            if (ttData != null)
            {
                // ChuansongYes is handed over by name together with this gameObject, so renaming
                // it breaks the confirm.
                Transform dialog = MyUI_SceneMgr.Instance().OpenDialog("进入" + ttData.sceneRealName, gameObject, "ChuansongYes", string.Empty, "确定", "取消", false, false);
            }
            // True is returned even when no teleport entry exists and no dialog opened.
            return true;
        }
        return false;
    }

    private void ChuansongYes()
    {
        Sence_RequestServer.Instance().SenceChange(TargetSceneId);
    }

    void OnClick()
    {
        
        // Ignores clicks that come within 2 seconds of the last one under the key TalkToNpc.
        if (!GlobalFunc.canClick("TalkToNpc", 2f))
        {
            return;
        }
        
        GameObject tmpPlayer = GameObject.FindWithTag("Player");

        // && binds tighter than ||, so in the Home level both the distance check and the null
        // player check are skipped. Elsewhere the player must be within withNpcTalkDistance, 5
        // units.
        if (tmpPlayer != null && Vector3.Distance(transform.position, tmpPlayer.transform.position) < withNpcTalkDistance ||
             Application.loadedLevelName == "Home")
        {
            //判断是不是雷剑刀
            if (id == NpcSignUpID)
            {
                //如果是雷剑刀
                MyUI_SceneMgr.Instance().OpenUI(SignUpId, false);
            }
            else
            {
                List<TaskData> taskItems = TaskMgr.Instance().GetAcceptedTaskList();  //当前接受的任务
                // While a collect object exists, further clicks do nothing.
                if (collectObj != null)//目前正在采集中
                {
                    return;//直接返回
                }
                    // Only a player without a team, or a team leader, may go on; other members get
                    // a message.
                    if (Team_Mgr.Instance().IsHaveTeam() == true && Team_Mgr.Instance().IsLeader() == false)
                    {
                        MyUI_SceneMgr.Instance().OpenUI(10, "你不是队长，无法进行此操作");
                    }
                    else
                    {
                        foreach (var t in taskItems)//遍历以接受的任务
                        {
                            foreach (var c in t.conditions)//找到找NPC任务的NPCID
                            {
                                // The first accepted, unfinished task with a type 1 condition on
                                // this NPC spawns the collect object, hands it this id and ends
                                // the click without a server request.
                                if (c.type == 1 && c.objId == id && collectObj == null && !t.IsComplete)//找到NPC并且是没有完成的
                                {
                                    collectObj = (GameObject)NGUITools.AddChild(null, TaskUI.Instance().collectPrefab);//创建NPC对话物体
                                    Task_Collect myTask_Collect = collectObj.GetComponent<Task_Collect>();//得到引用
                                    myTask_Collect.SetID(id);//设置NPCID
                                    return;
                                }
                            }
                        }
                        // With no such condition, the click is sent to the server as a task
                        // interaction with 0 and an empty string.
                        Task_RequestServer.MutualTask(id, 0, String.Empty);
                    }
           }
        }
    }

    /// <summary>
    /// redirect to chat ui and whisper to npc. now LEJIANGDAO only
    /// </summary>
    /// <param name="NpcId">lei jiangdao</param>
    public void OpenWhisperUI(int NpcId)
    {
        // Runs only when a Pve_Mgr instance exists and this NPC has no npcJson; the target NPC is
        // looked up by NpcId, not this object.
        if (Pve_Mgr.Instance() != null && npcJson == null)
        {
            Transform t = Pve_Mgr.Instance().GetNpcById(NpcId);

            if (null != t)
            {
                Npc_Npc lejiangdao = t.GetComponent<Npc_Npc>();
                if (null != lejiangdao)
                {
                    NpcType ntype = QJFile.Instance().GetNpcType(NpcId);
                    // A greet value of "-1" suppresses the whisper; isGreet is set only in this
                    // path, not in the other accept methods.
                    if (ntype != null && ntype.greet != "-1")
                    {
                        getmission.isGreet = true;
                        getmission.nowNPC = lejiangdao;
                        getmission.isPrize = false;
                        // An existing getmission instance is restarted and reset; otherwise UI
                        // mySceneId is opened with the static fields already set.
                        if (null != getmission.Instance())
                        {
                            getmission.Instance().Start();
                            getmission.Instance().ResetAll();
                        }
                        else
                        {
                            MyUI_SceneMgr.Instance().OpenUI(mySceneId, true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// redirect to mission ui and accept some offline mission. now LEJIANGDAO only
    /// </summary>
    /// <param name="myNpc">lei jiangdao</param>
    public void acceptNpcJson(Npc_Npc myNpc)
    {
        // Acts only for an NPC that carries npcJson, the opposite of the npcJson == null check in
        // OpenWhisperUI.
        if (myNpc.npcJson != null)
        {
            getmission.nowNPC = myNpc;
            getmission.isPrize = false;
            if (null != getmission.Instance())
            {
                getmission.Instance().Start();
                getmission.Instance().ResetAll();
            }
            else
            {
                MyUI_SceneMgr.Instance().OpenUI(mySceneId, true);
            }
        }
    }

    public void acceptMission(Npc_Npc myNpc)
    {
        DailyTaskPrototype xinghuantaishuTask = Daily_DataManage.getInstance().getCurrentXingHuanTianShuTask();
        TaskData[] xinghuantaishuTasks = TaskMgr.Instance().GetTasksById(id);
        // Returns early only when this NPC has no tasks and a current daily task exists that
        // targets a different NPC; with no daily task it goes on.
        if (xinghuantaishuTasks.Length <= 0 && xinghuantaishuTask != null && xinghuantaishuTask.taskTargetId != id)
        {
            return;
        }
        List<TaskData> taskItems = TaskMgr.Instance().GetAcceptedTaskList();  //当前接受的任务

        // An accepted, unfinished task with a type 1 condition on myNpc stops here.
        foreach (var t in taskItems)//遍历以接受的任务
        {
            foreach (var c in t.conditions)//找到找NPC任务的NPCID
            {
                // Returns while the player still has an unfinished type 1 condition on myNpc, the
                // case that OnClick handles with a collect object.
                if (c.type == 1 && c.objId == myNpc.id && !t.IsComplete)//找到NPC
                {
                    return;
                }
            }
        }
        
        // The shared state is set before the empty check, so it is updated even when nothing
        // opens.
        getmission.nowNPC = myNpc;
        getmission.isPrize = false;
        // Relies on myNpc's lists from its last UpdateTask; with both empty, nothing opens.
        if (myNpc.GetCanAcceptTaskList().Count == 0 && myNpc.GetCompletedTaskList().Count == 0)
        {
            return;
        }
        if (null != getmission.Instance())
        {
            // Unlike the other accept paths, ResetAll is not called here.
            getmission.Instance().Start();

        }
        else
        {
            MyUI_SceneMgr.Instance().OpenUI(mySceneId, true);
        }
    }

    void DisableRigibody()
    {
        // Removes the physics body from the NPC.
        Destroy(gameObject.rigidbody);
    }

    void OnCollisionEnter(Collision collision)
    {
    }

    void OnBecameVisible()
    {
    }
    /// <summary>
    /// False at start; flipped each time Start or ClipSelf applies a clip change.
    /// </summary>
    bool m_bClipLost;
}
