/*
 * Moves the object along a NavMesh path by hand instead of letting a NavMeshAgent steer it. On
 * first use Move adds and configures an agent, and it enables the agent only long enough to
 * compute a path. It then restarts the PathFind coroutine, which walks each corner in turn, snaps
 * height to Pve_Mgr's terrain offset and plays run, then idle, before raising OnMoveFinish. Move
 * stops any running PathFind before starting a new one, since both use the single path object.
 * StopPath halts the coroutine and returns to idle.
 */
using UnityEngine;
using System.Collections;
public class Path_Move : MonoBehaviour
{
    public delegate void MoveOver();
    public event MoveOver OnMoveFinish;
    NavMeshAgent Agent = null;
    public float Speed = 5f;
    public float Rot = 3f;
    /// <summary>
    /// Distance on the XZ plane at which a corner counts as reached. Height is ignored because Y is
    /// set from the terrain on every step.
    /// </summary>
    private float MoveThreshold = 0.35f;
    NavMeshPath path = null;
    private Quaternion rotation;//存储需要旋转到的角度

    void Start()
    {
        OnMoveFinish += DoOnMoveFinish;
    }

    void OnDestroy()
    {
        if (OnMoveFinish != null)
        {
            OnMoveFinish -= DoOnMoveFinish;
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            float aa = Pve_Mgr.GetOffsetY(this.transform.position.x, this.transform.position.z);
        }
    }
    public Vector3 Move(Vector3 pos)
    {
        if (Agent == null)
        {

            Agent = GetComponent<NavMeshAgent>();
            if (null == Agent)
            {
                #region 设置初始的路点,错误的初始路点会导致设置BaseOffset无效
                Vector3 initpos = this.transform.position;
                NavMeshHit hit;
                // Before the agent is added, snaps the start onto the nearest NavMesh point within
                // 500 units, using area mask 1.
                if (NavMesh.SamplePosition(initpos, out hit, 500, 1))
                {
                    this.transform.position = hit.position;
                }
                #endregion
                #region 添加MavMeshAgent,并设置属性
                Agent = this.gameObject.AddComponent<NavMeshAgent>();
                Agent.angularSpeed = 400;
                Agent.autoTraverseOffMeshLink = false;
                Agent.autoRepath = true;
                // The agent stays disabled so it never moves the object itself; it is switched on
                // only briefly to calculate paths.
                Agent.enabled = false;
                Agent.baseOffset = 0;
                Agent.height = 2;
                //*************这个属性必须在又返回初始路点前设置，原因不明***************
                this.transform.position = initpos;	
                #endregion
            }
        }

        if (path == null)
        {
            
            path = new NavMeshPath();

        }


        try
        {
            Agent.enabled = true;
            Agent.CalculatePath(pos, path);
            Agent.enabled = false;
        }
        catch
        {
            // If path calculation throws, the object jumps straight to the target and goes idle.
            this.transform.position = pos;
            this.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE], 0.1f, PlayMode.StopAll);
            return pos;
        }
        StopCoroutine("PathFind");
        if (path.corners.Length > 0)
        {
            StartCoroutine("PathFind");
            // Returns the last corner, the reachable end point, which may differ from pos. An
            // empty path returns CGlobal.QJ_VECTOR3_NONE as a no-route marker.
            return path.corners[path.corners.Length - 1];
        }
        else
        {
            this.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE], 0.1f, PlayMode.StopAll);
            return CGlobal.QJ_VECTOR3_NONE;
        }
    }
    IEnumerator PathFind()
    {
        Vector2 selfpos = new Vector2(0, 0);
        Vector2 pathpos = new Vector2(0, 0);
        Transform tr = this.transform;
        // Starts at corner 1 because corner 0 is the path start, at the object's current position.
        for (int i = 1; i < path.corners.Length; i++)
        {
            selfpos.x = tr.position.x;
            selfpos.y = tr.position.z;
            pathpos.x = path.corners[i].x;
            pathpos.y = path.corners[i].z;
            while (Vector2.Distance(selfpos, pathpos) > MoveThreshold)
            {
                #region quaternion.slerp()
                this.rotation = Quaternion.LookRotation(path.corners[i] - tr.position);
                tr.rotation = Quaternion.Slerp(tr.rotation, this.rotation, Time.deltaTime * Rot);
                tr.position = Vector3.MoveTowards(tr.position, path.corners[i], Time.deltaTime * Speed);
                float Y = Pve_Mgr.GetOffsetY(tr.position.x, tr.position.z);
                // Keeps the current height where the offset lookup returns the none marker's y.
                if (CGlobal.QJ_VECTOR3_NONE.y == Y)//当取不到时
                    Y = tr.position.y;
                tr.position = new Vector3(tr.position.x, Y, tr.position.z);
                tr.forward = new Vector3(tr.forward.x, 0, tr.forward.z);
                this.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_RUN]);
                #endregion

                selfpos.x = tr.position.x;
                selfpos.y = tr.position.z;
                pathpos.x = path.corners[i].x;
                pathpos.y = path.corners[i].z;
                yield return true;
            }
        }

        this.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE], 0.1f, PlayMode.StopAll);
        if (OnMoveFinish != null)
        {
            OnMoveFinish();
        }
    }
    public void StopPath()
    {
        StopCoroutine("PathFind");

        // && binds tighter than ||, so the death check applies in a Dldscene level or whenever
        // BossBatBloodUI exists. There, a playing death animation is not replaced by idle.
        if (Pve_Mgr.Instance() != null && Pve_Mgr.Instance().IsDldscene() || BossBatBloodUI.Instance())
        {
            if (!this.animation.IsPlaying(CGlobal.ANIMA_NAME[CGlobal.ANIMA_DEAD]))
                this.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE], 0.1f, PlayMode.StopAll);
        }
        else
            this.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE], 0.1f, PlayMode.StopAll);
    }

    void DoOnMoveFinish()
    {
    }
    public void SetAgent(NavMeshAgent agent)
    {
        Agent = agent;
    }
}
