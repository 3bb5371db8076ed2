using UnityEngine;

/// <summary>
/// Orbit camera: dragging raises or lowers the camera and spins rotateTarget, pinching or
/// right-dragging changes distance, and LateUpdate eases the camera toward those values.
/// </summary>
public class HomeCameraControl : MonoBehaviour
{
	public float rotateRatio = 1.0f;
	public float minScale = 0.2f;
	public float maxScale = 2.0f;
	public float heightRatio = 1.0f;
	public bool horizontalReverse = false;//水平方向是否颠倒
	public bool verticalReverse = false;//垂直方向是否颠倒
	
	/*** private ***/
	private float  currScale = 1.0f;
	public float distance = 10.0f;		// The distance in the x-z plane to the target
 	public float height = 5.0f;			// the height we want the camera to be above the target
 	public float heightDamping = 2.0f;	// How much we want to dampen height movement
 	public float rotationDamping = 3.0f;	// How much we want to dampen rotation movement
 	public float distanceDamping = 2.0f;	// How much we want to dampen distance movement
	
	private Transform rotateTarget;
	
 	public Transform target;
 	
 	/*** private ***/
	
	private Camera tCamera;
	private float lastDis;
	private float currDis;
	private float currAddScale;
	private float temp;
	private float originalDis;
	private float originalHeight;
	
	private float lastY;
	private float lastX;
	private float heightDisRate;
	private float maxHeight;
	private float minHeight;
	
	// the wanted angle around the target
     private float wantedRotationAngle;
     // the wanted height we want the camera to be at
     private float wantedHeight;
     
     //蚕食师决定值为-1.其他情况正常值为1
    private int horizontalSyb = 1;
    private int verticalSyb = 1;
	
  /*
   * 摄像机无初始位置，则不可改变高度和旋转角度 
   */
	public void Init() {
		if( horizontalReverse ) {
			horizontalSyb = -1;
		}
		if( verticalReverse ) {
			verticalSyb = -1;
		}
		
		// rotateTarget is the target itself here, so orbiting by drag rotates the target object,
		// not a separate pivot.
		rotateTarget = target;
		
 		tCamera = GetComponent<Camera>();
		
		tCamera.transform.LookAt( target );
		
     	currentDistance = distance;

		originalDis = distance;
		originalHeight = height;
		// Height bounds keep the starting height/distance ratio. With distance 10, height 5,
		// scales 0.2 and 2.0: rate 0.5, maxHeight 10, minHeight 1.
		heightDisRate = height/distance;
		maxHeight = distance*maxScale*heightDisRate;
		minHeight = distance*minScale*heightDisRate;
		
		// Runs one follow step right away so the camera starts placed behind the target before the
		// first frame.
		LateUpdate();
	}
	
	void Start() {
	    Init();
	}
	
