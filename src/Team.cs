/*
 * Keeps this object trailing the transform given by SetParent, which must be called before
 * TeamFollow, moving it through Path_Move.
 */
using UnityEngine;

public class Team : MonoBehaviour {

    public Path_Move move;

    Transform Parent;

    public float distance = 1;

	void Start () {
    
	}

    public void TeamFollow()
    {
        if (Vector3.Distance(transform.position, Parent.position) > distance)
        {
            // Aims for a point distance units behind the parent along its forward axis.
            move.Move(Parent.position-distance*Parent.forward);
        }
    }

    public void SetParent(Transform par)
    {
        Parent = par;
    }
}
