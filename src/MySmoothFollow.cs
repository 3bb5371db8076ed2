using UnityEngine;

/// <summary>
/// Trails the target at a fixed horizontal distance and height, easing yaw, height and distance
/// each frame.
/// </summary>
public class MySmoothFollow : MonoBehaviour {

	// The distance in the x-z plane to the target
 	public float distance = 8.3f;
	// the height we want the camera to be above the target(与目标的高度差)
 	public float height = 4.26f;
 
 	public float heightDamping = 2.0f;
 	public float rotationDamping = 3.0f;
 	public float distanceDamping = 2.0f;
	
 	public Transform target;
 
 	private float wantedRotationAngle;
	private float wantedHeight;
 
 	private float currentRotationAngle;
	private float currentHeight;
 
 	private Quaternion currentRotation;
	private float currentDistance;
    
	// Use this for initialization
	void Start () {
		// Starts the eased distance at its goal so the camera does not glide in from zero.
		currentDistance = distance;
	}
	
	void LateUpdate ()
 	{
	     // Early out if we don't have a target
	     if (!target)
	         return;
	     // Calculate the current rotation angles
	     wantedRotationAngle = target.eulerAngles.y;
	     
	     // Height is measured from the target, not from the world origin.
	     wantedHeight = target.position.y + height;
	     
	     currentRotationAngle = transform.eulerAngles.y;
	     currentHeight = transform.position.y;
	     
	     // Damp the rotation around the y-axis
	     currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
	     
	     // Damp the height
	     currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
	     
	     // Convert the angle into a rotation(四元数)
	     currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
	     
	     // Set the position of the camera on the x-z plane to:
	     // distance meters behind the target
	     transform.position = target.position;
	     
	     // Lerp factors are damping times frame time; a factor of 1 or more snaps straight to the
	     // goal.
	     currentDistance = Mathf.Lerp( currentDistance, distance, distanceDamping*Time.deltaTime);
	     
	     transform.position -= currentRotation * Vector3.forward * currentDistance;
	     
	     // Set the height of the camera
	     transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
	     
	     // Always look at the target
	     transform.LookAt (target);
	 }
	 
	 //获取相机和目标玩家的距离
	 public float GetCurrentDis() {
	 	// Returns the eased distance, which can trail distance while it settles.
	 	return currentDistance;
	 }
}
