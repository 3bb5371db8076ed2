// Stand-in for NGUI 2.x: eases a panel towards a target position on the frame loop, moving its clip area with it.
using UnityEngine;

public class SpringPanel : IgnoreTimeScale
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update ()
	{
		float delta = UpdateRealTimeDelta();
		Vector3 before = transform.localPosition;
		float t = Mathf.Clamp01(strength * delta);
		Vector3 after = before * (1f - t) + target * t;
		if ((after - target).magnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}
	}
}
