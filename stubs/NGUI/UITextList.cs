// Stand-in for NGUI 2.x: a list of text lines shown in one label, newest last.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int maxEntries = 50;

	List<string> mParagraphs = new List<string>();

	public void Add (string text)
	{
		mParagraphs.Add(text);
		while (mParagraphs.Count > maxEntries && mParagraphs.Count > 0) mParagraphs.RemoveAt(0);
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
	}
}
