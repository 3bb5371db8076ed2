/*
 * Tabbed recharge panel built from the page 3 activities. Awake makes one button per activity from
 * a template and records which tab holds activity types 1, 2 and 3. Setting index shows the
 * selected button as disabled with full label alpha, dims the others, and replaces the content
 * with a fresh instance of contents[index]. OnEnable opens the type 2 tab when the player's VIP
 * amount is above zero and that tab exists, otherwise the first tab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RechargeJsUI : MonoBehaviour {
	
	private static RechargeJsUI _instance;
	
	public GameObject btnHost;
	public GameObject[] contents;
	public GameObject conn;
	
	private GameObject currentContent;
	
	private int _index = 0;
	
	/// <summary>
	/// -1 means no activity of that type is on the page. A later activity of the same type
	/// overwrites an earlier index.
	/// </summary>
	private int shouchongIndex = -1,leichongIndex = -1,yuekaIndex = -1;
	
	public static RechargeJsUI instance(){
		return _instance;
	}
	
	List<GameObject> tempBtns = new List<GameObject>();
	
	void Awake () {
		_instance = this;
		
		// At this point clear only hides the template, and addBtn then reuses it as the first
		// button.
		clear();
		
		List<Activity> tempAct = Activity_DataManage.getInstance().getAllActivityByPage(3);
		
		for(int i = 0;i<tempAct.Count;i++){
			if(tempAct[i].actType == 1){
				shouchongIndex = i;
			}
			else if(tempAct[i].actType == 2){
				leichongIndex = i;
			}
			else if(tempAct[i].actType == 3){
				yuekaIndex = i;
			}
			
			addBtn(i,tempAct[i].Activity_title);
			
		}
	}
	
	void OnEnable() {
		if(VIP_DataManage.getInstance().getPlayerVIPMonkey() > 0 && leichongIndex != -1){
			index = leichongIndex;
		}
		else{
			index = 0;
		}
	}
	
	void OnDestroy(){
		_instance = null;
	}
	
	private void OpenVipUI()
	{
		// SendMessage reaches the private Close below, which closes UI 94 before UI 76 opens.
		RechargeJsUI.instance().SendMessage("Close", SendMessageOptions.DontRequireReceiver);
		
		MyUI_SceneMgr.Instance().OpenUI(76,true);
	}
	
	
	
	private void OpenRechargeUI()
	{
		RechargeJsUI.instance().SendMessage("Close", SendMessageOptions.DontRequireReceiver);
		
		MyUI_SceneMgr.Instance().OpenUI(37,true);
	}
	
	public int index{
		get{
			return _index;
		}
		set{
			_index = value;
			
			UIImageButton tempBtn = null;
			// Button 0 is btnHost and button i is tempBtns[i-1], the order in which addBtn created
			// them.
			for(int i =0;i < tempBtns.Count+1;i++){
				if(i == 0){
					tempBtn = btnHost.GetComponent<UIImageButton>();
				}
				else{
					tempBtn = (tempBtns[i-1].GetComponent<UIImageButton>());
				}
				
				tempBtn.isEnabled = !(index == i);
				tempBtn.GetComponentInChildren<UILabel>().alpha = (index == i)?1f:0.7f;
			}
			
			if(currentContent != null)
			{
				GameObject.Destroy(currentContent);
				currentContent = null;
			}
			// contents is indexed by tab number, so it needs an entry for every activity index
			// that can be selected.
			currentContent = NGUITools.AddChild(conn,contents[_index]);
		}
	}
	
	void clear(){
		btnHost.SetActive(false);
		foreach(GameObject btn in tempBtns){
			btn.transform.parent = null;
			GameObject.Destroy(btn);
		}
		
		tempBtns.Clear();
	}
	
	void addBtn(int index,String name){
		GameObject btn = null;
		// The inactive template becomes the first button. Later buttons are copies placed under
		// the same parent with the template's transform, and then the table is repositioned.
		if(!btnHost.activeSelf){
			btnHost.SetActive(true);
			btn = btnHost;
		}
		else{
			btn = GameObject.Instantiate(btnHost) as GameObject;
			btn.transform.parent = btnHost.transform.parent;
			btn.transform.localScale = btnHost.transform.localScale;
			btn.transform.localRotation = btnHost.transform.localRotation;
			btn.transform.localPosition = btnHost.transform.localPosition;
			
			tempBtns.Add(btn);
			
			btnHost.transform.parent.GetComponent<UITable>().Reposition();
		}
		
		// The delegate captures this call's index parameter, so each button selects its own tab.
		UIEventListener.Get(btn).onClick = delegate(GameObject obj)
		{
			this.index = index;
		};
		
		UILabel tempLabel = btn.GetComponentInChildren<UILabel>();
		
		tempLabel.text = name;
	}
	
	private void Close()
	{
		MyUI_SceneMgr.Instance().CloseUI(94);
	}
	
	public void OpenLeichongIndex()
	{
		if(leichongIndex != -1)
			index = leichongIndex;
	}
	
	public void OpenMonthIndex()
	{
		if(yuekaIndex != -1)
			index = yuekaIndex;
	}
}
