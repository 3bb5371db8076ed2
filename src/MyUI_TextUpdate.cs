/*
 * Keeps a singleton label showing a random excerpt of the update text, and can scan active labels
 * for characters their dynamic font lacks.
 */
using UnityEngine;

public class MyUI_TextUpdate : MonoBehaviour
{
    public UILabel UpdateLabel;

    static MyUI_TextUpdate mInstance = null;

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    public static MyUI_TextUpdate Instance()
    {
        return mInstance;
    }

    public void TextUpdate()
    {
        string txt = QJFile.GetUpdateText();
        // Random.Range with ints excludes the upper bound, so a 500-character text gives starts
        // 0..298 and the 200-character window always ends inside it.
        int i = Random.Range(0, txt.Length-201);
        UpdateLabel.text = txt.Substring(i, 200);
    }

    public void RefreshText()
    {
        UILabel[] labels = NGUITools.FindActive<UILabel>();
        foreach (UILabel lab in labels)
        {
            string text = lab.text;

            if (lab.enabled && NGUITools.GetActive(lab.gameObject))
            {
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];

                    Font font = lab.font.dynamicFont;
                    if (font == null) break;
                    CharacterInfo info;

                    // Logs through MyUI_Windows for each glyph missing at the label's font size
                    // and style; each log replaces the one stored before it.
                    if (!font.GetCharacterInfo(c, out info, lab.font.dynamicFontSize, lab.font.dynamicFontStyle))
                    {
                        MyUI_Windows.getInstance().setLogStrPrint("找不到字符" + text);
                    } 
                }
            }
        }
    }
}
