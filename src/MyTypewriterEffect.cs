/*
 * Reveals a UILabel's text one character at a time, then removes itself and flags a SpeakFinish
 * component as done if one is present.
 */
using UnityEngine;

/// <summary>
/// Typer-writter like text effect.
/// </summary>

public class MyTypewriterEffect : MonoBehaviour
{
	UILabel mLabel = null;
	string mText = null;
	int mOffset = 0;
	float mNextChar = 0f;
    public int charsPerSecond = 5;

    void Update()
    {
        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
            // The full text is wrapped once up front so lines do not reflow as characters appear.
            // The width is divided by the x scale to get unscaled units.
            mText = mLabel.font.WrapText(mLabel.text, mLabel.lineWidth / mLabel.cachedTransform.localScale.x, 99, true);
        }
		if (mOffset < mText.Length)
		{

            if (mNextChar <= Time.time)
            {
                charsPerSecond = Mathf.Max(1, charsPerSecond);
                float delay = 1f / charsPerSecond;
                char c = mText[mOffset];
                if ('.' == c || '\n' == c || '!' == c || '?' == c)
                {
                    // Sentence ends and line breaks get a longer pause: at 5 characters per
                    // second, 0.2 s becomes 0.8 s.
                    delay *= 4f;
                }
                mNextChar = Time.time + delay;
                mLabel.text = mText.Substring(0, ++mOffset);
            }
		}
		else
		{
            if (this.gameObject.GetComponent<SpeakFinish>() != null)
			    this.gameObject.GetComponent<SpeakFinish>().speakFinish =true;
			Destroy(this);
		}
	}
}
