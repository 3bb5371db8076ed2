/*
 * Half a second after being added, stops automatic pathing, shows a notice and removes only this
 * component, so it fires once per attachment.
 */
using UnityEngine;

public class DLDAreaCtr : MonoBehaviour {

	void Start()
	{
        Invoke("StopDldMove", 0.5f);
	}

    void StopDldMove()
    {
        GlobalFunc.stopAutoPath();
        MyUI_SceneMgr.Instance().OpenUI(10,"死亡之后才能回到安全区");
        Destroy(this);
    }
}
