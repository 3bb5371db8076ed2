/*
 * Drives the home screen's step-by-step guide for the current main task. On enable it checks that
 * an unfinished main task exists and that its guide's buttonId matches guideId. After 0.2 s it
 * registers itself as the static instance and shows the first step. Each ShowNextGuide call adds
 * the button-highlight and chat prefabs for the current step, clears the previous step's children
 * and advances step. Building colliders are off while the first chat plays. Other guides call back
 * through Instance() to show the return arrow or the prison recruit step.
 */
using UnityEngine;

/// <summary>
/// 主界面新手引导
/// </summary>
public class HomeUIGuide : BaseUIGuide {

    /// <summary>
    /// 每步发生时对应的帮助信息
    /// </summary>
    public string[] helpInfors; 
    public Transform wineKidGuide;
    public BoxCollider wineCollider;
    public BoxCollider lingxiuCollider;
    public BoxCollider returnSceneBtnCollider;
    public Transform prisionKidGuide;
    public BoxCollider prision1Collider;

    /// <summary>
    /// Set only when the delayed first step runs and cleared in OnDisable, so Instance() is null
    /// before that and after this object is disabled.
    /// </summary>
    static HomeUIGuide mInstance = null;
    public static HomeUIGuide Instance()
    {
        return mInstance;
    }

    void Awake()
    {
        //解决二级按钮之前打开的问题
    }

    void OnEnable()
    {
        // Reset on every enable, so a re-shown home screen restarts the guide from its first step.
        step = 0;
        shouldDestroy = false;
        //获取当前正在执行的任务 对应引导判断
        var task = TaskMgr.Instance().GetAcceptedMainTask();
        if (task == null || task.IsComplete)
        {
            //屏蔽再引导
            DestroySelf();
            return;
        }
        int taskID = task.ID;
        guide = QJFile.Instance().GetGuideByTaskId(taskID);
        if (guide == null || guide.buttonId != guideId)
        {
            //如果任务正在执行且有引导但引导不对则删除该引导
            DestroySelf();
            return;
        }
        Invoke("InvokeShowNextGuide", 0.2f);
    }

    void InvokeShowNextGuide()
    {
        mInstance = this;
        ShowNextGuide();
        // Only one holder gets its label depth set: the wine holder (to -0.5) if it has a chat
        // child, otherwise the prison holder (to -1).
        if (wineKidGuide.childCount != 0)
        {
            SetKidLabelPos(wineKidGuide, -0.5f);
        }
        else if (prisionKidGuide.childCount != 0)
        {
            SetKidLabelPos(prisionKidGuide, -1f);
        }
    }

    void SetKidLabelPos(Transform parent, float zPos)
    {
        // Assumes the first child is the spawned chat prefab and that it contains a child named
        // ChatLabel.
        Transform label = (parent.GetChild(0).FindChild("ChatLabel"));
        label.localPosition = new Vector3(label.localPosition.x, label.localPosition.y, zPos);
    }

    void OnDisable()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    public void ShowNextGuide()
    {
        // While step is inside buttonGuideParents, that step's prefabs are added. Once step
        // reaches the array length, buttons are re-enabled and the guide is marked finished.
        if (step < buttonGuideParents.Length)
        {
            DisAndEnableBtn();
            // kidGuideParents and arrowGuideParents are indexed with the same step, so they need
            // at least as many entries as buttonGuideParents. A null entry skips that prefab for
            // the step.
            if(buttonGuideParents[step]!=null)
            NGUITools.AddChild(buttonGuideParents[step], MyUI_SceneMgr.Instance().
                guidePrefabs[(int)RalmeviaGuidePrefabName.ButtonGuide]);
            if (kidGuideParents[step] != null)
            {
                GameObject kidGuide = NGUITools.AddChild(kidGuideParents[step], MyUI_SceneMgr.Instance().
                  guidePrefabs[(int)RalmeviaGuidePrefabName.KidChatGuide]);
                var guideKidShow = kidGuide.GetComponent<RalmeviaGuideKidShow>();
                guideKidShow.ShowChatInfor(helpInfors[step]);
                // DisableBuildingCollider acts only at step 0 and EnableBuildingCollider only at
                // step 1. Because step is incremented at the end of this method, step is 1 when
                // the chat-length Invoke fires, so the collider chosen by guideId comes back on.
                DisableBuildingCollider();
                guideKidShow.DestroySelfWhenChatOver();
                Invoke("EnableBuildingCollider", guideKidShow.GetChatTime());
                // At step 2 the return button is blocked until the chat ends; ShowArrowGuide then
                // re-enables it and adds the arrow.
                if (step == 2)
                {
                    returnSceneBtnCollider.enabled = false;
                    Invoke("ShowArrowGuide", guideKidShow.GetChatTime());
                }
            }
        }
        else
        {
            EnableAllBtns();
            DestroySelf();
        }
        //清除上一步
        if (step > 0 && step < buttonGuideParents.Length + 1)
        {
            DestroyAllChild(buttonGuideParents[step - 1]);
            DestroyAllChild(kidGuideParents[step - 1]);
            DestroyAllChild(arrowGuideParents[step-1]);
        }
        step++;
    }

