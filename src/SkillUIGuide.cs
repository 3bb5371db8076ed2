/*
 * Skill screen guide. It locks dragPanel unless shouldDestroy is set after the base Awake. At step
 * 2 it starts a hand dragging the first skill's Item toward putToTrans. StopAnimGuide hides the
 * hand and calls the inherited ShowNextGuide with a right arrow.
 */
using UnityEngine;

/// <summary>
/// 技能UI引导
/// </summary>
public class SkillUIGuide : BaseUIGuide {

    public UIDraggablePanel dragPanel;
    public HandAnimGuide handAnimGuide;
    public UIGrid leftGrid;
    public Transform putToTrans;

    private void Awake()
    {
        base.Awake();
        if (!shouldDestroy)
        {
            dragPanel.enabled = false;
        }
    }

    public void ShowNextGuide()
    {
        if (step == 2)
        {
            // Only the first child of leftGrid is used, and it must have a child named Item.
            Transform skillButtonParent = leftGrid.transform.GetChild(0);

            handAnimGuide.gameObject.SetActive(true);

            handAnimGuide.SetSourceTarget(skillButtonParent.FindChild("Item"), putToTrans,1.5f);
        }
        ShowNextGuide(ArrowDirection.None);
    }

    public void StopAnimGuide()
    {
        handAnimGuide.StopGuide();
        handAnimGuide.gameObject.SetActive(false);

        ShowNextGuide(ArrowDirection.Right);
    }
}
