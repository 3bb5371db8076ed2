/*
 * Lifts the object by bias once; then each LateUpdate turns it to face the main camera and match
 * the camera's up.
 */
using UnityEngine;

public class reelBias : MonoBehaviour
{
    public float bias = 0.3f;
    void Start ()
	{
        gameObject.transform.position += new Vector3(0, bias, 0);
	}

    void LateUpdate()
    {
        if (null != Camera.main)
            transform.LookAt(transform.position+ Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
    }
}
