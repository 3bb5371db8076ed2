/*
 * Makes a monster chase the party leader, or the local player, and start a battle on contact.
 * Every fifth frame it measures the navmesh path length to the target. While that length is under
 * AttackRange, it disables patrol, blocks the home button and moves straight toward the target.
 * Only the leader's client, or any client when there is no leader, starts the battle. It then
 * stops pathing, disables all monsters and sets readyBattle.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVE_State : MonoBehaviour {

    public const int LOCALBATTLE_TASK_ID = 1005;
	public Battle_Obj b_obj;
    GameObject player;
    GameObject self;
    Battle_Server b_server;
    int index;
    public float speed = 10;
    public float AttackRange = 5;
    AutoPatrol patrol;
    NavMeshAgent Agent;
    NavMeshPath path;
    float Dis;
    int frameCount;
    bool moveToPlayer;
    private bool isFirstEnter;
    /// <summary>
    /// This is static and shared by all monsters. Any monster sets it true when it starts a battle.
    /// </summary>
    public static bool readyBattle;

    void Start()
    {
        if (Pve_Mgr.Instance() != null)
        {
            ChangeLeader();
        }
        self = GameObject.FindWithTag("Player");
        b_server = GameObject.FindWithTag("Battle").GetComponent<Battle_Server>();
        patrol = GetComponent<AutoPatrol>();
        path = new NavMeshPath();
    }

    /// <summary>
    /// Targets the leader's transform from Pve_Mgr when there is one, and falls back to the object
    /// tagged Player.
    /// </summary>
    public void ChangeLeader()
    {
        Transform t = Pve_Mgr.Instance().GetLeaderInFB();
        if (t == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        else
        {
            player = t.gameObject;
        }
    }
	// Update is called once per frame
	void Update () {

        //判断刷起来的npc加载完成才开始移动
        if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            return;
        }
        Transform t = null;
        // Until a target is known, the same leader lookup as ChangeLeader is retried each frame.
        // Without a Pve_Mgr, the target stays null and Update returns below.
        if (player == null)
        {
            if (Pve_Mgr.Instance() != null)
            {
                t = Pve_Mgr.Instance().GetLeaderInFB();
                if (t == null)
                {
                    player = GameObject.FindWithTag("Player");
                }
                else
                {
                    player = t.gameObject;
                }
            }
        }
        if (self == null)
        {
            self = GameObject.FindWithTag("Player");
        }
        if (player == null) return;
        if (Agent == null)
            Agent = GetComponent<NavMeshAgent>();
        // The path is recomputed only every fifth frame. Between those frames, moveToPlayer keeps
        // its last value.
        if (frameCount % 5 == 0)
        {
            moveToPlayer = false;
            frameCount = 0;
            Dis = 999;
            if (null != Agent)
            {
                // The agent is enabled only long enough to calculate a path. Movement below comes
                // from MoveTowards, not from the agent.
                Agent.enabled = true;
                Agent.CalculatePath(player.transform.position, path);
                Agent.enabled = false;
                // Dis is the sum of the distances between consecutive corners. For example,
                // corners at the origin, (3,0,0) and (3,4,0) give 3 + 4 = 7, which is beyond the
                // default AttackRange of 5. With no agent, Dis stays 999 and the monster does not
                // approach.
                Dis = 0;
                int cnt = path.corners.Length;
                for (int i = 0; i < cnt; ++i)
                {
                    if (i + 1 < cnt)
                    {
                        Vector3 v3 = path.corners[i + 1] - path.corners[i];
                        Dis += v3.magnitude;
                    }
                }
            }
            // When no path is found, there are no corners and Dis is still 0. The corner count
            // check keeps the monster from approaching in that case.
            if (Dis < AttackRange && path != null && path.corners.Length > 0)
            {
                moveToPlayer = true;
            }
        }
        ++frameCount;
        if (moveToPlayer)
        {
            //移动过程不能点击回城
            if (null != MainCityUIShow.Instance())
            {
                BoxCollider bc = MainCityUIShow.Instance().buttonHome.GetComponent<BoxCollider>();
                if (null != bc)
                {
                    bc.enabled = false;
                }
            }
            if (patrol)//如果脚本存在
            {
                patrol.enabled = false;//禁用
            }

            transform.LookAt(player.transform.position);
            // The step is speed times frame time: at speed 10, a 0.05-second frame moves 0.5
            // units.
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, Time.deltaTime * speed);

            // 播放怪物移动动画 
            animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_RUN]);
            // If a leader exists and is not this client's own player, this client only chases and
            // never starts the battle.
            t = Pve_Mgr.Instance().GetLeaderInFB();
            if (t != null && t.gameObject != self)
            {
                return;
            }
            // The battle starts within 0.1 units of the target, unless the target is already
            // attacking.
            if (Vector3.Distance(transform.position, player.transform.position) < 0.1f
                && player.GetComponent<Player>().Mystate != CGlobal.STATE_ATTACK)
            {
                TaskData td = TaskMgr.Instance().GetTaskByTaskID(LOCALBATTLE_TASK_ID);
				if(null == b_obj)
				{b_obj = GetComponent<Battle_Obj>();}
				// The camp-based local battle runs at most once per monster, for pve index 1 of
				// accepted, unfinished task 1005. Every other contact sends message 401 with the
				// pve index as its single byte.
				if (td != null && !td.IsComplete && td.hasAccept &&b_obj.GetPveIndex()==1 && !isFirstEnter)
				{
					Person_RoleInfo p_info = Person_RoleInfo.Instance();
					List<byte> lst = LoadLocalBattle.getInstance().getLocalBattleByCampId(p_info.camp);
					b_server.startBattle(lst.ToArray());
					isFirstEnter = true;
				}
				else
				{
					//发送战斗指令
                    byte[] b_content = new byte[1] { (byte)b_obj.GetPveIndex() };
                    MsgContent msg = new MsgContent(401, b_content.Length, b_content);
                    b_server.SendMsg(msg);
				}
                print("Battle Start!!!!!!!!!!!!!!!!!!!!!!!");
                TaskListen.Instance().StopAutoPath();
                player.GetComponent<Path_Move>().StopPath();
                Pve_Mgr.Instance().DisableAllMonsters();
                readyBattle = true;
            }
        }
	}
}
/// <summary>
/// Holds a dungeon id, its last completion and reset times, and a reset count.
/// </summary>
public class dumplication {
    public int id;
    public long lastCompleteTime;
    public int resetCount;
    public long lastResetTime;
}
