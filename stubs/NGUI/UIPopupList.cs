// Stand-in for NGUI 2.x: a pop-up list, holding its items and the selected one.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;

	[SerializeField] string mSelectedItem;

	/// <summary>
	/// The selected item; the text label shows it.
	/// </summary>
	public string selection
	{
		get
		{
			return mSelectedItem;
		}
		set
		{
			mSelectedItem = value;
			if (textLabel != null) textLabel.text = value;
		}
	}

	void Start ()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) selection = items[0];
	}
}
