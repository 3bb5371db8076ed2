/*
 * Keeps this guide only while a main task is accepted and that task's guide points at this guide's
 * button id, and destroys it otherwise.
 */
using UnityEngine;

public class TaskUIGuide : BaseUIGuide
{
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
    }
}
