/*
 * In Awake, keeps this guide only when hasGuideBattleTop is not yet set, a main task is accepted
 * and that task's guide row has this guideId. In every other case it calls DestroySelf; when it
 * keeps the guide, it sets the flag.
 */
using UnityEngine;

public class BattleTopUIGuide : BaseUIGuide
{
    void Awake()
    {
        if (hasGuideBattleTop)
        {
            DestroySelf();
            return;
        }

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
            return;
        }

        hasGuideBattleTop = true;
    }
}
