// Stand-in for the NGUI example script SpinWithMouse: dragging turns the target about its up axis.
using UnityEngine;

public class SpinWithMouse : MonoBehaviour
{
	public Transform target;
	public float speed = 1f;

	void Start ()
	{
		if (target == null) target = transform;
	}

	void OnDrag (Vector2 delta)
	{
		if (!enabled || target == null) return;
		target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
	}
}
