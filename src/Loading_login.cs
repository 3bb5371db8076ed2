using UnityEngine;

public class Loading_login : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Loads the Login scene at once when started.
		Application.LoadLevel("Login");
	}
}
