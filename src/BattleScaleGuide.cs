/*
 * Runs a looping arrow hint beside a guide kid that shows helpInfor. Start records where the four
 * arrow parents and four arrows begin, then GoIn and GoOut call each other through Invoke, so the
 * animation repeats until this object goes away. Each phase first puts everything back with Reset,
 * shows one parent per side and hides the other, and tweens position, rotation and colour. Halfway
 * through the phase it fades the shown arrows out.
 */
using UnityEngine;

public class BattleScaleGuide : MonoBehaviour
{
    /// <summary>
    /// Each side has two parents with an arrow in each; the code keeps one parent per side visible
    /// at a time and switches which one between GoIn and GoOut.
    /// </summary>
    public GameObject leftRightParent;
    public GameObject leftLeftParent;
    public GameObject leftRightArrow;
    public GameObject leftLeftArrow;

    public GameObject rightLeftParent;
    public GameObject rightRightParent;
    public GameObject rightLeftArrow;
    public GameObject rightRightArrow;

    public Transform kidGuideParent;

    public string helpInfor;

    //左侧出现和消失的位置
    Vector3 leftRightInitPos;
    Vector3 leftLeftInitPos;

    Quaternion leftRightInitQua;
    Quaternion leftLeftInitQua;

    //右侧出现和消失的位置
    Vector3 rightLeftInitPos;
    Vector3 rightRightInitPos;

    Quaternion rightLeftInitQua;
    Quaternion rightRightInitQua;

    //箭头动画持续时间
    public float animTime = 0.8f;
    //箭头动画（动态收束）的静止状态持续时间
    public float middleStopTime = 0.2f;
    //箭头动画（动态发散）的静止状态持续时间
    public float overStopTime = 0.4f;
    //箭头动画结束后旋转角度
    public int rotateAngle = 20;

    // Use this for initialization
    void Start()
    {
        //在左侧收面板加上引导的小女孩
        GameObject ChatGuide = Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[1]) as GameObject;
        // The kid is created from guidePrefabs[1] and placed at the origin of kidGuideParent at
        // unit scale, so its layout comes from that parent.
        ChatGuide.transform.parent = kidGuideParent;
        ChatGuide.transform.localScale = Vector3.one;
        ChatGuide.transform.localPosition = Vector3.zero;
        ChatGuide.GetComponent<RalmeviaGuideKidShow>().ShowTotalChatInfor(helpInfor);

        // These are world positions and rotations, taken before any tween has run, so Reset can
        // undo every move made by a previous phase.
        leftRightInitPos = leftRightParent.transform.position;
        leftLeftInitPos = leftLeftParent.transform.position;

        leftRightInitQua = leftRightArrow.transform.rotation;
        leftLeftInitQua = leftLeftArrow.transform.rotation;

        rightLeftInitPos = rightLeftParent.transform.position;
        rightRightInitPos = rightRightParent.transform.position;

        rightLeftInitQua = rightLeftArrow.transform.rotation;
        rightRightInitQua = rightRightArrow.transform.rotation;

