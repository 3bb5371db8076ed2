using UnityEngine;

/// <summary>
/// Turns off any AudioListener on this object each frame, including ones enabled later.
/// </summary>
public class DisableAudio : MonoBehaviour 
{
	AudioListener lis = null;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		lis = transform.GetComponent<AudioListener>();
		if (null != lis && lis.enabled)
		{
			lis.enabled = false;
		}
	}
}
