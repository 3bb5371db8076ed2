/*
 * Attaches an effect instance to a player or other-player collider while it stays inside this
 * trigger, storing the instance on its Player component and destroying it on exit.
 */
using UnityEngine;

public class TrigerEffect : MonoBehaviour {
	public Transform Effect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider obj)
	{
		if (obj.tag == "Player" || obj.tag == "OtherPlayer") {
			// A second entry before an exit replaces the stored reference.
			obj.GetComponent<Player>().TrigerEffect = Instantiate (Effect, obj.transform.position, Quaternion.identity) as Transform;
			obj.GetComponent<Player>().TrigerEffect.parent = obj.transform;
		}
	}
	
	void OnTriggerExit(Collider obj)
	{
		if (obj.tag == "Player" || obj.tag == "OtherPlayer") {
			if(null != obj.GetComponent<Player>().TrigerEffect)
			Destroy(obj.GetComponent<Player>().TrigerEffect.gameObject);
		}
	}
}
