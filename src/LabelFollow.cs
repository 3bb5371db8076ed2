/*
 * Keeps an NGUI label over a world object. Each frame it re-finds the cameras for the target's
 * layer and for this label's layer, overwriting the public fields. It then projects the target
 * into viewport space and back into GUI world space.
 */
using UnityEngine;

public class LabelFollow : MonoBehaviour
{
    private UILabel _lbl;
    public GameObject target;
    public Camera worldCamera;
    public Camera guiCamera;
   
    void Awake()
    {
        _lbl = GetComponent<UILabel>();
        if (_lbl == null)
            Debug.LogError("Could not find the UILabel for the floating text.");
    }
  
    public void LateUpdate()
    {
        //判断物体所在的摄像机
        worldCamera = NGUITools.FindCameraForLayer(target.layer);
        guiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

        Vector3 relativePoint = worldCamera.WorldToViewportPoint(target.transform.position);

        // A negative viewport z means the target is behind the world camera; in that case z is set
        // to the GUI camera's far clip distance plus 10 instead of 0.
        if (relativePoint.z >= 0f)
        {
            relativePoint = guiCamera.ViewportToWorldPoint(relativePoint);
            relativePoint.z = 0f;
            transform.position = relativePoint;
        }
        else
        {    //不在范围，让它看不到
            relativePoint = guiCamera.ViewportToWorldPoint(relativePoint);
            relativePoint.z = guiCamera.farClipPlane + 10;
            transform.position = relativePoint;
        }
    }
}
