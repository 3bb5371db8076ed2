/*
 * Keeps a queue of text passages and steps through them on clicks: the first click on a passage
 * starts a character-by-character typing component, and the next click shows it whole.
 */
using UnityEngine;

public class AutoText
{
    /// <summary>
    /// Count of characters already shown; sText must be set before IsEnd is called.
    /// </summary>
    public int index;
    public string sText;

    public AutoText()
    {
    }

    /// <summary>
    /// Typing counts as done when index reaches Length, once every character has been shown.
    /// </summary>
    public bool IsEnd()
    {
        if (index >= sText.Length)
            return true;

        return false;
    }
}

public class AutoTextCtr : MonoBehaviour
{
    public UILabel mLabel;
    public float CharMoveSpeed = 0.5f;
    System.Collections.Generic.List<AutoText> Texts = new System.Collections.Generic.List<AutoText>();

    public void SaveText(string sText)
    {
        AutoText at = new AutoText();
        at.sText = sText;
        Texts.Add(at);
    }

    /// <summary>
    /// 点击通知
    /// </summary>
    /// <returns>返回当前段落是否处理完</returns>
    public bool ClickNotify()
    {
        // Only the first unfinished passage is handled per click; the result is true when that
        // passage is the last one or when all are finished.
        for (int i = 0; i < Texts.Count; ++i)
        {
            if (!Texts[i].IsEnd())
            {
                // A second click, or a passage whose typing component already exists, completes it
                // at once.
                if (Texts[i].index == 0 && !HasLoop(Texts[i]))
                {
                    AutoTextLoop autoTextLoop = this.gameObject.AddComponent<AutoTextLoop>();
                    autoTextLoop.Text = Texts[i];
                    autoTextLoop.Speed = CharMoveSpeed;
                }
                else
                {
                    // Shows the whole text, matching how AutoTextLoop stops at index Length.
                    mLabel.text = Texts[i].sText;
                    Texts[i].index = Texts[i].sText.Length;
                }

                if (i == Texts.Count - 1)
                    return true;
                else
                    return false;
            }
        }
        return true;
    }

    private bool HasLoop(AutoText text)
    {
        foreach (AutoTextLoop loop in GetComponents<AutoTextLoop>())
            if (loop.Text == text)
                return true;
        return false;
    }
}
