/*
 * Builds and sends the chat protocol packets for login (901), sending a message (903) and logout
 * (905). sendChatMessageSend checks, in order, the length, a send cooldown, team membership for
 * team chat and a horn item for world chat. Each failed check after the length check shows a
 * system line when the window is open, stores that line in the system record and returns false.
 * The cooldown uses the send time kept in the shared Chat_State, so every handler instance is held
 * to the same limit.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Chat_SendMessageHandler
{
    private const int MESSAGE_LENGTH = 80;//聊天消息最长80个字节
    private const byte MESSAGE_SEND_TIME = 3;//约定时间3秒发送一条聊天消息
    private const string MESSAGE_TIME_SHOW = "发送消息过于频繁";//聊天消息太频繁
    private const string MESSAGE_NO_PARTY_CHAT = "您处于无组队状态";
    private const string MESSAGE_NO_ITEM_CHAT = "您身上没有喇叭道具";
    private const int CHAT_NEED_ITEM_ID = 47;//喇叭道具id

    /// <summary>
    /// These singletons are fetched once per handler instance, when it is constructed.
    /// </summary>
    private Server sendServer = Server.Instance();

    private Chat_State chatState = Chat_State.Instance();
    private Chat_MessageRecord chatMessageRecord = Chat_MessageRecord.getInstance();

    #region 协议111：聊天登陆(901)
    public void sendChatLoginSend(string udid)
    {
        List<byte> data = new List<byte>();
        TypeConversion.StringConversion(data, udid);
        // The payload is the serialized udid; MsgContent takes the id, the byte count and the
        // bytes.
        MsgContent content = new MsgContent(901, data.Count, data.ToArray());
        sendServer.SendMessages(content);
    }
    #endregion end 协议111：聊天登陆

    #region 协议113：发送消息(903)
    public bool sendChatMessageSend(byte type, string message)
    {
        // Over-long text is refused silently, with no system line and no record.
        if (message.Length > MESSAGE_LENGTH)
        {
            return false;
        }
        DateTime now = System.DateTime.Now;
        // lastSendChatMessageTime starts at the moment Chat_State is created and is updated only
        // after a successful send. A send 2 seconds after the previous one fails, because 2 is
        // less than 3.
        TimeSpan inter = now - chatState.lastSendChatMessageTime;

        if (inter.TotalSeconds < MESSAGE_SEND_TIME)
        {
            if (null != UITable_Parent.Instance())
            {
                int chatStage = UITable_Parent.Instance().GetChatStage();
                // The warning line is displayed only when the world or system tab is active, but
                // it is always recorded.
                if (chatStage == 0 || chatStage == 3)
                {
                    if (null != Chat_Send.Instance())
                    {
                        Chat_Send.Instance().SendChatMessage(3, "系统:", -1, MESSAGE_TIME_SHOW);
                    }
                }
            }

            Chat_Message chatMessage = generatorChatMessage(-1, "系统:", MESSAGE_TIME_SHOW, 3);
            chatMessageRecord.addSystemChatRecord(chatMessage);
            return false;
        }

        if (type == 2)//判断是否有组队
        {
            Team_Mgr m_instance = Team_Mgr.Instance();
            if (!m_instance.IsHaveTeam())
            {
                if (null != UITable_Parent.Instance())
                {
                    if (null != Chat_Send.Instance())
                    {
                        Chat_Send.Instance().SendChatMessage(3, "系统:", -1, MESSAGE_NO_PARTY_CHAT);
                    }
                }
                Chat_Message chatMessage = generatorChatMessage(-1, "系统:", MESSAGE_NO_PARTY_CHAT, 3);
                chatMessageRecord.addSystemChatRecord(chatMessage);
                return false;
            }
        }

        if (type == 0)//判断是否有广播道具
        {
            Item_Mgr instance = Item_Mgr.Instance();
            Item item = instance.GetItemByID(CHAT_NEED_ITEM_ID) as Item;
            if (item == null)
            {
                if (null != UITable_Parent.Instance())
                {
                    if (null != Chat_Send.Instance())
                    {
                        Chat_Send.Instance().SendChatMessage(3, "系统:", -1, MESSAGE_NO_ITEM_CHAT);
                    }
                }
                Chat_Message chatMessage = generatorChatMessage(-1, "系统:", MESSAGE_NO_ITEM_CHAT, 3);
                chatMessageRecord.addSystemChatRecord(chatMessage);
                return false;
            }
        }

        List<byte> data = new List<byte>();
        // Wire layout: the channel byte comes first, followed by the serialized string.
        data.Add(type);
        TypeConversion.StringConversion(data, message);
        MsgContent content = new MsgContent(903, data.Count, data.ToArray());
        sendServer.SendMessages(content);

        // The cooldown restarts only after the packet has been handed to the server.
        chatState.lastSendChatMessageTime = System.DateTime.Now;
        return true;
    }
    #endregion end 协议113：发送消息

    #region 协议117：聊天登出(905)
    public void sendChatLogoutSend()
    {
        // The logout packet carries an empty body.
        byte[] data = new byte[0];
        MsgContent content = new MsgContent(905, data.Length, data);
        sendServer.SendMessages(content);
    }
    #endregion end 协议117：聊天登出

    //生成聊天讯息
    private Chat_Message generatorChatMessage(long roleId, string name, string content, byte type)
    {
        Chat_Message chatMessage = new Chat_Message() { roleId = roleId, roleName = name, content = content, messageTime = -1, messageType = type };
        return chatMessage;
    }
}
