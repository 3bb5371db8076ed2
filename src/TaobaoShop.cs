/*
 * Keeps a row of shop item widgets matching the list of shop item ids held by ShopMgr, then fills
 * each row with one id. The template itemHost counts as the first row while it is active, and
 * every further row is a clone of it tracked in tempItems. refrushUI shrinks the rows with
 * pullItem or grows them with pushItem until the count equals the id count, then hands the ids to
 * the rows in child order. Awake empties the rows and sends the request for shop items.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TaobaoShop : MonoBehaviour
{
	private static TaobaoShop _instance;
	
	public TaobaoShop_Item itemHost;
	private List<TaobaoShop_Item> tempItems = new List<TaobaoShop_Item>();

	void Awake ()
	{
		_instance = this;
        clearItems();
		new	Shop_SendMessageHandler().GetShopItem();
	}
    void OnDestroy()
    { 
        _instance = null;
    }
    public static TaobaoShop instance(){ return _instance; } 
    private int caculateItemCount()
    {
        // The template counts only while active, so three clones plus an active host give 4 rows.
        return tempItems.Count + (itemHost.gameObject.activeSelf ? 1 : 0);
    }
	private void clearItems()
	{	 
		itemHost.gameObject.SetActive(false);
        foreach (TaobaoShop_Item item in tempItems)
		{
            // Destroy is deferred to the end of the frame, so the row is detached first to keep it
            // out of GetComponentsInChildren in the same frame.
            item.transform.parent = null;
            UnityEngine.Object.Destroy(item.gameObject);
		}
        tempItems.Clear();
	}
    //拉 
    private void pullItem()
    {
        // The last clone goes first; the host is hidden only when no clones remain, so the host is
        // always the last row removed.
        if (tempItems.Count>0)
        {
            int i = tempItems.Count - 1;
            tempItems[i].transform.parent = null;
            UnityEngine.Object.Destroy(tempItems[i].gameObject);
            tempItems.RemoveAt(i);
        } 
        else 
        { 
            itemHost.gameObject.SetActive(false);  
        }  
    } 
    //推
    private TaobaoShop_Item pushItem()
    { 
        GameObject	go = null;
        // The first row reuses the hidden host; every later row is a clone given the host's parent
        // and local transform.
        if (!itemHost.gameObject.activeSelf)
        {   
            itemHost.gameObject.SetActive(true); 
            go = itemHost.gameObject;
        } 
        else 
        {        
            go = UnityEngine.Object.Instantiate(itemHost.gameObject) as GameObject ;
            go.transform.parent = itemHost.transform.parent;
            go.transform.localScale = itemHost.transform.localScale;
            go.transform.localRotation = itemHost.transform.localRotation;
            go.transform.localPosition = itemHost.transform.localPosition;
            UIPanel panel = go.GetComponent<UIPanel>();
            if(panel != null)
            {
                UnityEngine.Object.DestroyObject(panel);
            }
            // The grid is laid out again after each clone is added so the rows do not overlap at
            // the host's position.
            go.transform.parent.GetComponent<UIGrid>().Reposition();
            tempItems.Add(go.GetComponent<TaobaoShop_Item>()); 
        } 
        return go.GetComponent<TaobaoShop_Item>();
	} 
    private void buttonClose()
    {
        MyUI_SceneMgr.Instance().CloseUI(this.GetComponent<MyUI_Id>().Id);
    }
	public void refrushUI()
	{
        int[] arr = ShopMgr.Instance().getAllShopItems().ToArray();
        while (caculateItemCount() > arr.Length) { pullItem(); }
        while (caculateItemCount() < arr.Length) { pushItem(); }
        	
		// GetComponentsInChildren skips inactive objects by default, so a hidden host is left out
		// and the array length equals arr.Length; with no ids the host is hidden and nothing is
		// filled.
		TaobaoShop_Item[] items = this.GetComponentsInChildren<TaobaoShop_Item>();
        for (int i = 0; i < items.Length; i++)
        {
			items[i].setValue(arr[i]);
		}
	}   
}
