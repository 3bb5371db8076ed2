/*
 * Loops a two-phase hint animation in which GoDown and GoUp each schedule the other by name. Each
 * phase shows one of the down and up sprites, slides it from its start by offset while fading it
 * out, and moves the hand the same way. Start shows the guide kid with helpInfor and records the
 * start and target positions.
 */
using UnityEngine;

public class BattleHighGuide : MonoBehaviour
{
    public GameObject down;
    public GameObject up;
    public GameObject hand;
    public Transform kidGuideParent;
    public string helpInfor;
    public Vector3 offset = new Vector3(0, 100, 0);
    
    Vector3 downInitPos;
    Vector3 downTargetPos;
    Vector3 upInitPos;
    Vector3 upTargetPos;
    float animTime = 0.8f;

    void Start()
    {
        GameObject kidObj = Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[1]) as GameObject;
        kidObj.transform.parent = kidGuideParent;
        kidObj.transform.localScale = Vector3.one;
        kidObj.transform.localPosition = Vector3.zero;
        kidObj.GetComponent<RalmeviaGuideKidShow>().ShowChatInfor(helpInfor, false);

        downInitPos = down.transform.localPosition;
        upInitPos = up.transform.localPosition;
        // With the default offset (0, 100, 0), down slides 100 units lower and up 100 units
        // higher.
        downTargetPos = downInitPos - offset;
        upTargetPos = upInitPos + offset;

        GoDown();
    }

    void GoUp()
    {
        // GoUp waits animTime + 0.4 = 1.2 s and GoDown waits 0.9 s, so one full cycle takes 2.1 s.
        Invoke("GoDown", animTime + 0.4f);
        down.SetActiveRecursively(false);
        up.transform.localPosition = upInitPos;
        up.GetComponent<UISprite>().color = Color.white;
        up.SetActiveRecursively(true);
        TweenPosition.Begin(up, animTime, upTargetPos);
        TweenColor.Begin(up, animTime, new Color(1, 1, 1, 0));

        // Hand targets are taken from its current position, so each phase exactly undoes the other
        // only if the previous tween has finished.
        TweenPosition.Begin(hand, animTime, hand.transform.localPosition + offset);
        TweenRotation.Begin(hand, animTime, Quaternion.identity);
    }

    void GoDown()
    {
        Invoke("GoUp", animTime + 0.1f);
        up.SetActiveRecursively(false);
        down.transform.localPosition = downInitPos;
        down.GetComponent<UISprite>().color = Color.white;
        down.SetActiveRecursively(true);
        TweenPosition.Begin(down, animTime, downTargetPos);
        TweenColor.Begin(down, animTime, new Color(1, 1, 1, 0));
        TweenPosition.Begin(hand, animTime, hand.transform.localPosition - offset);
        TweenRotation.Begin(hand, animTime, new Quaternion(0, 0, 1, 2.5f));
    }
}
