/*
 * Makes an NGUI item draggable. Pressing enlarges it and reparents it under the cursor anchor, and
 * dragging makes it follow the mouse above its siblings. Releasing restores its cached parent,
 * scale, position and depths, then reports the collider under the pointer. Start must run first,
 * because it caches the values that every restore uses.
 */
using UnityEngine;

public class Item_Drag : MonoBehaviour {

	private Vector3 originalScale;
	private Vector3 originalPosition;
	private int originalDepth;
    private int[] originalOtherDepths;
    private Camera uiCamera;
	private PressCallBack pressCallBackFunc;
	private DropComplete callBackFunc;
	private Transform originalParent;
    public UISprite headSprite;
    public UISprite[] otherMoveSprites;

	
	void Start () {
		originalScale = transform.localScale;
		uiCamera = GameObject.Find("Game").transform.FindChild("Camera").camera;
		originalPosition = transform.localPosition;
		originalDepth = headSprite.depth;
		originalParent = transform.parent;
        originalOtherDepths = new int[otherMoveSprites.Length];
        for (int i = 0; i < otherMoveSprites.Length; i++)
        {
            originalOtherDepths[i] = otherMoveSprites[i].depth;
        }
	}
	
	void OnDrag(Vector2 delta) {
        
        // Each drag event restarts from the cached position pushed 20 units toward the camera and
        // lifts all the sprites to depth 20. The world x and y set below then replace the position
        // but keep this z.
        transform.localPosition = originalPosition + new Vector3(0, 0, -20);
		headSprite.depth = 20;
        for (int i = 0; i < otherMoveSprites.Length; i++)
        {
            otherMoveSprites[i].depth = 20;
        }
		Vector3 pos = Input.mousePosition;
		if (uiCamera != null)
		{
			// Convert to world position based on the controlling camera
			pos.x = Mathf.Clamp01(pos.x / Screen.width);
			pos.y = Mathf.Clamp01(pos.y / Screen.height);
			// Example: a mouse at (480, 320) on a 960x640 screen becomes viewport (0.5, 0.5), the
			// centre of the camera's view. Clamp01 keeps the result inside the view when the mouse
			// leaves the window.
			Vector3 worldpos = uiCamera.ViewportToWorldPoint(pos);
			
			transform.position = new Vector3(worldpos.x , worldpos.y, transform.position.z);
			if (uiCamera.isOrthoGraphic)
				transform.localPosition = NGUIMath.ApplyHalfPixelOffset(transform.localPosition, transform.localScale);
		}
		else
		{
			//跟随鼠标.
			pos.x -= Screen.width * 0.5f;
			pos.y -= Screen.height * 0.5f;
			transform.localPosition = NGUIMath.ApplyHalfPixelOffset(pos, transform.localScale);
		}
	}
	
	void OnPress(bool isPressed) {
		Collider c = collider;

        if (c != null)
        {
            // The collider is off while the item is held, so the hit recorded on release can be
            // whatever lies under the item rather than the item itself.
            c.enabled = !isPressed;
        }

       
		
		//点住时候放大
		if (isPressed) {
			transform.localScale = originalScale * 1.5f;
			if(pressCallBackFunc != null)
			{
				pressCallBackFunc(gameObject);
			}
			// Drop and Reset return the item to originalParent. CheckParent is broadcast to the
			// children after every reparent.
			transform.parent = uiCamera.transform.parent.FindChild("Cursor").FindChild("Anchor - Center");
			BroadcastMessage("CheckParent",SendMessageOptions.DontRequireReceiver);
		} else {
			Drop();
		}
	}
	
	void Drop() {
		// This is read before anything is restored, so the callback gets the target the pointer
		// was over. With no hit, the callback is skipped.
		Collider c = UICamera.lastHit.collider;
		transform.parent = originalParent;
		BroadcastMessage("CheckParent",SendMessageOptions.DontRequireReceiver);
		transform.localScale = originalScale;
		transform.localPosition = originalPosition;
		headSprite.depth = originalDepth;
        for (int i = 0; i < otherMoveSprites.Length; i++)
        {
            otherMoveSprites[i].depth = originalOtherDepths[i];
        }
        if (callBackFunc != null && c!=null) {
			callBackFunc(gameObject,c.gameObject);
		}
		
	}
	
	public void Reset() {
		transform.parent = originalParent;
		BroadcastMessage("CheckParent",SendMessageOptions.DontRequireReceiver);
		transform.localScale = originalScale;
		transform.localPosition = originalPosition;
		headSprite.depth = originalDepth;
        for (int i = 0; i < otherMoveSprites.Length; i++)
        {
            otherMoveSprites[i].depth = originalOtherDepths[i];
        }
	}
	
	public void SetDropComplete(DropComplete call)
	{
		callBackFunc = call;
	}
	
	public void SetPressCallBack(PressCallBack call)
	{
		pressCallBackFunc = call;
	}
}
