// Stand-in for NGUI 2.x: tints a button's widget; shows the disabled colour when the button is off.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color disabledColor = Color.gray;

	bool mInitDone = false;
	Color mColor;

	UIWidget TargetWidget ()
	{
		GameObject go = (tweenTarget != null) ? tweenTarget : gameObject;
		UIWidget w = go.GetComponent<UIWidget>();
		if (w == null) w = go.GetComponentInChildren<UIWidget>();
		return w;
	}

	/// <summary>
	/// Sets the widget to its own colour (enabled) or the disabled colour. The change is always
	/// immediate in the stand-in.
	/// </summary>
	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		UIWidget w = TargetWidget();
		if (w == null) return;

		if (!mInitDone)
		{
			mInitDone = true;
			mColor = w.color;
		}
		w.color = shouldBeEnabled ? mColor : disabledColor;
	}
}
