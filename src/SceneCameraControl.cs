/*
 * Orbit camera around target. Update turns touch input (Android and iPhone) or mouse input into a
 * wanted height, a yaw held on the helper transform rotateTarget, and a distance. LateUpdate damps
 * the real camera toward those values. When there is no input and the player is moving,
 * isResetting makes LateUpdate swing back behind the target at the original height and distance.
 * Input over a UI collider is ignored. Init must run first, because it creates rotateTarget and
 * the limits.
 */
using UnityEngine;


public class SceneCameraControl : MonoBehaviour
{
	/// <summary>
	/// A drag across the full screen width yields 360 degrees times this value on touch, or 720 on
	/// mouse.
	/// </summary>
	public float rotateRatio = 1.0f;
	/// <summary>
	/// minScale and maxScale multiply the initial distance into bounds. With distance 10 and height
	/// 5: minDis is 2, maxDis is 20, minHeight is 1 and maxHeight is 10.
	/// </summary>
	public float minScale = 0.2f;
	public float maxScale = 2.0f;
	public float heightRatio = 1.0f;
	/// <summary>
	/// horizontalReverse sets horizontalSyb, which is applied to the height change from vertical
	/// movement. verticalReverse sets verticalSyb, which is applied to the yaw from horizontal
	/// movement.
	/// </summary>
	public bool horizontalReverse = false;//水平方向是否颠倒
	public bool verticalReverse = false;//垂直方向是否颠倒
	
	/// <summary>
	/// Static, so it is shared by all instances: true on frames where a drag or zoom moved, false
	/// once input stops.
	/// </summary>
	public static bool CamRoting = false;
	
	/*** private ***/
	public float distance = 10.0f;		// The distance in the x-z plane to the target
 	public float height = 5.0f;			// the height we want the camera to be above the target
 	public float heightDamping = 2.0f;	// How much we want to dampen height movement
 	public float rotationDamping = 3.0f;	// How much we want to dampen rotation movement
 	public float distanceDamping = 2.0f;	// How much we want to dampen distance movement
	
	/// <summary>
	/// Yaw source for the orbit. It is created in Init as an empty GameObject when not assigned.
	/// </summary>
	private Transform rotateTarget;
	
 	public Transform target;
 	
 	/*** private ***/
	
	private Camera tCamera;
	/// <summary>
	/// Pointer spacing from the last accepted zoom step; each new spacing is compared against it.
	/// </summary>
	private float lastDis;
	private float currDis;
	private float currAddScale;
	private float temp;
	private float originalDis;
	private float originalHeight;
	
	private float lastY;
	private float lastX;
	/// <summary>
	/// Height per unit of distance, so zooming keeps the viewing angle.
	/// </summary>
	private float heightDisRate;
	private float maxHeight;
	private float minHeight;
	private float maxDis;
	private float minDis;
	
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
		// Mapping the bools to ±1 lets the drag formulas flip direction by multiplication.
		if( horizontalReverse ) {
			horizontalSyb = -1;
		}
		if( verticalReverse ) {
			verticalSyb = -1;
		}
		
		// The null check makes repeated Init calls reuse the existing helper.
		if( null == rotateTarget ) {
			GameObject cam = new GameObject();
			rotateTarget = cam.transform;
		}
		
		
		tCamera = GetComponent<Camera>();
		
		tCamera.transform.LookAt( target );
		
     	// Without this, currentDistance would start at 0 and the camera would first swing out from
     	// the target.
     	currentDistance = distance;

		originalDis = distance;
		originalHeight = height;
		heightDisRate = height/distance;
		maxDis = distance*maxScale;
		minDis = distance*minScale;
		
		// Height limits follow the distance limits through the initial ratio.
		maxHeight = distance*maxScale*heightDisRate;
		minHeight = distance*minScale*heightDisRate;

