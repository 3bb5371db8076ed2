/*
 * Toggles a stack of buttons open or shut. Each click moves every button up, or back down, by a
 * growing step with iTween, and colliders are switched back on only after the open animation has
 * settled.
 */
using UnityEngine;

public class Button_Unfold : MonoBehaviour 
{
    public GameObject[] buttonObjs;

    
    private bool isfold;
    private float distance;

    void OnClick()
    {
        //如果没展开
        if (!isfold)
        {
            isfold = true;
            distance = 0f;
            foreach (var item in buttonObjs)
            {
                // Steps accumulate, so with three buttons they rise 0.4, 0.8 and 1.2 and fan out
                // rather than moving together.
                distance += 0.4f;
                print("haha");
                iTween.MoveAdd(item, iTween.Hash("y", distance, "time", 0.6f, "easetype", "easeincubic"));

            }
            print(distance);
            Invoke("EnableCollider", 2.6f);

        }
        //如果已经展开
        else
        {
            isfold = false;
            // Folding cancels the delayed re-enable, so a quick second click cannot leave
            // colliders on for folded buttons.
            CancelInvoke("EnableCollider");
            distance = 0f;
            foreach (var item in buttonObjs)
            {
                distance -= 0.4f;
                item.transform.collider.enabled = false;
                iTween.MoveAdd(item, iTween.Hash("y", distance, "time", 0.6f, "easetype", "easeincubic"));
            }

        }
    }

    /// <summary>
    /// 展开后允许碰撞器检测
    /// </summary>
    void EnableCollider()
    {
        foreach (var item in buttonObjs)
        {
            item.transform.collider.enabled = true;
        }
    }
}
