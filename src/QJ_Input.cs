/*
 * On an NGUI UIInput, releasing Enter focuses the field when it is not already selected. Each
 * frame, pending QJ_Log entries are forwarded to chat as system lines and the log is then emptied.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class QJ_Input : MonoBehaviour {
    public bool fillWithDummyData;
    UIInput mInput;
    bool mIgnoreNextEnter;

	void Start ()
    {
        mInput = GetComponent<UIInput>();
	}
	void Update () {
	
        if(Input.GetKeyUp(KeyCode.Return))
        {
            // With mIgnoreNextEnter set, one Enter release is skipped. The flag is then cleared,
            // so the skip applies only once.
            if(!mIgnoreNextEnter && !mInput.selected){
                mInput.selected = true;
            }
            mIgnoreNextEnter = false;
        }

        if (QJ_Log.Instance().logs.Count > 0)
        {
            for (int i = 0; i < QJ_Log.Instance().logs.Count; i++ )
            {
                // NGUI markup symbols are stripped first, and entries that end up empty are not
                // sent.
                string new_log = NGUITools.StripSymbols(QJ_Log.Instance().logs[i]);
                if (!string.IsNullOrEmpty(new_log))
                {
                    Chat_Send.Instance().SendChatMessage(3,"系统:",-1,new_log);
                }
                
            }
            // Clearing after the loop sends each pending entry once, and the next frame sees an
            // empty list until new entries arrive.
            QJ_Log.Instance().QJDebugClear();
        }
	}
}
