/*
 * Guide for the transfer screen or the Yama hall screen, chosen by isSamsaraUI. Awake checks that
 * the accepted main task's guide matches guideId. On the transfer screen it locks the drag panels,
 * scrolls the second panel by offsetY after 0.2 s and sets hasGuideSamsara1. Otherwise it starts
 * kidChatStep at 1 and sets hasGuideSamsara2. Once a flag is set, a later Awake of the same kind
 * marks the guide for destruction.
 */
using UnityEngine;

public class SamsaraUIGuide : BaseUIGuide {

    /// <summary>
    /// 是否为输功界面(否则为阎王殿界面)
    /// </summary>
    public bool isSamsaraUI = false;
    public UIDraggablePanel[] dragPanels;
    public float offsetY;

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

        // A mismatch does not return, so the flag checks below still run and return if
        // shouldDestroy has been set.
        if (guide == null || guide.buttonId != guideId)
        {
            //如果任务正在执行且有引导但引导不对则删除该引导
            DestroySelf();
        }
     


        if (!isSamsaraUI)
        {
            if (hasGuideSamsara1)//如果已经主动打开过输功引导则销毁本界面引导
            {
                DestroySelf();
                return;
            }
            //修改主界面是否显示指引标志
            if (shouldDestroy)
                return;
            Invoke("AutoMove", 0.2f);
            for (int i = 0; i < dragPanels.Length; i++)
            {
                dragPanels[i].enabled = false;
            }
            hasGuideSamsara1 = true;

        }
        else
        {
            //内容显示不一致 step=1时显示标志
            kidChatStep = 1;
            if (hasGuideSamsara2)//如果已经主动打开过阎罗殿引导则销毁本界面引导
            {
                DestroySelf();
                return;
            }
            //修改主界面是否显示指引标志
            if (shouldDestroy)
                return;
            hasGuideSamsara2 = true;
        }

    }

    void AutoMove()
    {
        // Needs dragPanels to hold at least two panels.
        dragPanels[1].MoveRelative(new Vector3(0, offsetY, 0));
    }
}