        GoIn();
    }

    //箭头收束
    void GoIn()
    {
        // GoIn is scheduled before the tweens start. With the defaults, GoOut follows 0.8 + 0.2 =
        // 1.0 s later, and GoOut brings GoIn back 0.8 + 0.4 = 1.2 s after that, so a full cycle
        // takes 2.2 s.
        Invoke("GoOut", animTime + middleStopTime);

        // Without this reset, each tween would start from where the last phase left its parent,
        // and the arrows would drift further each cycle.
        Reset();

        //资源条左侧箭头收束，首先打消大的隐藏，然后打开小的显示，然后平移，然后旋转，然后颜色渐变
        leftLeftParent.SetActiveRecursively(false);
        leftRightParent.SetActiveRecursively(true);
        TweenPosition.Begin(leftRightParent, animTime, leftLeftParent.transform.localPosition);
        TweenRotation.Begin(leftRightArrow, animTime, Quaternion.Euler(0, 180, rotateAngle));
        // The arrow turns white over the first half of animTime. InArrowDisappear then fades its
        // alpha to 0 over the second half: with 0.8 s that is 0.4 s in and 0.4 s out.
        TweenColor.Begin(leftRightArrow, animTime / 2, Color.white);

        //剑魂条右侧箭头收束，首先打消小的隐藏，然后打开大的显示，以下同上
        rightRightParent.SetActiveRecursively(false);
        rightLeftParent.SetActiveRecursively(true);
        TweenPosition.Begin(rightLeftParent, animTime, rightRightParent.transform.localPosition);
        TweenRotation.Begin(rightLeftArrow, animTime, Quaternion.Euler(0, 0, rotateAngle));
        TweenColor.Begin(rightLeftArrow, animTime / 2, Color.white);

        //动画进行到一半时让箭头渐隐
        Invoke("InArrowDisappear", animTime / 2);
    }

    //让箭头渐隐
    void InArrowDisappear()
    {
        TweenColor.Begin(leftRightArrow, animTime / 2, new Color(1, 1, 1, 0));
        TweenColor.Begin(rightLeftArrow, animTime / 2, new Color(1, 1, 1, 0));
    }

    //让箭头渐隐
    void OutArrowDisappear()
    {
        // The fade-out runs only if both outward arrows still exist; if either is null, both
        // tweens are skipped.
        if (leftLeftArrow != null && rightRightArrow != null)
        {
            TweenColor.Begin(leftLeftArrow, animTime / 2, new Color(1, 1, 1, 0));
            TweenColor.Begin(rightRightArrow, animTime / 2, new Color(1, 1, 1, 0));
        }
    }

    //箭头发散
    void GoOut()
    {
        // This mirrors GoIn with the parents swapped and rotations of (0,0,angle) and
        // (0,180,angle), so the arrows move back out. After it, GoIn follows once animTime +
        // overStopTime has passed.
        Invoke("GoIn", animTime + overStopTime);

        Reset();

        //资源条左侧箭头发散，首先打消小的隐藏，然后打开大的显示，然后平移，然后旋转，然后颜色渐变
        leftRightParent.SetActiveRecursively(false);
        leftLeftParent.SetActiveRecursively(true);
        TweenPosition.Begin(leftLeftParent, animTime, leftRightParent.transform.localPosition);
        TweenRotation.Begin(leftLeftArrow, animTime, Quaternion.Euler(0, 0, rotateAngle));
        TweenColor.Begin(leftLeftArrow, animTime / 2, Color.white);

        //剑魂条有侧箭头发散，首先打消大的隐藏，然后打开小的显示，以下同上
        rightLeftParent.SetActiveRecursively(false);
        rightRightParent.SetActiveRecursively(true);
        TweenPosition.Begin(rightRightParent, animTime, rightLeftParent.transform.localPosition);
        TweenRotation.Begin(rightRightArrow, animTime, Quaternion.Euler(0, 180, rotateAngle));
        TweenColor.Begin(rightRightArrow, animTime / 2, Color.white);

        //动画进行到一半时让箭头渐隐
        Invoke("OutArrowDisappear", animTime / 2);
    }

    //把对象全部放回原处
    void Reset()
    {
        // Positions go back through world space, matching how Start recorded them; only the
        // arrows' rotations are restored, not the parents'.
        leftLeftParent.transform.position = leftLeftInitPos;
        leftRightParent.transform.position = leftRightInitPos;

        leftLeftArrow.transform.rotation = leftLeftInitQua;
        leftRightArrow.transform.rotation = leftRightInitQua;

        rightLeftParent.transform.position = rightLeftInitPos;
        rightRightParent.transform.position = rightRightInitPos;

        rightLeftArrow.transform.rotation = rightLeftInitQua;
        rightRightArrow.transform.rotation = rightRightInitQua;
    }
}
