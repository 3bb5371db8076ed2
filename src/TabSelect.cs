/*
 * Runs a six-tab bag panel. Tab buttons call the SelectTable wrappers, which destroy any pages
 * built for the previous tab and close the single open UI before switching tabs. A switch hides
 * the old tab's content, shows the new one and swaps the button sprites. For tabs 2 to 6 it also
 * adds one equipTab page per 16 items, stacked 400 units apart. The static select holds the
 * current 1-based tab and is reset to 1 on every enable. The temporary-bag helpers work out extra
 * 12-slot cells from the highest item slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class TabSelect : MonoBehaviour {

	//标签编号, 从1开始
	public enum SelectIndex
	{
		Select1 = 1,
	}
	
	/// <summary>
	/// Static, so every instance shares it. The wrappers and SelectTable read it to avoid
	/// reselecting the current tab.
	/// </summary>
	public static int select = 1;
	
	private List<Transform> bag = new System.Collections.Generic.List<Transform> ();	//保存List
	public GameObject[] tabItems;
	public GameObject[] tabbtn;
	/// <summary>
	/// Index 0 goes on the selected tab's button and index 1 on the button being deselected.
	/// </summary>
	private string[] spriteNames = new string[2] { "4_AN_Area01_02","4_AN_Area01_01" };//tab上下加载显示
	
	public static Bag_Generic_Data GenDate;//身上道具
	public GameObject equipTab;//装备预设
	public GameObject equipTabParent;//装备生成节点
	public GameObject itemTabParent;//道具生成节点
	public GameObject buildTabParent;//军需生成节点
	public GameObject taskTabParent;//任务生成节点
	public GameObject tempTbaParent;//临时包裹生成节点
	private int tempMax;
	private Color colorOrigin;
	
	private List<GameObject> equipObjects = new List<GameObject>();
	private List<GameObject> itemObjects = new List<GameObject>();
	private List<GameObject> buildObjects = new List<GameObject>();
	private List<GameObject> taskObjects = new List<GameObject>();
	private List<GameObject> tempItemObjects = new List<GameObject>();
	/// <summary>
	/// Each newly shown tab content is moved to this position on every switch.
	/// </summary>
	private Vector3 resetPosition = new Vector3(452.6118f,-146.6985f,0);
	
	void OnEnable(){
		select = 1;
		// Needs at least six tab items; indices 1 to 5 are hidden.
		tabItems[0].SetActiveRecursively(true);
		for(int i=1;i<6;i++){
			tabItems[i].SetActiveRecursively(false);
			
		}
		xinhuanShow.grayOrShowButton(tabbtn[0],spriteNames[0],false);
	}
	
	void SelectTable(int index){
		if(select!=index){
			// Tab numbers start at 1 while the arrays start at 0, hence the -1.
			tabItems[select-1].SetActiveRecursively(false);
			tabItems[index-1].SetActiveRecursively(true);
			tabItems[index-1].transform.localPosition = resetPosition;
			xinhuanShow.grayOrShowButton(tabbtn[select-1],spriteNames[1],true);
			xinhuanShow.grayOrShowButton(tabbtn[index-1],spriteNames[0],false);
			select = index;
			if(index == 2){
				Item_Equip[] items = Item_Mgr.Instance().GetEquips();
				int count = items.Length;
				// The page count comes from the item count at 16 per page; for example, 33 equips
				// make 3 pages.
				int page = createPages(count);
		
				for(int i=0;i<page;i++){
					GameObject equipGrid = NGUITools.AddChild(equipTabParent,equipTab);
					// Pages start inactive and are turned on by equipSetPosition after the grid
					// has repositioned them.
					equipGrid.SetActive(false);
					equipObjects.Add(equipGrid);
				}
				equipTabParent.GetComponent<UIGrid>().Reposition();
				equipSetPosition();
				// Tabs 2, 3 and 6 refresh their Bag_Generic_Data after building; tabs 4 and 5 do
				// not.
				equipTabParent.GetComponent<Bag_Generic_Data>().updateData();
			}
			else if(index == 3){
				Item[] items = Item_Mgr.Instance().getItems();
				int count = items.Length;
				int page = createPages(count);
		
				for(int i=0;i<page;i++){
					GameObject equipGrid = NGUITools.AddChild(itemTabParent,equipTab);
					equipGrid.SetActive(false);
					itemObjects.Add(equipGrid);
				}
				itemTabParent.GetComponent<UIGrid>().Reposition();
				itemSetPosition();
				itemTabParent.GetComponent<Bag_Generic_Data>().updateData();
			}
			else if(index == 4){
				Item_Build[] items = Item_Mgr.Instance().GetBuilds();
				int count = items.Length;
				int page = createPages(count);
		
				for(int i=0;i<page;i++){
					GameObject equipGrid = NGUITools.AddChild(buildTabParent,equipTab);
					equipGrid.SetActive(false);
					buildObjects.Add(equipGrid);
				}
				buildTabParent.GetComponent<UIGrid>().Reposition();
				buildSetPosition();
			}
			else if(index == 5){
				Item_Task[] items = Item_Mgr.Instance().GetTasks();
				int count = items.Length;
				int page = createPages(count);
		
				for(int i=0;i<page;i++){
					GameObject equipGrid = NGUITools.AddChild(taskTabParent,equipTab);
					equipGrid.SetActive(false);
					taskObjects.Add(equipGrid);
				}
				taskTabParent.GetComponent<UIGrid>().Reposition();
				taskSetPosition();
			}
			else if(index == 6){
				Item[] items = Item_Mgr.Instance().getBagTempItem();
				int count = items.Length;
				int page = createPages(count);
		
				for(int i=0;i<page;i++){
					GameObject equipGrid = NGUITools.AddChild(tempTbaParent,equipTab);
					equipGrid.SetActive(false);
					tempItemObjects.Add(equipGrid);
				}
				tempTbaParent.GetComponent<UIGrid>().Reposition();
				tempBagSetPosition();
				tempTbaParent.GetComponent<Bag_Generic_Data>().updateData();
			}
		}
	}
	
	/// <summary>
	/// Tab 1 skips the same-tab check, so clicking it again still destroys the built pages;
	/// SelectTable then builds nothing, because select is unchanged.
	/// </summary>
	void SelectTable1()
	{
		destroyCreate();
		MyUI_SceneMgr.Instance().CloseSingleUI();
		SelectTable(1);
		
	}
	
	void SelectTable2()
	{
		if ( select == 2 )
			return; 
		// Destroying first stops the previous tab's pages from piling up before new ones are
		// added.
		destroyCreate();
		MyUI_SceneMgr.Instance().CloseSingleUI();
		SelectTable(2);
	}
	public void SelectTable3()
	{
		if ( select == 3 )
			return; 
		destroyCreate();
		MyUI_SceneMgr.Instance().CloseSingleUI();
		SelectTable(3);
	}
	void SelectTable4()
	{
		if ( select == 4 )
			return; 
		destroyCreate();
		MyUI_SceneMgr.Instance().CloseSingleUI();
		SelectTable(4);
	}
	void SelectTable5()
	{
		if ( select == 5 )
			return; 
		destroyCreate();
		MyUI_SceneMgr.Instance().CloseSingleUI();
		SelectTable(5);
	}
	void SelectTable6()
	{
		if ( select == 6 )
			return; 
		destroyCreate();
		MyUI_SceneMgr.Instance().CloseSingleUI();
		SelectTable(6);
	}
	
	/// <summary>
	/// Clears the Bag_Mgr temporary items, then destroys every cell SetTempbag added and empties
	/// bag.
	/// </summary>
	private void deletPre()
	{
		Bag_Mgr.Instance().DestroyLinShi();
		for ( int i = 0 ; i < bag.Count ; ++i)
		{
			Destroy(bag[i].gameObject);
		}
		bag.Clear();
	}

	private void SetTempbag()
	{
		tempMax =0;	//初始为0
		
		tempMax = MaxSlot();
		// Below Bag_Ui.largeNumber slots, no extra cells are needed.
		if ( tempMax < Bag_Ui.largeNumber )
			return;
		int tempCount = Mathf.CeilToInt(tempMax/12.0f);		//道具数目除以12向上取整
		
		// Extra cells are the 12-slot pages needed beyond the first largeNumber/12 (integer
		// division). For example, with largeNumber 24 and a highest slot of 40, ceil(40/12) is 4,
		// so 2 cells are added.
		int temp1 = tempCount - Bag_Ui.largeNumber/12;
		if ( temp1 > 0)
		{
			for ( int i = 0 ; i < temp1 ; ++i)
			{
				GameObject  prefab = GameObject.FindGameObjectWithTag("Gui");
				if ( null != prefab )
				{
					Bag_Ui bagui = prefab.GetComponent<Bag_Ui>();
					if ( null != bagui && null != bagui.Linshibag )
					{
						Transform thecell = Instantiate(bagui.Linshibag, Vector3.zero, Quaternion.identity) as Transform;
						thecell.parent = bagui.LinshibagParent;
						
						// Cells stack downward 250 units apart inside LinshibagParent.
						thecell.transform.localPosition = new Vector3(0, -250*i, 0);
						thecell.transform.localScale = new Vector3(1, 1, 1);
						bag.Add(thecell);
						
					}
				}
			}
			// Renumbers the grids of every cell in bag. With largeNumber 24, the first cell's
			// first grid gets slot 25 and the second cell's gets 37.
			for ( int i = 0 ;i < bag.Count ; ++i)
			{
				Transform cell = bag[i];
				Bag_LinshiParent linshiParent = bag[i].GetComponent<Bag_LinshiParent>();
				if ( null == linshiParent )
					continue;
				for ( int j = 0; j < linshiParent.linshiChild.Length;++j)
				{
					Bag_Grid_Linshi rr = linshiParent.linshiChild[j].GetComponent<Bag_Grid_Linshi>();
					if ( null != rr )
						rr.slot = Bag_Ui.largeNumber+i*12 + j + 1;
				}
			}
		}
	}

	//得到最大格子
	int MaxSlot()
	{
		// Stays 0 when the item list is empty.
		int tempmax=0;
		MyUI_SlotData[] items = Item_Mgr.Instance().GetItems();
		for ( int i = 0 ; i < items.Length ; ++i)
		{
			if ( items[i].Slot > tempmax )
				tempmax = items[i].Slot;
		}
		return tempmax;
	}
	/// <summary>
	/// Destroys the pages in all five tab lists and clears each list, whichever tab built them.
	/// </summary>
	void destroyCreate(){
		for(int i=0;i<equipObjects.Count;i++){
			Destroy(equipObjects[i]);
		}
		equipObjects.Clear();
		
		for(int i=0;i<itemObjects.Count;i++){
			Destroy(itemObjects[i]);
		}
		itemObjects.Clear();
		
		for(int i=0;i<buildObjects.Count;i++){
			Destroy(buildObjects[i]);
		}
		buildObjects.Clear();
		
		for(int i=0;i<taskObjects.Count;i++){
			Destroy(taskObjects[i]);
		}
		taskObjects.Clear();
		
		for(int i=0;i<tempItemObjects.Count;i++){
			Destroy(tempItemObjects[i]);
		}
		tempItemObjects.Clear();
		
	}
	
	/// <summary>
	/// Returns 1 for 0 to 16 items, so an empty tab still gets one page. Above 16 it rounds up: 17
	/// gives 2, 32 gives 2 and 33 gives 3.
	/// </summary>
	int createPages(int counts){
		if(counts <= 16){
			return 1;
		}else{
			if(counts%16 == 0){
				int page = counts/16;
				return page;
			}else{
				int page = counts/16 + 1;
				return page;
			}
		}
	}
	
	void equipSetPosition(){
		for(int i=0;i<equipObjects.Count;i++){
			equipObjects[i].SetActive(true);
			Vector3 pos = equipObjects[i].gameObject.transform.localPosition;
			// Each page sits 400 units below the one before it, while x and z keep the grid's
			// values.
			pos.y = i*(-400);
			equipObjects[i].gameObject.transform.localPosition = pos;
		}
	}
	
	void itemSetPosition(){
		for(int i=0;i<itemObjects.Count;i++){
			itemObjects[i].SetActive(true);
			Vector3 pos = itemObjects[i].gameObject.transform.localPosition;
			pos.y = i*(-400);
			itemObjects[i].gameObject.transform.localPosition = pos;
		}
	}
	
	void buildSetPosition(){
		for(int i=0;i<buildObjects.Count;i++){
			buildObjects[i].SetActive(true);
			Vector3 pos = buildObjects[i].gameObject.transform.localPosition;
			pos.y = i*(-400);
			buildObjects[i].gameObject.transform.localPosition = pos;
		}
	}
	
	void taskSetPosition(){
		for(int i=0;i<taskObjects.Count;i++){
			taskObjects[i].SetActive(true);
			Vector3 pos = taskObjects[i].gameObject.transform.localPosition;
			pos.y = i*(-400);
			taskObjects[i].gameObject.transform.localPosition = pos;
		}
	}
	
	void tempBagSetPosition(){
		for(int i=0;i<tempItemObjects.Count;i++){
			tempItemObjects[i].SetActive(true);
			Vector3 pos = tempItemObjects[i].gameObject.transform.localPosition;
			pos.y = i*(-400);
			tempItemObjects[i].gameObject.transform.localPosition = pos;
		}
	}
	
}
