// Stand-in for NGUI 2.x: a checkbox; a click toggles it and onStateChange is told.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange (bool state);

	public UISprite checkSprite;
	public OnStateChange onStateChange;

	bool mChecked = true;

	public bool isChecked
	{
		get
		{
			return mChecked;
		}
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (checkSprite != null) checkSprite.alpha = value ? 1f : 0f;
			if (onStateChange != null) onStateChange(value);
		}
	}

	void OnClick ()
	{
		if (enabled) isChecked = !isChecked;
	}
}
