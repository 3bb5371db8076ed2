/*
 * Moves an object with the mouse in whole-unit steps on x and z while the left button is held.
 * Update starts OnDrag by name when a click lands on the object or its children. While canDrag is
 * cleared, holding the button over the object only records it as family_GUI.NowControl. OnDrag
 * also registers it as family_BuildingPay.nowContol, which lets checkBound freeze it through
 * canDrag and halt it through stopdrag.
 */
using UnityEngine;
using System.Collections;
//用鼠标拖动物体
public class family_Drag : MonoBehaviour {
	//最开始的初始颜色
	private Color	originalColor;
	//物体透明颜色
	private Color mouseOverColor = Color.blue;
	//左右的控制
	public bool controlLeft = false;
	
	//判断物体是否可以拖动
	public bool canDrag = true;

	void Update () {
		if (canDrag) {
	   		Vector3 forward = Camera.main.transform.TransformDirection(Vector3.forward);
      		Vector3 p0 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
           
	  		// Dragging starts when a click's cursor ray hits this object.
	  		RaycastHit hit;
	  		// The ray starts at the cursor's world point and runs along the camera's forward axis,
	  		// so it picks whatever the cursor covers.
	  		if (Physics.Raycast(p0, forward, out hit) && hit.transform.IsChildOf(transform) && Input.GetMouseButtonDown(0)) {
    	  		StartCoroutine("OnDrag");    		
	  		}
	  	} else {
	  	   		Vector3 forward = Camera.main.transform.TransformDirection(Vector3.forward);
      		Vector3 p0 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
           
	  		RaycastHit hit;
	  		if (Physics.Raycast(p0, forward, out hit) && hit.transform.IsChildOf(transform) && Input.GetMouseButton(0)) {
    	  		family_GUI.NowControl = this.transform.gameObject;    		
	  		}
	  	}
	 }
    IEnumerator OnDrag() {
   		 Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
   		 // Keeps the grab point: the gap between the object and the cursor's world point at the
   		 // object's own screen depth.
   		 Vector3 offset =  transform.position 
		 - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 
		 Input.mousePosition.y, 
		 screenSpace.z));
    	 family_GUI.NowControl = this.transform.gameObject;
    	 family_BuildingPay.nowContol = this.gameObject;
  		 while(Input.GetMouseButton(0)) {
       		Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, 
       		Input.mousePosition.y, screenSpace.z);
       		Vector3 curPosition   = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
       		    // Rounded to whole units: x 3 with a target x of 4.6 gives round(-1.6) = -2 and a
       		    // new x of 5; y never changes.
       		    int offsetZ = Mathf.RoundToInt(-curPosition.z + transform.position.z);
		        int offsetX = Mathf.RoundToInt(-curPosition.x + transform.position.x);
		
		        transform.position = new Vector3(transform.position.x - offsetX, transform.position.y, transform.position.z - offsetZ);
   			yield return null;
   		 }
	}
	//停止拖动
	private void stopdrag() {
	    	// Stopping by name works because Update starts OnDrag by name.
	    	StopCoroutine("OnDrag");
	}
}
