/*
 * Walks the player to a task's target automatically, crossing scenes when needed. StartAutoPath
 * picks a route: walk to a door, ask to leave a dungeon, request a scene change, or call PathGo
 * when the player is already in a suitable scene. PathGo turns the target id into a world position
 * (an NPC, then a monster, then a random teleport point) and sets SceneChangeEnd. Update then
 * sends one move order and waits for the player to stop. On arrival it may talk to the nearby NPC,
 * then StopAutoPath clears the shared state: pathdata, SceneChangeEnd, pathindex and NpcTask.
 */
using UnityEngine;

public class TaskListen : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance returns null before the component wakes
    /// or after it is destroyed.
    /// </summary>
    static TaskListen mInstance;
    private TaskPathData pathdata;
    /// <summary>
    /// Gate for Update: true only once pathdata.TargetPos holds a position the player can walk to
    /// in the current scene.
    /// </summary>
    private bool SceneChangeEnd = false;
    /// <summary>
    /// 0 means the move order has not been sent yet; 1 means Update is waiting for the player to
    /// stop moving.
    /// </summary>
    private int pathindex = 0;
    /// <summary>
    /// Must be assigned from outside; while it is null Update does nothing, even with a path set.
    /// </summary>
    internal Transform Self;
    private const float MoveThreshold = 0.1f;
    /// <summary>
    /// NPC found by PathGo whose task interaction is sent on arrival; it stays null when the target
    /// is a monster, a teleport or a door.
    /// </summary>
    private Npc_Npc  NpcTask;
    /// <summary>
    /// Holds the original TargetId after StartAutoPath swaps it for the teleport's related NPC;
    /// StopAutoPath resets it to CGlobal.QJ_NONE.
    /// </summary>
    private int FinalId;

    public static TaskListen Instance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }
    
    public void StartAutoPath(TaskPathData data)
    {
        // A null path or SceneId -1 returns at once and leaves any running path untouched.
        if (data == null || data.SceneId == -1)
            return;

        pathdata = data;
        pathindex = 0;
        NpcTask = null;
        if (Person_RoleInfo.Instance().sceneID != data.SceneId)
        {
            // When no teleport entry exists for the target scene, none of the branches run and
            // pathdata stays set while Update stays idle.
            TeleportAndTown info = QJFile.Instance().GetTeleport(data.SceneId);
            if (info != null)
            {
                if (info.town == 1)
                {
                    TeleportAndTown mycurSenceInfo = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
                    // The target is a town but the player stands in a non-town scene, so the route
                    // first leaves that scene.
                    if (mycurSenceInfo.town != 1)
                    {
                        GameObject doorTransform = GameObject.FindGameObjectWithTag("Door");
                        if (doorTransform != null)
                        {
                            pathdata.TargetPos = doorTransform.transform.position;
                            // Targets the door's position so that Update walks the player to it.
                            SceneChangeEnd = true;
                        }
                        else
                        {
                            // With no door, a confirm dialog is shown, passing this object and the
                            // method name OutFBForTask.
                            MyUI_SceneMgr.Instance().OpenDialog("确定要退出副本吗", this.gameObject, "OutFBForTask", string.Empty, "确定", "取消", false, false);
                        }
                    }
                    else
                    {
                        // Update stays idle while the scene change is pending; pathdata is kept so
                        // PathNoneSameCity can resolve the target later.
                        SceneChangeEnd = false;
                        Sence_RequestServer.Instance().SenceChange(data.SceneId);
                    }
                }
                else
                {
                    // For a non-town target scene the route goes to the teleport's related NPC
                    // instead of the task target.
                    FinalId = pathdata.TargetId;
                    pathdata.TargetId = info.ralateNpc_ID;

                    TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(pathdata.TaskId);
                    if (taskData != null)
                    {
                        if (info.ralateNpc_ID == -1)
                        {
                            // A related NPC id of -1 abandons the path, and IsAutoPath then
                            // returns false.
                            pathdata = null;
                            return;
                        }
                        // The scene change goes to the task's begin scene, not to data.SceneId.
                        if (Person_RoleInfo.Instance().sceneID != taskData.beginSenceID)
                        {
                            SceneChangeEnd = false;
                            Sence_RequestServer.Instance().SenceChange(taskData.beginSenceID);
                        }
                        else
                        {
                            PathGo();
                        }
                    }
                    else
                    {
                        // When the id is not a task in TaskMgr, it is looked up as a daily task,
                        // and the same door-or-dialog rule applies when leaving a non-town scene.
                        DailyTaskPrototype daily = Daily_DataManage.getInstance().getDailyTaskPrototypeById(data.TaskId);
                        if (daily != null)
                        {
                            TeleportAndTown mycurSenceInfo = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
                            if (mycurSenceInfo.town != 1)
                            {
                                GameObject doorTransform = GameObject.FindGameObjectWithTag("Door");
                                if (doorTransform != null)
                                {
                                    pathdata.TargetPos = doorTransform.transform.position;
                                    SceneChangeEnd = true;
                                }
                                else
                                {
                                    MyUI_SceneMgr.Instance().OpenDialog("确定要退出副本吗", this.gameObject, "OutFBForTask", string.Empty, "确定", "取消", false, false);
                                }
                            }
                            else
                            {
                                DailyTaskPrototype dailyData = Daily_DataManage.getInstance().getDailyTaskPrototypeById(data.TaskId);
                                if (dailyData != null )
                                {
                                    // In a town, the daily task's cityIdInFb decides whether a
                                    // scene change is needed before pathing.
                                    if (Person_RoleInfo.Instance().sceneID != dailyData.cityIdInFb)
                                    {
                                        SceneChangeEnd = false;
                                        Sence_RequestServer.Instance().SenceChange(dailyData.cityIdInFb);
                                    }
                                    else
                                    {
                                        PathGo();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            PathGo();
        }
    }
    /// <summary>
    /// Clears all path state and removes the path tips window when the secondary UI exists; Update
    /// then stays idle.
    /// </summary>
    public void StopAutoPath()
    {
        pathdata = null;
        SceneChangeEnd = false;
        pathindex = 0;
        NpcTask = null;
        FinalId = CGlobal.QJ_NONE;
        if (null != CreateSecondaryUI.Instance())
        {
            Player_ClientOtherRole ClientInfo = CreateSecondaryUI.Instance()
                                   .GetComponent<Player_ClientOtherRole>();
            if (ClientInfo)
            {
                ClientInfo.deletePathTipsObj();
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (pathdata != null && SceneChangeEnd && null != Self)
        {
            // The move order is sent once, on the first frame after the target is resolved; later
            // frames only poll.
            if (pathindex == 0)
            {
                Player _Self = Self.GetComponent<Player>();
                _Self.MoveSend(pathdata.TargetPos);
                ++pathindex;
            }
            else
            {
                Player _Self = Self.GetComponent<Player>();
                // Arrival means the Player component reports it is no longer moving, wherever it
                // stopped.
                if (!_Self.IsMove())
                {
                    // The NPC is only contacted within 2 units. In a team only the leader sends
                    // the interaction; solo players always send it. Both cases go through
                    // GlobalFunc.canClick with key TalkToNpc and 2f.
                    if (null != NpcTask && Vector3.Distance(Self.position, NpcTask.transform.position) <= 2f)
                    {
                        Team_Mgr teamInfo = Team_Mgr.Instance();
                        if (teamInfo.IsHaveTeam())
                        {
                            if (teamInfo.IsLeader())
                            {
                                if (GlobalFunc.canClick("TalkToNpc", 2f))
                                {
                                    Task_RequestServer.MutualTask(NpcTask.id, 0, string.Empty);
                                }
                            }
                        }
                        else
                        {
                            if (GlobalFunc.canClick("TalkToNpc", 2f))
                            {
                                Task_RequestServer.MutualTask(NpcTask.id, 0, string.Empty);
                            }
                        }
                    }
                    // The path ends once movement stops, whether or not the NPC was reached.
                    StopAutoPath();
                }
            }
        }
    }

    /// <summary>
    /// Re-resolves the stored target in the current scene. Resetting pathindex makes Update send a
    /// fresh move order.
    /// </summary>
    public void PathNoneSameCity()
    {
        if (pathdata != null)
        {
            pathindex = 0;
            PathGo();
        }
    }

    public bool IsAutoPath()
    {
        if (pathdata != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resolves TargetId in priority order: NPC, then monster, then a random teleport point from
    /// Pve_Mgr. If none is found, SceneChangeEnd keeps its value and pathdata stays set.
    /// </summary>
    private void PathGo()
    {
        if (pathdata == null)
            return;
        Transform thisFrame = null;
        if (Pve_Mgr.Instance() != null)
        {
            thisFrame = Pve_Mgr.Instance().GetNpcById(pathdata.TargetId);
        }
        Player_ClientOtherRole ClientInfo = CreateSecondaryUI.Instance()
                                              .GetComponent<Player_ClientOtherRole>();
        if (ClientInfo)
        {
            ClientInfo.createPathTipsWindow();
        }
        if (null != thisFrame)
        {
            if (null != Self)
            {
                // The NPC is turned toward the player and its forward is flattened to the ground
                // plane. The stop point is then 1.5 units in front of it. Example: an NPC at
                // (10,0,5) facing +x gives TargetPos (11.5,0,5).
                thisFrame.LookAt(Self.position);
                thisFrame.forward = new Vector3(thisFrame.forward.x, 0f,
                                                   thisFrame.forward.z);
            }
            if (null == thisFrame.GetComponent<teleportBoxCollider>())
            {
                pathdata.TargetPos = thisFrame.position + thisFrame.forward * 1.5f;
                NpcTask = thisFrame.GetComponent<Npc_Npc>();
            }
            else
            {
                // A teleport collider is walked onto directly, and no NPC interaction is recorded.
                pathdata.TargetPos = thisFrame.position;
            }
            SceneChangeEnd = true;
        }
        else
        {
            Transform thisMonster = null;
            if (Pve_Mgr.Instance() != null)
            {
                thisMonster = Pve_Mgr.Instance().GetMonsterById(pathdata.TargetId);
            }
            if (null != thisMonster)
            {
                pathdata.TargetPos = thisMonster.position;
                SceneChangeEnd = true;
            }
            else
            {
                Transform thisPath = null;
                if (Pve_Mgr.Instance() != null)
                {
                    thisPath = Pve_Mgr.Instance().GetChuanSongRandon();
                    if (null != thisPath)
                    {
                        pathdata.TargetPos = thisPath.position;
                        SceneChangeEnd = true;
                    }
                }
            }
        }
    }

    public int GetCurTaskId()
    {
        if (pathdata != null)
        {
            // Returns CGlobal.QJ_NONE when no path is active.
            return pathdata.TaskId;
        }
        return CGlobal.QJ_NONE;
    }

    public int GetTargetSceneId()
    {
        if (pathdata != null)
        {
            return pathdata.SceneId;
        }
        return CGlobal.QJ_NONE;
    }

    /// <summary>
    /// Handler for the leave-dungeon dialog. It changes to the scene from
    /// CGlobal.getXinghuanTaskPath when that returns a path, otherwise to the player's lastSceneID.
    /// </summary>
    void OutFBForTask()
    {
        SceneChangeEnd = false;

        TaskPathData pathData = CGlobal.getXinghuanTaskPath(); 
        if (pathData != null)
        {
            Sence_RequestServer.Instance().SenceChange(pathData.SceneId);
        }
        else
        {
            Sence_RequestServer.Instance().SenceChange(Person_RoleInfo.Instance().lastSceneID);
        }
    }
}
