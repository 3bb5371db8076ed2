using UnityEngine;

public class HyAnimation : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Two timings paired with two target scales, started once on Start.
		UIAnimCtr.AnimScale(this.gameObject,new float[]{0.3f,0.3f},new Vector3[]{new Vector3(160f,52.8f,1f), new Vector3(180f,59.4f,0f)},
		                    true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