	void Update()
	{
		if (Application.platform == RuntimePlatform.Android || //on Android Platform
			Application.platform == RuntimePlatform.IPhonePlayer) //on IPhone Platform
		{
			if(Input.touchCount ==0) {
				return;
			}
			
			// A touch that lands on an NGUI widget is left to the UI and does not move the camera.
			if(Raycast(Input.touches[0].position,ref UICamera.lastHit))
				return ;
			
			if(Input.touchCount == 1) {
				if(Input.touches[0].phase == TouchPhase.Began) {
					lastX = Input.touches[0].position.x;
					lastY = Input.touches[0].position.y;
				} else if(Input.touches[0].phase == TouchPhase.Moved) {
					// A full-screen vertical drag moves height across the whole min-max span,
					// scaled by heightRatio.
					height += horizontalSyb * (Input.touches[0].position.y - lastY) / Screen.height * (maxHeight-minHeight) * heightRatio;
					if(height > maxHeight)
						height = maxHeight;
					else if(height < minHeight)
						height = minHeight;
					
					// Dragging height also changes the ratio that later pinch zooms keep.
					heightDisRate = height/distance;
					
					// A full-screen horizontal drag turns 360 degrees times rotateRatio.
					rotateTarget.Rotate(0, verticalSyb*(Input.touches[0].position.x - lastX) / Screen.width * 360 * rotateRatio, 0);
					
					lastX = Input.touches[0].position.x;
					lastY = Input.touches[0].position.y;
				} 
			} else if(Input.touchCount >= 2) {
				if(Input.touches[1].phase == TouchPhase.Began) {
					lastDis = Mathf.Sqrt((Input.touches[0].position.y - Input.touches[1].position.y)*(Input.touches[0].position.y - Input.touches[1].position.y) +
								(Input.touches[0].position.x - Input.touches[1].position.x)*(Input.touches[0].position.x - Input.touches[1].position.x));
					
					currAddScale = 0;
				} else if(Input.touches[1].phase == TouchPhase.Moved) {
					currDis = Mathf.Sqrt((Input.touches[0].position.y - Input.touches[1].position.y)*(Input.touches[0].position.y - Input.touches[1].position.y) +
								(Input.touches[0].position.x - Input.touches[1].position.x)*(Input.touches[0].position.x - Input.touches[1].position.x));
					
					// Relative change in finger spread since the last frame; spreading fingers
					// gives a positive value and moves the camera closer.
					currAddScale = (currDis-lastDis)/lastDis;
					currScale -= currAddScale;
					
					if(currScale > minScale && currScale < maxScale) {
						// Distance moves by originalDis times the relative change. With
						// originalDis 10, spread going from 100 to 110 pixels shortens distance by
						// 1.
						temp = distance + originalDis * -((currDis-lastDis)/lastDis);
						
						if((temp*heightDisRate < maxHeight)&&(temp*heightDisRate > minHeight)) {
							distance = temp;
							height = distance*heightDisRate;
						} else {
							
							// Undoes the scale step so currScale stays inside its range when the
							// zoom is refused.
							currScale += currAddScale;
						}
					} else {
						currScale += currAddScale;
					}
					
					lastDis = currDis;
				} 
			}
		} else {
			if( Input.GetMouseButtonDown( 0 ) )
			{
				lastX = Input.mousePosition.x;
				lastY = Input.mousePosition.y;
			} else if( Input.GetMouseButton( 0 ) )
			{
				if(Raycast(Input.mousePosition,ref UICamera.lastHit)) 
					return ;
				
				height += horizontalSyb*(Input.mousePosition.y - lastY ) / Screen.height * (maxHeight-minHeight) * heightRatio;
				if(height > maxHeight)
					height = maxHeight;
				else if(height < minHeight)
					height = minHeight;
					
				heightDisRate = height/distance;
					
				// Mouse drag turns twice as fast as touch: a full-screen drag is 720 degrees.
				rotateTarget.Rotate(0, verticalSyb*(Input.mousePosition.x-lastX) / Screen.width * 720*rotateRatio, 0);
			
				lastX = Input.mousePosition.x;
				lastY = Input.mousePosition.y;
			}
				
			if( Input.GetMouseButtonDown( 1 ) ) {
				// Right-button zoom measures the pointer's distance from screen centre, so moving
				// outward zooms in; pressing exactly at centre makes lastDis zero and the next
				// ratio divides by it.
				lastDis = Mathf.Sqrt((Input.mousePosition.y - Screen.height/2)*(Input.mousePosition.y - Screen.height/2) 
					+ (Input.mousePosition.x - Screen.width/2)*(Input.mousePosition.x - Screen.width/2));
				
				currAddScale = 0;
				
			} else if( Input.GetMouseButton(1) ) {
				if(Raycast(Input.mousePosition,ref UICamera.lastHit)) 
					return ;
				
				currDis = Mathf.Sqrt((Input.mousePosition.y - Screen.height/2)*(Input.mousePosition.y - Screen.height/2) 
					+ (Input.mousePosition.x - Screen.width/2)*(Input.mousePosition.x - Screen.width/2));
				currAddScale = (currDis-lastDis)/lastDis;
				currScale -= currAddScale;
				
				if(currScale > minScale && currScale < maxScale) {
					temp = distance + originalDis * -((currDis-lastDis)/lastDis);
					
					if((temp*heightDisRate < maxHeight)&&(temp*heightDisRate > minHeight)) {
						distance = temp;
						height = distance*heightDisRate;
					} else {
						
						currScale += currAddScale;
					}
				} else {
					currScale += currAddScale;
				}
				
				lastDis = currDis;
			}
		}
	}

	void LateUpdate()
 	{
 		// Early out if we don't have a target
 		if (target == null)
        		return;

     	// Calculate the current rotation angles
     	wantedRotationAngle = rotateTarget.eulerAngles.y;
     	// Height is relative to the target, so the camera rises and falls with it.
     	wantedHeight = target.position.y + height;
     
     	currentRotationAngle = transform.eulerAngles.y;
     	currentHeight = transform.position.y;
     
     	// Damp the rotation around the y-axis
     	currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
     
     	// Damp the height
     	currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
     
     	// Convert the angle into a rotation
     	currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
     
     	// Set the position of the camera on the x-z plane to:
     	// distance meters behind the target
     	transform.position = target.position;
     	
     	// Distance is eased separately so zoom steps glide instead of jumping.
     	currentDistance = Mathf.Lerp( currentDistance, distance, distanceDamping*Time.deltaTime);
     	
     	// Places the camera currentDistance behind the eased yaw; height is overwritten on the
     	// next line.
     	transform.position -= currentRotation * Vector3.forward * currentDistance;
     
     	// Set the height of the camera
     	transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
     
     	// Always look at the target
     	transform.LookAt (target);
	}
	
	private float currentRotationAngle;
    private float currentHeight;
    
    private Quaternion currentRotation;
    
    private float currentDistance;
    
    /// <summary>
    /// True when the screen point hits a collider NGUI's camera would send events to, using the
    /// same mask and range rules.
    /// </summary>
    bool Raycast(Vector3 inPos, ref RaycastHit hit)
	{
		UICamera cam = MyUI_SceneMgr.Instance().myCamera.GetComponent<UICamera>();
		if (!cam.enabled || !cam.gameObject.active)
			return false;
		
		Camera mCam  = cam.cachedCamera;
		Vector3 pos = mCam.ScreenToViewportPoint(inPos);

		// Ignore events that are outside of this camera's viewport
		if (pos.x < 0f || pos.x > 1f || pos.y < 0f || pos.y > 1f) 
			return false;

		// Cast a ray into the screen
		Ray ray = mCam.ScreenPointToRay(inPos);

		// Raycast into the screen
		int mask = mCam.cullingMask & (int)cam.eventReceiverMask;
		// A rangeDistance of zero or less means the ray covers the whole clip range.
		float rayDistance = (cam.rangeDistance > 0f) ? cam.rangeDistance : mCam.farClipPlane - mCam.nearClipPlane;
		
		if (Physics.Raycast(ray, out hit, rayDistance, mask))
		{
			return true;
		}
		return false;
	}
}
