/*
 * At step 0, turns off every collider in the left soldier grid and then runs the base step. At
 * step 1, it removes the button arrow, calls DisAndEnableBtn, and shows a guide-kid chat instead
 * of a base step. Once the chat time passes, ChatOver destroys the kid and calls ShowNextGuide
 * again to continue.
 */
using UnityEngine;

public class FeedMerGenguGuide : BaseUIGuide
{
    public UIGrid leftMerGrid; //战兵栏，用于关闭拖拽的碰撞体

    public void ShowNextGuide(ArrowDirection dir = ArrowDirection.None)
    {
        #region create guide kid
        if (step == 0) //新手引导第一步，关闭左侧列表碰撞体
        {
            int childCount = leftMerGrid.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                leftMerGrid.transform.GetChild(i).collider.enabled = false;
            }
        }
        else if (step == 1)
        {
            DestroyAllChild(buttonGuideParents[step - 1]); //销毁按钮箭头
            DisAndEnableBtn();  //当新手引导进行到物品引导状态时  屏蔽部份按钮
            // Step is advanced here because this branch returns without calling
            // base.ShowNextGuide. When ChatOver calls back, step is 2, and that value falls
            // through to the base call.
            step++; //到了完全点击状态倒计时结束，进入下一个面板引导

            GameObject ChatGuide = NGUITools.AddChild(kidGuideParents[0], MyUI_SceneMgr.Instance().guidePrefabs[1]);
            ChatGuide.transform.parent = kidGuideParents[0].transform.parent; 
            guideKidShow = ChatGuide.GetComponent<RalmeviaGuideKidShow>();
            guideKidShow.ShowChatInfor(guide.helpInfors[0], true);
            // The kid is destroyed by ChatOver, not by the kid itself, so the next step starts
            // only after it is gone.
            Invoke("ChatOver", guideKidShow.GetChatTime());
            return;
        }

        #endregion
        base.ShowNextGuide(dir);
    }

    void ChatOver()
    {
        Destroy(guideKidShow.gameObject);
        ShowNextGuide(ArrowDirection.None);
    }
}
