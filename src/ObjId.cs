using UnityEngine;

/// <summary>
/// Holds an id and a scale on a GameObject; it has no behaviour of its own.
/// </summary>
public class ObjId : MonoBehaviour {

	public  int Id = 0;
	public  Vector3 Scale;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
