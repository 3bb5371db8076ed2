using UnityEngine;

public class BattleTopUIGuide : BaseUIGuide
{
    void Awake()
    {
        // Static flag means this guide shows at most once, even when the UI is opened again.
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
        // No return after this DestroySelf, so the flag below is still set even when the guide
        // does not match.
        if (guide == null || guide.buttonId != guideId)
        {
            DestroySelf();
        }

        hasGuideBattleTop = true;
    }
}
