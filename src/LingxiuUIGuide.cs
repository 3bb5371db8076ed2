/*
 * Cultivation guide: when step is 1 it also has the home guide show its return-button arrow, then
 * defers to the base ShowNextGuide.
 */
using UnityEngine;

/// <summary>
/// 灵修引导
/// </summary>
public class LingxiuUIGuide : BaseUIGuide {

    public void ShowNextGuide(ArrowDirection dir=ArrowDirection.None)
    {
        if (step == 1)//传功开始时显示返回按钮标志
        {
            HomeUIGuide.Instance().ShowArrowGuide();
        }
        base.ShowNextGuide(dir);
    }

    public  int GetStep()
    {
        return step;
    }
}
