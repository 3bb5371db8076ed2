/*
 * Base for step-by-step UI tutorials: a component removes itself in Awake unless the accepted,
 * unfinished main task maps to a guide whose buttonId equals this guideId. ShowKidChat can play
 * the guide's helpInfors through a guide kid that hops between kidGuideParents, then hands off to
 * ShowNextGuide. For each step, ShowNextGuide locks every button except stepEnableBtns[step] and
 * places a guide button and an arrow under that step's parents. Static hasGuide flags record, for
 * the running game, which one-time hints have already played.
 */
using UnityEngine;

public class BaseUIGuide : MonoBehaviour
{
    
    public static bool hasGuideLeiTai1 = false;//已经指引过一次了
    public static bool hasGuideLeiTai2 = false;//已经指引过二次了
    public static bool hasGuideFb1 = false;
    public static bool hasGuideXingHuan1 = false;
    public static bool hasGuideXingHuan2 = false;
    public static bool hasGuideFb2 = false;
    public static bool hasGuideHeroKill = false;
    public static bool hasGuideHeroKill2 = false;
    public static bool hasGuideFb3 = false;
    public static bool hasGuideXunBao1 = false;
    public static bool hasGuideXunBao2 = false;
    public static bool hasGuideFb4 = false;    
    public static bool hasGuideTowerTrial1 = false;
    public static bool hasGuideTowerTrial2 = false;
    public static bool hasGuideFuWenShake1 = false;
    public static bool hasGuideFuWenShake2 = false;
    public static bool hasGuideAddZhenfa1 = false;
    public static bool hasGuideAddZhenfa2 = false;
    public static bool hasGuideBattleTop = false;
    public static bool hasGuideSamsara1 = false;
    public static bool hasGuideSamsara2 = false;
    public static bool hasGuideShangjin = false;

    public RalmeviaGuideButtonID guideId;

    protected const float kidMoveTime = 1f;

    /// <summary>
    /// parent of background for gwb and gwb's parent for default which has zero height and zero localPos
    /// </summary>
    public GameObject[] buttonGuideParents;
    public GameObject[] kidGuideParents;
    public GameObject[] arrowGuideParents;
    public GameObject[] allBtns;
    public GameObject[] stepEnableBtns;

    public bool showGuideOver = false;
    /// <summary>
    /// This index is shared by buttonGuideParents, arrowGuideParents and stepEnableBtns, so those
    /// arrays must be at least as long as buttonGuideParents.
    /// </summary>
    protected int step = 0;

    protected RalmeviaGuide guide = null;

    /// <summary>
    /// Set before Destroy because Unity removes the component only at the end of the frame;
    /// GetExistGuide uses it to skip a guide that is already going away.
    /// </summary>
    protected bool shouldDestroy = false;

    protected int kidChatStep = 0;

    protected RalmeviaGuideKidShow guideKidShow = null;

    protected void Awake()
    {
        TaskData task = TaskMgr.Instance().GetAcceptedMainTask();
        if (task == null || task.IsComplete)
        {
            DestroySelf();
            return;
        } 
        int taskId = task.ID;

        guide = QJFile.Instance().GetGuideByTaskId(taskId);

        if (guide == null || guide.buttonId != guideId)
        {
            DestroySelf();
        }
    }

    protected void DestroySelf()
    {
        shouldDestroy = true;
        Destroy(this);
    }

    public void ShowKidChat()
    {
        if (kidGuideParents.Length == 0 || kidGuideParents[0] == null)
        {
            ShowNextGuide();
            return;
        }

        GameObject kidObj = NGUITools.AddChild(kidGuideParents[0], MyUI_SceneMgr.Instance().guidePrefabs[1]);
        // NGUITools.AddChild places the kid at the first parent's origin, and reparenting through
        // Unity's parent setter keeps that world position while making the kid a sibling of that
        // parent.
        kidObj.transform.parent = kidGuideParents[0].transform.parent;
        guideKidShow = kidObj.GetComponent<RalmeviaGuideKidShow>();
        ShowNextKidChat();
    }

    protected void ShowNextKidChat()
    {
        // helpInfors and kidGuideParents are indexed by the same kidChatStep, so text i is shown
        // at parent i.
        guideKidShow.ShowChatInfor(guide.helpInfors[kidChatStep], true);
        Invoke("KidMove", guideKidShow.GetChatTime());
        kidChatStep++;
    }

    protected void KidMove()
    {
        // The kid keeps hopping while a parent exists for the next line; with three parents it
        // shows three lines, then is destroyed and the first step begins.
        if (kidChatStep < kidGuideParents.Length && kidGuideParents[kidChatStep] != null)
        {
            guideKidShow.ClearChatInfor();
            UIAnimCtr.AnimPos(guideKidShow.gameObject, new float[]{kidMoveTime}, new Vector3[] { kidGuideParents[kidChatStep].transform.localPosition },false);
            Invoke("ShowNextKidChat", kidMoveTime);
            return;
        }

        Destroy(guideKidShow.gameObject);
        ShowNextGuide();
    }

