/*
 * Handles server replies and notices for friends. The handler subscribes to Server.OnRev while
 * this object lives, and it sends each content of a received batch to a handler chosen by its
 * message id. Every handler loads its bytes into the shared ReadData singleton with ChangeMessage
 * and then reads the fields in a fixed order, which must match the server's layout. Handlers
 * update the Friends_DataManage lists (friends, requests, recommendations and black list), refresh
 * FriendUI when it is open, and show text through the SystemNotice UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class Friends_ResMessageHand : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Subscribes in Start and unsubscribes in OnDestroy, so messages reach this object only
		// while it exists.
		Server.Instance().OnRev += OnRevMsg;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnRevMsg(Msg msg)
	{
		// One Msg can carry several contents, and each is handled on its own. Ids that no case
		// lists are ignored.
		for (int i = 0;i < msg.Msg_Count; i++)
		{
			switch (msg.msg_content[i].Msg_Id)
			{
			case (int)REQUEST_TYPE.SC_FRIENDS_ADD_FRIEND:
				friendsAddFriend(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_ADD_FRIEND_NOTICE:
				friendsAddFriendNotice(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_AGREE_ADD_FRIEND:
				friendsAgreeFriend(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_AGREE_ADD_FRIEND_NOTICE:
				friendsAgreeFriendNotice(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_DELETE_FRIEND:
				friendsDeleteFriend(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_DELETE_FRIEND_NOTICE:
				friendsDeleteFriendNotice(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_ADD_BLACK_LIST:
				friendsAddBlackList(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_DELETE_BALCK_LIST:
				friendsDeleteBlackList(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_GET_ALL_FREINDS:
				friendsGetAllFriends(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_GET_ALL_RECOMMANDS:
				friendsGetAllRecommands(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_GET_ALL_BLACK_LIST:
				friendsGetAllBlackList(msg.msg_content[i].Msg_Content);
				break;
				
			case (int)REQUEST_TYPE.SC_FRIENDS_UPLINE:
				friendsFriendUpline(msg.msg_content[i].Msg_Content);
				break;
			case (int)REQUEST_TYPE.SC_FRIENDS_DOWNLINE:
				friendsFriendDownLine(msg.msg_content[i].Msg_Content);
				break;
			}
		}
	}
	
	void OnDestroy()
    {
    
		// Checks the instance before unsubscribing, so teardown does not dereference null when no
		// server instance is returned.
		if (null != Server.Instance())
		{
        	Server.Instance().OnRev -= OnRevMsg;
		}
    }
	
	// 添加好友
	void friendsAddFriend(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		// The first byte is a status code. SUCCESS shows nothing, each listed failure code opens
		// its own notice, and codes that are not listed stay silent.
		byte state = ReadData.Singleton().ReadByte();
		
		switch (state)
		{
		// 成功
		case (byte)FRIEND_RUTURN_STATUS.SUCCESS:
			break;
			// 该玩家不存在
		case (byte)FRIEND_RUTURN_STATUS.NO_USER:
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"该玩家不存在");
			break;
			// 该玩家不在线
		case (byte)FRIEND_RUTURN_STATUS.USER_NOT_ONLINE:
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"该玩家不在线");
			break;
			// 该玩家已成为好友
		case (byte)FRIEND_RUTURN_STATUS.BECOME_FRIEND:
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"该玩家已成为好友");
			break;
			// 超过好友上限,无法添加好友
		case (byte)FRIEND_RUTURN_STATUS.FRIENDS_MAXCOUNT:
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"超过好友上限,无法添加好友");
			break;
		case (byte)FRIEND_RUTURN_STATUS.IN_BLACK_LIST:
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"该玩家在你的黑名单中，无法添加好友");
			break;
		}
	}
	
	// 玩家是否同意添加你为好友
	void friendsAddFriendNotice(byte[] message)
	{
		// Payload layout: long id, string name, byte camp, short level. The reads must stay in
		// this order.
		ReadData.Singleton().ChangeMessage(message);
		
		long id = ReadData.Singleton().ReadLong();
		string name = ReadData.Singleton().ReadString();
		byte camp = ReadData.Singleton().ReadByte();
		short level = ReadData.Singleton().ReadShort();
		Friend f = new Friend();
			f.id = id;
			f.name = name;
			f.camp = camp;
			f.level = level;
			// The requester goes into the pending request list first, so the open request page can
			// show it when refreshed.
			Friends_DataManage.getInstance().addPlayerRequestList(f);
			if (FriendUI.Instance() != null)
				FriendUI.Instance().ReceiveNewRequest();
			//如果弹筐当前不是处于好友界面 并且不是处于请求添加好友界面的话 主界面的好友按钮亮起
			if(FriendUI.Instance() == null || !FriendUI.Instance().IsInRequestPage())
			{
				CreateSecondaryUI.Instance().StartFriendRequestAim();
			}
	}
	
	// 添加好友的结果
	void friendsAgreeFriend(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		byte state = ReadData.Singleton().ReadByte();
		
		// Status 0 means success, and only then does an id follow in the payload. Any other status
		// shows a generic failure notice.
		if (state == 0)
		{
			long id = ReadData.Singleton().ReadLong();
			// 在好友列表里加入该好友
			Friend f = Friends_DataManage.getInstance().getPlayerRequestListById(id);
			// A friend is added only if the id is still in the request list. That record is marked
			// online, moved into the friend list, and announced.
			if (null != f)
			{
				// 设置在线标志
				f.isOnLine = true;
				Friends_DataManage.getInstance().addPlayerFriend(f);
				MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"成功添加" + f.name + "为好友");
				if (null != FriendUI.Instance())
				{
					FriendUI.Instance().UpdateFriend();
				}
			}
			
			// 删除玩家申请列表中该玩家
			List<Friend> friendlist = Friends_DataManage.getInstance().getPlayerRequestList();
			
			// Stops at the first matching id, so the removal and the request-page refresh happen
			// at most once.
			foreach (Friend ff in friendlist)
			{
				if (ff.id == id)
				{
					Friends_DataManage.getInstance().removePlayerRequestListById(id);
					if (null != FriendUI.Instance())
					{
						FriendUI.Instance().ReceiveNewRequest();
					}
					break;
				}
			}
		}
		else
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"添加好友失败");
		}
	}
	
	// 对方同意添加事件
	void friendsAgreeFriendNotice(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		// Same layout as the request notice. Here the friend record is built straight from the
		// payload and marked online.
		long id = ReadData.Singleton().ReadLong();
		string name = ReadData.Singleton().ReadString();
		byte camp = ReadData.Singleton().ReadByte();
		short level = ReadData.Singleton().ReadShort();
		// 添加到在线玩家列表
		Friend f = new Friend();
			f.id = id;
			f.name = name;
			f.camp = camp;
			f.level = level;
			f.isOnLine = true;
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"成功添加" + f.name + "为好友");
			Friends_DataManage.getInstance().addPlayerFriend(f);
			if (null != FriendUI.Instance())
			{
				FriendUI.Instance().UpdateFriend();
			}
			
			// 在推荐好友列表中删除该好友
			List<Friend> frienddata = Friends_DataManage.getInstance().getPlayerRecommendList();
			// The new friend is removed from both the recommendation list and the pending request
			// list, so it no longer shows as a suggestion or request.
			Friends_DataManage.getInstance().removePlayerRecommendListById(id);
			if (null != FriendUI.Instance())
			{
				FriendUI.Instance().ReceiveCommendFriendList();
			}
			
			Friends_DataManage.getInstance().removePlayerRequestListById(id);
			if (null != FriendUI.Instance())
			{
				FriendUI.Instance().ReceiveNewRequest();
			}
	}
	
	// 删除玩家好友列表中的玩家 
	void friendsDeleteFriend(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		byte state = ReadData.Singleton().ReadByte();
		
		// Only status 0 carries an id and changes anything. Other statuses are ignored without a
		// notice.
		if (state == 0)
		{	
			long id = ReadData.Singleton().ReadLong();
			
			// The name is looked up before removal, because the record is gone afterwards. If the
			// id is not found, the name stays empty but the notice is still shown.
			string friendName = string.Empty;
			List<Friend> frienddata = Friends_DataManage.getInstance().getPlayerFriendList();
			for (int i = 0; i < frienddata.Count; ++i)
			{
				if (frienddata[i].id == id)
				{
					friendName = frienddata[i].name;
					break;
				}
			}
			//删除好友记录
			Friends_DataManage.getInstance().removePlayerFriendsById(id);
			if (null != FriendUI.Instance())
			{
				FriendUI.Instance().UpdateFriend();
			}
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"成功与" + friendName + "解除好友关系");
		}
	}
	
	// 对方玩家把你删除好友后，自己客户端收到的信息
	void friendsDeleteFriendNotice(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		
		// This notice has no status byte, only the id. It follows the same order as
		// friendsDeleteFriend: look up the name, then remove the record.
		long id = ReadData.Singleton().ReadLong();
		
		string friendName = string.Empty;
		List<Friend> frienddata = Friends_DataManage.getInstance().getPlayerFriendList();
		for (int i = 0; i < frienddata.Count; ++i)
		{
			if (frienddata[i].id == id)
			{
				friendName = frienddata[i].name;
				break;
			}
		}
		Friends_DataManage.getInstance().removePlayerFriendsById(id);
		if (null != FriendUI.Instance())
		{
			FriendUI.Instance().UpdateFriend();
		}
		MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"成功与" + friendName + "解除好友关系");
	}
	
	// 加入黑名单
	void friendsAddBlackList(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		byte state = ReadData.Singleton().ReadByte();
		
		// Status 0 carries id, name and camp (no level). Status 1 means the list is full, 2 means
		// no such player, and 3 means already listed. Other codes are silent.
		if (state == 0)
		{
			long id = ReadData.Singleton().ReadLong();
			string name = ReadData.Singleton().ReadString();
			byte camp = ReadData.Singleton().ReadByte();
			
			// Level is not in this payload, so it is not assigned here.
			Friend friend = new Friend();
			friend.id = id;
			friend.name = name;
			friend.camp = camp;
			
			Friends_DataManage.getInstance().addPlayerBlackList(friend);
			if (null != FriendUI.Instance())
			{
				FriendUI.Instance().UpdateBlackFriend();
			}
			
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"成功添加" + friend.name + "到黑名单");
			
		}
		else if (state == 1)
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"黑名单人数已达上限");
		}
		else if (state == 2)
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"此玩家不存在");
		}
		else if (state == 3)
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"此玩家已在黑名单中");
		}
	}
	
	// 从黑名单中删除玩家
	void friendsDeleteBlackList(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		// No status byte. The name comes from the black list before the entry is removed, for the
		// notice.
		long id = ReadData.Singleton().ReadLong();
		string friendName = string.Empty;
		List<Friend> frienddata = Friends_DataManage.getInstance().getPlayerBlackList();
		for (int i = 0; i < frienddata.Count; ++i)
		{
			if (frienddata[i].id == id)
			{
				friendName = frienddata[i].name;
				break;
			}
		}
		
		Friends_DataManage.getInstance().removePlayerBlackListById(id);
		if (null != FriendUI.Instance())
		{
			FriendUI.Instance().UpdateBlackFriend();
		}
		
		MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"成功将" + friendName + "从黑名单中移除");
		
		
	}
	
	// 获取好友列表
	void friendsGetAllFriends(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		// Two sections follow. First come count_1 online friends (id, name, camp, level), then
		// count_2 offline friends (id, name, camp, no level). For counts 2 and 1 there are three
		// addPlayerFriend calls, and the first two are online. Existing entries are not cleared
		// and the UI is not refreshed here.
		int count_1 = ReadData.Singleton().ReadInt();
		for (int i = 0; i < count_1; ++i)
		{
			Friend fri = new Friend();
			fri.id = ReadData.Singleton().ReadLong();
			fri.name = ReadData.Singleton().ReadString();
			fri.camp = ReadData.Singleton().ReadByte();
			fri.level = ReadData.Singleton().ReadShort();
			fri.isOnLine = true;
			Friends_DataManage.getInstance().addPlayerFriend(fri);
		}
		int count_2 = ReadData.Singleton().ReadInt();
		for (int i = 0; i < count_2; ++i)
		{
			Friend fri = new Friend();
			fri.id = ReadData.Singleton().ReadLong();
			fri.name = ReadData.Singleton().ReadString();
			fri.camp = ReadData.Singleton().ReadByte();
			fri.isOnLine = false;
			Friends_DataManage.getInstance().addPlayerFriend(fri);
		}
	}
	
	//推荐玩家列表
	void friendsGetAllRecommands(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		byte state = ReadData.Singleton().ReadByte();
		
		// On a non-success status nothing more is read and the timestamp is not updated, so the
		// sender's interval check still lets a new request through.
		if (state == (byte)FRIEND_RUTURN_STATUS.SUCCESS)
		{
			int count = ReadData.Singleton().ReadInt();
			for (int i = 0; i < count; ++i)
			{
				Friend fri = new Friend();
				fri.id = ReadData.Singleton().ReadLong();
				fri.name = ReadData.Singleton().ReadString();
				fri.camp = ReadData.Singleton().ReadByte();
				fri.level = ReadData.Singleton().ReadShort();
				fri.isOnLine = true;
				Friends_DataManage.getInstance().addPlayerRecommendList(fri);
			}
			
			// 记录最后操作时间
			Friends_DataManage.getInstance().updateLastRecommendTime(CGlobal.SystemTime);
			if (null != FriendUI.Instance())
			{
				FriendUI.Instance().ReceiveCommendFriendList();
			}
		}
	}
	
	// 获取黑名单
	void friendsGetAllBlackList(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		// Black-list entries carry id, name and camp only.
		int count = ReadData.Singleton().ReadInt();
		for (int i = 0; i < count; ++i)
		{
			Friend fri = new Friend();
			fri.id = ReadData.Singleton().ReadLong();
			fri.name = ReadData.Singleton().ReadString();
			fri.camp = ReadData.Singleton().ReadByte();
			Friends_DataManage.getInstance().addPlayerBlackList(fri);
		}
	}
	
	// 通知好友上线
	void friendsFriendUpline(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		
		long id = ReadData.Singleton().ReadLong();
		short level = ReadData.Singleton().ReadShort();
		
		// Only friends already known are updated. The record is removed and added again, so it
		// passes through addPlayerFriend with its new level and online flag.
		Friend f = Friends_DataManage.getInstance().getPlayerFriendsById(id);
		if (null != f)
		{
			f.level = level;
			f.isOnLine = true;
			Friends_DataManage.getInstance().removePlayerFriendsById(id);
			Friends_DataManage.getInstance().addPlayerFriend(f);
			
			if (null != FriendUI.Instance())
			{
				FriendUI.Instance().UpdateFriend();
			}
		}
	}
	
	// 通知好友下线
	void friendsFriendDownLine(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		
		long id = ReadData.Singleton().ReadLong();
		
		// Same remove-and-add step as for coming online, but the level is left unchanged.
		Friend f = Friends_DataManage.getInstance().getPlayerFriendsById(id);
		if (null != f)
		{
			f.isOnLine = false;
			Friends_DataManage.getInstance().removePlayerFriendsById(id);
			Friends_DataManage.getInstance().addPlayerFriend(f);
			
			if (null != FriendUI.Instance())
			{
				FriendUI.Instance().UpdateFriend();
			}
		}
	}
}
