/*
 * Builds and sends the team protocol requests, each as an order ID plus a byte payload that Send
 * wraps in MsgContent. Most methods check local conditions first and show a notice instead of
 * sending when one fails. Invites, leader transfer, kicks, exits and disbanding all stop in a
 * scene where Pve_Mgr reports IsDldscene. Payloads are built with Person_PushInfo.PushData into a
 * byte list in push order, or with TypeConvert.getBytes for a single value.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team_SendMessage
{
    /// <summary>
    /// Holds the name of the last player invited.
    /// </summary>
    public static string invitePlayerName;
    static void Send(int orderID, int length, byte[] messageContent)
    {
        // length must match the payload size; callers pass the list count or the array length.
        MsgContent msgContent = new MsgContent(orderID, length, messageContent);
        Person_Message.SendMessage(msgContent);
    }
    /// <summary>
    /// 邀请组队
    /// </summary>
    /// <param name="roleID">要组队的玩家ID</param>
    /// <param name="name">要组队的玩家名字</param>
    /// <param name="dupName">邀请ID的场景名字</param>
    /// <param name="sceneId">当前场景ID</param>
    public static void InviteTeamNumber(long roleID, string name, string dupName, int sceneId)
    {
        // Checks run in order, and the first failure shows its notice and returns: level below 15,
        // a non-leader in a team, inviting oneself, four or more members, an IsDldscene scene, a
        // pending party dungeon, then a scene that is not a town.
        if(Person_RoleInfo.Instance()!=null && 15 > Person_RoleInfo.Instance().level)
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "您的等级太低，无法邀请组队!");
            return;
        }

        if (Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "您不是队长，无法邀请组队");
            return;
        }
        if (roleID == Person_RoleInfo.Instance().Id)
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "无法邀请自己组队");
            return;
        }

        // NumberInTeam counts every stored entry, the local player included, so a team of four is
        // full.
        if (Team_Mgr.Instance().IsHaveTeam() && Team_Mgr.Instance().NumberInTeam() >= 4)
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "已达组队人数上限，无法邀请组队");
            return;
        }
        if(Pve_Mgr.Instance().IsDldscene())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "大乱斗场景中，无法邀请组队");
            return;
        }

        if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "组队副本申请中,无法执行组队操作");
            return;
        }

        TeleportAndTown data = QJFile.Instance().GetTeleport(sceneId);
        if (data.town != (int)ETeleport_Condition.QJ_TOWN)
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "副本中无法邀请组队");
            return;
        }
        GameObject obj = GameObject.FindGameObjectWithTag("Message");
        Team_AcceptMessage acceptMessage = null;
        // Without an object tagged Message, nothing is sent and no notice appears.
        if (obj != null)
        {
            acceptMessage = obj.GetComponent<Team_AcceptMessage>();
            bool isInvite = true;
            if (acceptMessage != null)
            {
                // The refusal check and the membership check both run, so one call can show both
                // notices.
                foreach (RefuseTime time in acceptMessage.refuseMembers)
                {
                    if (roleID == time.roleID)
                    {
                        isInvite = false;
                        MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "该玩家拒绝过你,一分钟内不能再次邀请");
                        break;
                    }
                }
            }

            if (Team_Mgr.Instance().IsHaveTeam() && Team_Mgr.Instance().GetTeamDatabyId(roleID) != null)
            {
                isInvite = false;
                MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "该玩家已经在队伍中，不能重复再邀请");
            }

            if (isInvite)
            {
                MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "您向" + name + "发出了组队邀请");
                invitePlayerName = name;
                List<byte> message = new List<byte>();
                // Payload order is role ID, then scene name, then scene ID.
                Person_PushInfo.PushData(message, roleID);
                Person_PushInfo.PushData(message, dupName);
                Person_PushInfo.PushData(message, sceneId);
                Send(601, message.Count, message.ToArray());

                // Each name is added only once; when the main city UI exists, it starts
                // ClearInviteListByName to remove that name later.
                if (!CGlobal.invateList.Contains(name))
                {
                    CGlobal.invateList.Add(name);

                    if (MainCityUIShow.Instance() != null)
                    {
                        MainCityUIShow show = MainCityUIShow.Instance();
                        show.StartCoroutine(show.ClearInviteListByName(name));
                    }

                }
            }

        }
    }
    /// <summary>
    /// 接受邀请(加入组队)
    /// </summary>
    public static void AcceptInvite()
    {
        byte[] message = new byte[0];
        // Commands without data send an empty array with length 0.
        Send(603, 0, message);
    }

    /// <summary>
    /// 改变队长
    /// </summary>
    /// <param name="newLeaderID">新队长的ID</param>
    public static void ChangeTeamLeader(long newLeaderID)
    {
        if (Pve_Mgr.Instance().IsDldscene())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "大乱斗场景中，无法转让队长");
            return;
        }
            byte[] message = TypeConvert.getBytes(newLeaderID, true);
        Send(604, message.Length, message);
    }

    /// <summary>
    /// 拒绝邀请组队
    /// </summary>
    /// <param name="refuseType"></param>
    public static void RefuseInvite(byte refuseType)
    {
        List<byte> message = new List<byte>();
        Person_PushInfo.PushData(message, refuseType);
        // The refusal type is the only field.
        Send(607, message.Count, message.ToArray());
    }

    /// <summary>
    /// 踢出队伍
    /// </summary>
    /// <param name="roleID"></param>
    public static void KickOutTeamNumber(long roleID)
    {
        if (Pve_Mgr.Instance().IsDldscene())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "大乱斗场景中，无法踢出队员");
            return;
        }
        TeleportAndTown data = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
        // Kicking is blocked in normal and hero duplicates unless the scene's enterParty is 1;
        // disbanding checks only the normal duplicate type.
        if (data.type == (int)ETeleport_Condition.QJ_DUPLICATE||data.type == (int)ETeleport_Condition.DUPLICATE_HERO)
        {
            if (data.enterParty != 1)
            {
                MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "组队副本中无法踢出队伍");
                return;
            }
        }

        byte[] message = TypeConvert.getBytes(roleID, true);
        Send(609, message.Length, message);
    }

    /// <summary>
    /// 退出队伍
    /// </summary>
    public static void ExitTeam()
    {
        if( Pve_Mgr.Instance().IsDldscene())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "大乱斗场景中，无法退出组队");
            return;
        }    
        byte[] message = new byte[0];
        Send(610, 0, message);
    }

    /// <summary>
    /// 加入副本
    /// </summary>
    /// <param name="dupID"></param>
    public static void JoinDuplication(int dupID)
    {
        byte[] message = TypeConvert.getBytes(dupID, true);
        // Joining and cancelling both carry only the duplicate ID.
        Send(613, message.Length, message);
    }

    /// <summary>
    /// 取消加入副本
    /// </summary>
    /// <param name="dupID"></param>
    public static void CancelJoinDuplication(int dupID)
    {
        byte[] message = TypeConvert.getBytes(dupID, true);
        Send(614, message.Length, message);
    }

    /// <summary>
    /// 查询副本中排队人数
    /// </summary>
    /// <param name="dupID"></param>
    public static void QueryDupNumber(int dupID, byte pageID)
    {
        List<byte> message = new List<byte>();
        // Duplicate ID first, then the page byte.
        Person_PushInfo.PushData(message, dupID);
        Person_PushInfo.PushData(message, pageID);
        Send(615, message.Count, message.ToArray());
    }

    /// <summary>
    /// 切换阵法
    /// </summary>
    /// <param name="id"></param>
    public static void ChangeMatrix(byte id)
    {
        // The payload is the single formation number byte; Team_Matrix casts its matrixID to fit.
        byte[] message = { id };
        Send(616, message.Length, message);
    }

    public static void changeFormationIndex(byte sourFormationIndex,byte desFormationIndex)
    {
        List<byte> message = new List<byte>();
        // Source index, then destination index, one byte each.
        Person_PushInfo.PushData(message, sourFormationIndex);
        Person_PushInfo.PushData(message, desFormationIndex);
        Send(618, message.Count, message.ToArray());
    }

    /// <summary>
    /// 解散队伍
    /// </summary>
    public static void DisBandTeam()
    {
        if (Pve_Mgr.Instance().IsDldscene())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "大乱斗场景中，无法解散队伍");
            return;
        }


        TeleportAndTown data = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
        if (data.type == (int)ETeleport_Condition.QJ_DUPLICATE && data.enterParty != 1)
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "组队副本中无法解散队伍");
            return;
        }

        byte[] message = new byte[0];
        Send(620, 0, message);
    }

    public static void soldierEquipUp(long soldierId,byte desFormationIndex)
    {
        List<byte> message = new List<byte>();
        // Soldier ID, then the target formation index.
        Person_PushInfo.PushData(message, soldierId);
        Person_PushInfo.PushData(message, desFormationIndex);
        Send(622, message.Count, message.ToArray());
    }

    public static void soldierEquipDown(byte formationIndex)
    {
        List<byte> message = new List<byte>();
        Person_PushInfo.PushData(message, formationIndex);
        Send(623, message.Count, message.ToArray());
    }

    public static void dungeonEnter()
    {
        byte[] message = new byte[0];
        Send(624, 0, message);
    }

    public static void dungeonAddQueue(int sceneId)
    {
        List<byte> message = new List<byte>();
        // Joining the queue carries only the scene ID; leaving it sends nothing.
        Person_PushInfo.PushData(message, sceneId);
        Send(625, message.Count, message.ToArray());
    }

    public static void dungeonExitQueue()
    {
        byte[] message = new byte[0];
        Send(627, 0, message);
    }


}
