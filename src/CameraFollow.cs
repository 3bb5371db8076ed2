/*
 * Keeps the camera behind and above a target at a fixed distance, turning toward the target's
 * heading only while the target plays its Run animation.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float rotateRatio = 1.0f;
    public float minScale = 0.2f;
    public float maxScale = 2.0f;
    
    private bool ifRotate = true;
    private bool ifScale = true;

    private float lastAngle = 0.0f;
    private float currAngle = 0.0f;
    private float lastDis = 0.0f;
    private float currDis = 0.0f;

    private Vector3 moveDirection = Vector3.zero;
    private float currScaleDis = 0.0f;
    private float minScaleDis = 0.0f;
    private float maxScaleDis = 0.0f;

    private float totalAngle = 0.0f;
    private float totalScaleDis = 0.0f;
    private float temp;

    public Transform target;
    public float distance = 7.0f;
    public float height = 4.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 5.0f;

    public float rotationspeed = 0.7f;
    private float rotationsave;
    private float x;
    private float y;
    void Start()
    {
        x = transform.eulerAngles.y;
        y = transform.eulerAngles.x;
        currScaleDis = Screen.width;
        minScaleDis = minScale * Screen.width;
        maxScaleDis = maxScale * Screen.width;
    }

    void LateUpdate()
    {
        if (!target) return;
        if (target.animation.IsPlaying("Run"))
        {
            // While running, the turn rate grows by rotationspeed per second up to
            // rotationDamping, e.g. 0.7 per second reaches 5 after about 7 seconds; any other
            // animation drops it to 0, so the camera keeps its heading.
            rotationsave += Time.deltaTime * rotationspeed;
            if (rotationsave > rotationDamping)
            {
                rotationsave = rotationDamping;
            }
        }
        else
        {
            rotationsave = 0;
        }
        float wantedHeight = target.position.y + height;
        float currentHeight = transform.position.y;
        // Height is eased toward the target's height plus the offset rather than set directly.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        float wantedRotationAngle = target.eulerAngles.y;
        float currentRotationAngle = transform.eulerAngles.y;
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationsave * Time.deltaTime);
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        // The camera is placed at the target, pulled back along the eased yaw by distance, then
        // given the eased height; LookAt runs last so the view aims at the target from the final
        // spot.
        transform.position = target.position;

        transform.position -= currentRotation * Vector3.forward * distance;

        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target);
    }
}
