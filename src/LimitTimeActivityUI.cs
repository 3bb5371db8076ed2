/*
 * Time-limited recharge activity display. LimitTimeActivity holds one reward tier.
 * LimitTimeActivityUI takes the tier list from the pattern-type-4 activity, shows the first
 * entry's total charge, creates one LimitTimeItemLine row per entry and runs a once-per-second
 * countdown to the first entry's end time. A static instance is set in Awake and cleared in
 * OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class LimitTimeActivity
{
    public int id;
    public long beginTime;
    public long endTime;
    public float chargeAmount;
    public string description;
    /// <summary>
    /// Decides whether the row's claim button is enabled and whether GetReward sends anything.
    /// </summary>
    public bool canGetReward;
    /// <summary>
    /// Only the first list entry's value is shown, as the total charge.
    /// </summary>
    public double totalCharge;
    /// <summary>
    /// Maps item id to count; each pair becomes one award cell.
    /// </summary>
    public Dictionary<int, int> itemDic = new Dictionary<int, int>();
}

public class LimitTimeActivityUI : MonoBehaviour 
{
    public UILabel timelabel;
    public UILabel chargelabel;
    public GameObject activityPrefeb;
    public UIGrid parentGrid;
    protected List<LimitTimeActivity> activitylist;
    private static LimitTimeActivityUI instance;

    private void  Awake()
    {
        instance = this;
    }

    void  OnDestroy()
    {
        instance = null;
    }

    public static LimitTimeActivityUI getInstance()
    {
        return instance;
    }

    void Start()
    {
        RefreshUI();
    }

    public void RefreshUI()
    {
        //获得活动列表
        Activity curAc = Activity_DataManage.getInstance().GetOneActivityByType((int)CommonActivityType.CLASS_TYPE, (int)CommonActivityType.ACTIVITY_PERTERN_TYPE_4);
        if(curAc == null)
        {
            return;
        }
        // From here on, activitylist is what UpdateCurTime reads.
        activitylist = curAc.GetAvalibleAllLimitTimeActivity();
        //当前没有可显示的活动
        if(activitylist.Count == 0)
        {
            // With an empty list only this label changes: no timer starts and the grid is not
            // touched.
            timelabel.text = "当前没有活动";
            return;
        }
        chargelabel.text = activitylist[0].totalCharge +"元";
        //更新时间
        if(!IsInvoking("UpdateCurTime"))
        {
            // The IsInvoking check keeps repeated refreshes from stacking more than one repeating
            // timer. The timer starts at once and repeats every second.
            InvokeRepeating("UpdateCurTime", 0, 1);
        }
        //移除之前的记录
        for (int i = parentGrid.transform.childCount, j = 0; j < i; j++)
        {
            // DestroyImmediate removes each child at once, so index 0 always reaches the next one.
            Transform obj = parentGrid.transform.GetChild(0);
            if (obj != null)
            {
                GameObject.DestroyImmediate(obj.gameObject);
            }
        }
        for (int i = 0; i < activitylist.Count; i++) 
        {
            //实例化出文字
            GameObject goLine = NGUITools.AddChild(parentGrid.gameObject, activityPrefeb);
            goLine.SetActive(true);
            goLine.transform.localPosition = Vector3.zero;
            goLine.transform.localScale = new Vector3(1f, 1f, 1f);
            LimitTimeItemLine line = goLine.GetComponent<LimitTimeItemLine>();
            if (line != null)
            {
                line.UpdateUIWithData(activitylist[i]);
            }
        }
        parentGrid.repositionNow = true;
    }

    void UpdateCurTime()
    {
        // Uses only the first entry's end time, converted from server time.
        LimitTimeActivity temp = activitylist[0];
        DateTime date = TimeControl.SwitchServerTime(temp.endTime);
        int[] arr = TimeControl.CaculateLeftTime(date);
        // The four parts are days, hours, minutes and seconds. All zero means time is up, so the
        // timer cancels itself and the label keeps the ended text.
        if(arr[0] == 0 && arr[1] == 0 && arr[2] == 0 && arr[3] == 0)
        {
            timelabel.text = "活动已结束";
            if (IsInvoking("UpdateCurTime"))
            {
                CancelInvoke("UpdateCurTime");
            }
            return;
        }
        timelabel.text = "活动时间还剩："  + arr[0] + "天" + arr[1] + "时" + arr[2] + "分" + arr[3] + "秒";
    }

    #region for test
    void Update()
    {
        // Pressing T rebuilds the list.
        if(Input.GetKeyDown(KeyCode.T))
        {
            RefreshUI();
        }
    }
    #endregion

}
