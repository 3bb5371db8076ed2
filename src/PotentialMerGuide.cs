/*
 * Pet potential guide: on the first step it disables the collider of every entry in the left pet
 * list so the list cannot be clicked, then defers to the base ShowNextGuide.
 */
using UnityEngine;

/// <summary>
/// 灵兽潜能引导
/// </summary>
public class PotentialMerGuide : BaseUIGuide {

    /// <summary>
    /// 左侧灵宠列表
    /// </summary>
    public UIGrid leftMerGrid;

    /// <summary>
    /// 显示下一步指引
    /// </summary>
    /// <param name="dir"></param>
    public void ShowNextGuide(ArrowDirection dir = ArrowDirection.None)
    {
        if (step == 0)
        {
            for (int i = 0, imax = leftMerGrid.transform.childCount; i < imax; i++)
            {
                // Assumes every child of the grid has a collider.
                leftMerGrid.transform.GetChild(i).collider.enabled = false;
            }
        }
        base.ShowNextGuide(dir);
    }
}
