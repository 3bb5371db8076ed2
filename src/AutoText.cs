using UnityEngine;

public class AutoText
{
    public int index;
    public string sText;

    public AutoText()
    {
    }

    /// <summary>
    /// Typing counts as done when index reaches Length - 1, not Length. A one-character text is
    /// done at index 0.
    /// </summary>
    public bool IsEnd()
    {
        if (index == sText.Length - 1)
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
        for (int i = 0; i < Texts.Count; ++i)
        {
            if (!Texts[i].IsEnd())
            {
                if (Texts[i].index == 0)
                {
                    AutoTextLoop autoTextLoop = this.gameObject.AddComponent<AutoTextLoop>();
                    autoTextLoop.Text = Texts[i];
                    autoTextLoop.Speed = CharMoveSpeed;
                }
                else
                {
                    // Shows all but the final character, matching how AutoTextLoop stops at index
                    // Length - 1.
                    mLabel.text = Texts[i].sText.Substring(0, Texts[i].sText.Length - 1);
                    Texts[i].index = Texts[i].sText.Length - 1;
                }

                if (i == Texts.Count - 1)
                    return true;
                else
                    return false;
            }
        }
        return true;
    }
}
