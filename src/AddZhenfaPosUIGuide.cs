/*
 * Runs a one-time placement hint on a formation panel when the current main task's guide entry
 * names this component's guideId. Start checks the shared flags in BaseUIGuide, so each of the two
 * guide ids plays once until those flags are reset. It then shows an effect and locks the close
 * button and panel dragging. When the effect ends, the second guide only unlocks, while the first
 * starts a hand pointer and stays locked until StopGuide is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddZhenfaPosUIGuide : MonoBehaviour 
{
    public UIDraggablePanel dragPanel;
    public UIImageButton closeBtn;
    public HandMove moveGuide;
    public RalmeviaGuideButtonID guideId;
    public GameObject effectObj;

	// Use this for initialization
	void Start () 
    {
        if (guideId == RalmeviaGuideButtonID.AddZhenfaPosGuide1 && BaseUIGuide.hasGuideAddZhenfa1)
        {
            return;
        }

        if (guideId == RalmeviaGuideButtonID.AddZhenfaPosGuide2 && BaseUIGuide.hasGuideAddZhenfa2)
        {
            return;
        }

        TaskData td = TaskMgr.Instance().GetAcceptedMainTask();
        if (td == null)
        {
            return;
        }

        RalmeviaGuide guide = QJFile.Instance().GetGuideByTaskId(td.ID);

        if (guide != null && guide.buttonId == guideId)
        {
            ShowEffectTip();

            if (guideId == RalmeviaGuideButtonID.AddZhenfaPosGuide1)
            {
                BaseUIGuide.hasGuideAddZhenfa1 = true;
            }
            else if (guideId == RalmeviaGuideButtonID.AddZhenfaPosGuide2)
            {
                BaseUIGuide.hasGuideAddZhenfa2 = true;
            }
        }
	}

    void ShowEffectTip()
    {
        effectObj.SetActive(true);
        // Waits two tween lengths plus one second; with a 0.5 s TweenScale that is 2 s.
        Invoke("UnShowEffectTip", effectObj.GetComponent<TweenScale>().duration * 2 + 1);
        closeBtn.collider.enabled = false;
        dragPanel.enabled = false;
    }

    void UnShowEffectTip()
    {
        effectObj.SetActive(false);

        if (guideId == RalmeviaGuideButtonID.AddZhenfaPosGuide2)
        {
            closeBtn.collider.enabled = true;
            dragPanel.enabled = true;
            return;
        }

        StartGuide();
    }

    void StartGuide()
    {
        AdjustGuidePos();
        moveGuide.begin();
    }

    public void StopGuide()
    {
        moveGuide.stop();
        closeBtn.collider.enabled = true;
        dragPanel.enabled = true;
    }

    /// <summary>
    /// Collects the occupied cells, which are the player's own formation position plus every
    /// soldier matrixIndex in 1..9. For the first soldier outside that range, it offsets the hand's
    /// start by checking cells 8, 4 and then 6. Example: cells 8 and 5 taken and 4 free gives (0,
    /// 89). With all three taken, the offset stays zero.
    /// </summary>
    void AdjustGuidePos()
    {
        List<Home_SoldierInfo> list = Home_PlayerDataManage.getInstance().getAllSoldierInfos();
        List<int> counts = new List<int>();
        counts.Add(Person_RoleInfo.Instance().formationPos);
        int pos = 0;
        for (int i = 0; i < list.Count; i++)
        {
            pos = list[i].matrixIndex;

            if (pos >= 1 && pos <= 9)
            {
                counts.Add(pos);
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            pos = list[i].matrixIndex;

            if (pos >= 1 && pos <= 9)
            {
                continue;
            }
               
            Vector2 offset = Vector2.zero;
            if (!counts.Contains(8))
            {
                offset = new Vector2(-89, 0);       
            }
            else if (!counts.Contains(4))
            {
                offset = new Vector2(0, 89);
            }
            else if (!counts.Contains(6))
            {
                offset = new Vector2(0, -89);
            }

            moveGuide.OffsetOriginalPos(i, offset);
            break;
        }
    }
}
