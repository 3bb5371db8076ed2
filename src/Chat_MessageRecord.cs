/*
 * Keeps the most recent chat messages for each channel in one shared instance, created on first
 * use, so the send and receive handlers can store lines and other code can read them back later.
 * Each of the five channels has its own bounded queue. An add drops the oldest message once the
 * queue holds CHAT_MESSAGE_RECORD_COUNTS entries, and a get copies the queue into a fixed-size
 * array. clearAllChatPlayerData replaces every queue with an empty one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chat_MessageRecord
{
    /// <summary>
    /// Capacity of each channel queue and also the length of every array the getters return.
    /// </summary>
    public const int CHAT_MESSAGE_RECORD_COUNTS = 50;//聊天记录条数


    //消息记录句柄
    private static Chat_MessageRecord messageRecord;

    //聊天记录队列 世界 1
    private Queue<Chat_Message> worldChatRecord = new Queue<Chat_Message>(CHAT_MESSAGE_RECORD_COUNTS);
    //聊天记录队列 场景 2
    private Queue<Chat_Message> sceneChatRecord = new Queue<Chat_Message>(CHAT_MESSAGE_RECORD_COUNTS);
    //聊天记录队列 组队 3
    private Queue<Chat_Message> partyChatRecord = new Queue<Chat_Message>(CHAT_MESSAGE_RECORD_COUNTS);
    //聊天记录队列 系统 4
    private Queue<Chat_Message> systemChatRecord = new Queue<Chat_Message>(CHAT_MESSAGE_RECORD_COUNTS);
    //聊天记录队列 传闻 5
    private Queue<Chat_Message> castChatRecord = new Queue<Chat_Message>(CHAT_MESSAGE_RECORD_COUNTS);

    public static Chat_MessageRecord getInstance()
    {
        if (messageRecord == null)
        {
            messageRecord = new Chat_MessageRecord();
        }
        return messageRecord;
    }
    public void addWroleChatRecord(Chat_Message message)
    {
        // The oldest entry is dropped first so the queue never grows past the cap. With 50 stored,
        // adding a 51st removes the first-added message and the count stays at 50.
        if (worldChatRecord.Count >= CHAT_MESSAGE_RECORD_COUNTS)
        {
            worldChatRecord.Dequeue();
        }
        worldChatRecord.Enqueue(message);
    }
    public void addSceneChatRecord(Chat_Message message)
    {
        if (sceneChatRecord.Count >= CHAT_MESSAGE_RECORD_COUNTS)
        {
            sceneChatRecord.Dequeue();
        }
        sceneChatRecord.Enqueue(message);
    }
    public void addPartyChatRecord(Chat_Message message)
    {
        if (partyChatRecord.Count >= CHAT_MESSAGE_RECORD_COUNTS)
        {
            partyChatRecord.Dequeue();
        }
        partyChatRecord.Enqueue(message);
    }
    public void addSystemChatRecord(Chat_Message message)
    {
        if (systemChatRecord.Count >= CHAT_MESSAGE_RECORD_COUNTS)
        {
            systemChatRecord.Dequeue();
        }
        systemChatRecord.Enqueue(message);
    }
    public void addCastChatRecord(Chat_Message message)
    {
        if (castChatRecord.Count >= CHAT_MESSAGE_RECORD_COUNTS)
        {
            castChatRecord.Dequeue();
        }
        castChatRecord.Enqueue(message);
    }

    public Chat_Message[] getChatWorldRecord()
    {
        // The array is always 50 long. With 12 stored messages, slots 0 to 11 hold them oldest
        // first and slots 12 to 49 stay null, so readers must stop at the first null.
        Chat_Message[] result = new Chat_Message[CHAT_MESSAGE_RECORD_COUNTS];
        worldChatRecord.CopyTo(result, 0);
        return result;
    }
    public Chat_Message[] getChatSceneRecord()
    {
        Chat_Message[] result = new Chat_Message[CHAT_MESSAGE_RECORD_COUNTS];
        sceneChatRecord.CopyTo(result, 0);
        return result;
    }
    public Chat_Message[] getChatPartyRecord()
    {
        Chat_Message[] result = new Chat_Message[CHAT_MESSAGE_RECORD_COUNTS];
        partyChatRecord.CopyTo(result, 0);
        return result;
    }
    public Chat_Message[] getChatSystemRecord()
    {
        Chat_Message[] result = new Chat_Message[CHAT_MESSAGE_RECORD_COUNTS];
        systemChatRecord.CopyTo(result, 0);
        return result;
    }
    public Chat_Message[] getChatCastRecord()
    {
        Chat_Message[] result = new Chat_Message[CHAT_MESSAGE_RECORD_COUNTS];
        castChatRecord.CopyTo(result, 0);
        return result;
    }


    public void clearAllChatPlayerData()
    {
        // The capacity hint is passed again so the new queues start out the same as the field
        // initializers.
        worldChatRecord = new Queue<Chat_Message>(CHAT_MESSAGE_RECORD_COUNTS);
        sceneChatRecord = new Queue<Chat_Message>(CHAT_MESSAGE_RECORD_COUNTS);
        partyChatRecord = new Queue<Chat_Message>(CHAT_MESSAGE_RECORD_COUNTS);
        systemChatRecord = new Queue<Chat_Message>(CHAT_MESSAGE_RECORD_COUNTS);
        castChatRecord = new Queue<Chat_Message>(CHAT_MESSAGE_RECORD_COUNTS);
    }
}
