/*
 * Singleton panel that lists the player's active buffs. refrushUI reads the buff map and hides the
 * toggle button and the panel when the map is empty. Otherwise it destroys earlier clones, reuses
 * hostItem for the first buff, clones it for each further buff and lets the child UIGrid lay them
 * out. switchStatus toggles visibility, and Start calls it once so a panel that begins active ends
 * up hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffStatus : MonoBehaviour {
	static BuffStatus _instance = null;
	
	public UIImageButton 	btnSwitch;			

	public BuffStatusItem 	hostItem;
	
	List<BuffStatusItem> 	itemsClone = new List<BuffStatusItem>();
	
	#region impmentment
	/// <summary>
	/// get instance ;
	/// </summary>
	public static BuffStatus instance()
	{
		return _instance;
	}
	#endregion
	
	void Awake(){
		_instance = this;
	}
	
	void OnDestroy(){
		_instance = null;
	}
	
	void Start(){
		if(gameObject.activeSelf){
			switchStatus();
		}
	}
	
	/// <summary>
	/// switch show or hide
	/// </summary>
	public void switchStatus(){
		gameObject.SetActive( !gameObject.activeSelf );
		sort();
	}

	private void switchPanel(bool isOpen)
	{
		btnSwitch.gameObject.SetActive( isOpen );
		if( !isOpen && gameObject.activeSelf ){
			gameObject.SetActive( false );
		}
	}
	
	private void clear()
	{
		if(itemsClone.Count == 0){
			return;
		}
		for(int i=0; i<itemsClone.Count; i++){
			// Detaching before Destroy takes the clone out of the grid at once. Destroy only takes
			// effect at the end of the frame, and the Reposition call in the same frame would
			// otherwise still see it.
			itemsClone[i].gameObject.transform.parent = null;
			Destroy(itemsClone[i].gameObject);
		}
		itemsClone.Clear();
	}
	
	public void refrushUI(){
		Dictionary<int, long> datas = Person_RoleInfo.Instance().getAllBuff();
		bool newState = datas.Count > 0;
		switchPanel( newState );
		if(newState){
			clear();
			int i = 0;
			QJFile file = QJFile.Instance();
			foreach(KeyValuePair<int, long> pair in datas){
				BuffStatusItem item = null;
				if(i==0){
					item = hostItem;
				}else{
					item = Instantiate(hostItem) as BuffStatusItem;
					item.transform.parent = hostItem.transform.parent;
					item.transform.localPosition = hostItem.transform.localPosition;
					item.transform.localScale = hostItem.transform.localScale;
					itemsClone.Add( item );
				}
				item.setBuffFitem( file.GetFItem( pair.Key ), pair.Value); 
				++i;
			}
			sort();
		}
	}
	
	private void sort()
	{
		UIGrid g = GetComponentInChildren<UIGrid>();
		if(g != null){
			g.Reposition();
		}
	}
}
