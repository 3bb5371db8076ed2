/*
 * Animates a floating battle number on the GUI layer. SetNum shows a sign sprite and one digit
 * sprite per digit, picks one of three tuned profiles (normal damage, critical or recovery), and
 * calls Init, which loads that profile's start values and sets go. FixedUpdate then changes speed
 * and scale by the profile's "before" rates, then by its "after" rates, and destroys numRoot once
 * both delays have passed. At each step, SetScaleAndTransform pins the number over the world point
 * from SetInitPos and adds the accumulated drift and offset. SetInitPos must be called before
 * SetNum, because Init places the number immediately.
 */
using UnityEngine;

public class Battle_Num : MonoBehaviour
{
    public GameObject numRoot;
    // NumControl 1: damage normal
    public float offsetX1 = 0f;
    public float offsetY1 = 0f;
    public float beforeAccelSpeedX1 = 0.3f;
    public float beforeAccelSpeedY1 = 0.3f;
    public float beforeScaleSpeedX1 = 0.05f;
    public float beforeScaleSpeedY1 = 0.05f;
    public float beforeDelay1 = 0.5f;
    public float startSpeedX1 = 0.3f;
    public float startSpeedY1 = 0.3f;
    public float startScaleX1 = 0.7f;
    public float startScaleY1 = 0.7f;
    public float afterAccelSpeedX1 = -0.3f;
    public float afterAccelSpeedY1 = -0.3f;
    public float afterScaleSpeedX1 = -0.05f;
    public float afterScaleSpeedY1 = -0.05f;
    public float afterDelay1 = 0.5f;
    // NumControl 2: damage critical
    public float offsetX2 = 0f;
    public float offsetY2 = 0f;
    public float beforeAccelSpeedX2 = 0.3f;
    public float beforeAccelSpeedY2 = 0.3f;
    public float beforeScaleSpeedX2 = 0.05f;
    public float beforeScaleSpeedY2 = 0.05f;
    public float beforeDelay2 = 0.5f;
    public float startSpeedX2 = 0.3f;
    public float startSpeedY2 = 0.3f;
    public float startScaleX2 = 0.7f;
    public float startScaleY2 = 0.7f;
    public float afterAccelSpeedX2 = -0.3f;
    public float afterAccelSpeedY2 = -0.3f;
    public float afterScaleSpeedX2 = -0.05f;
    public float afterScaleSpeedY2 = -0.05f;
    public float afterDelay2 = 0.5f;
    // NumControl 3: hp recovery
    public float offsetX3 = 0f;
    public float offsetY3 = 0f;
    public float beforeAccelSpeedX3 = 0.3f;
    public float beforeAccelSpeedY3 = 0.3f;
    public float beforeScaleSpeedX3 = 0.05f;
    public float beforeScaleSpeedY3 = 0.05f;
    public float beforeDelay3 = 0.5f;
    public float startSpeedX3 = 0.3f;
    public float startSpeedY3 = 0.3f;
    public float startScaleX3 = 0.7f;
    public float startScaleY3 = 0.7f;
    public float afterAccelSpeedX3 = -0.3f;
    public float afterAccelSpeedY3 = -0.3f;
    public float afterScaleSpeedX3 = -0.05f;
    public float afterScaleSpeedY3 = -0.05f;
    public float afterDelay3 = 0.5f;
    /// <summary>
    /// pics[0] holds the sign sprite and pics[1..] hold the digits, so the array needs one more
    /// entry than the longest number shown.
    /// </summary>
    public Transform[] pics;

    /// <summary>
    /// curSpeed is added to curLocalPos at each step, so the speeds act as per-step displacement
    /// and the accel values change that displacement per step.
    /// </summary>
    float curOffsetX;
    float curOffsetY;
    float curSpeedX;
    float curSpeedY;
    float curScaleX;
    float curScaleY;

    /// <summary>
    /// This stays -1 until SetNum runs; the switches have no case for -1, and Init sets go only for
    /// profiles 1 to 3.
    /// </summary>
    int numControlIndex = -1;
    Vector3 curLocalPos;
    Vector3 initPos;

    float timeR;
    bool go;
    Camera guiCamera;
    /// <summary>
    /// Must be set before SetNum, which reads it once to choose profile 2.
    /// </summary>
    internal bool isCrit;