    public void ShowNextGuide(ArrowDirection dir = ArrowDirection.None)
    {
        Debug.Log("Show next guide  " + step);

        if (step < buttonGuideParents.Length)
        {
            DisAndEnableBtn();
            if (buttonGuideParents[step] != null)
            {
                GameObject guideButton = NGUITools.AddChild(buttonGuideParents[step], MyUI_SceneMgr.Instance().guidePrefabs[0]);
            }

            if (arrowGuideParents[step] != null)
            {
                // The prefab index is 1 plus the direction, so Left (3) loads guidePrefabs[4].
                GameObject arrowObj = Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[1 + (int)dir]) as GameObject;
                arrowObj.transform.parent = arrowGuideParents[step].transform;
                arrowObj.transform.localScale = MyUI_SceneMgr.Instance().guidePrefabs[1 + (int)dir].transform.localScale;
            }
        }
        else
        {
            EnableAllBtns();

            // UI 89 opens only on the call whose step equals the number of steps, not on any later
            // call.
            if (step == buttonGuideParents.Length && showGuideOver)
            {
                MyUI_SceneMgr.Instance().OpenUI(89, true);
            }

            DestroySelf();
        }

        // Clears the previous step's guide button and arrow; with two steps, the call at step 2
        // clears index 1 before the component goes away.
        if (step > 0 && step < buttonGuideParents.Length + 1)
        {
            DestroyAllChild(buttonGuideParents[step - 1]);
            DestroyAllChild(arrowGuideParents[step - 1]);
        }
        
        step++;
    }

    protected void DestroyAllChild(GameObject parent)
    {
        if (parent == null)
        {
            return;
        }

        int childC = parent.transform.childCount;

        for (int i = childC - 1; i >= 0; i--)
        {
            Destroy(parent.transform.GetChild(i).gameObject);
        }
    }

    protected void EnableAllBtns()
    {
        for (int i = 0; i < allBtns.Length; i++)
        {
            if (allBtns[i] != null)
            {
                allBtns[i].collider.enabled = true;
            }
        }
    }

    protected void DisAndEnableBtn()
    {
        for (int i = 0; i < allBtns.Length; i++)
        {
            if (allBtns[i] != null)
            {
                allBtns[i].collider.enabled = false;
                UIImageButton imgBtn = allBtns[i].GetComponent<UIImageButton>();
                if (imgBtn != null)
                {
                    imgBtn.target.spriteName = imgBtn.normalSprite;
                }
            }
        }

        // Reads stepEnableBtns with the current step, so it must run before ShowNextGuide
        // increments step.
        if (stepEnableBtns[step] != null)
        {
            stepEnableBtns[step].collider.enabled = true;
            UIImageButton imgBtn = stepEnableBtns[step].GetComponent<UIImageButton>();
            if (imgBtn != null)
            {
                imgBtn.target.spriteName = imgBtn.normalSprite;
            }
        }
    }

    public static BaseUIGuide GetExistGuide(GameObject obj)
    {
        // Several guides can sit on one object; the first one not marked by DestroySelf wins, and
        // null means none is left.
        BaseUIGuide[] guide = obj.GetComponents<BaseUIGuide>();

        for (int i = 0; i < guide.Length; i++)
        {
            if (guide[i].shouldDestroy)
                continue;

            return guide[i];
        }

        return null;
    }

    /// <summary>
    /// 在断掉线重新获取任务数据时要清除本地存储的指引信息
    /// </summary>
    public static void ClearUIGuideData()
    {
        // Resets the hint flags listed here and the wine guide's return flag, so those hints can
        // play again once task data is fetched anew.
        WineUIGuide.showReturnGuide = false;
        hasGuideLeiTai1 = false;
        hasGuideLeiTai2 = false;
        hasGuideFb1 = false;
        hasGuideXingHuan1 = false;
        hasGuideXingHuan2 = false;
        hasGuideFb2 = false;
        hasGuideHeroKill = false;
        hasGuideFb3 = false;
        hasGuideXunBao1 = false;
        hasGuideXunBao2 = false;
        hasGuideFb4 = false;
        hasGuideTowerTrial1 = false;
        hasGuideTowerTrial2 = false;
        hasGuideFuWenShake1 = false;
        hasGuideFuWenShake2 = false;
        hasGuideAddZhenfa1 = false;
        hasGuideAddZhenfa2 = false;
        hasGuideBattleTop = false;
        hasGuideSamsara1 = false;
        hasGuideSamsara2 = false;
        hasGuideShangjin = false;
    }

    /// <summary>
    /// Offsets the arrow prefab index in ShowNextGuide, so its values must follow the guidePrefabs
    /// layout.
    /// </summary>
    public enum ArrowDirection
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4
    }
}
