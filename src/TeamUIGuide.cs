/*
 * Keeps the formation guide only when an accepted main task maps to a guide for this button and no
 * soldier yet sits in formation slots 1 to 9. After the kid chat ends, ShowNextGuide starts the
 * hand-move hint on step 0. On step 1 it stops the hint, calls the base once, then calls itself
 * again with a right arrow.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 阵法引导
/// </summary>
public class TeamUIGuide : BaseUIGuide
{
    public HandMove moveGuide;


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
            return;
        }

        List<Home_SoldierInfo> soldierInfos = Home_PlayerDataManage.getInstance().getAllSoldierInfos();
        int matrixPosIndex = 0;
        for (int i = 0; i < soldierInfos.Count; i++)
        {
            matrixPosIndex = soldierInfos[i].matrixIndex;

            // A single soldier already placed in slots 1 to 9 means a formation exists, so the
            // guide is dropped.
            if (matrixPosIndex >= 1 && matrixPosIndex <= 9)
            {
                DestroySelf();
                return;
            }
        }
    }


    protected void KidMove()
    {
        if (kidChatStep < kidGuideParents.Length)
        {
            guideKidShow.ClearChatInfor();
            UIAnimCtr.AnimPos(guideKidShow.gameObject, new float[] { 1f }, new Vector3[] { kidGuideParents[kidChatStep].transform.localPosition });
            Invoke("ShowNextKidChat", 1f);
        }
        else
        {
            Destroy(guideKidShow.gameObject);
            ShowNextGuide();
        }
    }

    public void ShowNextGuide(ArrowDirection dir = ArrowDirection.None)
    {
        if (step == 0)
        {
            moveGuide.begin();
        }
        else if (step == 1)
        {
            moveGuide.stop();
            base.ShowNextGuide(dir);
            ShowNextGuide(ArrowDirection.Right);
            return;
        }

        base.ShowNextGuide(dir);
    }
}
