/*
 * Drives the main-city HUD and its singleton, set in Start. It covers four things: a menu that
 * opens and closes by playing tweens, a prison master head with a countdown refreshed every
 * second, a ransom flow chained through dialogs that call back by method name, and teammate head
 * panels filled from team data. Start must run before Instance() returns anything, and the
 * countdown runs only between ShowMasterHead and UnShowMasterHead or until the remaining time
 * reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainCityUIShow : MonoBehaviour {
	public UISprite headSprite = null;
	public GameObject masterHeadObj;
	public UISprite masterHead;
	public UILabel masterName;
	public UILabel masterLevel;
	public UILabel salveLeftTime;
	public GameObject duiyuanPanel1;
	public GameObject duiyuanPanel2;
	public GameObject duiyuanPanel3;
	public GameObject buttonHome;
	public GameObject headPrisionSprite;

	private SlaveOwner master = null ;
	private Daily_SendMessageHandler d_sendHandler;
	
	/// <summary>
	/// Assigned in Start, not Awake, so Instance() returns null until this component's Start has
	/// run.
	/// </summary>
	private static MainCityUIShow mInstance;
	public GameObject[] menuTweenObj;
	private bool _isMenuOpen = false;
	
	public static MainCityUIShow Instance()
	{
		return mInstance;
	}
	
	void Start () {
		mInstance = this;
		UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>();
		if(anchors != null)
		{
			foreach(UIAnchor anchor in anchors)
			{
				// Each child anchor is placed relative to the scene manager's camera instead of
				// its own default.
				anchor.uiCamera = MyUI_SceneMgr.Instance().myCamera;
			}
		}
		// The head stays unclickable until RefreshTeamMateHeadUI finds a team.
		headSprite.collider.enabled = false;
		// Set through the property, not the field, so every menu tween plays once toward the
		// closed state at start.
		isMenuOpen = false;
	}
	
	/// <summary>
	/// Play(!open) runs the tweens forward when closing and in reverse when opening. The tweens'
	/// forward end is therefore the closed menu. Assigning the same value again replays them.
	/// </summary>
	public bool isMenuOpen
	{
		get { return _isMenuOpen; }
		set {
			_isMenuOpen = value;
			
			// The tween list is rebuilt on each set, so tweeners added under menuTweenObj later
			// are picked up.
			List<UITweener> lstTweens = new List<UITweener>();
			foreach(GameObject go in menuTweenObj)
			{
				lstTweens.AddRange(go.GetComponentsInChildren<UITweener>());
			}
			
			foreach(UITweener tweener in lstTweens)
			{
				tweener.Play( !_isMenuOpen );
			}
		}
	}
	
	//地下监狱相关
	public void ShowMasterHead(){
		// The lookup is keyed by the player's own role Id. A null owner means the player has no
		// master, and nothing is shown.
		master = Home_PlayerDataManage.getInstance().getSlaveOwner (Person_RoleInfo.Instance().Id);
		if(master == null)
		{
			return;
		}
		masterHeadObj.SetActive (true);
		masterName.text= "主人"+master.ownerName;
		// The sprite name is the owner's camp value turned into a string.
		masterHead.spriteName = master.ownerCamp+"";
		masterLevel.text = master.ownerLevel + "";
		headPrisionSprite.SetActive (true);
		// The guard keeps repeated ShowMasterHead calls from stacking timers. The first tick runs
		// at once, then every second.
		if(!IsInvoking("UpdateLeftTime"))
			InvokeRepeating("UpdateLeftTime",0,1);
		
	}
	
	public void UnShowMasterHead(){
		CancelInvoke ("UpdateLeftTime");
		masterHeadObj.SetActive (false);
		headPrisionSprite.SetActive (false);
	}
	private void UpdateLeftTime()
	{
		string time=string.Empty;
		System.TimeSpan timespan = Home_BuildingUpQueue.getIntance().getBuildingTime (Person_RoleInfo.Instance ().Id);
		// Zero remaining time clears the owner, hides the master head and, if the main UI exists,
		// turns the slave aim off.
		if (timespan == System.TimeSpan.Zero) 
		{
			Home_PlayerDataManage.getInstance().setSlaveOwner (Person_RoleInfo.Instance().Id, null);
			Home_PrisionCtr.UnShowMasterHead();
			if (null != Home_MainUI.Instance()) 
			{
				Home_MainUI.Instance().setSlaveAim(false);
			}
			return;
		}
		// Each part is zero-padded to two digits, e.g. 1 h 5 min 30 s gives "01:05:30". Hours is
		// the 0–23 component, so whole days do not appear.
		if (timespan.Hours < 10) {
			time=time+"0"+timespan.Hours;		
		} else {
			time += timespan.Hours;
		}
		time += ":";
		if (timespan.Minutes < 10) {
			time=time+"0"+timespan.Minutes;
			
		} else {
			time += timespan.Minutes;
		}
		time += ":";
		if (timespan.Seconds < 10) {
			time=time+"0"+timespan.Seconds;					
		} else {
			time += timespan.Seconds;
		}
		salveLeftTime.text = time;
	}
	/// <summary>
	/// 赎身
	/// </summary>
	public void Rehabilitate()
	{
		Person_RoleInfo playerInfo = Person_RoleInfo.Instance();
		// If either status check returns true, the dialog never opens.
		if (
			playerInfo.checkStatus(PersonStatus.InFuBen, "副本中，无法进行赎身", string.Empty)
			||
			playerInfo.checkStatus(PersonStatus.IsHaveTeam, "组队状态下，无法进行赎身", string.Empty)
			)
		{
			return;
		}
		
		// The callbacks are passed as method-name strings on this gameObject, so renaming these
		// private methods breaks the dialog without a compile error.
		MyUI_SceneMgr.Instance().OpenDialog("请选择战斗赎身或者钻石赎身",gameObject,"DoDiamondRehabilitate","DoBattleRehabilitate","钻石","战斗",true,false);
	}
    private void DoDiamondRehabilitate()
    {
        // The spend dialog opens 0.1 s later rather than inside the current dialog's callback.
        Invoke("diamondRehabilitate", 0.1f);
    }

    private void diamondRehabilitate()
    {
        MyUI_SceneMgr.Instance().OpenSpendDialog("是否消耗100钻石进行赎身", gameObject, "rehabilitate", "shushenSpend");
    }
    private void rehabilitate()
    {
        // The 100 threshold matches the cost named in the prompt. Below it the recharge dialog
        // opens after a delay; otherwise a ransom request of type 2 is sent, while the battle path
        // sends type 1.
        if (Person_RoleInfo.Instance().diamond < 100)
        {
            Invoke("openRecharge", 0.1f);
        }
        else
        {
            Home_SendMessageHandler h = new Home_SendMessageHandler();
            h.slaveRansom(2);
        }
    }
    private void openRecharge()
    {
        MyUI_SceneMgr.Instance().openRechargeDialog();
    }
	private void DoBattleRehabilitate()
	{
		Home_SendMessageHandler h = new Home_SendMessageHandler();
		h.slaveRansom(1);
	}

	//队友相关 同步到界面
	public void RefreshTeamMateHeadUI()
	{
		if (Team_Mgr.Instance().IsHaveTeam())		//队伍状态下
		{
			headSprite.collider.enabled =true;
			/// 组装UI
			long myselfId = Person_RoleInfo.Instance().Id;
			
			// The member count includes the player. The team's other members fill the panels in
			// data order: 2 members fill panel 1, 3 fill panels 1–2, 4 fill all three, and any
			// other count hides them all.
			int memberNum = Team_Mgr.Instance().NumberInTeam();
			
			Team_Dat[] datas = Team_Mgr.Instance().GetTeamDatas();
			if (memberNum == 2)
			{
				duiyuanPanel1.SetActive(true);
				duiyuanPanel2.SetActive(false);
				duiyuanPanel3.SetActive(false);
				
				TeamMate_RoleInit init1 = duiyuanPanel1.GetComponent<TeamMate_RoleInit>();
				
				foreach(Team_Dat data in datas)
				{		
					if (data.MemId != myselfId)
						init1.RefreshUIWithTeamMate(data);
				}
				
			}
			else if (memberNum == 3)
			{
				duiyuanPanel1.SetActive(true);
				duiyuanPanel2.SetActive(true);
				duiyuanPanel3.SetActive(false);
				
				TeamMate_RoleInit init1 = duiyuanPanel1.GetComponent<TeamMate_RoleInit>();
				TeamMate_RoleInit init2 = duiyuanPanel2.GetComponent<TeamMate_RoleInit>();
				
				int count = 1;
				// count advances only for members other than the player, so with 4 members the
				// three others land in panels 1, 2 and 3 in turn.
				foreach(Team_Dat data in datas)
				{		
					if (data.MemId != myselfId)
					{
						if (count==1)
						{
							init1.RefreshUIWithTeamMate(data);
						}
						else
						{
							init2.RefreshUIWithTeamMate(data);
						}
						
						count ++;
					}
				}
				
			}
			else if (memberNum == 4)
			{
				duiyuanPanel1.SetActive(true);
				duiyuanPanel2.SetActive(true);
				duiyuanPanel3.SetActive(true);
				
				TeamMate_RoleInit init1 = duiyuanPanel1.GetComponent<TeamMate_RoleInit>();
				TeamMate_RoleInit init2 = duiyuanPanel2.GetComponent<TeamMate_RoleInit>();
				TeamMate_RoleInit init3 = duiyuanPanel3.GetComponent<TeamMate_RoleInit>();
				
				int count = 1;
				foreach(Team_Dat data in datas)
				{		
					if (data.MemId != myselfId)
					{
						if (count==1)
						{
							init1.RefreshUIWithTeamMate(data);
						}
						else if (count == 2)
						{
							init2.RefreshUIWithTeamMate(data);
						}
						else
						{
							init3.RefreshUIWithTeamMate(data);
						}
						
						count ++;
					}
				}
			}
			else
			{
				duiyuanPanel1.SetActive(false);
				duiyuanPanel2.SetActive(false);
				duiyuanPanel3.SetActive(false);
			}
		
		}
		else				// 非队伍状态下
		{
			headSprite.collider.enabled = false;
			duiyuanPanel1.SetActive(false);
			duiyuanPanel2.SetActive(false);
			duiyuanPanel3.SetActive(false);
		}
	}
	
	/// <summary>
	/// Must be started as a coroutine. After 25 seconds it removes the name from the global invite
	/// list, if present.
	/// </summary>
	public IEnumerator ClearInviteListByName(string name)
	{
		yield return new WaitForSeconds(25);
		if(CGlobal.invateList.Contains(name))
		{
			CGlobal.invateList.Remove(name);
		}
	}
}
