/*
 * Singleton button component that registers itself in Awake and clears itself in OnDestroy. A
 * click opens UI 64, and SelectFuBen opens UI 21 and passes this component's prefab to that scene
 * object's Task_FuBen.
 */
using UnityEngine;

public class OpenFuben : MonoBehaviour {
    public GameObject prefab;
    private static OpenFuben mInstance;
    void Awake()
    {
        mInstance = this;
    }
    void OnDestroy()
    {
        mInstance = null;
    }
    public static OpenFuben Instance()
    {
        return mInstance;
    }

    void OnClick()
    {
        MyUI_SceneMgr.Instance().OpenUI(64, true);
    }
    public void SelectFuBen()
    {
        MyUI_SceneMgr.Instance().OpenUI(21, false);
        // Reads scene object 21 straight after OpenUI so that the object just opened is the one
        // configured.
        GameObject task = MyUI_SceneMgr.Instance().GetSceneObj(21);
        Task_FuBen fuben = task.GetComponent<Task_FuBen>();
        fuben.CreateConcrete(prefab);
    }
}
