/*
 * In Awake, calls DestroySelf when no main task is accepted or the task's guide row does not match
 * guideId. The non-shake variant runs once by way of hasGuideFuWenShake1: it turns off all drag
 * panels and scrolls the first one by offsetY after 0.2 s. The shake variant runs once by way of
 * hasGuideFuWenShake2.
 */
using UnityEngine;

public class FuWenShakeUIGuide : BaseUIGuide
{
    public bool isShakeUI;
    public UIDraggablePanel[] dragPanels;
    public float offsetY = 0;

    void Awake()
    {
        TaskData task = TaskMgr.Instance().GetAcceptedMainTask();
        if (task == null)
        {
            DestroySelf();
            return;
        }
        int taskId = task.ID;
        guide = QJFile.Instance().GetGuideByTaskId(taskId);
        if (guide == null || guide.buttonId != guideId)
        {
            DestroySelf();
        }

        if (!isShakeUI)
        {
            if (hasGuideFuWenShake1)
            {
                DestroySelf();
            }
            else
            {
                if (!shouldDestroy)
                {
                    // AutoMove calls MoveRelative directly, so the first panel still scrolls even
                    // though the loop below turns off dragging on every panel.
                    Invoke("AutoMove", 0.2f);
                    for (int i = 0; i < dragPanels.Length; i++)
                    {
                        dragPanels[i].enabled = false;
                    }
                    hasGuideFuWenShake1 = true;
                }
            }
        }
        else
        {
            // The shake variant sets kidChatStep to 1, and the other guides use kidChatStep to
            // index guide.helpInfors.
            kidChatStep = 1;
            if (hasGuideFuWenShake2)
            {
                DestroySelf();
            }
            else
            {
                if (!shouldDestroy)
                {
                    hasGuideFuWenShake2 = true;
                }
            }          
        }
    }

    // 自动移动抖动UI
    void AutoMove()
    {
        dragPanels[0].MoveRelative(new Vector3(0, offsetY, 0));
    }
}
