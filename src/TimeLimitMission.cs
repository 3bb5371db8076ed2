/*
 * Builds the list of time-limited missions. The template itemHost serves as the first row, and a
 * clone is made for each further mission. Every row gets its mission data through setValue. Each
 * refresh destroys the previous clones first, so the list always matches the current mission
 * table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TimeLimitMission : MonoBehaviour {

	private static TimeLimitMission _instance;
	public TimeLimitMission_Item itemHost;
    public UIGrid grid;
	private List<TimeLimitMission_Item> itemsClone = new List<TimeLimitMission_Item>();

	public static TimeLimitMission instance(){ return _instance;}

	void Awake ()
	{
		_instance = this;
	}
	void OnDestroy ()
	{
		_instance = null;
	}
	void Start ()
	{
        refrushUI();
	}
	public void Close()
	{
        MyUI_SceneMgr.Instance().CloseUI(88);
	}
	public void refrushUI ()
	{
		clear();
		List<FTimeLimitMission> fs = QJFile.Instance().getAllFTimeLimitMissions();
		// With no missions the host is hidden and the loop does not run.
		itemHost.gameObject.SetActive(fs.Count>0);
		TimeLimitMission_Item item = null;
		for (int i = 0; i < fs.Count; i++)
		{
			if(i == 0)
			{
				item = itemHost;
			}
			else
			{
				// Instantiating the component copies its whole GameObject and returns the
				// component on the copy.
				item = UnityEngine.Object.Instantiate(itemHost) as TimeLimitMission_Item;
                item.transform.parent = itemHost.transform.parent;
                item.transform.localPosition = itemHost.transform.localPosition;
                item.transform.localScale = itemHost.transform.localScale;
				if(item.GetComponent<UIPanel>())
				{
					UnityEngine.Object.Destroy(item.GetComponent<UIPanel>());
				}
				itemsClone.Add(item);
			}
			item.setValue(fs[i]);
		}
        // Layout runs once after all rows exist.
        grid.Reposition();
	}
	private void clear ()
	{
		if(itemsClone.Count != 0)
		{
			for (int i = 0; i < itemsClone.Count; i++)
			{
				// The clone is detached before the deferred Destroy so it leaves the grid
				// immediately.
				itemsClone[i].transform.parent = null;
				UnityEngine.Object.Destroy(itemsClone[i].gameObject);
			}
			itemsClone.Clear();
		}
	}
}
