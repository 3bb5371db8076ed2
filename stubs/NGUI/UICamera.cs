// Stand-in for NGUI 2.x: the UI event camera. Nothing is raycast: the static event state is set by the caller (host or test).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		Always,
		BasedOnDelta
	}

	/// <summary>
	/// One touch, or the mouse: where it is and which objects it is over and pressed.
	/// </summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static MouseOrTouch currentTouch = null;
	public static int currentTouchID = -1;
	public static RaycastHit lastHit;
	public static GameObject hoveredObject;

	static GameObject mSel = null;

	public LayerMask eventReceiverMask = -1;
	public float rangeDistance = -1f;

	public Camera cachedCamera { get { return camera; } }

	public static GameObject selectedObject { get { return mSel; } set { mSel = value; } }

	public static bool IsHighlighted (GameObject go)
	{
		return hoveredObject != null && hoveredObject == go;
	}
}
