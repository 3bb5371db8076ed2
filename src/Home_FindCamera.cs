/*
 * At start, every UIAnchor under this object is pointed at the camera of the first UICamera found
 * beneath the object tagged "Game".
 */
using UnityEngine;

public class Home_FindCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject Ui = GameObject.FindWithTag("Game");
        UICamera cam = Ui.transform.GetComponentInChildren<UICamera>();

        UIAnchor[] anchor = transform.GetComponentsInChildren<UIAnchor>();
        foreach(UIAnchor an in anchor)
        {
            an.uiCamera = cam.camera;
        }

	}
}
