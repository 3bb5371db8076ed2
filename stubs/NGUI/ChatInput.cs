// Stand-in for the NGUI example script ChatInput: on submit, adds the input's text to a text list and clears the input.
using UnityEngine;

public class ChatInput : MonoBehaviour
{
	public UITextList textList;

	UIInput mInput;

	void Start ()
	{
		mInput = GetComponent<UIInput>();
	}

	void OnSubmit ()
	{
		if (mInput == null) mInput = GetComponent<UIInput>();
		if (textList == null || mInput == null) return;

		string text = NGUITools.StripSymbols(mInput.text);
		if (!string.IsNullOrEmpty(text))
		{
			textList.Add(text);
			mInput.text = "";
			mInput.selected = false;
		}
	}
}
