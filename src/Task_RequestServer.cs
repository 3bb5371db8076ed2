/*
 * Static helpers that encode task requests and send each one as a MsgContent with a fixed order id
 * through Person_Message. Integer payloads come from TypeConvert.getBytes, and messages without a
 * payload send an empty array with length 0. Team members who are not the leader are stopped
 * before MutualTask, SelectTask and NPC_CloseBroadcast can send anything. TaskServer.canSendJson
 * is shared state: MutualTask clears it when it attaches an action tag, and NPC_CloseBroadcast
 * sets it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Task_RequestServer : MonoBehaviour
{
    public static void AcceptTask(int TaskId)
    {
        byte[] temp = TypeConvert.getBytes(TaskId);
        Send(802, temp.Length, temp);
    }

    public static void CompleteTask(int TaskId)
    {
        byte[] temp = TypeConvert.getBytes(TaskId);
        Send(803, temp.Length, temp);
    }

    public static void CancelTask(int taskID)
    {
        byte[] temp = TypeConvert.getBytes(taskID);
        Send(804, temp.Length, temp);
    }

    public static void MutualTask(int npcId, byte isJson = 0, string actionTag = "")
    {
        if (Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "你不是队长，无法进行此操作");
            return;
        }

        List<byte> temp = new List<byte>();

        Person_PushInfo.PushData(temp, npcId);
        Person_PushInfo.PushData(temp, isJson);

        // When isJson is 1 but the flag is already cleared, the isJson byte is still sent and only
        // the action tag is left out.
        if (isJson == 1 && TaskServer.canSendJson)
        {
            Person_PushInfo.PushData(temp, actionTag);

            TaskServer.canSendJson = false;
        }

        Send(1801, temp.Count, temp.ToArray());

        //!!!!!!在客户端接取主线任务, 即使有错误, 也不会墙原来的流程, 因为就算发送错了, 或者服务器没有收到, 服务器也会主动将下一个主线发给客户端
        if (Pve_Mgr.Instance() != null && isJson != 1)
        {
            Transform objNpc = Pve_Mgr.Instance().GetNpcById(npcId);

            if (null != objNpc)
            {
                Npc_Npc npc = objNpc.GetComponent<Npc_Npc>();
                if (null != npc)
                {
                    npc.acceptMission(npc);
                }
            }
        }
    }

    public static void SelectTask(int taskId)
    {
        if (Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader())
        {
            return;
        }

        byte[] temp = TypeConvert.getBytes(taskId);
        Send(1802, temp.Length, temp);
    }

    //关闭NPC时发送的消息
    public static void NPC_CloseBroadcast()
    {
        if (Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader())
        {
            return;
        }

        byte[] temp = new byte[0];
        Send(1803, 0, temp);

        // Sets the flag again so that the next JSON MutualTask can attach its action tag.
        TaskServer.canSendJson = true;
    }

    public static void StoryNextPage()
    {
        byte[] temp = new byte[0];
        Send(1804, 0, temp);
    }

    public static void StoryNotShowed(int storyId)
    {
        byte[] temp = TypeConvert.getBytes(storyId);
        Send(1805, temp.Length, temp);
    }

    /// <summary>
    /// The caller supplies the length separately, and every call here passes the payload's length.
    /// </summary>
    static void Send(int orderID, int length, byte[] messageContent)
    {
        var mess = new MsgContent(orderID, length, messageContent);
        Person_Message.SendMessage(mess);
    }
}
