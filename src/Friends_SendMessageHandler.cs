/*
 * Builds the client's friend and black-list requests and sends them through the Server instance
 * taken at construction. addFriend and addBlackList first check limits from the constant table and
 * the local lists; on failure they show a notice and send nothing. The other requests send an id
 * or an empty payload. Replies arrive in Friends_ResMessageHand.
 */
using UnityEngine;
using System.Collections.Generic;

public class Friends_SendMessageHandler {
	
	Server sendServer = null;
	
	public Friends_SendMessageHandler ()
	{
		// The Server instance is stored once here and used for every later send.
		sendServer = Server.Instance();
		
	}
	
	// 添加好友
	public void addFriend(int type, string name, long id)
	{
		// The request is refused when the current count is at or above the limit; for example, a
		// limit of 50 with 50 friends blocks it.
		int maxcount = QJFile.Instance().getConstantTableValue("max_friends_count");
		
		List<Friend> frienddata = Friends_DataManage.getInstance().getPlayerFriendList();
		if(frienddata.Count >= maxcount)
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"好友人数已达上限");
			return;
		}
		
		// Matching either the name or the id counts as adding yourself.
		if(name == Person_RoleInfo.Instance().name || id == Person_RoleInfo.Instance().Id)
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"无法添加自己为好友");
			return;
		}
		
		for(int i = 0;i < frienddata.Count;i ++)
		{
			if(frienddata[i].name == name || frienddata[i].id == id)
			{
				MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"此玩家已经是您好友");
				return;
			}
		}
		
		// Payload: a type byte, then a long id for type 2 or a string name for type 1. Any other
		// type sends an empty payload. The notice always quotes the name, even for an id request.
		List<byte> messageList = new List<byte>();
		if (type == 2)
		{
			messageList.Add(2);
			TypeConversion.LongConversion(messageList, id);
		}
		else if (type == 1)
		{
			messageList.Add(1);
			TypeConversion.StringConversion(messageList, name);
		}
		
		MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"向" + name +"发送好友请求");
		
		MsgContent msg = new MsgContent((int)REQUEST_TYPE.CS_FRIENDS_ADD_FRIEND, messageList.Count, messageList.ToArray());
		sendServer.SendMessages((msg));
	}
	
	// 同意添加好友
	public void agreeAddFriend(long id)
	{
		List<byte> messageList = new List<byte>();
		TypeConversion.LongConversion(messageList, id);
		
		MsgContent msg = new MsgContent((int)REQUEST_TYPE.CS_FRIENDS_AGREE_ADD_FRIEND, messageList.Count, messageList.ToArray());
		sendServer.SendMessages((msg));
	}
	
	// 删除玩家好友列表中的玩家 
	public void deleteFriend(long id)
	{
		List<byte> messageList = new List<byte>();
		TypeConversion.LongConversion(messageList, id);
		
		MsgContent msg = new MsgContent((int)REQUEST_TYPE.CS_FRIENDS_DELETE_FRIEND, messageList.Count, messageList.ToArray());
		sendServer.SendMessages((msg));
	}
	
	// 加入黑名单
	public void addBlackList(int type, string name, long id)
	{
		// Same checks as addFriend, but against the black-list limit. The self and duplicate
		// checks here compare names only.
		int maxcount = QJFile.Instance().getConstantTableValue("max_blacklist_count");
		
		List<Friend> frienddata = Friends_DataManage.getInstance().getPlayerBlackList();
		if(frienddata.Count >= maxcount)
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"黑名单人数已达上限");
			return;
		}
		
		if(name == Person_RoleInfo.Instance().name)
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"无法添加自己到黑名单");
			return;
		}
		
		for(int i = 0;i < frienddata.Count;i ++)
		{
			if(frienddata[i].name == name)
			{
				MyUI_SceneMgr.Instance().OpenUI((int)MyUIName.SystemNotice,"此玩家已在黑名单中");
				return;
			}
		}
		
		
		List<byte> messageList = new List<byte>();
		// Uses the same encoding as addFriend: type 1 is followed by the name, type 2 by the id.
		if (type == 1)
		{
			messageList.Add(1);
			TypeConversion.StringConversion(messageList, name);
		}
		else if (type == 2)
		{
			messageList.Add(2);
			TypeConversion.LongConversion(messageList, id);
		}
		
		MsgContent msg = new MsgContent((int)REQUEST_TYPE.CS_FRIENDS_ADD_BLACK_LIST, messageList.Count, messageList.ToArray());
		sendServer.SendMessages((msg));
	}
	
	// 从黑名单中删除玩家
	public void deleteBlackList(long id)
	{
		List<byte> messageList = new List<byte>();
		TypeConversion.LongConversion(messageList, id);
		
		MsgContent msg = new MsgContent((int)REQUEST_TYPE.CS_FRIENDS_DELETE_BALCK_LIST, messageList.Count, messageList.ToArray());
		sendServer.SendMessages((msg));
	}
	
	// 获取玩家所有的好友列表
	public void getPlayerAllFriendsList()
	{
		List <byte> messagelist = new List<byte>();
		MsgContent msg = new MsgContent((int)REQUEST_TYPE.CS_FRIENDS_GET_ALL_FRIEND, messagelist.Count, messagelist.ToArray());
		sendServer.SendMessages((msg));
	}
	
	// 获取玩家所有的推荐好友列表
	public bool getPlayerAllRecommandList()
	{
		string key = "friend_recommand_interval";
		// The constant is a string that gets parsed. If parsing or any later step throws, the
		// catch returns false and nothing is sent.
		string str = QJFile.Instance().getConstantTableStrValue(key);
		try
		{
			int day = int.Parse(str);
			System.DateTime now = TimeControl.SwitchServerTime(CGlobal.SystemTime);
			// Both times go through TimeControl.SwitchServerTime before subtracting.
			System.DateTime lastStamp = TimeControl.SwitchServerTime(Friends_DataManage.getInstance().getLastRecommendTime());
			
			System.TimeSpan span = now - lastStamp;
			
			// The parsed value is compared with the elapsed seconds. With 3600, a last fetch 4000
			// s ago sends the request and returns true; 3000 s ago returns false.
			if(span.TotalSeconds > day)
			{
				List<byte> messagelist = new List<byte>();
				MsgContent msg = new MsgContent((int)REQUEST_TYPE.CS_FRIENDS_GET_ALL_RECOMMANDS, messagelist.Count, messagelist.ToArray());
				sendServer.SendMessages((msg));
				return true;
			}
			return false;
		}
		catch (System.Exception)
		{
			
		}

		return false;
	}
	
	// 获取玩家的黑名单 
	public void getPlayerAllBlackList()
	{
		List <byte> messagelist = new List<byte>();
		MsgContent msg = new MsgContent((int)REQUEST_TYPE.CS_FRIENDS_GET_ALL_BLACK_LIST, messagelist.Count, messagelist.ToArray());
		sendServer.SendMessages((msg));
	}
}
