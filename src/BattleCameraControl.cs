/*
 * Orbits the main camera around a battle center point chosen from the two sides' last indexes,
 * driving a MySmoothFollow component on the same object that does the actual following. Start
 * picks a Center child of centerParent, applies per-pairing distance, height and yaw presets, and
 * schedules the guide hand-off. LateUpdate turns one-finger or left-mouse drags into height
 * changes and yaw rotation of the target, and two-finger pinches or right-mouse drags into
 * distance changes. Reset only raises a flag, and the restore happens at the start of the next
 * LateUpdate. Guide steps 53 and 54 are closed from here once the camera has been moved far
 * enough.
 */
using UnityEngine;

public class BattleCameraControl : MonoBehaviour
{
    /// <summary>
    /// Scales yaw per pixel of horizontal drag: a drag of the full screen width maps to 360 degrees
    /// on touch or 720 on mouse, before this factor.
    /// </summary>
    public float rotateRatio = 1.0f;
    /// <summary>
    /// minScale and maxScale bound currScale exclusively; a zoom step that would push it to or past
    /// either bound is undone and leaves the distance unchanged.
    /// </summary>
    public float minScale = 0.2f;
    public float maxScale = 2.0f;

    public bool horizontalReverse = false;
    public bool verticalReverse = false;

    /// <summary>
    /// A drag of the full screen height changes the height by (maxHeight - minHeight) times this
    /// factor, before clamping.
    /// </summary>
    public float heightRatio = 1.0f;
    public float maxHeight = 12.0f;
    public float minHeight = 2.0f;

    public Camera tCamera;

    private Transform target;
    public Transform centerParent;

    private float lastAngle = 0.0f;
    private float currAngle = 0.0f;
    private float lastDis = 0.0f;
    private float currDis = 0.0f;

    private float currAddScale = 0.0f;
    private float totalAngle = 0.0f;
    private float totalScaleDis = 0.0f;
    private float temp;

    /// <summary>
    /// Presets indexed by the pairing index computed in Start; each array needs an entry for every
    /// index that can occur.
    /// </summary>
    public float[] definedDistance;
    public float[] definedHeight;
    public float[] definedAngle;

    private bool isResetting;
    /// <summary>
    /// Captured from MySmoothFollow before the presets are applied, so Reset and the height guide
    /// check use the component's own values, not the preset ones.
    /// </summary>
    private float originalDis;
    private float originalHeight;
    /// <summary>
    /// Only set when a preset is applied; otherwise it keeps its default zero vector.
    /// </summary>
    private Vector3 targetOriginalAngle;

    /// <summary>
    /// Either 1 or -1; horizontalSyb multiplies the vertical drag that changes height, and
    /// verticalSyb multiplies the horizontal drag that rotates.
    /// </summary>
    private int horizontalSyb = 1;
    private int verticalSyb = 1;

    public float disappearTime = -1.0f;

    /// <summary>
    /// Running zoom factor that starts at 1 and falls as the fingers spread.
    /// </summary>
    private float currScale = 1.0f;

    private float lastY;
    private float lastX;

    private MySmoothFollow msf;

    private Battle_UIScene battleUI;

    void Start ()
    {
        tCamera = Camera.main;
        if(horizontalReverse)
        {
            horizontalSyb = -1;
        }
        if(verticalReverse)
        {
            verticalSyb = -1;
        }

        // Each index becomes a group number by dividing by 3 and rounding up, so 1-3 give 1 and
        // 4-6 give 2; a -1 on either side skips this and uses Center1-1.
        int myselIndex = Battle_Ctr.Instance().GetMyselfLastIndex();
        int enemyIndex = Battle_Ctr.Instance().GetEnemyLastIndex();
        int targetindex = -1;
        if (-1 != myselIndex && -1 != enemyIndex)
        {
            if (0 == myselIndex % 3)
            {
                myselIndex = myselIndex / 3;
            }
            else
            {
                myselIndex = myselIndex / 3 + 1;
            }
            if (0 == enemyIndex % 3)
            {
                enemyIndex = enemyIndex / 3;
            }
            else
            {
                enemyIndex = enemyIndex / 3 + 1;
            }

            // Looks for a child named like Center2-1 and falls back to Center1-1 if it is missing,
            // but targetindex is still computed from the group numbers.
            target = centerParent.FindChild("Center" + myselIndex + "-" + enemyIndex);
            if (null == target)
            {
                target = centerParent.FindChild("Center1-1");
            }
            // Row-major index of the two groups, e.g. groups 2 and 1 give (2-1)*3 + (1-1) = 3.
            targetindex = (myselIndex - 1) * 3 + (enemyIndex - 1);
        }
        else
        {
            target = centerParent.FindChild("Center1-1");
        }

        // MySmoothFollow must be on the same object; its target, distance and height are what this
        // component changes.
        msf = GetComponent<MySmoothFollow>();

        msf.target = target;

        tCamera.transform.LookAt(target);

        originalDis = msf.distance;
        originalHeight = msf.height;

        if (-1 != targetindex)
        {
            msf.distance = definedDistance[targetindex];
            msf.height = definedHeight[targetindex];
            // The preset yaw is added to the target's local rotation, and the resulting world
            // angles are kept for Reset.
            target.localEulerAngles += new Vector3(0, definedAngle[targetindex], 0);
            targetOriginalAngle = target.rotation.eulerAngles;
        }

        // Hides the battle UI's reset button until the camera is moved; every drag or zoom calls
        // ShowReset.
        GameObject go = MyUI_SceneMgr.Instance().GetSceneObj(44);
        if(null != go)
        {
            battleUI = go.GetComponent<Battle_UIScene>();
            if(null != battleUI)
            {
                battleUI.UnshowReset();
            }
        }

        // After 4.2 seconds the height guide is handed off whether or not the player has dragged.
        Invoke("CloseUI53", 4.2f);
    }

