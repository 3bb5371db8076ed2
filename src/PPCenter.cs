using UnityEngine;

/// <summary>
/// A draggable button that opens the platform user centre on a tap; a drag only moves it.
/// </summary>
public class PPCenter : MonoBehaviour {
	Camera uiCamera;
	bool hasDraged=false;
	Vector3 originalScale;
	public Transform parent;
	
	// Use this for initialization
	void Start () {
		originalScale=gameObject.transform.localScale;
		// Find the UI camera under the Game object
		uiCamera = GameObject.Find ("Game").transform.FindChild ("Camera").camera;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDrag(Vector2 delta){
		hasDraged=true;
		Vector3 pos = Input.mousePosition;
		
		if(uiCamera != null){
			// Convert the mouse position relative to the UI camera view (horizontally only to match delta)
			pos.x = Mathf.Clamp01(pos.x/Screen.width);
			pos.y = Mathf.Clamp01(pos.y/Screen.height);
			
			Vector3 newpos = uiCamera.ViewportToWorldPoint(pos);
			// Update the world position of our object
			gameObject.transform.position = new Vector3(newpos.x, newpos.y, gameObject.transform.position.z);

			// On an orthographic camera, NGUI's half-pixel offset keeps the sprite aligned to
			// screen pixels.
			if (uiCamera.isOrthoGraphic) gameObject.transform.localPosition = NGUIMath.ApplyHalfPixelOffset(gameObject.transform.localPosition, gameObject.transform.localScale);
		}else{
			// Without a camera, the mouse position is measured from the screen centre, so the
			// middle of the screen is 0,0.
			pos.x -= Screen.width * 0.5f;
			pos.y -= Screen.height * 0.5f;
			
			// Update the local position of our object
			gameObject.transform.localPosition = NGUIMath.ApplyHalfPixelOffset(pos, gameObject.transform.localScale);
		}
	}
	
	/// <summary>
	/// The button grows to 1.5 times its size while pressed. The parent collider is turned on only
	/// during the press, and it must be assigned or this throws.
	/// </summary>
	void OnPress(bool isPressed){
		if(isPressed){
			hasDraged=false;
			gameObject.transform.localScale=originalScale*1.5f;
			parent.collider.enabled=true;
		}else{
			parent.collider.enabled=false;
			gameObject.transform.localScale=originalScale;
			// A release after any drag is treated as a move, not a tap; the centre opens only when
			// the ZhuJieMianGuide instance exists.
			if(!hasDraged){
				if(ZhuJieMianGuide.Instance()!=null){
					PlateformConnect.PlateformGoTocenter();
				}
			}
		}
	}
}