    /// <summary>
    /// 新手酒馆引导特有操作
    /// </summary>
    public void ShowBaseNextGuide()
    {
        // Resolves to the inherited overload that takes a direction, not this class's
        // parameterless ShowNextGuide.
        ShowNextGuide(ArrowDirection.Down);
        if (step == 2)
        {
            WineUIGuide.showReturnGuide = true;
        }
    }

    /// <summary>
    /// 新手监狱招募特殊操作
    /// </summary>
    public void ShowGainGuide()
    {
        //闯单一关卡不显示
        if (guideId == RalmeviaGuideButtonID.HomeJianLaoGuide&& step == 2)
        {
            var temp = prision1Collider.transform.FindChild("Model");
            if (temp.childCount == 0)
                return;
        }
        Home_PrisionCtr.Instance().OperatePrision(prision1Collider.gameObject);
        GameObject kidGuide = NGUITools.AddChild(kidGuideParents[2], MyUI_SceneMgr.Instance().
                   guidePrefabs[(int)RalmeviaGuidePrefabName.KidChatGuide]);
        // Reads the first child of kidGuideParents[2], which is the chat just added only if that
        // holder was empty. The label moves 4 units left and to depth -1.
        Transform label = (kidGuideParents[2].transform.GetChild(0).FindChild("ChatLabel"));
        label.localPosition = new Vector3(label.localPosition.x - 4, label.localPosition.y, -1);
        var guideKidShow = kidGuide.GetComponent<RalmeviaGuideKidShow>();
        guideKidShow.ShowChatInfor(helpInfors[2]);
        guideKidShow.DestroySelfWhenChatOver();
        ShowArrowGuide();
        EnableAllBtns();
        DestroySelf();
        //重写OnDisable (由于prision1Collider是自旋的，故还需调用OnDisable来消除指引标志)
        OnDisable();
    }

    public void CancelGuide()
    {
        // Advancing step first keeps a pending EnableBuildingCollider, which acts only at step 1,
        // from re-enabling a building collider after a cancel.
        step++;
        EnableAllBtns();
        DestroySelf();
    }


    /// <summary>
    /// 展示手指标志
    /// </summary>
    public void ShowArrowGuide()
    {
        returnSceneBtnCollider.enabled = true;
        // Always uses index 2. The arrow's local scale is reset to the prefab's because assigning
        // a parent keeps the world scale.
        if(arrowGuideParents[2]!=null)
        {
            var arrow = Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[(int)RalmeviaGuidePrefabName.ArrowGuide]) as GameObject;
            arrow.transform.parent = arrowGuideParents[2].transform;
            arrow.transform.localScale = MyUI_SceneMgr.Instance().guidePrefabs[(int)RalmeviaGuidePrefabName.ArrowGuide].transform.localScale;
        }
        EnableAllBtns();
    }

    /// <summary>
    /// 改变销毁标志
    /// </summary>
    void DestroySelf()
    {
        // Only sets the flag; the object itself is not destroyed here.
        shouldDestroy = true;
    }

    /// <summary>
    /// 对于玩法引导来说：可以碰到建筑和UI上的按扭
    /// 对于UI引导来说：不可碰建筑只可碰UI上的按钮
    /// 启用引导选项建筑碰撞器
    /// </summary>
    void EnableBuildingCollider()
    {
        if (step != 1)
            return;
        if (guideId == RalmeviaGuideButtonID.HomeWineGuide)
        {
            wineCollider.enabled = true;
        }
        else if (guideId == RalmeviaGuideButtonID.HomeLingXiuGuide)
        {
            lingxiuCollider.enabled =true ;
        }
        else if (guideId == RalmeviaGuideButtonID.HomeJianLaoGuide)
        {
            prision1Collider.enabled = true;
        }
    }
    /// <summary>
    /// 禁用引导选项建筑碰撞器
    /// </summary>
    void DisableBuildingCollider()
    {
        if (step != 0)
            return;
        if (guideId == RalmeviaGuideButtonID.HomeWineGuide)
        {
            wineCollider.enabled = false;
        }
        else if (guideId == RalmeviaGuideButtonID.HomeLingXiuGuide)
        {
            lingxiuCollider.enabled = false;
        }
        else if (guideId == RalmeviaGuideButtonID.HomeJianLaoGuide)
        {
            prision1Collider.enabled = false;
        }
    }
}
