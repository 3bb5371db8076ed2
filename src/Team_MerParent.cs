/*
 * Builds and refreshes the mercenary list on the team screen, reachable through a static instance
 * that Awake sets and OnDestroy clears. Start calls UpdateList, which destroys the tracked items
 * and then recreates one for the player followed by one for each soldier from the player data
 * manager. Each item is created under this object, given its id, level and index, and recorded in
 * m_list so the next Clean can destroy it, and the grid is flagged to reposition. UpdateMerCount
 * shows the in-formation count over the allowed count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team_MerParent : MonoBehaviour 
{
	public List<GameObject> m_list = new List<GameObject>();
	
	private int lastIndex;
	private int currentIndex;
	
	public UIGrid playerTable;
	public GameObject prefab;
	
	public UILabel merCount;
	
	public GameObject addButton;
	
	public HandMove handMove;
	
	public Transform closeAnimParent;
	
	private UISlicedSprite sprite;
	
	private Team_MerItem item;
	
	private static Team_MerParent mInstance = null;
	
	private Home_SendMessageHandler sendMsgHandler = new Home_SendMessageHandler();	
	
	public static Team_MerParent Instance()
	{
		return mInstance;
	}
	
	void Awake()
	{
		mInstance = this;
	}
	
	void OnDestroy()
	{
		mInstance = null;
	}
	
	public void UpdateMerCount()
	{
		merCount.text = Team_MerMgr.Instance().GetMerCountInZf()+"/"+Person_RoleInfo.Instance().haveSoldierCounts;
		
		// The add button is hidden only when the allowed count is exactly 2, and nothing here
		// shows it again.
		if(Person_RoleInfo.Instance().haveSoldierCounts == 2)
		{
			addButton.SetActiveRecursively(false);
		}
	}
	
	public void AddMergenary(long id,int level,int index)
	{
		GameObject item = CreateWindow.Create(gameObject,prefab);
		item.transform.localScale = new Vector3(2,2,1);
		
		Team_MerItem team = item.GetComponent<Team_MerItem>();
		team.SetMercenaryInfo(id,level,index);
		
		m_list.Add(item);
		
		playerTable.repositionNow = true;
	}
	
	public void Clean()
	{
		foreach (GameObject item in m_list) 
		{
			NGUITools.Destroy(item);
		}
		
		m_list.Clear();
	}
	
	public void UpdateList()
	{
		Clean();
		
		// The player entry uses id 999 with the role's own level and formation position, and
		// always comes first in m_list.
		AddMergenary(999,Person_RoleInfo.Instance().level,Person_RoleInfo.Instance().formationPos);

		List<Home_SoldierInfo> soldier = Home_PlayerDataManage.getInstance().getAllSoldierInfos();
			
		foreach (Home_SoldierInfo info in soldier) 
		{
			AddMergenary(info.id,info.level,info.matrixIndex);
		}		
		
		
	}
	
	void Start()
	{
		UpdateList();	
	}
	
	private void AddMerCount()
	{
		MyUI_SceneMgr.Instance().OpenDialog("增加可携带佣兵数量需要消耗10钻石",gameObject,"AddMerCountSendMsg",string.Empty,"确定","取消",false,false);
	}	
	
	private void AddMerCountSendMsg()
	{
		sendMsgHandler.upSoldierCounts();
	}
	
	private void ShowMsg()
	{
		MyUI_SceneMgr.Instance().OpenUI(10, "单人状态下无法使用组队阵法  ");
	}
}
