/*
 * Fills a grid with reward icons and sets up the button that closes the panel or claims a reward.
 * The task overload of SetReward records curTask and enables the button by canReward. The bag
 * overload leaves curTask as it was and asks for the button to be enabled. With no curTask,
 * EnableRewardButton only relabels the button, and GetReward just closes the panel. With a task,
 * GetReward sends the claim and clears TimerReward's data before closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowRewardUI : MonoBehaviour
{
    public string canGetRewardTip;
    public string cannotGetRewardTip;
    public UILabel tipLabel;
    public UIGrid grid;
    public GameObject itemPrefab;
    public UIImageButton rewardButton;
    private DailyTaskPrototype curTask;
    private static ShowRewardUI mInstance;

    //返回唯一实例
    public static ShowRewardUI Instance()
    {
        return mInstance;
    }
    //Unity 引擎的 awake 函数声明（只在程序脚本启动时执行一次）
    private void Awake()
    {
        mInstance = this;
    }
    //当脚本销毁时执行的事件
    private void OnDestroy()
    {
        mInstance = null;
    }

    public void SetReward(DailyTaskPrototype curTask, bool canReward)
    {
        FItem item = null;
        this.curTask = curTask;
        // Creates one icon per reward id, using the dictionary value as its count.
        foreach (int id in curTask.encourage.Keys)
        {
            item = QJFile.Instance().GetFItem(id);
            GameObject award = GameObject.Instantiate(itemPrefab) as GameObject;
            award.GetComponent<AwardItem>().SetText(item.IconId.ToString(), curTask.encourage[id],item.Quality);
            award.GetComponent<ClickShowToolTips>().SetItemId(id);
            award.SetActive(true);
            // The position and scale are reset after parenting so that every instance starts the
            // same before the grid lays them out.
            award.transform.parent = grid.transform;
            award.transform.localPosition = Vector3.zero;
            award.transform.localScale = Vector3.one;
        }

        grid.Reposition();
        EnableRewardButton(canReward);
    }

    public void SetReward(List<int> itemsInBag, List<int> itemCounts)
    {
        // The two lists are parallel: itemCounts[i] is the count for itemsInBag[i]. Icon and
        // quality come from QJFile by the bag item's Id.
        for (int i = 0; i < itemsInBag.Count; i++)
        {
            Item item = Item_Mgr.Instance().GetItem(itemsInBag[i]) as Item;
            FItem itemFile = QJFile.Instance().GetFItem(item.Id);
            GameObject award = Object.Instantiate(itemPrefab) as GameObject;
            award.GetComponent<AwardItem>().SetText(itemFile.IconId.ToString(), itemCounts[i], itemFile.Quality);
            award.GetComponent<ClickShowToolTips>().SetItemId(itemFile.id);
            award.SetActive(true);
            award.transform.parent = grid.transform;
            award.transform.localPosition = Vector3.zero;
            award.transform.localScale = Vector3.one;

        }

        grid.Reposition();
        EnableRewardButton(true);
    }

    public void EnableRewardButton(bool enable)
    {
		// With no task, the button is only relabeled. Its collider, sprite and the tip text are
		// left unchanged.
		if(curTask == null)
		{
			rewardButton.GetComponentInChildren<UILabel>().text = "确定";
			return;
		}

        if (!enable)
        {
            rewardButton.collider.enabled = false ;
			rewardButton.target.spriteName = rewardButton.disabledSprite;
			tipLabel.text = cannotGetRewardTip;
        }
        else
        {
            rewardButton.collider.enabled = true ;
			rewardButton.target.spriteName = rewardButton.normalSprite;
			tipLabel.text = canGetRewardTip;
        }
    }

    private void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI((int)eMyUI_Name.DailyTaskReward);
    }

    private void GetReward()
    {
        if (curTask != null)
        {
            new Daily_SendMessageHandler().dailyTaskEncourage(curTask.taskId);
            // Uses Unity's object truth test, so a destroyed TimerReward is skipped like a null
            // one.
            if (TimerReward.Instance())
            { 
                TimerReward.Instance().ClearData();
            }
        }
        Close();
    }
}
