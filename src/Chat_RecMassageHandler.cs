/*
 * Receives chat packets from the server and turns them into stored records, chat-window lines,
 * prompts and HUD bubbles. Start subscribes OnRevMsg to the server's receive event and OnDestroy
 * removes it again. Each received Msg may carry several contents, which are dispatched one by one
 * by id to a private parser. Every parser first loads its bytes into the shared ReadData reader
 * and then reads fields in wire order, so the reads must match the server's layout exactly. Parsed
 * messages go to the Chat_MessageRecord queues and, when the chat window exists, through Chat_Send
 * for display.
 */
using UnityEngine;

public class Chat_RecMassageHandler : MonoBehaviour
{
    /// <summary>
    /// Prefix of the mute notice; chatSendMessage appends the remaining minutes and a closing
    /// phrase to it.
    /// </summary>
    private string PROMPT_MESSAGE = "处于禁言状态，无法进行发言，";

    private Chat_MessageRecord chatMessageRecord;
    private Chat_State chatState;

	void Start()
	{
        Server.Instance().OnRev += new Server.RevMsg(OnRevMsg);
        chatMessageRecord = Chat_MessageRecord.getInstance();
        chatState = Chat_State.Instance();
	}


    void OnDestroy()
    {
        // The server object may already be gone during teardown, so the handler unsubscribes only
        // if it still exists.
        if (null != Server.Instance())
        {
            Server.Instance().OnRev -= OnRevMsg;
        } 
    }
	void Update()
	{

	}

    private void OnRevMsg(Msg msg)
    {
        // A single Msg can batch several contents. Each is handled in order, and unknown ids are
        // ignored.
        for (int i = 0; i < msg.msg_content.Count; i++)
        {
            switch (msg.msg_content[i].Msg_Id)
            {
                case 901:
                    chatLogin(msg.msg_content[i].Msg_Content);
                    break;
                case 902:
                    // Broadcast, send-reply and incoming-message packets are dropped while the
                    // shared chat flag is false. Login, logout and leave packets are handled
                    // regardless of the flag.
                    if (chatState.chatState)
                    { chatBreadCast(msg.msg_content[i].Msg_Content); }
                    
                    break;
                case 903:
                    if (chatState.chatState)
                    {
                        chatSendMessage(msg.msg_content[i].Msg_Content);
                    }
                    
                    break;
                case 904:
                    if (chatState.chatState)
                    {
                        chatReceiveMessage(msg.msg_content[i].Msg_Content);
                    }
                    
                    break;
                case 905:
                    chatLogout(msg.msg_content[i].Msg_Content);
                    break;
                case 906:
                    chatLeaveNotice(msg.msg_content[i].Msg_Content);
                    break;
            }
        }
    }

    /// <summary>
    /// 901聊天激活
    /// </summary>
    /// <param name="message"></param>
    private void chatLogin(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte returnFlag = ReadData.Singleton().ReadByte();


        // A return flag of 0 switches chat on. Any other value leaves the flag as it was, and
        // nothing in this handler ever sets it back to false.
        if (returnFlag == 0)
        {
            chatState.chatState = true;
        }
    }

    /// <summary>
    /// 902广播消息
    /// </summary>
    /// <param name="message"></param>
    private void chatBreadCast(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        // Both fields are read before branching, so broadcast types other than 1 and 2 are
        // consumed and then discarded.
        byte type = ReadData.Singleton().ReadByte();
        string contnet = ReadData.Singleton().ReadString();
        if (type == 2)//系统
        {
            // A system broadcast is stored as message type 3, the system channel. The line enters
            // the chat grid only while the window shows stage 3, but the scrolling prompt is
            // queued whenever the chat window exists.
            Chat_Message chatMessage = generatorChatMessage(-1, "系统:", contnet, 3);
            chatMessageRecord.addSystemChatRecord(chatMessage);
            if (null != UITable_Parent.Instance())
            {
                int chatStage = UITable_Parent.Instance().GetChatStage();
                if (chatStage == 3 && null != Chat_Send.Instance())
                {
                    //发送一条聊天广播加入消息队列
                    Chat_Send.Instance().SendChatMessage(chatMessage.messageType, chatMessage.roleName, chatMessage.roleId, chatMessage.content);
                }
            }
            if (null != Chat_Send.Instance())
            {
                Chat_Send.Instance().PromptMessage(contnet);
            }
        }
        else if (type == 1)//传闻
        {
            // A rumor broadcast is stored with type 4 in its own record queue and only starts the
            // cast animation; it is never sent to the chat window.
            Chat_Message chatMessage = generatorChatMessage(-1, "系统:", contnet, 4);
            chatMessageRecord.addCastChatRecord(chatMessage);

            if (null != CreateSecondaryUI.Instance())
            {
                CreateSecondaryUI.Instance().startCastAim();
            }
        }
    }