		// The player may not exist yet; Update retries the tag lookup.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(player) {
			this.player = player.GetComponent<Player>();
		}
		
		// Applies one damped placement step immediately.
		LateUpdate();
	}
	
	void Start() {
	    Init();
	}
	
	void Update()
	{
		// isResetting is cleared every frame and set again only while there is no input and the
		// player moves; lastIsResetting lets LateUpdate detect the frame a reset ends.
		lastIsResetting = isResetting;
		isResetting = false;
 		if (target == null){
			return;
		}
 		if(player == null) {
			GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
			if(playerObj) {
				player = playerObj.GetComponent<Player>();
			}
		}
 		if(player == null){
 			return;
 		}
		// While attacking, input is ignored and isResetting stays false, so the camera simply
		// follows.
		if(player.Mystate == CGlobal.STATE_ATTACK){
			return;
		}
		if (Application.platform == RuntimePlatform.Android || //on Android Platform
			Application.platform == RuntimePlatform.IPhonePlayer) //on IPhone Platform
		{
			if(Input.touchCount ==0) {
				if(player.IsMove()) {
					isResetting = true;
				}
				CamRoting = false;
				return;
			}
			
			// UICamera.lastHit serves as the output slot; a touch over UI skips camera control.
			if(Raycast(Input.touches[0].position,ref UICamera.lastHit)) 
				return ;
			
			if(Input.touchCount == 1) {
				if(Input.touches[0].phase == TouchPhase.Began) {
					lastX = Input.touches[0].position.x;
					lastY = Input.touches[0].position.y;
				} else if(Input.touches[0].phase == TouchPhase.Moved) {
					// A drag over the whole screen height changes height by
					// (maxHeight-minHeight)*heightRatio. With the default limits, half a screen
					// adds 4.5, then the result is clamped.
					height += horizontalSyb * (Input.touches[0].position.y - lastY) / Screen.height * (maxHeight-minHeight) * heightRatio;
					if(height > maxHeight)
						height = maxHeight;
					else if(height < minHeight)
						height = minHeight;
					
					rotateTarget.Rotate(0, verticalSyb * (Input.touches[0].position.x - lastX) / Screen.width * 360 * rotateRatio, 0);
					
					// Storing the position each frame keeps every delta incremental.
					lastX = Input.touches[0].position.x;
					lastY = Input.touches[0].position.y;
					
					CamRoting = true;
				} 
			} else if( Input.touchCount>=2 ) {
				// Zoom baseline is taken when the second finger lands, as the finger spacing.
				if(Input.touches[1].phase == TouchPhase.Began) {
					lastDis = Mathf.Sqrt((Input.touches[0].position.y - Input.touches[1].position.y)*(Input.touches[0].position.y - Input.touches[1].position.y) +
								(Input.touches[0].position.x - Input.touches[1].position.x)*(Input.touches[0].position.x - Input.touches[1].position.x));
					
					currAddScale = 0;
				} else if(Input.touches[1].phase == TouchPhase.Moved) {
					currDis = Mathf.Sqrt((Input.touches[0].position.y - Input.touches[1].position.y)*(Input.touches[0].position.y - Input.touches[1].position.y) +
								(Input.touches[0].position.x - Input.touches[1].position.x)*(Input.touches[0].position.x - Input.touches[1].position.x));
					
					// For example, with lastDis 100 and currDis 120 the scale is 0.2, so temp = 10
					// - 10*0.2 = 8: spreading the fingers moves the camera closer.
					currAddScale = (currDis-lastDis)/lastDis;
					
					temp = distance + originalDis * -currAddScale;
					
					// A step is accepted only when both distance and height stay strictly inside
					// their bounds. Otherwise lastDis keeps the last accepted spacing.
					if( temp > minDis && temp< maxDis ) {
						
						
						
						
						if( temp*heightDisRate < maxHeight && temp*heightDisRate > minHeight) {
							distance = temp;
							height = distance*heightDisRate;
														
							lastDis = currDis;
						} else {
							currDis = lastDis;
						}
					} else {
						currDis = lastDis;
					}
					
					CamRoting = true;
				}
			}
		} 
		else {
			if( Input.GetMouseButtonDown( 0 ) )
			{
				lastX = Input.mousePosition.x;
				lastY = Input.mousePosition.y;
			} else if( Input.GetMouseButton( 0 ) )
			{
				if(Raycast(Input.mousePosition,ref UICamera.lastHit)) 
					return ;
				
				// The mouse press sets lastX/lastY before the UI check runs, which applies only
				// while the button is held.
				height += horizontalSyb * (Input.mousePosition.y - lastY ) / Screen.height * (maxHeight-minHeight) * heightRatio;
				if(height > maxHeight)
					height = maxHeight;
				else if(height < minHeight)
					height = minHeight;
					
				// Only the mouse path refreshes the ratio after a height change, so later zooms
				// keep the new angle.
				heightDisRate = height/distance;
					
				rotateTarget.Rotate(0, verticalSyb * (Input.mousePosition.x-lastX) / Screen.width * 720 * rotateRatio, 0);
			
				lastX = Input.mousePosition.x;
				lastY = Input.mousePosition.y;
				
				CamRoting = true;
			}
				
			if( Input.GetMouseButtonDown( 1 ) ) {
				
				// Right-button zoom measures the cursor's distance from the screen centre; moving
				// away from the centre zooms in.
				lastDis = Mathf.Sqrt((Input.mousePosition.y - Screen.height/2)*(Input.mousePosition.y - Screen.height/2) 
					+ (Input.mousePosition.x - Screen.width/2)*(Input.mousePosition.x - Screen.width/2));
				
				currAddScale = 0;
				
			} else if( Input.GetMouseButton(1) ) {
				if(Raycast(Input.mousePosition,ref UICamera.lastHit)) 
					return ;
				
				currDis = Mathf.Sqrt((Input.mousePosition.y - Screen.height/2)*(Input.mousePosition.y - Screen.height/2) 
					+ (Input.mousePosition.x - Screen.width/2)*(Input.mousePosition.x - Screen.width/2));
				currAddScale = (currDis-lastDis)/lastDis;
				
				temp = distance + originalDis * -currAddScale;
					
				if( temp > minDis && temp< maxDis ) {
					
					if( temp*heightDisRate < maxHeight && temp*heightDisRate > minHeight) {
						distance = temp;
						height = distance*heightDisRate;
						
						lastDis = currDis;
					} else {
						currDis = lastDis;
					}
				} else {
					currDis = lastDis;
				}
				
				CamRoting = true;
			}
			if( !Input.GetMouseButton( 0 ) && !Input.GetMouseButton( 1 )){
				if(player.IsMove()) {
					isResetting = true;
				}
				CamRoting = false;
					
			}
		}
	}

	void LateUpdate()
 	{
 		// Early out if we don't have a target
 		if (target == null){
        	return;
		}
		if(!isResetting){
			// On the first frame after a reset, the helper takes the camera's current yaw so user
			// control continues from there without a jump.
			if(lastIsResetting){
				rotateTarget.rotation= currentRotation;
			}
		wantedRotationAngle = rotateTarget.eulerAngles.y;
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
     	
     	currentDistance = Mathf.Lerp( currentDistance, distance, distanceDamping*Time.deltaTime);
     	
     	// Backs the camera off along its damped yaw by the damped distance.
     	transform.position -= currentRotation * Vector3.forward * currentDistance;
     
     	// Set the height of the camera
     	transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
     
     	// Always look at the target
     	transform.LookAt (target);
		
		} else {
			// Reset overwrites height and distance with the originals, so earlier zoom and height
			// changes are discarded.
			rotateTarget.rotation = target.rotation;
			height = originalHeight;
			distance=originalDis;
			// Calculate the current rotation angle
     	wantedRotationAngle = rotateTarget.eulerAngles.y;
     	wantedHeight = target.position.y + height;
     
     	currentRotationAngle = transform.eulerAngles.y;
     	currentHeight = transform.position.y;
     
     	// Damp the rotation around the y-axis
     	currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, resetDamping * Time.deltaTime);
     
     	// Damp the height
     	currentHeight = Mathf.Lerp (currentHeight, wantedHeight, resetDamping * Time.deltaTime);
     
     	// Convert the angle into a rotation
     	currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
     
     	// Set the position of the camera on the x-z plane to:
     	// distance meters behind the target
     	transform.position = target.position;
     	
     	currentDistance = Mathf.Lerp( currentDistance, distance, resetDamping*Time.deltaTime);
     	
     	transform.position -= currentRotation * Vector3.forward * currentDistance;
     
     	// Set the height of the camera
     	transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
     
     	// Always look at the target
     	transform.LookAt (target);
		}
	}
	/// <summary>
	/// Lerp factor per second. At 60 fps, 3/60 = 0.05 moves the camera 5% toward the goal each
	/// frame.
	/// </summary>
	private float resetDamping = 3.0f;		//玩家未操作摄像头位置后的恢复首速

	private float currentRotationAngle;
    private float currentHeight;
    
    private Quaternion currentRotation;
    
    private float currentDistance;
    
    private Vector3 rayPos;
    
    Player player;
		
	/// <summary>
	/// Reports whether a screen point hits a collider seen by the UI camera. It returns false when
	/// that camera is disabled or inactive, or when the point lies outside its viewport. Range is
	/// rangeDistance when positive, otherwise the clip span.
	/// </summary>
	public static bool  Raycast(Vector3 inPos, ref RaycastHit hit)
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
		float rayDistance = (cam.rangeDistance > 0f) ? cam.rangeDistance : mCam.farClipPlane - mCam.nearClipPlane;
		
		if (Physics.Raycast(ray, out hit, rayDistance, mask))
		{
			return true;
		}
		return false;
	}
	
	private bool lastIsResetting;
	private bool isResetting;
	
	
	/// <summary>
	/// Returns null if Init has not run and no helper was assigned.
	/// </summary>
	public Transform getRotateTarget() {
		return rotateTarget;
	}
}
