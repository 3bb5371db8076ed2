/*
 * Each late frame, pins this UI element over its target by projecting the target through the main
 * camera and back through the follow UI camera, keeping the element's own z.
 */
using UnityEngine;

public class UIPosConvert : MonoBehaviour {
	public Transform target;
	public Camera guiCamera;
	public Vector2 scale;
	public UISlider BarBlood;
	public UILabel Name;
	// Use this for initialization
	void Awake () {
	}


	// Update is called once per frame
	void LateUpdate () {
		if(Battle_Scene.Instance() == null)
			return ;
		guiCamera = UIFollow.Instance().CameraUIFW;
		if(guiCamera == null)
			return ;

		Vector3 temp = Camera.mainCamera.WorldToViewportPoint (target.position);
		float width = scale.x / Screen.width;
		float height = scale.y / Screen.height;
		
		// The pixel size becomes a viewport fraction so the element is centred: 100 px on a 1000
		// px wide screen shifts it left by 0.05.
		temp = new Vector3(temp.x - width/2f, temp.y-height/2f, temp.z);
		temp = guiCamera.ViewportToWorldPoint(temp);
		
		transform.position = new Vector3 (temp.x, temp.y, transform.position.z);

	}
}
