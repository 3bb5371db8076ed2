/*
 * Keeps one debug view at a time. The first instance turns off the UI camera and the main camera.
 * Later instances destroy themselves. Escape destroys the object, and OnDestroy turns both cameras
 * back on.
 */
using UnityEngine;

public class Input_Debug : MonoBehaviour {
    Camera mcam;
    /// <summary>
    /// Static and never decreased here, so only the first instance ever started keeps running.
    /// </summary>
    static int playNum = 0;
    // Use this for initialization
    void Start()
    {
        // The camera is stored before it is disabled, because Camera.main only finds enabled
        // cameras and OnDestroy needs this reference to turn it back on.
        mcam = Camera.main;
        playNum++;
        if (playNum > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            // Both cameras are disabled only when a MyUI_SceneMgr instance exists.
            if (MyUI_SceneMgr.Instance())
            {
                MyUI_SceneMgr.Instance().myCamera.enabled = false;
                mcam.enabled = false;
            }
        }
    }
   
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)){
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (MyUI_SceneMgr.Instance())
        {
            MyUI_SceneMgr.Instance().myCamera.enabled = true;
        }
        // Guards against the main camera having been destroyed or never found.
        if (null != mcam)
        {
            mcam.enabled = true;
        }     
    }
}
