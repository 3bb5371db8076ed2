/*
 * While this object exists, limits the UI camera's culling mask and UICamera event mask to the
 * Default layer. On destroy it restores both from the saved culling mask and unloads unused
 * assets.
 */
using UnityEngine;

public class Guide : MonoBehaviour
{
    private Camera uicamera;
    private int camera_layer;

    // Use this for initialization
    void Start()
    {
        uicamera = MyUI_SceneMgr.Instance().myCamera;
        camera_layer = uicamera.cullingMask;
        // NameToLayer returns the layer index, and shifting 1 by it gives a mask with only that
        // layer; Default is index 0, giving 1.
        int layer = (1 << LayerMask.NameToLayer("Default"));
        uicamera.cullingMask = layer;
        uicamera.transform.GetComponent<UICamera>().eventReceiverMask = layer;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void CloseHuanying()
    {
        Task_RequestServer.AcceptTask(1000);
        MyUI_SceneMgr.Instance().CloseUI(41);
    }

    void OnDestroy()
    {
        // Restoring happens only if Start ran and found a camera.
        if (null != uicamera)
        {
            uicamera.cullingMask = camera_layer;
            uicamera.transform.GetComponent<UICamera>().eventReceiverMask = camera_layer;
            Resources.UnloadUnusedAssets();
        }
    }
}
