/*
 * Bounty guide: it checks that the accepted main task's guide matches guideId, then runs once. The
 * first Awake not already marked for destruction sets hasGuideShangjin, and any later Awake with
 * the flag set marks the guide for destruction.
 */
using UnityEngine;

public class ShangjinUIGuide : BaseUIGuide {

    private void Awake()
    {
        TaskData task = TaskMgr.Instance().GetAcceptedMainTask();
        if (task == null)
        {
            DestroySelf();
            return;
        }
        int taskID = task.ID;


        guide = QJFile.Instance().GetGuideByTaskId(taskID);

        // A mismatch does not return, so the flag checks below still run.
        if (guide == null || guide.buttonId != guideId)
        {
            //如果任务正在执行且有引导但引导不对则删除该引导
            DestroySelf();
        }


        if (hasGuideShangjin )//如果已经主动打开过赏金引导则销毁本界面引导
        {
            DestroySelf();
            return;
        }
        //修改主界面是否显示指引标志
        if (shouldDestroy)
            return;
        hasGuideShangjin = true;
       

    }

}
