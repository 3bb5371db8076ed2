/*
 * Spawns a name label above its object at height offset and puts player's name into the label's
 * UILabel once that name is non-empty. Every LateUpdate, it turns the label toward the main
 * camera.
 */
using UnityEngine;

public class Pve_Name : MonoBehaviour
{
    public Transform Name;
	public Player player;
	Transform SelfName;
    public bool reverseFace;
    public float offset = 2f;

    // Use this for initialization
    void Start ()
	{
		SelfName = Instantiate(Name, transform.position+new Vector3(0.0f, offset, 0.0f), Quaternion.identity)as Transform;
		SelfName.parent =transform;
		// The repeat interval is Time.deltaTime read once at Start; polling stops as soon as
		// SetName succeeds.
		InvokeRepeating("SetName",0.0f,Time.deltaTime);
	}
	
	public void SetName()
	{
		 if (player && player.Name != string.Empty&&null!=SelfName)
        {
            SelfName.GetComponentInChildren<UILabel>().text = player.Name;
			CancelInvoke("SetName");
        }
	}
	
	void LateUpdate ()
	{
        if ((null != SelfName) && (null != Camera.main))
        {
            // Pointing the label along the camera's back vector, with the camera's up, keeps its
            // face toward the camera and upright.
            SelfName.transform.LookAt(SelfName.transform.position + Camera.main.transform.rotation * Vector3.back,
                                      Camera.main.transform.rotation * Vector3.up);
        }
	}
}
