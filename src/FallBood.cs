/*
 * Shows floating damage numbers. While enabled it listens to Battle_Ui.BloodFall, maps each hit's
 * world position from the active main camera to the UI camera, and spawns a fallBlood label there.
 */
using UnityEngine;
public class FallBood : MonoBehaviour {
	private Camera mainCamera;
	private Camera uiCamera;
	private Vector3 viewPosition;
	private Vector3 worldPosition;
	public GameObject fallBlood;
	private GameObject bloodObj;
	void Start () {
        mainCamera = Camera.mainCamera;
        //散血
        uiCamera = GameObject.FindWithTag("UICamera").camera;

	}

    void OnEnable()
    {
        Battle_Ui.BloodFall += DamageShow;
    }

    void OnDisable()
    {
        Battle_Ui.BloodFall -= DamageShow;
    }

	public void DamageShow(int Num, Vector3 Pos)
	{
        // Uses the first enabled camera tagged MainCamera; if none is enabled, the last one found,
        // initially Camera.mainCamera, is kept.
        GameObject[] cameraObjs = GameObject.FindGameObjectsWithTag("MainCamera");

        foreach (GameObject item in cameraObjs)
        {
            if (item.camera.enabled)
            {
                mainCamera = item.camera;
                break;
            }
        }

        // Viewport coordinates are shared between cameras, so a hit at screen centre (0.5, 0.5)
        // lands at the UI camera's centre.
        viewPosition = mainCamera.WorldToViewportPoint(Pos);
        worldPosition = uiCamera.ViewportToWorldPoint(viewPosition);

        //散血面板
        bloodObj = NGUITools.AddChild(gameObject, fallBlood);
        bloodObj.transform.position = worldPosition;
        UILabel bloodLabel = bloodObj.GetComponentInChildren<UILabel>();

        bloodLabel.text = Num.ToString();
	}
}
