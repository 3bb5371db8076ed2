/*
 * Arena guide. Awake first checks that the accepted main task's guide matches guideId. When
 * isPVPlUI is false it locks the drag panels and sets hasGuideLeiTai1; otherwise it starts
 * kidChatStep at 1 and sets hasGuideLeiTai2. Once a flag is set, a later Awake of the same kind
 * marks the guide for destruction.
 */
using UnityEngine;

public class PVPUIGuide : BaseUIGuide {
    public bool isPVPlUI = false;
    public UIDraggablePanel[] dragPanels;

	private void Awake()
	{
		//执行任务与引导比较
		TaskData task = TaskMgr.Instance().GetAcceptedMainTask();
		if (task == null)
		{
			DestroySelf();
			return;
		}

		int taskID = task.ID;

		guide = QJFile.Instance().GetGuideByTaskId(taskID);

		// There is no return here, so execution continues to the flag checks below, which return
		// if shouldDestroy has been set.
		if (guide == null || guide.buttonId != guideId)
		{
			DestroySelf();
		}


		if (!isPVPlUI)
        {
            if (hasGuideLeiTai1)//如果已经主动打开过擂台引导则销毁本界面引导
            {
                DestroySelf();
                return;
            }
            //修改主界面是否显示指引标志
            if (shouldDestroy)
                return;
           // Locking the drag panels keeps the list from being scrolled during the guide.
           for (int i = 0; i < dragPanels.Length; i++)
            {
                dragPanels[i].enabled = false;
            }
            hasGuideLeiTai1 = true;

        }
        else
        {
            //内容显示不一致 step=2时显示标志
            kidChatStep = 1;
            if (hasGuideLeiTai2)//如果已经打开过擂台引导则销毁本界面引导
            {
                DestroySelf();
                return;
            }
            if (shouldDestroy)
                return;
            hasGuideLeiTai2 = true;
        }
    }



}
