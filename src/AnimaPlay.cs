/*
 * Cross-fades an Animation to the clip named by a global tag index, skipping a null animation.
 */
using UnityEngine;

public class AnimaPlay : MonoBehaviour
{
    public static void PlayAnima(int AnimaTag, Animation anima)
    {
        if (anima)
        {
            anima.CrossFade(CGlobal.ANIMA_NAME[AnimaTag]);
        }
    }
}
