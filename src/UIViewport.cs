/*
 * Each frame projects two corner transforms through the source camera and fits this camera's
 * viewport to the screen area between them. Start falls back to the main camera when none is set.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a camera turns it into a viewport camera,
/// causing it to be bound to the specified transform's boundaries.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Normalized rect from the corners, e.g. tl (100,500) and br (300,200) on a 1000x1000
            // screen give x 0.1, y 0.2, width 0.2, height 0.3.
            Rect rect = new Rect(
                tl.x / Screen.width,
                br.y / Screen.height,
                (br.x - tl.x) / Screen.width,
                (tl.y - br.y) / Screen.height
            );

            // Orthographic size scales with the viewport's height, so a 0.3 height with fullSize 1
            // gives 0.3.
            float differ = fullSize * rect.height;

            if (rect != mCam.rect)
            {
                mCam.rect = rect;
            }

            if (mCam.orthographicSize != differ)
            {
                mCam.orthographicSize = differ;
            }
        }
    }
}
