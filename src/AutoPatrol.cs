/*
 * Makes the object wander around its start point. Start adds a NavMeshAgent and a Path_Move,
 * records the centre and sends the object to a random point on a circle. Each arrival fires Rest,
 * which idles the object and schedules the next point after restTime seconds.
 */
using UnityEngine;

public class AutoPatrol : MonoBehaviour
{
    Vector3 centerPos;
    Vector3 targetPos;
    NavMeshAgent agent;
    Path_Move pathMove;
    public int patrolRaidus = 10;
    public int restTime = 3;
    public int rotateDamping = 3;
	public float speed = 2f;

    void Start()
    {
        agent = gameObject.AddComponent<NavMeshAgent>();
        pathMove = gameObject.AddComponent<Path_Move>();
        pathMove.SetAgent(agent);
        pathMove.Speed = speed;
        pathMove.Rot = rotateDamping;
        pathMove.OnMoveFinish += Rest;
        centerPos = transform.position;
		RandomTargetPos();
    }

    void RandomTargetPos()
    {
        // Random.Range with ints gives 0..359, and dividing by pi yields a value that Cos and Sin
        // take as radians; for example, 90 gives about 28.65, which is still a point on the circle
        // of radius patrolRaidus.
        float angle = Random.Range(0, 360)/Mathf.PI;
        targetPos = new Vector3(Mathf.Cos(angle)*patrolRaidus+centerPos.x, centerPos.y,
                                Mathf.Sin(angle)*patrolRaidus+centerPos.z);

        // The circle point keeps the centre's y, so the height is replaced with the ground offset
        // at that spot before moving.
        float height = GlobalFunc.GetOffsetY(targetPos);
        
        targetPos.y = height;
        pathMove.Move(targetPos);
    }

    void Rest()
    {
        animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE], .1f, PlayMode.StopAll);
        Invoke("RandomTargetPos", restTime);
    }

    void OnDisable()
    {
        // Stops the walk and drops a pending rest timer so a disabled patroller does not resume.
        if (pathMove) pathMove.StopPath();
        CancelInvoke("RandomTargetPos");
    }

    void OnEnable()
    {
        // pathMove is still null on the first enable, which runs before Start; later re-enables
        // restart the patrol.
        if (pathMove != null)
            RandomTargetPos();
    }

    void OnDestroy()
    {
        if (pathMove) pathMove.OnMoveFinish -= Rest;
    }

}
