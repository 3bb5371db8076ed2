/*
 * Stage-challenge guide with a moving chat character. ShowKidChat spawns the chat once, and
 * ShowNextKidChat prints guide.helpInfors[kidChatStep]. KidMove runs after each line, slides the
 * character to the next kidGuideParents position and shows the next line one second later. When
 * the positions run out, the character is destroyed and ShowNextGuide runs. At step 0, if the
 * player grid has cards, ShowNextGuide points at the first player card's GuideBtnParent and locks
 * the enemy cards; otherwise it unlocks them.
 */
using UnityEngine;

/// <summary>
/// 闯关引导
/// </summary>
public class PrisionUIGuide : BaseUIGuide
{
    public Transform playerGrid;
    public Transform enemyGrid;
    //展示提示人物显示路径
    public void ShowKidChat()
    {
        //无人物引导时跳过
        if (kidGuideParents.Length == 0 || kidGuideParents[0] == null)
        {
            ShowNextGuide();
            return;
        }
        var kidGuide = NGUITools.AddChild(kidGuideParents[0], MyUI_SceneMgr.Instance().guidePrefabs[(int)RalmeviaGuidePrefabName.KidChatGuide]);
        kidGuide.transform.parent = kidGuideParents[0].transform.parent;
        guideKidShow = kidGuide.GetComponent<RalmeviaGuideKidShow>();
        ShowNextKidChat();
    }
    protected void ShowNextKidChat()
    {
        // kidChatStep indexes both helpInfors and kidGuideParents, so helpInfors needs a line for
        // each position reached.
        guideKidShow.ShowChatInfor(guide.helpInfors[kidChatStep],true);
        Invoke("KidMove", guideKidShow.GetChatTime());
        kidChatStep++;
    }


    protected void KidMove()
    {
        if (kidChatStep < kidGuideParents.Length && kidGuideParents[kidChatStep] != null)
        {
            guideKidShow.ClearChatInfor();
            UIAnimCtr.AnimPos(guideKidShow.gameObject, new[] { 1f }, new[] { kidGuideParents[kidChatStep].transform.localPosition }, false);
            Invoke("ShowNextKidChat", 1f);
        }
        else
        {
            Destroy(guideKidShow.gameObject);
            ShowNextGuide();
        }
    }
    public void ShowNextGuide(ArrowDirection dir=ArrowDirection.None)
	{
        if (step == 0 && playerGrid.childCount != 0)
        {
            //获取引导开启位置
                buttonGuideParents[0] = playerGrid.GetChild(0).FindChild("GuideBtnParent").gameObject;
		    //在其他选项关闭碰撞器
            for (int i = 0; i < enemyGrid.childCount; i++)
            {
				enemyGrid.GetChild(i).collider.enabled = false;
            }

        }
        else//指引完毕 开始战斗
        {
            for (int i = 0; i < enemyGrid.childCount; i++)
            {
                enemyGrid.GetChild(i).collider.enabled = true;
            }
        }



            base.ShowNextGuide(dir);
            // The first button's collider is disabled after every call, whatever the step.
            allBtns[0].collider.enabled = false;
	}
}
