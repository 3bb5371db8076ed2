// Stand-in for HUD Text (NGUI add-on): keeps a UI object over a 3D target; its children show only while the target is on screen.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	public bool disableIfInvisible = true;

	bool mIsVisible = true;

	void Start ()
	{
		if (target != null)
		{
			if (gameCamera == null) gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
			if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
	}

	void LateUpdate ()
	{
		RefreshVisible();
	}

	/// <summary>
	/// Moves over the target and shows or hides the children by whether the target is in the
	/// game camera's view.
	/// </summary>
	public void RefreshVisible ()
	{
		if (target == null || gameCamera == null) return;

		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		bool isVisible = pos.z > 0f && pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f;

		if (disableIfInvisible && mIsVisible != isVisible)
		{
			mIsVisible = isVisible;
			for (int i = 0; i < transform.childCount; ++i)
			{
				transform.GetChild(i).gameObject.SetActive(isVisible);
			}
		}

		if (isVisible && uiCamera != null)
		{
			pos = uiCamera.ViewportToWorldPoint(pos);
			pos.z = 0f;
			transform.position = pos;
		}
	}
}
