/*
 * Plain data record for one chat message: sender id and name, text, time, and a messageType byte
 * matching a CHAT_TYPE constant.
 */
using UnityEngine;
/// <summary>
/// 聊天内容
/// </summary>
public class Chat_Message {
	public const byte CHAT_TYPE_WORLD = 0;
	public const byte CHAT_TYPE_SCENE = 1;
	public const byte CHAT_TYPE_PARTY = 2;
	public const byte CHAT_TYPE_SYSTEM = 3;
	public const byte CHAT_TYPE_CAST = 4;
	public const string system = "系统:";
	
	public long roleId;
	public string roleName;
	public string content;
	public long messageTime;
	public byte messageType;
}
