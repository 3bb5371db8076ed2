/*
 * Pet aptitude-reset guide. Step 0 locks the left pet list and defers to the base ShowNextGuide.
 * Step 1 is handled here: it clears the first button highlight, calls DisAndEnableBtn, advances
 * step itself and shows the first help line. ChatOver then removes the chat and calls
 * ShowNextGuide again, which now takes the base path at step 2.
 */
using UnityEngine;

/// <summary>
/// 灵兽资质重置引导
/// </summary>
public class RefreshMerZizhiGuide : BaseUIGuide {

    /// <summary>
    /// 左侧灵宠列表
    /// </summary>
    public UIGrid leftMerGrid;

    /// <summary>
    /// 展示指引
    /// </summary>
    /// <param name="dir"></param>
    public void ShowNextGuide(ArrowDirection dir = ArrowDirection.None)
    {
        if (step == 0)
        {
            for (int i = 0, imax = leftMerGrid.transform.childCount; i < imax; i++)
            {
                leftMerGrid.transform.GetChild(i).collider.enabled = false;
            }
        }
        else if (step == 1)
        {
            DestroyAllChild(buttonGuideParents[step-1]);
            DisAndEnableBtn();
            // Incremented here because this branch returns before the base call; without it,
            // ChatOver would re-enter this same branch.
            step++;
            var kidGuide = NGUITools.AddChild(kidGuideParents[0], MyUI_SceneMgr.Instance().
            guidePrefabs[(int)RalmeviaGuidePrefabName.KidChatGuide]);
            kidGuide.transform.parent = kidGuideParents[0].transform.parent;
            guideKidShow = kidGuide.GetComponent<RalmeviaGuideKidShow>();
            guideKidShow.ShowChatInfor(guide.helpInfors[0], true);
            // ChatOver both removes the chat and continues the guide once the chat's duration has
            // passed.
            Invoke("ChatOver", guideKidShow.GetChatTime());
             return;
        }


        base.ShowNextGuide(dir);
    }

    void ChatOver()
    {
        Destroy(guideKidShow.gameObject);
        ShowNextGuide();
    }
}