    void LateUpdate()
    {
        // Turns the target back by the difference between the saved and current euler angles, then
        // restores the original distance, height and zoom factor.
        if(isResetting)
        {
            target.Rotate(targetOriginalAngle - target.rotation.eulerAngles);
            msf.distance = originalDis;
            msf.height = originalHeight;
            isResetting = false;
            currScale = 1.0f;
        }

        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // When SceneCameraControl.Raycast reports a hit at the first touch, camera input is
            // skipped for this frame.
            if (0 != Input.touchCount && SceneCameraControl.Raycast(Input.touches[0].position, ref UICamera.lastHit))
            {
                return;
            }
            if (1 == Input.touchCount)
            {
                if(TouchPhase.Began == Input.touches[0].phase)
                {
                    lastY = Input.touches[0].position.y;
                    lastX = Input.touches[0].position.x;
                    totalAngle = 0.0f;
                }
                else if(TouchPhase.Moved == Input.touches[0].phase)
                {
                    // Example: a 540 pixel upward drag on a 1080 pixel screen, with heights 2 to
                    // 12 and ratio 1, adds 0.5 * 10 = 5 before clamping.
                    msf.height += horizontalSyb * (Input.touches[0].position.y - lastY) / Screen.height * (maxHeight - minHeight) * heightRatio;
                    if(msf.height > maxHeight)
                    {
                        msf.height = maxHeight;
                    }
                    else if(msf.height < minHeight)
                    {
                        msf.height = minHeight;
                    }
                    // During the height guide, a height more than 10% away from originalHeight
                    // ends step 53; with originalHeight 4 that means outside 3.6 to 4.4.
                    if(Battle_Ctr.Instance().IsGuidingHigh() && Mathf.Abs(msf.height - originalHeight) > originalHeight * 0.1f)
                    {
                        CloseUI53();
                    }
                    
                    // Dragging half the screen width gives 180 degrees of yaw here, times
                    // rotateRatio.
                    currAngle = verticalSyb * (Input.touches[0].position.x - lastX) / Screen.width * 360.0f * rotateRatio;
                    target.Rotate(0.0f, currAngle, 0.0f);
                    totalAngle -= currAngle;
    
                    if(null != battleUI)
                    {
                        battleUI.ShowReset();
                    }
    
                    lastX = Input.touches[0].position.x;
                    lastY = Input.touches[0].position.y;
                }
            }
            else if (2 <= Input.touchCount)
            {
                // Pinch state is keyed on the second finger: its Began phase records the starting
                // spread and clears the guide accumulator.
                if (TouchPhase.Began == Input.touches[1].phase)
                {
                    lastAngle = Mathf.Atan2(Input.touches[0].position.y - Input.touches[1].position.y, Input.touches[0].position.x - Input.touches[1].position.x);

                    lastDis = Mathf.Sqrt((Input.touches[0].position.y - Input.touches[1].position.y) * (Input.touches[0].position.y - Input.touches[1].position.y)
                               + (Input.touches[0].position.x - Input.touches[1].position.x) * (Input.touches[0].position.x - Input.touches[1].position.x));

                    totalScaleDis = 0.0f;

                    currAddScale = 0.0f;
                }
                else if (TouchPhase.Moved == Input.touches[1].phase)
                {
                    currDis = Mathf.Sqrt((Input.touches[0].position.y - Input.touches[1].position.y) * (Input.touches[0].position.y - Input.touches[1].position.y)
                               + (Input.touches[0].position.x - Input.touches[1].position.x) * (Input.touches[0].position.x - Input.touches[1].position.x));

                    // Relative change in spread: going from 200 to 220 pixels gives +0.1, so
                    // currScale drops from 1 to 0.9 and the distance shrinks by 0.1 * originalDis,
                    // moving closer.
                    currAddScale = (currDis - lastDis) / lastDis;
                    currScale -= currAddScale;

                    totalScaleDis -= currDis - lastDis;

                    if (currScale > minScale && currScale < maxScale)
                    {
                        msf.distance += originalDis * (-(currDis - lastDis) / lastDis);
                        // The scale guide ends once the accumulated spread change exceeds 10% of
                        // the screen width, e.g. 192 pixels on a 1920 wide screen.
                        if(Battle_Ctr.Instance().IsGuidingScale() && Mathf.Abs(totalScaleDis) > 0.1f * Screen.width)
                        {
                            CloseUI54();
                        }
                        if (null != battleUI)
                        {
                            battleUI.ShowReset();
                        }
                    }
                    else
                    {
                        currScale += currAddScale;
                    }
                    lastDis = currDis;
                }
            }
        }
        else 
        {
            // Mirrors the one-finger drag, but the raycast check happens while the button is held
            // rather than on press.
            if (Input.GetMouseButtonDown(0))
            {
                lastY = Input.mousePosition.y;
                lastX = Input.mousePosition.x;
                totalAngle = 0.0f;
            }
            if (Input.GetMouseButton(0))
            {
                if (SceneCameraControl.Raycast(Input.mousePosition, ref UICamera.lastHit))
                {
                    return;
                }
                
                msf.height += horizontalSyb * (Input.mousePosition.y - lastY) / Screen.height * (maxHeight - minHeight) * heightRatio;
                if (msf.height > maxHeight)
                {
                    msf.height = maxHeight;
                }
                else if (msf.height < minHeight)
                {
                    msf.height = minHeight;
                }
                if(Battle_Ctr.Instance().IsGuidingHigh() && Mathf.Abs(msf.height - originalHeight) > originalHeight * 0.1f)
                {
                    CloseUI53();
                }
                
                currAngle = verticalSyb * (Input.mousePosition.x - lastX) / Screen.width * 720.0f * rotateRatio;
                target.Rotate(0.0f, currAngle, 0.0f);
                totalAngle -= currAngle;
                
                if (null != battleUI)
                {
                    battleUI.ShowReset();
                }

                lastX = Input.mousePosition.x;
                lastY = Input.mousePosition.y;
            }
            if (Input.GetMouseButtonDown(1))
            {
                // Right-mouse zoom measures the cursor's distance from the screen center instead
                // of a finger spread, so moving away from the center zooms in.
                lastDis = Mathf.Sqrt((Input.mousePosition.y - Screen.height / 2) * (Input.mousePosition.y - Screen.height / 2) + (Input.mousePosition.x - Screen.width / 2) * (Input.mousePosition.x - Screen.width / 2));
            }
            if (Input.GetMouseButton(1))
            {
                if (SceneCameraControl.Raycast(Input.mousePosition, ref UICamera.lastHit))
                {
                    return;
                }

                currDis = Mathf.Sqrt((Input.mousePosition.y - Screen.height / 2) * (Input.mousePosition.y - Screen.height / 2) + (Input.mousePosition.x - Screen.width / 2) * (Input.mousePosition.x - Screen.width / 2));
                currAddScale = (currDis - lastDis) / lastDis;
                currScale -= currAddScale;

                totalScaleDis -= currDis - lastDis;
                
                if (currScale > minScale && currScale < maxScale)
                {
                    msf.distance += originalDis * (- (currDis - lastDis) / lastDis);
                    if(Battle_Ctr.Instance().IsGuidingScale() && Mathf.Abs(totalScaleDis) > 0.1f * Screen.width)
                    {
                        CloseUI54();
                    }
                    if (null != battleUI)
                    {
                        battleUI.ShowReset();
                    }
                }
                else
                {
                    currScale += currAddScale;
                }
                lastDis = currDis;
            }
        }
    }

    /// <summary>
    /// Deferring through the flag makes the restore run in LateUpdate ahead of that frame's input.
    /// </summary>
    public void Reset()
    {
        isResetting = true;
    }

    /// <summary>
    /// Reached from the timer in Start or from the height check; only if UI 53 is open does it open
    /// the scale guide and schedule CloseUI54 4.4 seconds later.
    /// </summary>
    void CloseUI53 ()
    {
        if(MyUI_SceneMgr.Instance().HasOpened(53))
        {
            Battle_Ctr.Instance().OpenBattleScaleGuide();
            Invoke("CloseUI54", 4.4f);
        }
    }

    void CloseUI54 ()
    {
        Battle_Ctr.Instance().StopBattleGuide();
    }
}
