/*
 * Cycles the animations: 2 s after start it plays provoke twice, waiting each clip's length plus
 * 0.5 s, then idles for 30 s and repeats. Disabling removes this component.
 */
using UnityEngine;

public class MasterProvoke : MonoBehaviour 
{
    int provokeCount;

	void Start () 
    {
        Invoke("PlayProvokeAnim", 2.0f);
	}

    private void PlayProvokeAnim()
    {
        if (provokeCount == 2)
        {
            animation.Play(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE]);
            provokeCount = 0;
            Invoke("PlayProvokeAnim", 30.0f);
        }
        else
        {
            animation.Play(CGlobal.ANIMA_NAME[CGlobal.ANIMA_PROVOKE]);
            Invoke("PlayProvokeAnim", animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_PROVOKE]].length + 0.5f);
            provokeCount++;
        }
    }

    private void OnDisable()
    {
        Destroy(this);
    }
}
