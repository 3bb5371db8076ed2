/*
 * Lists the current daily tasks: Start gets them from Daily_DataManage, adds one prefab item per
 * task under the grid and repositions the grid once. Every item receives the same tooltip anchor.
 * Close closes UI 49.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyActivity_Content : MonoBehaviour {
	public UIGrid grid;
	public GameObject prefabItem;
    public Transform toolTipsPos;
	private int activity_ID = 1;
	
	// Use this for initialization
	void Start () 
	{
		List<DailyTaskPrototype> DailyLists = Daily_DataManage.getInstance().getCurrentDailyTaskPrototype();
		foreach(DailyTaskPrototype item in DailyLists)
		{
			CreateContent(item);
		}
		grid.Reposition();
	}
	public void CreateContent(DailyTaskPrototype daily_Task)
	{
		GameObject tempObj = NGUITools.AddChild(this.grid.gameObject, this.prefabItem);
        DailyActivity_Item item = tempObj.GetComponent<DailyActivity_Item>();
        // The prefab must carry DailyActivity_Item, because the GetComponent result is used
        // without a null check.
        item.SetItemInfo(daily_Task, toolTipsPos);
	}
	private void Close()
	{
		MyUI_SceneMgr.Instance().CloseUI(49);
	}
}
