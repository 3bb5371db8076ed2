using UnityEngine;

/// <summary>
/// Turns the object about its vertical axis to face the camera, and hides it when it is behind the
/// camera.
/// </summary>
public class BillboardLaub : MonoBehaviour
{
    private Transform mainCamTransform;     // the transform of the camera
    private Transform cachedTransform;      // the transform of our object

    void Start()
    {
        mainCamTransform = Camera.mainCamera.transform;
        cachedTransform = transform;
    }

    void Update()
    {
        // In camera space, z below zero means behind the camera.
        Vector3 vecFromTransformedToTransform = mainCamTransform.InverseTransformPoint(cachedTransform.position);
        if (vecFromTransformedToTransform.z >= 0)       // update only if the transform is in front of the camera
        {
            Vector3 cameraFacingDir = mainCamTransform.position - cachedTransform.position;
            cameraFacingDir.x = cameraFacingDir.z = 0;      // keep only the vertical offset so the object stays upright
            cachedTransform.LookAt(mainCamTransform.position - cameraFacingDir);
            renderer.enabled = true;
        }
        else renderer.enabled = false;          // turn off the renderer when the object is behind the camera
    }
}
