/*
 * Keeps the Xinghuan guide only for a matching main-task guide. The outer variant and the Xinghuan
 * UI variant each show once, tracked by hasGuideXingHuan1 and hasGuideXingHuan2. The UI variant
 * starts its kid chat at step 1.
 */
using UnityEngine;

public class XinghuanUIGuide : BaseUIGuide
{
    public bool isXinghuanUI;

    void Awake()
    {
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

        if (!isXinghuanUI)
        {
            if (hasGuideXingHuan1)
            {
                DestroySelf();
                return;
            }

            if (!shouldDestroy)
            {
                hasGuideXingHuan1 = true;
            }
        }
        else
        {
            kidChatStep = 1;
            if (hasGuideXingHuan2)
            {
                DestroySelf();
                return;
            }

            // Marks the variant as shown only when shouldDestroy is false.
            if (!shouldDestroy)
            {
                hasGuideXingHuan2 = true;
            }
        }
    }
}
