/*
 * Reveals one more character of its AutoText each time accumulated time passes Speed, then removes
 * itself once the text is complete; with Speed 0.5, a 10-character text takes at least 5 seconds.
 */
using UnityEngine;

public class AutoTextLoop : MonoBehaviour
{
    internal AutoText Text;
    public float Speed = 0.2f;
    private float TimeRec = 0.0f;
    UILabel mLabel;


    void Update()
    {
        if (mLabel == null)
        {
            mLabel = this.GetComponent<UILabel>();
        }
        if (!Text.IsEnd())
        {
            TimeRec += Time.deltaTime;
            if (TimeRec > Speed)
            {
                TimeRec = 0;
                Text.index++;
                mLabel.text = Text.sText.Substring(0, Text.index);
                if (Text.IsEnd())
                {
                    Destroy(this);
                    return;
                }
            }
        }
    }
}
