// Stand-in for the NGUI example script TypewriterEffect: reveals the label's text a character at a time, then removes itself.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;

	UILabel mLabel;
	string mText;
	int mOffset = 0;
	float mNextChar = 0f;

	void Update ()
	{
		if (mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
			if (mLabel == null)
			{
				Destroy(this);
				return;
			}
			mText = mLabel.text;
		}

		if (mOffset < mText.Length)
		{
			if (mNextChar <= Time.time)
			{
				charsPerSecond = Mathf.Max(1, charsPerSecond);
				mNextChar = Time.time + 1f / charsPerSecond;
				mLabel.text = mText.Substring(0, ++mOffset);
			}
		}
		else
		{
			Destroy(this);
		}
	}
}
