/*
 * Toggles a check mark on each click. Is_Checked's setter shows or hides checkSprite, and the new
 * state is then sent to functionName on eventReceiver via SendMessage, with no error if no
 * receiver has that method.
 */
using UnityEngine;

public class CheckButton : MonoBehaviour {
    private bool is_Checked = false;

    public UISprite checkSprite;
    public GameObject eventReceiver;
    public string functionName = string.Empty;

    // 状态属性
    public bool Is_Checked
    {
        get
        {
            return is_Checked;
        }
        set
        {
            is_Checked = value;
            Set(value);
        }
    }

    void Set(bool value)
    {
        checkSprite.enabled = value;
    }

    void OnClick ()
	{
        Is_Checked = !(Is_Checked);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            eventReceiver.SendMessage(functionName, Is_Checked, SendMessageOptions.DontRequireReceiver);
        }
	}
}
