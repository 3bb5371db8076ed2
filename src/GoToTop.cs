/*
 * After each frame's updates, places this object at its current parent's world position, raised by
 * the local y offset read in Awake.
 */
using UnityEngine;

public class GoToTop : MonoBehaviour 
{
	private Transform trans;
	private Vector3 pos;

	void Awake()
	{
        trans = transform.parent.transform;
		pos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
	}

	void LateUpdate() 
	{
        trans = transform.parent.transform;
		transform.position =trans.position + Vector3.up * pos.y;

	}
}