    /// <summary>
    /// 903发送消息
    /// </summary>
    /// <param name="message"></param>
    private void chatSendMessage(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte sendType = ReadData.Singleton().ReadByte();
        // Only send type 1 carries further data; other reply types are read and then ignored.
        if (sendType == 1)//禁言
        {
            long forbidTime = ReadData.Singleton().ReadLong();
            System.DateTime overTime = TimeControl.SwitchServerTime(forbidTime);
            // The server time is converted before subtracting the local time, and the int cast
            // truncates the result. With 90.8 minutes left the notice shows 90, and an already
            // expired mute gives 0 or less.
            System.TimeSpan needTime = overTime - System.DateTime.Now;
            int second = (int)needTime.TotalMinutes;
            string str = PROMPT_MESSAGE + second.ToString() + "分钟后结束";
            // The record copy has an empty name, while the displayed line gets the system prefix
            // that is passed to SendChatMessage.
            Chat_Message chatMessage = generatorChatMessage(-1, string.Empty, str, 3);
            chatMessageRecord.addSystemChatRecord(chatMessage);
            if (null != Chat_Send.Instance())
            {
                Chat_Send.Instance().SendChatMessage(3, "系统:", -1, str);
            }
        }
    }

    /// <summary>
    /// 904接受消息
    /// </summary>
    /// <param name="message"></param>
    private void chatReceiveMessage(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte chatType = ReadData.Singleton().ReadByte();
        long roleId = -1;
        string roleName = string.Empty;
        byte access = 1;
        // System messages (type 3) carry no sender block, so they keep roleId -1, an empty name
        // and access 1. Every other type reads the id, the name and an access byte, in that order,
        // before the content.
        if (chatType != 3)//系统消息
        {
            roleId = ReadData.Singleton().ReadLong();
            roleName = ReadData.Singleton().ReadString();
            access = ReadData.Singleton().ReadByte();
        }

        string content = ReadData.Singleton().ReadString();
        Chat_Message chatMessage = generatorChatMessage(roleId, roleName, content, chatType);
        if (chatType == 1)//场景
        {
            // When the player has masked this channel the method returns here, so the message is
            // neither recorded, displayed nor shown above the sender.
            if (SystemSetting_EntityMgr.Instance().GetMaskChannelScene())
            { return; }
            chatMessageRecord.addSceneChatRecord(chatMessage);
        }
        else if (chatType == 0)//世界
        {
            if (SystemSetting_EntityMgr.Instance().GetMaskChannelWorld())
            { return; }
            chatMessageRecord.addWroleChatRecord(chatMessage);
        }
        else if (chatType == 2)//组队
        {
            if (SystemSetting_EntityMgr.Instance().GetMaskChannelTeam())
            { return; }
            chatMessageRecord.addPartyChatRecord(chatMessage);
        }
        else if (chatType == 3)//系统
        {
            // A system text containing the error marker also opens a dialog, and it is still
            // recorded.
            bool isError = chatMessage.content.Contains("[error]");
            if (isError)
            {
                MyUI_SceneMgr.Instance().OpenDialog(chatMessage.content);
            }
            chatMessageRecord.addSystemChatRecord(chatMessage);
        }

        // Types outside 0 to 3 are not recorded but still reach this display call. SendChatMessage
        // then decides whether the line enters the grid by comparing its type with the current
        // chat stage.
        if (null != UITable_Parent.Instance())
        {
            if (null != Chat_Send.Instance())
            {
                //发送一条聊天信息消息加入消息队列
                Chat_Send.Instance().SendChatMessage(chatType, roleName, roleId, content);
            }
        }

        //如果是世界 场景 队聊天，需要给主角上显示HUD聊天信息
        if (chatType == 1 || chatType == 0 || chatType == 2)
        {
            // Bubbles are shown only for player channels. The sender must be a loaded Player that
            // is not flagged clip-lost; otherwise the method simply ends.
            if (null != Pve_Mgr.Instance())
            {
                Player tmp = Pve_Mgr.Instance().GetPlayerById(roleId);
                if (null == tmp)
                { return; }
                bool isClipLost = tmp.GetM_bClipLost();
                if (isClipLost)
                { return; }

                HUDControl hudControl = HUDControl.Instance();
                if (null != hudControl)
                {
                    hudControl.ShowChatContent(tmp.pivot, content);
                }
            }   
        }
    }

    /// <summary>
    /// 905聊天去活
    /// </summary>
    /// <param name="message"></param>
    private void chatLogout(byte[] message)
    {
        // The logout packet is loaded into the reader, but there are no fields to read from it.
        ReadData.Singleton().ChangeMessage(message);
        //不用接受
    }

    /// <summary>
    /// 906离开聊天通知
    /// </summary>
    /// <param name="message"></param>
    public void chatLeaveNotice(byte[] message)
    {
        //不用接受
    }

    //生成聊天讯息
    private Chat_Message generatorChatMessage(long roleId, string name, string content, byte type)
    {
        // Every message built here has messageTime -1; ordering comes only from the record queues.
        Chat_Message chatMessage = new Chat_Message() { roleId = roleId, roleName = name, content = content, messageTime = -1, messageType = type };
        return chatMessage;
    }
}
