/*
 * Keeps a blood-bar element the same apparent size as the battle camera zooms, scaling it
 * inversely to the camera distance recorded at Start.
 */
using UnityEngine;

public class BloodScaleAdapt : MonoBehaviour {
    MySmoothFollow battleCamera;
    float initDis;
    float lastDis;
    Vector3 initScale;
    Vector3 initPos;
	void Start () 
    {
        if (null != Battle_Scene.Instance())
        {
            Camera battleCamera1 = Battle_Scene.Instance().m_camera;
            if (null != battleCamera1)
            {
                battleCamera = battleCamera1.GetComponent<MySmoothFollow>();
                initDis = battleCamera.distance;
                lastDis = initDis;
                initScale = transform.localScale;
                initPos = transform.localPosition;
            }
        }
	}

    void Update()
    {
        // Skips frames where the distance is unchanged or zero, which also avoids dividing by
        // zero. If no camera was found at Start, this never runs.
        if (null != battleCamera && (lastDis != battleCamera.GetCurrentDis() && battleCamera.GetCurrentDis()!=0))
        {

            // Example: a start distance of 10 and a current distance of 5 double the scale. The y
            // shift is (5-10) x initScale.x x 4, so -20 for a unit start scale.
            transform.localScale = initScale * (initDis / battleCamera.GetCurrentDis());
            transform.localScale = GlobalFunc.NoneZero(transform.localScale);
            transform.localPosition = initPos + new Vector3(0, (battleCamera.GetCurrentDis() - initDis) * initScale.x * 4, 0);
            lastDis = battleCamera.GetCurrentDis();
        }
    }
}
