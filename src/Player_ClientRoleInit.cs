/*
 * A menu for acting on another player. showClientRole fills it, and SetOtherPlayerObj builds the
 * menu options from how the two players' teams relate. DoSelect carries out the chosen option. The
 * panel deactivates itself after most actions, 10 seconds after it is enabled, or once the other
 * player moves beyond talkToPlayerDistance.
 */
using UnityEngine;

public class Player_ClientRoleInit : MonoBehaviour {
	
	public UISprite sprite;
	
	public UILabel playerName;
	
	public UILabel playerLevel;
	
	public MyUIPopupList propList;
	
	int camp;
	string name;
	long inviteID;
	int level = 0;
	
	GameObject otherPlayerObj;
	
	/// <summary>
	/// Set when the target id changes, which makes DoSelect ignore the next selection once.
	/// </summary>
	bool firstSelect = false;
	int AllTaldSceneID = 34;
	
	/// <summary>
	/// Shared with Player.OnClick: within this distance the menu can open, and Update closes it
	/// beyond it.
	/// </summary>
	public static float talkToPlayerDistance = 5f;
	
	public void setCamp(int _camp)
	{
		camp = _camp;
		// The camp number becomes the sprite name, so camp 3 shows the sprite named "3".
		sprite.spriteName = camp.ToString();
	}
	
	public void setName(string _name)
	{
		name = _name;
	}

	public void SetInviteID(long id)
	{
		if(this.inviteID != id)
		{
			firstSelect = true;
		}
		this.inviteID = id;
	}

	public void SetLevel(int level)
	{
		this.playerLevel.text = level.ToString();
		this.level = level;
	}

	/// <summary>
	/// If the local player has no team, the menu gets the invite, chat, home, friend and blacklist
	/// entries. If both players are in the same team, the leader also gets the transfer-leader and
	/// kick entries before chat, friend and blacklist, and a member gets only those three. If the
	/// other player has no team or another team, the menu gets invite plus those three. When there
	/// is no local player, or the local player has a team but otherPlayerObj is null, the previous
	/// list stays.
	/// </summary>
	public void SetOtherPlayerObj(GameObject obj)
	{
		otherPlayerObj = obj;
		
		GameObject mySelf = GameObject.FindWithTag("Player");
		
		if(null != mySelf)
		{
			TeamState myTeam = mySelf.GetComponent<Player>().GetTeamState();
			if(null != myTeam)
			{
				if(null != otherPlayerObj)
				{
					TeamState otherTeam = otherPlayerObj.GetComponent<Player>().GetTeamState();
					if(null != otherTeam)
					{
						if(otherTeam.TeamId == myTeam.TeamId)
						{
							if(myTeam.IsLeader == true)
							{
								propList.items.Clear();
								propList.items.Add("转让队长");
								propList.items.Add("踢出队伍");
								propList.items.Add("私聊");
								propList.items.Add("加为好友");
								propList.items.Add("加入黑名单");
							}else
							{
								propList.items.Clear();
								propList.items.Add("私聊");
								propList.items.Add("加为好友");
								propList.items.Add("加入黑名单");
							}
						}else
						{
							propList.items.Clear();
							propList.items.Add("邀请组队");
							propList.items.Add("私聊");
							propList.items.Add("加为好友");
							propList.items.Add("加入黑名单");
						}
					}else
					{
						propList.items.Clear();
						propList.items.Add("邀请组队");
						propList.items.Add("私聊");
						propList.items.Add("加为好友");
						propList.items.Add("加入黑名单");
						
					}
				}
			}else
			{
				propList.items.Clear();
				propList.items.Add("邀请组队");
				propList.items.Add("私聊");
				propList.items.Add("进入家园");
				propList.items.Add("加为好友");
				propList.items.Add("加入黑名单");
			}
		}
	}
	
	/// <summary>
	/// Sends the invite with an empty third argument and the current scene id, then closes the
	/// panel.
	/// </summary>
	void Invite()
	{
		Team_SendMessage.InviteTeamNumber(inviteID, name, string.Empty, Person_RoleInfo.Instance().sceneID);
		
		
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Blocked with a message while a party dungeon request is pending. With an id of QJ_NONE
	/// nothing is sent, but the panel still closes.
	/// </summary>
	void ChangeLeader()
	{
		if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
		{
			MyUI_SceneMgr.Instance().OpenUI(10,"组队地下城申请中,无法执行此操作");	
			return;			
		}
		
		if(this.inviteID != CGlobal.QJ_NONE)
		{
			Team_SendMessage.ChangeTeamLeader(this.inviteID);
		}
		gameObject.SetActive(false);
	}
	
	void KickTeam()
	{
		if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
		{
			MyUI_SceneMgr.Instance().OpenUI(10,"组队地下城申请中,无法执行此操作");	
			return;			
		}
		
		if(this.inviteID != CGlobal.QJ_NONE)
		{
			Team_SendMessage.KickOutTeamNumber(this.inviteID);
		}
		gameObject.SetActive(false);
	}
	
	void Cancel()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Unlike the other actions, this leaves the panel open.
	/// </summary>
	void Chat()
	{
		MailUI.WritePersonMsg(name);
		
	}
	
	void GoHome()
	{
		CreateSecondaryUI.GoHome(inviteID, name, level);
	}
	
	void Update()
	{
		if(otherPlayerObj != null)
		{
			GameObject selfObj = GameObject.FindGameObjectWithTag("Player");
			float distance = Vector3.Distance(otherPlayerObj.transform.localPosition, selfObj.transform.localPosition);
			if(distance > talkToPlayerDistance)
			{
				Cancel();
			}
		}
	}
	
	/// <summary>
	/// The selection is matched with Contains in a fixed order, and the first match wins. Invite
	/// stops when QJFile is missing or the guide locks UI 2. Home needs a local level of 8 or more,
	/// and otherwise a message is shown.
	/// </summary>
	void DoSelect()
	{
		if(firstSelect)
		{
			firstSelect = false;
			return;
		}
		if(propList.selection.Contains("加为好友"))
		{
			
			Friends_SendMessageHandler handler=new Friends_SendMessageHandler();   
			//type==2
			handler.addFriend(2,name,inviteID);
		
		}else if(propList.selection.Contains("加入黑名单"))
		{
			Friends_SendMessageHandler blackList=new Friends_SendMessageHandler();  
			
			//type==2	
			blackList.addBlackList(2,name,inviteID);
			
		}else if(propList.selection.Contains("邀请组队"))
		{
			if(QJFile.Instance() == null)
			{
				return;
			}else if(GameGuideManager.instance().isTaskLockedUI(2, true))
			{
				return ;
			}
			
			Invite();
			
		}else if(propList.selection.Contains("踢出队伍"))
		{
			KickTeam();
		}else if(propList.selection.Contains("转让队长"))
		{
			ChangeLeader();
		}else if(propList.selection.Contains("进入家园"))
		{
			if(Person_RoleInfo.Instance() != null && Person_RoleInfo.Instance().level >= 8)
			{
				GoHome();
			}else
			{
				MyUI_SceneMgr.Instance().OpenUI(10,"功能尚未开启");
			}
		}else if(propList.selection.Contains("私聊"))
		{
			Chat();
		}
	}
	
	/// <summary>
	/// Cancelling first means reopening the panel restarts the 10-second auto-close instead of
	/// adding a second timer.
	/// </summary>
	void OnEnable()
	{
		CancelInvoke("Cancel");
		Invoke("Cancel",10);
	}

}
