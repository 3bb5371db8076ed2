// Stand-in for NGUI 2.x: a pop-up list, holding its items and the selected one.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	[SerializeField] string mSelectedItem;

	/// <summary>
	/// The selected item; the text label shows it, and a new one is sent to the event receiver's
	/// functionName.
	/// </summary>
	public string selection
	{
		get
		{
			return mSelectedItem;
		}
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (textLabel != null) textLabel.text = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Start ()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) selection = items[0];
	}
}
