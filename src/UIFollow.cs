/*
 * Spawns copies of a prefab that follow given targets, placed under this object, through a
 * singleton that exists between Awake and OnDestroy.
 */
using UnityEngine;

public class UIFollow : MonoBehaviour {

	public Transform Blood;
	public Camera CameraUIFW;
	private static UIFollow mInstance;
	public static UIFollow Instance()
	{
			return mInstance;
	}
	
	private void Awake()
	{
		mInstance = this;
	}

	private void OnDestroy()
	{
		mInstance = null;
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public Transform CrFollowUI(Transform attach)
	{
		Transform clone = Instantiate(Blood, transform.position, Quaternion.identity) as Transform;
		clone.GetComponent<UIPosConvert>().target = attach;
		clone.parent = transform;
		// Each new copy moves further along negative z by twice the child count; the third child
		// gets -6.
		clone.localPosition += new Vector3(0,0,-(transform.childCount*2));
		return clone;
	}
}
