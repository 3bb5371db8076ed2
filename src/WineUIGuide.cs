/*
 * Exposes the current guide step and a static return-guide flag.
 */
using UnityEngine;

public class WineUIGuide : BaseUIGuide
{
    public static bool showReturnGuide = false;


    public int GetStep()
    {
        return step;
    }
}
