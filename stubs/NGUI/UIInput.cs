// Stand-in for NGUI 2.x: an input field; its text lives in its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	string mText = "";
	string mDefaultText;

	/// <summary>
	/// The label's text, so the label's default text is read back until something is typed.
	/// </summary>
	public string text
	{
		get
		{
			return (label != null) ? label.text : mText;
		}
		set
		{
			mText = (value != null) ? value : "";
			if (label != null) label.text = mText;
		}
	}

	// NGUI's default text: the label's text at start, shown again whenever the label is left empty
	// while the input has no focus (as after a chat line was sent)
	void Start()
	{
		if (label != null) mDefaultText = label.text;
	}

	void LateUpdate()
	{
		if (label != null && label.text == "" && !selected) label.text = mDefaultText;
	}

	/// <summary>
	/// Whether the input has the focus, that is, is UICamera's selected object.
	/// </summary>
	public bool selected
	{
		get
		{
			return UICamera.selectedObject == gameObject;
		}
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}
}
