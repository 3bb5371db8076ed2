/*
 * After the base Awake, each variant (outer screen or treasure-hunt UI) runs only while its own
 * flag is unset. The flag is set unless shouldDestroy is true.
 */
using UnityEngine;

public class TreasureHuntUIGuide : BaseUIGuide
{
    public bool isTreasureHuntUI;


    void Awake()
    {
        base.Awake();

        if (!isTreasureHuntUI)
        {
            if (hasGuideXunBao1)
            {
                DestroySelf();
                return;
            }

            if (!shouldDestroy)
            {
                hasGuideXunBao1 = true;
            }
        }
        else
        {
            if (hasGuideXunBao2)
            {
                DestroySelf();
                return;
            }

            if (!shouldDestroy)
            {
                hasGuideXunBao2 = true;
            }
        }
    }
}
