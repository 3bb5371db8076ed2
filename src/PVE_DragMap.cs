using UnityEngine;

public class PVE_DragMap : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Only logs on press; no dragging happens.
    /// </summary>
    void OnPress( bool pressed)
    {
        if (pressed)
        {
            print("haha");
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
