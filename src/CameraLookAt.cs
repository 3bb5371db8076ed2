using UnityEngine;

/// <summary>
/// Holds a target and settings, but its methods are empty and it does nothing at runtime.
/// </summary>
public class CameraLookAt : MonoBehaviour
{
    public Transform target;
    public float damping;
    public float Distance;
    Vector3 startpos;
    Quaternion startrot;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (target)
        {
        }
    }

    public void Reset()
    {
    }
    public void SetTarget(Transform tar)
    {
    }
}