    void Awake()
    {
        curLocalPos = transform.localPosition;
        // Without UIFollow, guiCamera stays null and SetScaleAndTransform never moves or scales
        // the number, though FixedUpdate still times it out.
        if (UIFollow.Instance() != null)
        {
            guiCamera = UIFollow.Instance().CameraUIFW;
        }
    }

    void FixedUpdate()
    {
        // Timing also stops while no Battle_Scene exists, so timeR does not advance and numRoot is
        // not destroyed.
        if (Battle_Scene.Instance() == null)
        {
            return;
        }
        if (go == false)
        {
            return;
        }

        // The rates are added once per fixed step, so the total drift depends on the fixed step
        // length. With the defaults, speed grows by 0.3 per step for 0.5 s, then falls by 0.3 per
        // step for another 0.5 s, and numRoot is destroyed from 1.0 s on.
        timeR += Time.deltaTime;

        switch (numControlIndex)
        {
            case 1:
                {
                    if (timeR < beforeDelay1)
                    {
                        curSpeedX += beforeAccelSpeedX1;
                        curSpeedY += beforeAccelSpeedY1;
                        curScaleX += beforeScaleSpeedX1;
                        curScaleY += beforeScaleSpeedY1;
                        SetScaleAndTransform();
                    }
                    else if (timeR < beforeDelay1 + afterDelay1)
                    {
                        curSpeedX += afterAccelSpeedX1;
                        curSpeedY += afterAccelSpeedY1;
                        curScaleX += afterScaleSpeedX1;
                        curScaleY += afterScaleSpeedY1;
                        SetScaleAndTransform();
                    }
                    else
                    {
                        Destroy(numRoot);
                    }
                }
                break;
            case 2:
                {
                    if (timeR < beforeDelay2)
                    {
                        curSpeedX += beforeAccelSpeedX2;
                        curSpeedY += beforeAccelSpeedY2;
                        curScaleX += beforeScaleSpeedX2;
                        curScaleY += beforeScaleSpeedY2;
                        SetScaleAndTransform();
                    }
                    else if (timeR < beforeDelay2 + afterDelay2)
                    {
                        curSpeedX += afterAccelSpeedX2;
                        curSpeedY += afterAccelSpeedY2;
                        curScaleX += afterScaleSpeedX2;
                        curScaleY += afterScaleSpeedY2;
                        SetScaleAndTransform();
                    }
                    else
                    {
                        Destroy(numRoot);
                    }
                }
                break;
            case 3:
                {
                    if (timeR < beforeDelay3)
                    {
                        curSpeedX += beforeAccelSpeedX3;
                        curSpeedY += beforeAccelSpeedY3;
                        curScaleX += beforeScaleSpeedX3;
                        curScaleY += beforeScaleSpeedY3;
                        SetScaleAndTransform();
                    }
                    else if (timeR < beforeDelay3 + afterDelay3)
                    {
                        curSpeedX += afterAccelSpeedX3;
                        curSpeedY += afterAccelSpeedY3;
                        curScaleX += afterScaleSpeedX3;
                        curScaleY += afterScaleSpeedY3;
                        SetScaleAndTransform();
                    }
                    else
                    {
                        Destroy(numRoot);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// set the values of this component
    /// </summary>
    /// <param name="num"></param>
    /// <param name="inverse"></param>
    /// <param name="battleStr"></param>
    public void SetNum(int num, bool inverse, Battle_Str battleStr)
    {
        // Every picture is hidden first, so digits left over from a longer number do not stay
        // visible.
        for (int i = 0; i < pics.Length; i++)
        {
            pics[i].gameObject.SetActiveRecursively(false);
        }
        //wakeup the sign of this num
        pics[0].gameObject.SetActiveRecursively(true);

        string suffix;
        // Zero takes the negative branch and shows the "fushu" sign with "hong" digits. isCrit
        // then overrides only the profile, not the sign or the digit sprites.
        if (num > 0)
        {
            suffix = "lv";
            numControlIndex = 3;
            pics[0].GetComponent<UISprite>().spriteName = "zhengshu";
        }
        else
        {
            suffix = "hong";
            numControlIndex = 1;
            pics[0].GetComponent<UISprite>().spriteName = "fushu";
        }

        if (isCrit)
        {
            numControlIndex = 2;
        }

        // Example: num = -125 gives "125", so pics[1], pics[2] and pics[3] get the sprites
        // "1hong", "2hong" and "5hong".
        string numStr = Mathf.Abs(num).ToString();

        int index = 1;
        for (int i = 0; i < numStr.Length; i++)
        {
            //wakeup the numbers of this num
            pics[index].gameObject.SetActiveRecursively(true);
            pics[index].GetComponent<UISprite>().spriteName = numStr[i].ToString() + suffix;
            index++;
        }

        Init(inverse, battleStr);
    }

    public void SetInitPos(Vector3 initPos)
    {
        this.initPos = initPos;
    }

    /// <summary>
    /// for animation and location
    /// </summary>
    void Init(bool inverse, Battle_Str battleStr)
    {
        // The negation writes back to the serialized fields, so a second Init with inverse true
        // restores the original signs.
        if (inverse)
        {
            offsetX1 = -offsetX1;
            startSpeedX1 = -startSpeedX1;
            beforeAccelSpeedX1 = -beforeAccelSpeedX1;
            afterAccelSpeedX1 = -afterAccelSpeedX1;
            offsetX2 = -offsetX2;
            startSpeedX2 = -startSpeedX2;
            beforeAccelSpeedX2 = -beforeAccelSpeedX2;
            afterAccelSpeedX2 = -afterAccelSpeedX2;
            offsetX3 = -offsetX3;
            startSpeedX3 = -startSpeedX3;
            beforeAccelSpeedX3 = -beforeAccelSpeedX3;
            afterAccelSpeedX3 = -afterAccelSpeedX3;

            // Adding twice battleStr's offset mirrors the offset about it: offsetX1 = 3 and
            // battleStr.offsetX1 = 5 give -3 + 10 = 7.
            if (battleStr != null)
            {
                offsetX1 += 2 * battleStr.offsetX1;
                offsetX2 += 2 * battleStr.offsetX2;
                offsetX3 += 2 * battleStr.offsetX3;
            }
        }

        // The Y values are copied unmirrored, so inverse affects only horizontal placement and
        // motion.
        switch (numControlIndex)
        {
            case 1:
                {
                    curScaleX = startScaleX1;
                    curScaleY = startScaleY1;
                    curSpeedX = startSpeedX1;
                    curSpeedY = startSpeedY1;
                    curOffsetX = offsetX1;
                    curOffsetY = offsetY1;
                }
                break;
            case 2:
                {
                    curScaleX = startScaleX2;
                    curScaleY = startScaleY2;
                    curSpeedX = startSpeedX2;
                    curSpeedY = startSpeedY2;
                    curOffsetX = offsetX2;
                    curOffsetY = offsetY2;
                }
                break;
            case 3:
                {
                    curScaleX = startScaleX3;
                    curScaleY = startScaleY3;
                    curSpeedX = startSpeedX3;
                    curSpeedY = startSpeedY3;
                    curOffsetX = offsetX3;
                    curOffsetY = offsetY3;
                }
                break;
            default:
                {
                    return;
                }
        }

        // Placing the number here means it appears at its start position before the first
        // FixedUpdate step.
        SetScaleAndTransform();
        go = true;
    }

    void SetScaleAndTransform()
    {
        if (guiCamera != null && Battle_Scene.Instance() != null)
        {
            transform.localScale = new Vector3(curScaleX, curScaleY, transform.localScale.z);
            transform.localScale = GlobalFunc.NoneZero(transform.localScale);
            // curLocalPos starts from the localPosition seen in Awake and accumulates the speed of
            // each step.
            curLocalPos = (curLocalPos + new Vector3(curSpeedX, curSpeedY, 0));
            // Projects the world point through the main camera to viewport coordinates, then
            // through guiCamera back to world space. This keeps the number over that point on
            // screen while it keeps its own z.
            var screenPos = Camera.mainCamera.WorldToViewportPoint(initPos);
            screenPos = guiCamera.ViewportToWorldPoint(screenPos);
            transform.position = new Vector3(screenPos.x, screenPos.y, transform.position.z);
            // Drift and offset are added to localPosition after that, so they are measured along
            // the parent's axes.
            transform.localPosition = transform.localPosition + curLocalPos;
            transform.localPosition = transform.localPosition + new Vector3(curOffsetX, curOffsetY, 0);
        }
    }
}
