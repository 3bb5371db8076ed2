/*
 * Runs the tower-trial guide only in a scene whose teleport entry has town equal to 1, and only
 * with a matching main-task guide. The outer-screen variant shows once, tracked by
 * hasGuideTowerTrial1, and disables the drag panels while it runs. The in-tower variant starts its
 * kid chat at step 1 and uses hasGuideTowerTrial2.
 */
using UnityEngine;

public class TowerTrialUIGuide : BaseUIGuide
{
    public bool isTowerTrialUI;
    public UIDraggablePanel[] dragPanels;


    protected void Awake()
    {
        if (QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID).town != 1)
        {
            DestroySelf();
            return;
        }

        TaskData mainTask = TaskMgr.Instance().GetAcceptedMainTask();
        if (mainTask == null)
        {
            DestroySelf();
            return;
        }

        int taskId = mainTask.ID;
        guide = QJFile.Instance().GetGuideByTaskId(taskId);

        if (guide == null || guide.buttonId != guideId)
        {
            DestroySelf();
        }

        if (!isTowerTrialUI)
        {
            if (hasGuideTowerTrial1)
            {
                DestroySelf();
                return;
            }

            // The shown-once flag is set only when shouldDestroy is false, so the panels are
            // locked only for a guide that stays.
            if (!shouldDestroy)
            {
                for (int i = 0; i < dragPanels.Length; i++)
                {
                    dragPanels[i].enabled = false;
                }

                hasGuideTowerTrial1 = true;
            }
        }
        else
        {
            kidChatStep = 1;
            if (hasGuideTowerTrial2)
            {
                DestroySelf();
                return;
            }

            if (!shouldDestroy)
            {
                hasGuideTowerTrial2 = true;
            }
        }
    }
}
