/*
 * Builds the cumulative-recharge award list in Awake. It finds the activity of pattern type 2,
 * creates one ItemLine_UIShow row per ChargeAward, and sets the title from the cheapest award
 * still in state 0. A static instance is set in Awake and cleared in OnDestroy so other code can
 * reach it, and refrushUI reruns Awake to rebuild everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPur_UIShow : MonoBehaviour {

    private static ItemPur_UIShow _instance = null;
    public UIGrid parentGrid;
    public GameObject linePrefab;
    public UILabel labTitle;

    /// <summary>
    /// Smallest chargeAmount among awards in state 0, or 0 when there is none.
    /// </summary>
    private int nextLvDiamond;

    private Activity activity;

    public static ItemPur_UIShow instance() {
        return _instance;
    }

    private string nextStr = string.Empty;

	// Use this for initialization
    void Awake()
    {
        _instance = this;
        nextLvDiamond = 0;
        //获取到活动
        activity = Activity_DataManage.getInstance().GetOneActivityByType((int)CommonActivityType.CLASS_TYPE, (int)CommonActivityType.ACTIVITY_PERTERN_TYPE_2);
        // Without the activity nothing is cleared or built, and the title stays as it was.
        if (activity == null)
        {
            return;
        }

        //移除之前的UI
        for (int i = parentGrid.transform.childCount, j = 0; j < i; j++)
        {
            GameObject.DestroyImmediate(parentGrid.transform.GetChild(0).gameObject);
        }
        //根据奖励列表动态的加载预设件
        Dictionary<int, ChargeAward> dic = activity.awardItemDic;
        
        foreach (var node in dic.Values)
        {
            //创建每一条的ui
            GameObject lineObj = NGUITools.AddChild(parentGrid.gameObject, linePrefab);
            lineObj.SetActive(true);
            ItemLine_UIShow tempUI = lineObj.GetComponent<ItemLine_UIShow>();
            tempUI.RefreshUIWithData(node);

            // Each row's own UIPanel is removed, leaving the row's widgets to a panel higher up.
            UIPanel tempPanel = lineObj.GetComponent<UIPanel>();
            if(tempPanel != null)
            {
                GameObject.Destroy(tempPanel);
            }
            // Keeps the minimum over state-0 awards whatever the dictionary order. For example,
            // amounts 500, 100 and 300 give 100 and that award's description.
            if(node.state == 0)
            {
                if (nextLvDiamond == 0)
                {
                    nextLvDiamond = node.chargeAmount;
                    nextStr = node.description;
                }
                else if (node.chargeAmount < nextLvDiamond)
                {
                    nextLvDiamond = node.chargeAmount;
                    nextStr = node.description;
                }
            }
        }
        parentGrid.repositionNow = true;

        if (nextLvDiamond > 0)
        {
            // Only the description text before the first full-width comma is kept, with "!"
            // appended.
            nextStr = nextStr.Split('，')[0] + "!";
            setTittle(nextStr);
        }
        else if(nextLvDiamond == 0)
        {
            // Reached when no award is in state 0, so the all-reached message is shown.
            setTittle("您已达到最高累计充值奖励条件，可领取全部奖励！");
        }
        else if( nextLvDiamond == -1)
        {
            setTittle("活动不存在");
        }
    }

    void OnDestroy()
    {
        _instance = null;
    }
    public void setTittle(string _title)
    {
        labTitle.text = _title;
        // The title's parent table is repositioned to fit the new text.
        labTitle.transform.parent.GetComponent<UITable>().Reposition();
    }

    public void refrushUI()
    {
        Awake();
    }

    public void UpdateUIWithActivity(Activity activity)
    {
        
    }
}
