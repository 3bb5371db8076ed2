/*
 * Drives the task-tracking panel on the main screen and exposes itself as a singleton that is set
 * in Awake and cleared in OnDestroy. Start places a placeholder main-task title item and a hidden
 * xinghuan item under taskGrid, then fills the two daily counter labels. UpdateMainTaskItem and
 * Reset look up the traced main task and refresh or rebuild titleItem. The trace-name and
 * trace-colour setters write to the first Task_ContentItem under titleItem. The two open-button
 * handlers gate their panels by level and team status.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Task_Main : MonoBehaviour
{
    public GameObject taskHand;
    public GameObject taskTrace;
    public UIGrid taskGrid;
    public UIDraggablePanel taskDragPanel;

    public GameObject taskItemPrefab;
    public GameObject xinghuanPrefab;

    public UILabel XHLabel;
    public UILabel SJLabel;

    /// <summary>
    /// SetIsMoving sets this and schedules ResetIsMoving through Invoke. Two calls schedule two
    /// resets, and the earlier one clears the flag first.
    /// </summary>
    internal bool isMoving;

    TaskData tracedTask;
    /// <summary>
    /// The current main-task title item. Clean destroys it and CreateMainTaskItem replaces it; the
    /// trace setters do nothing while it is null.
    /// </summary>
    Transform titleItem;
    private GameObject XHTitleItemObj;

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    void Start()
    {
        GameObject obj = (GameObject)Object.Instantiate(taskItemPrefab);

        titleItem = obj.transform;

        obj.transform.parent = taskGrid.transform;

        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        Task_TitleItem ti = obj.GetComponent("Task_TitleItem") as Task_TitleItem;

        // A null task makes the content show its no-task state until UpdateMainTaskItem or Reset
        // supplies a task.
        ti.CreateItem(null);
        if (ZhuJieMianGuide.Instance() != null)
            ZhuJieMianGuide.Instance().SetTaskItemIcon(obj);

        GameObject xhObj = (GameObject)Object.Instantiate(xinghuanPrefab);
        xhObj.transform.parent = taskGrid.transform;
        xhObj.transform.localPosition = Vector3.zero;
        xhObj.transform.localScale = Vector3.one;
        this.XHTitleItemObj = xhObj;
        // Stays hidden until setXHItemActive(true) is called.
        XHTitleItemObj.SetActive(false);

        taskGrid.Reposition();
        taskGrid.repositionNow = true;

        UpdateXHDes();
        UpdateSJDes();
    }

    void GetTask()
    {
        // Prefers the accepted main task and falls back to getCanZhuTaskList. The result may still
        // be null.
        tracedTask = TaskMgr.Instance().GetAcceptedMainTask();

        if (tracedTask == null)
        {
            tracedTask = TaskMgr.Instance().getCanZhuTaskList();
        }
    }

    void CreateMainTaskItem()
    {
        //get task
        GetTask();

        // Always creates a new item. Callers must remove the old one first, as Reset does through
        // Clean, or the grid holds two title items.
        GameObject obj = (GameObject)Object.Instantiate(taskItemPrefab);

        titleItem = obj.transform;

        obj.transform.parent = taskGrid.transform;

        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        Task_TitleItem ti = obj.GetComponent("Task_TitleItem") as Task_TitleItem;

        ti.CreateItem(tracedTask);

        taskGrid.Reposition();
        taskGrid.repositionNow = true;

        if (ZhuJieMianGuide.Instance() != null)
            ZhuJieMianGuide.Instance().SetTaskItemIcon(obj);
    }

    public void UpdateMainTaskItem()
    {
        //get task
        GetTask();

        // With no task, or with no title item, it falls back to red placeholder text. That text is
        // only visible when titleItem exists.
        if (tracedTask != null && null != titleItem)
        {
            titleItem.localScale = Vector3.one;
            Task_TitleItem ti = titleItem.GetComponent("Task_TitleItem") as Task_TitleItem;
            ti.UpdateItem(tracedTask);
        }
        else
        {
            SetTraceName("无主线任务");
            SetTraceColorRed();
        }

        taskGrid.Reposition();
        taskGrid.repositionNow = true;
    }

    void Clean()
    {
        if (titleItem != null)
        {
            Destroy(titleItem.gameObject);
            titleItem = null;
        }
    }

    public void Reset()
    {
        Clean();

        CreateMainTaskItem();
    }

    //button event
    void StopTaskTraceGuide()
    {
        // Only the main title item is checked.
        if (null != titleItem)
        {
            Transform hands = titleItem.FindChild("HandParent");

            if (hands != null && hands.childCount != 0)
            {
                // The count is read once before the loop. Destroy is deferred to the end of the
                // frame, so the child indices stay valid while the loop runs.
                for (int i = 0, count = hands.childCount; i < count; i++)
                {
                    Destroy(hands.GetChild(i).gameObject);
                }
            }
        }

        // Each call flips taskHand, whether or not any hands were removed.
        taskHand.SetActive(!taskHand.activeSelf);
    }

    public void UnshowTaskTrace()
    {
        if (taskTrace.activeSelf)
        {
            taskTrace.SetActive(false);
        }
    }

    public void ShowTaskTrace()
    {
        if (!taskTrace.activeSelf)
        {
            taskTrace.SetActive(true);
        }
    }

    public void SetIsMoving(float resetTime)
    {
        isMoving = true;
        Invoke("ResetIsMoving", resetTime);
    }

    void ResetIsMoving()
    {
        isMoving = false;
    }

    //大任务标题项里面的小项
    public void SetTraceName(string sText)
    {
        if (null != titleItem)
        {
            Task_ContentItem ti = titleItem.GetComponentInChildren<Task_ContentItem>();
            if (null != ti)
            {
                ti.content.text = sText;
            }
        }
    }


    //有任务status为进行中时设置此
    //活动点击时设置此
    public void SetTraceColorGreen()
    {
        if (null != titleItem)
        {
            Task_ContentItem ti = titleItem.GetComponentInChildren<Task_ContentItem>();

            if (null != ti)
            {
                ti.content.color = ti.ingColor;
            }
        }
    }

    public void SetTraceColorRed()
    {
        if (null != titleItem)
        {
            Task_ContentItem ti = titleItem.GetComponentInChildren<Task_ContentItem>();

            if (null != ti)
            {
                ti.content.color = ti.cannotAccept;
            }
        }
    }

    public void setMainTaskActive(bool b)
    {
        // Assumes titleItem exists, which is true after Start or Reset.
        titleItem.gameObject.SetActive(b);
        taskGrid.Reposition();
        taskGrid.repositionNow = true;

    }
    public void setXHItemActive(bool b)
    {
        XHTitleItemObj.SetActive(b);
        taskGrid.Reposition();
        taskGrid.repositionNow = true;

    }

    public GameObject getXHItemObj()
    {

        return XHTitleItemObj;
    }

    public void UpdateXHDes()
    {
        int level = Person_RoleInfo.Instance().level;
        // Level 18 unlocks this counter; the SJ counter below needs 22. These match the thresholds
        // in OpenXHBtnClick and OpenSJBtnClick.
        if (level < 18)
        {
            XHLabel.text = "[ff0000]功能未激活[-]";
        }
        else
        {
            // Both values are shown minus one. For example, a total of 11 and a day count of 4
            // display 3/10. The brackets are NGUI colour tags.
            int totalCount = Daily_DataManage.getInstance().GetXinghuanTotalCount() - 1;
            int dayCount = Daily_DataManage.getInstance().getXingHuanTianShuCounts();

            XHLabel.text = "[442800]已完成 " + (dayCount - 1) + "/" + totalCount + "[-]";
        }
    }

    public void UpdateSJDes()
    {
        int level = Person_RoleInfo.Instance().level;
        if (level < 22)
        {
            SJLabel.text = "[ff0000]功能未激活[-]";
        }
        else
        {
            int totalCount = Daily_DataManage.getInstance().GetShangjinTotalCount() - 1;
            int dayCount = Daily_DataManage.getInstance().GetShangjinCounts();

            SJLabel.text = "[442800]已完成 " + (dayCount - 1) + "/" + totalCount + "[-]";
        }
    }
    void OpenXHBtnClick()
    {
        int level = Person_RoleInfo.Instance().level;
        if (level >= 18)
        {
            // A true result from checkStatus stops the handler, with the team message passed
            // along.
            if (Person_RoleInfo.Instance().checkStatus(PersonStatus.IsHaveTeam, "组队状态下无法进行星环任务"))
            {
                return;
            }

            xinhuanShow.GetReward();
            // UI 58 is the same panel that Task_TitleItem opens for a type 37 condition with objId
            // 2.
            MyUI_SceneMgr.Instance().OpenUI(58, true);
        }
        else
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "您等级不足，功能未激活");
        }
    }
    void OpenSJBtnClick()
    {
        int level = Person_RoleInfo.Instance().level;
        if (level >= 22)
        {
            if (Person_RoleInfo.Instance().checkStatus(PersonStatus.IsHaveTeam, "组队状态下无法进行赏金任务"))
            {
                return;
            }

            ShangjinShow.GetReward();
            MyUI_SceneMgr.Instance().OpenUI(87, true);
        }
        else
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "您等级不足，功能未激活");
        }
    }
    static Task_Main mInstance = null;
    public static Task_Main Instance()
    {
        return mInstance;
    }
}
