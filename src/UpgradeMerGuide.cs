/*
 * On step 0, disables the collider of every entry in the left grid so they take no clicks, then
 * continues with the base guide.
 */
using UnityEngine;

public class UpgradeMerGuide : BaseUIGuide
{
    public UIGrid leftMerGrid;


    public void ShowNextGuide(ArrowDirection dir = ArrowDirection.None)
    {
        if (step == 0)
        {
            for (int i = 0, count = leftMerGrid.transform.childCount; i < count; i++)
            {
                leftMerGrid.transform.GetChild(i).collider.enabled = false;
            }
        }

        base.ShowNextGuide(dir);
    }
}
