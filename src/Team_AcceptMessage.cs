/*
 * Handles team, team-formation and dungeon-matchmaking messages from the server and turns them
 * into local state and on-screen notices. Awake subscribes ReceiveMessage to Server.OnRev, and
 * ReceiveMessage sends each content block by its Msg_Id to one handler. Most handlers load the
 * payload into the shared ReadData singleton and read fields in wire order. They then update
 * Team_Mgr, PlayerPrototypeManage or this component's lists and refresh whichever UI singletons
 * exist. Invitations run through a dialog whose buttons call methods by name, plus a timed
 * auto-refusal, and refusals are kept for 60 seconds in refuseMembers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A role that refused an invitation, with the seconds elapsed since then; Update adds frame time
/// and drops the entry once time passes 60.
/// </summary>
public class RefuseTime
{
    public long roleID;
    public float time;

    public RefuseTime(long ID, float t)
    {
        roleID = ID;
        time = t;
    }
}
/// <summary>
/// One role's slot in a formation; MessageChangeMatrix builds one per entry it reads from the
/// payload.
/// </summary>
public class Formation
{
    public long roleID;
    public byte formationIndex;
    public Formation(long ID, byte index)
    {
        roleID = ID;
        formationIndex = index;
    }
}
/// <summary>
/// Holds the latest formation-change message: count is the entry count as read, and formations is
/// cleared and refilled by each MessageChangeMatrix call.
/// </summary>
public class MatrixInform
{
    public List<Formation> formations = new List<Formation>();
    public byte count;
    public byte matrixID;
}
public class Team_AcceptMessage : MonoBehaviour
{
    /// <summary>
    /// Filled by RefuseInvite, aged and pruned by Update, and emptied by ClearRefuseMember.
    /// </summary>
    public List<RefuseTime> refuseMembers = new List<RefuseTime>();

    Server server;
    private byte[] t_message;
    private UILabel teamInforShow;

    /// <summary>
    /// Reused for every formation message, so it only reflects the most recent one.
    /// </summary>
    MatrixInform matrixInform = new MatrixInform(); 
    /// <summary>
    /// Appended to by QueryDupNumber, trimmed by CancleDuplication and shown by printList.
    /// </summary>
    public List<teamPlayerInfor> teamInfor = new List<teamPlayerInfor>();
    public class teamPlayerInfor
    {
      public string MyRoleName ;
      public byte  MyCamp  ;
      public short MyLevel ;
      public long  personUniqueId ;
    }

    /// <summary>
    /// Holds the most recent entry; QueryDupNumber creates a new object for every entry it reads.
    /// </summary>
    teamPlayerInfor MyInfor = new teamPlayerInfor();
        /// <summary>
        /// Set in Awake and reset in OnDestroy, so Instance returns null before this component
        /// wakes or after it is destroyed.
        /// </summary>
        static Team_AcceptMessage m_Instance = null;
        public static Team_AcceptMessage Instance()
        {
            return m_Instance;
        }
	// Use this for initialization
	void Awake () 
    {
        server = Server.Instance();


        server.OnRev += new Server.RevMsg(ReceiveMessage);
        m_Instance = this;
	}

    void OnDestroy()
    {
        // Delegates with the same target and method compare equal, so this new delegate removes
        // the one added in Awake.
        server.OnRev -= new Server.RevMsg(ReceiveMessage);
        m_Instance = null;
    }
	
    void Start()
    {
      

    }
    /// <summary>
    /// Decides whether an invitation read by InviteMessage is shown or refused at once with code 2.
    /// It is refused in that dungeon scene, during battle, or when the current scene's teleport
    /// entry does not have town set to 1.
    /// </summary>
    void Handle_MessageInvite()
    {
        //防守佚失副本，屏蔽邀请
        if (Pve_Mgr.Instance().IsDldscene())
        {
            Team_SendMessage.RefuseInvite(2);
            return;
        }

        //判断主城
        if (!GlobalFunc.IsInBattle() && QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID).town == 1)
        {
            // Invoke looks the method up by name, so renaming AutoCloseInviteDialog breaks the
            // 15-second auto-refusal; both dialog buttons cancel it.
            Invoke("AutoCloseInviteDialog", 15);
            // The two button callbacks are given as method names on this gameObject, so
            // AcceptTeamInvite and RefuseTeamInvite must keep these names.
            MyUI_SceneMgr.Instance().OpenDialog(Team_Data.leaderName + TextInGame.GetText(27)
   + Team_Data.leaderName + TextInGame.GetText(28), gameObject, "AcceptTeamInvite", "RefuseTeamInvite", "确定", "取消", false, false);
        }
        else
        {
            Team_SendMessage.RefuseInvite(2);
        }

    }
    /// <summary>
    /// Refuses with code 2 only if UI 51 is still open when the timer fires; otherwise it does
    /// nothing.
    /// </summary>
    void AutoCloseInviteDialog()
    {
        if (MyUI_SceneMgr.Instance().HasOpened(51))
        {
            Team_SendMessage.RefuseInvite(2);
            MyUI_SceneMgr.Instance().CloseUI(51);
        }
    }

    /// <summary>
    /// Applies matrixInform to Team_Mgr one entry at a time. The local role's own entry also sets
    /// its matrix index and position. The party formation UI is refreshed only for a TEAM-type
    /// TeamControl.
    /// </summary>
    void Handle_MessageChangeMatrix()
    {

        // i captures the entry count once, and j walks every entry.
        for (int i = matrixInform.formations.Count, j = 0; j < i; j++)
        {

            if (Person_RoleInfo.Instance().Id == matrixInform.formations[j].roleID)
            {
                Team_Mgr.Instance().SetMatrixIndex(matrixInform.matrixID);
                Team_Mgr.Instance().SetMatrixPosition(matrixInform.formations[j].formationIndex);
            }
            Team_Mgr.Instance().ChangeMatrix(matrixInform.formations[j].roleID, matrixInform.formations[j].formationIndex, matrixInform.matrixID);
        }
        if (TeamControl.Instance() != null && TeamControl.Instance().teamType == TEAM_TYPE.TEAM)
        {
            TeamControl.Instance().SelectedPartyFormationIndex((byte)Team_Mgr.Instance().GetMatrixIndex());
        }
    }
    /// <summary>
    /// Common cleanup after leaving a team by kick, exit or disband: team data is cleared and
    /// TeamControl falls back to the role's own matrixID.
    /// </summary>
    void Handle_DisbandTeam()
    {
        Team_Mgr.Instance().Clear();

        if (TeamControl.Instance() != null)
        {
            TeamControl.Instance().SelectedMerceryFormationIndex(Person_RoleInfo.Instance().matrixID);
        }
    }

    void Update()
    {
        // Walking backwards lets an entry be removed without skipping the next one; an entry added
        // with time 0 is dropped on the first frame its time exceeds 60.
        for (int i = refuseMembers.Count - 1; i >= 0; i--)
        {
            refuseMembers[i].time += Time.deltaTime;
            if (refuseMembers[i].time > 60f)
            {
                refuseMembers.Remove(refuseMembers[i]);
            }
        }
    }

    /// <summary>
    /// Each MsgContent is handled in order. Ids 604 and 607, and any id not listed, are passed
    /// over.
    /// </summary>
    void ReceiveMessage(Msg msg)
    {
        foreach (MsgContent content in msg.msg_content)
        {
            switch (content.Msg_Id)
            {
                case 601:

                    InviteTeamNumber(content.Msg_Content);
                    break;
                case 602:

                    InviteMessage(content.Msg_Content);

                    break;
                case 603:

                    AcceptInvite(content.Msg_Content);
                    break;
                case 604:
                    break;
                case 605:
                    ChangeLeader(content.Msg_Content);
                    break;
                case 606:

                    AcceptTeamInfo(content.Msg_Content);

                    break;
                case 607:
                    break;
                case 608:

                    RefuseInvite(content.Msg_Content);
                    break;
                case 609:

                    KickedOutTeamNumber(content.Msg_Content);
                    break;
                case 610:

                    ExitTeam(content.Msg_Content);
                    break;
                case 611:

                    KickOutMessage(content.Msg_Content);
                    break;
                case 612:

                    ExitTeamMessage(content.Msg_Content);
                    break;
                case 613:

                    JoinDuplication(content.Msg_Content);
                    break;
                case 614:

                    CancleDuplication(content.Msg_Content);
                    break;
                case 615:

                    QueryDupNumber(content.Msg_Content);
                    break;
                case 616:

                    ChangeMatrix(content.Msg_Content);
                    break;
                case 617:

                    MessageChangeMatrix(content.Msg_Content);
                    break;
                case 618:

                    MatrixPositionChange(content.Msg_Content);
                    break;
                case 619:

                    MessageChangeMatrixPosition(content.Msg_Content);
                    break;
                case 620:

                    DisbandTeam(content.Msg_Content);
                    break;
                case 622:
                    soldierEquipUp(content.Msg_Content);
                    break;
                case 623:
                    soldierEquipDown(content.Msg_Content);
                    break;
                case 624:
                    dungeonReadyEnter(content.Msg_Content);
                    break;
                case 625:
                    dungeonEnterQueue(content.Msg_Content);
                    break;
                case 626:
                    dungeonPartyNotice(content.Msg_Content);
                    break;
                case 627:
                    dungeonExit(content.Msg_Content);
                    break;
                case 628:
                    dungeonExitNotice(content.Msg_Content);
                    break;
                case 629:
                    dungeonCountDwonNotice(content.Msg_Content);
                    break;
                case 630:
                    teamMemberEnergyChange(content.Msg_Content);
                    break;
                case 631:
                    dungeonTimesNotEnough(content.Msg_Content);
                    break;
                case 632:
                    dungeonPreviousFBNotMeet(content.Msg_Content);
                    break;

            }
        }
    }

    /// <summary>
    /// Status byte for a sent invitation. 0 only logs; 1 and 2 report the invitee as busy; 3
    /// reports them already in a team; 5 reports them dead. Any other value shows nothing.
    /// </summary>
    void InviteTeamNumber(byte[] message)
    {
        byte mes = message[0];
        print("601: " + mes);
        if (mes == 0)
        {
            print("the message has sennd successfully");
        }
        else if (mes == 1 || mes == 2)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, Team_SendMessage.invitePlayerName + "很忙，邀请组队失败");
        }
        else if (mes == 3)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, Team_SendMessage.invitePlayerName + "已加入其他队伍");
        }
        else if (mes == 5)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, Team_SendMessage.invitePlayerName + "已死亡，无法邀请组队！");
        }


    }
    void InviteMessage(byte[] message)
    {
        // ChangeMessage loads this payload, so the reads below must follow the wire order: leader
        // name, dungeon name, target scene id.
        ReadData.Singleton().ChangeMessage(message);
        Team_Data.leaderName = ReadData.Singleton().ReadString();
        Team_Data.dupName = ReadData.Singleton().ReadString();
        Team_Data.targetSceneId = ReadData.Singleton().ReadInt();
        Handle_MessageInvite();
    }
    /// <summary>
    /// On 0 the client changes to the targetSceneId stored by InviteMessage without a server
    /// request and sets CallByMaster. On 1 it reports a full team, and on 2 an offline leader.
    /// </summary>
    void AcceptInvite(byte[] message)
    {
        byte mes = message[0];
        if (mes == 0)
        {
            Sence_RequestServer.Instance().SenceChangeNoSend(Team_Data.targetSceneId);
            CGlobal.CallByMaster = true;
            print("accept invite success");
        }
        else if (mes == 1)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "队伍人数已满");
        }
        else if (mes == 2)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "队长已经下线");
        }
    }

    void ChangeLeader(byte[] message)
    {
        {
            ReadData.Singleton().ChangeMessage(message);
            // Payload is the old leader id followed by the new one.
            long lastId = ReadData.Singleton().ReadLong();
            long newId = ReadData.Singleton().ReadLong();
            if (newId == Person_RoleInfo.Instance().Id)
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "您现在是队长了");
                GlobalFunc.stopAutoPath();
            }
            // The new leader's name is looked up before ChangeHead runs, and the notice is shown
            // only if that id is in the team list.
            Team_Dat tempData = Team_Mgr.Instance().GetTeamDatabyId(newId);
            if (tempData != null)
            {
                MyUI_SceneMgr.Instance().OpenUI(10, tempData.name + "成为了队长");
                if (null != Chat_Send.Instance())
                {
                    Chat_Send.Instance().SendChatMessage(3, "系统:", -1, tempData.name + "成为了队长", true, false);
                }
            }
            // Team_Mgr's leader is swapped only after the notices, and the formation and head UI
            // are refreshed from it afterwards.
            Team_Mgr.Instance().ChangeHead(lastId, newId);

            if (TeamControl.Instance() != null)
            {
                TeamControl.Instance().SelectedPartyFormationIndex((byte)Team_Mgr.Instance().GetMatrixIndex());
            }
            if (MainCityUIShow.Instance() !=null)
            {
                MainCityUIShow.Instance().RefreshTeamMateHeadUI();
            }
        }
    }
    void AcceptTeamInfo(byte[] message)
    {
        {

            ReadData.Singleton().ChangeMessage(message);
            // Payload: leader id, member count, then per member: id, name, camp, level, leader
            // flag, matrix id, matrix position and energy.
            long leaderId = ReadData.Singleton().ReadLong();
            byte teamNumber = ReadData.Singleton().ReadByte();
            // The team is cleared before refilling, so each message replaces the whole roster
            // rather than merging into it.
            Team_Mgr.Instance().Clear();

            for (byte i = 0; i < teamNumber; i++)
            {
                Team_Dat team = new Team_Dat();

                // Every member's teamID is the leader id read above.
                team.teamID = leaderId;
                team.MemId = ReadData.Singleton().ReadLong();
                team.name = ReadData.Singleton().ReadString();
                team.clamp = ReadData.Singleton().ReadByte();
                team.level = ReadData.Singleton().ReadShort();
                team.isLeader = ReadData.Singleton().ReadByte();
                team.matrixID = ReadData.Singleton().ReadByte();
                team.matrixPosition = ReadData.Singleton().ReadByte();
                team.jingli = ReadData.Singleton().ReadShort();
                // The head icon name is the camp number as text, e.g. camp 2 gives "2".
                team.iconName = team.clamp + "";//设置头像

                team.Slot = team.matrixPosition;//放到指定的位置

                Team_Mgr.Instance().SaveData(team);

                //将申请列表里的去掉
                if (CGlobal.invateList.Contains(team.name))
                {
                    // A member who has now joined is taken off the pending invite list.
                    CGlobal.invateList.Remove(team.name);
                }

            }

            if (MainCityUIShow.Instance() != null)
            {
                MainCityUIShow.Instance().RefreshTeamMateHeadUI();
            }

            // The party formation is reselected only when the rebuilt roster actually forms a
            // team.
            if (Team_Mgr.Instance().IsHaveTeam() && TeamControl.Instance() != null)
            {
                TeamControl.Instance().SelectedPartyFormationIndex((byte)Team_Mgr.Instance().GetMatrixIndex());
            }
        }
    }

    void RefuseInvite(byte[] message)
    {
        // Payload: result byte, refuser name, refuser role id; the role is recorded in
        // refuseMembers whatever the result is.
        ReadData.Singleton().ChangeMessage(message);
        byte result = ReadData.Singleton().ReadByte();
        string refuser = ReadData.Singleton().ReadString();
        long roleID = ReadData.Singleton().ReadLong();
        RefuseTime r = new RefuseTime(roleID, 0);
        refuseMembers.Add(r);

        if (result == 1)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, refuser + "拒绝了你的组队邀请");
        }
        else if (result == 2)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, refuser + "很忙，邀请组队失败");
        }
        //将申请列表里的去掉
        if (CGlobal.invateList.Contains(refuser))
        {
            CGlobal.invateList.Remove(refuser);
        }
    }
    public void ClearRefuseMember()
    {
        refuseMembers.Clear();
    }

    void KickedOutTeamNumber(byte[] message)
    {
        byte mes = message[0];
        if (mes == 0)
        {
            print("kick out success");
        }
        else
        {
            print("kick out fail");
        }
    }

    void ExitTeam(byte[] message)
    {
    }
    /// <summary>
    /// Payload is two role ids. When the first equals the local role's id, the whole team is
    /// cleared, the kicked-out notice is shown and Handle_DisbandTeam runs. Otherwise only that
    /// member is removed, and the formation UI is refreshed if a team remains.
    /// </summary>
    void KickOutMessage(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        long leaderId = ReadData.Singleton().ReadLong();
        long memberId = ReadData.Singleton().ReadLong();
        if (leaderId == Person_RoleInfo.Instance().Id)
        {
            Team_Mgr.Instance().Clear();
        }
        else
        {
            Team_Mgr.Instance().DelData(memberId, leaderId);
        }

        if (leaderId == Person_RoleInfo.Instance().Id)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "您已被踢出队伍");

            Handle_DisbandTeam();
        }
        else if (TeamControl.Instance() != null && Team_Mgr.Instance().IsHaveTeam())
        {
            TeamControl.Instance().SelectedPartyFormationIndex((byte)Team_Mgr.Instance().GetMatrixIndex());
        }

        if (MainCityUIShow.Instance() != null)
        {
            MainCityUIShow.Instance().RefreshTeamMateHeadUI();
        }
    }
    void ExitTeamMessage(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        long leaderId = ReadData.Singleton().ReadLong();
        long memberId = ReadData.Singleton().ReadLong();
        // The name is fetched before DelData removes the entry, so the chat notice can still use
        // it.
        Team_Dat tempData = Team_Mgr.Instance().GetTeamDatabyId(leaderId);
        Team_Mgr.Instance().DelData(memberId, leaderId);
        if (tempData != null)
        {
            if (null != Chat_Send.Instance())
            {
                Chat_Send.Instance().SendChatMessage(3, "系统:", -1, tempData.name + "离开了队伍", true, false);
            }
        }
        // When the first id read is the local role's own, the exit notice and common cleanup run
        // as well.
        if (leaderId == Person_RoleInfo.Instance().Id)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "您退出了队伍");

            Handle_DisbandTeam();
        }

        if (TeamControl.Instance() != null)
        {
            // A remaining team reselects its party formation; with no team left, the role's own
            // matrixID is used.
            if (Team_Mgr.Instance().IsHaveTeam())
            {
                TeamControl.Instance().SelectedPartyFormationIndex((byte)Team_Mgr.Instance().GetMatrixIndex());
            }
            else
            {
                TeamControl.Instance().SelectedMerceryFormationIndex(Person_RoleInfo.Instance().matrixID);
            }
        }

        if (MainCityUIShow.Instance() != null)
        {
            MainCityUIShow.Instance().RefreshTeamMateHeadUI();
        }
    }
    void JoinDuplication(byte[] message)
    {
        byte mes = message[0];
        if (mes == 0)
        {
            print("join in success");
        }
        else
        {
            print("join in failed");
        }
    }
    /// <summary>
    /// On success, all entries carrying the local role's id are removed. Every entry QueryDupNumber
    /// adds carries that id, so this empties what it added.
    /// </summary>
    void CancleDuplication(byte[] message)
    {
        byte mes = message[0];
        if (mes == 0)
        {
            print("cancle in success");
            long us = Person_RoleInfo.Instance().Id;
            teamInfor.RemoveAll(infor => infor.personUniqueId == us);
        }
        else
        {
            print("cancle in failed");
        }
    }

    void QueryDupNumber(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        // Payload: entry count, then per entry name, camp and level. Entries are appended without
        // clearing first, so two messages of 3 entries leave 6 in teamInfor.
        byte number = ReadData.Singleton().ReadByte();
        for (byte i = 0; i < number; i++)
        {
            string RoleName = ReadData.Singleton().ReadString();
            byte Camp = ReadData.Singleton().ReadByte();
            short Level = ReadData.Singleton().ReadShort();
            MyInfor = new teamPlayerInfor();
            MyInfor.MyRoleName = RoleName;
            MyInfor.MyCamp = Camp;
            MyInfor.MyLevel = Level;
            MyInfor.personUniqueId = Person_RoleInfo.Instance().Id;

            // Contains compares references, so each entry is a distinct object and is added.
            if (!teamInfor.Contains(MyInfor))
            {
                teamInfor.Add(MyInfor);
            }
        }
        printList(teamInfor);

    }
    /// <summary>
    /// Renders the list into the teamInforShow label of the Team_GUiShowList on the object tagged
    /// "Gui"; it returns quietly when no such object exists.
    /// </summary>
    void printList(List<teamPlayerInfor> teamDate)
    {
        GameObject gui = GameObject.FindGameObjectWithTag("Gui");
        if (gui == null)
        {
            return;
        }
        // This local variable, not the field of the same name, is the label written to.
        UILabel teamInforShow = gui.GetComponent<Team_GUiShowList>().teamInforShow;

        if (teamInforShow)
        {
            teamInforShow.showLastPasswordChar = false;
            // The text is rebuilt from empty, and each entry adds a new line with its name,
            // spacing and level.
            teamInforShow.text = string.Empty;

            foreach (teamPlayerInfor teaminfor in teamDate)
            {
                teamInforShow.text += "\n" + teaminfor.MyRoleName;
                teamInforShow.text += "            ";
                teamInforShow.text += teaminfor.MyLevel + "Œ¶";
                print(teamInforShow.text);
            }
        }
    }
    void ChangeMatrix(byte[] message)
    {
        byte mes = message[0];
        if (mes == 0)
        {
            print(" change matrix success");
        }

    }
    void MessageChangeMatrix(byte[] message)
    {

        ReadData.Singleton().ChangeMessage(message);
        // Payload: entry count, matrix id, then per entry a role id and slot index; the count byte
        // allows at most 255 entries.
        matrixInform.count = ReadData.Singleton().ReadByte();
        matrixInform.matrixID = ReadData.Singleton().ReadByte();
        matrixInform.formations.Clear();
        for (byte i = 0; i < matrixInform.count; i++)
        {
            long id = ReadData.Singleton().ReadLong();
            byte index = ReadData.Singleton().ReadByte();
            Formation form = new Formation(id, index);
            matrixInform.formations.Add(form);
        }
        Handle_MessageChangeMatrix();

    }
    void MatrixPositionChange(byte[] message)
    {
        byte mes = message[0];
        if (mes == 0)
        {
            print("matrix position change success");
        }
    }
    /// <summary>
    /// Two slot indices are swapped through Team_Mgr, and the party formation UI is refreshed from
    /// the resulting matrix index.
    /// </summary>
    void MessageChangeMatrixPosition(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int index = ReadData.Singleton().ReadByte();
        int changedIndex = ReadData.Singleton().ReadByte();
        Team_Mgr.Instance().changeFormationIndex(index, changedIndex);
        if (TeamControl.Instance() != null)
        {
            TeamControl.Instance().SelectedPartyFormationIndex((byte)Team_Mgr.Instance().GetMatrixIndex());
        }
    }
    /// <summary>
    /// A chat notice and a popup are shown, then the common team cleanup runs and the head UI is
    /// refreshed.
    /// </summary>
    void DisbandTeam(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        long leaderId = ReadData.Singleton().ReadLong();
        if (null != Chat_Send.Instance())
        {
            Chat_Send.Instance().SendChatMessage(3, "系统:", -1, "队长解散了队伍", true, false);
        }

        MyUI_SceneMgr.Instance().OpenUI(10, "队伍已解散");

        Handle_DisbandTeam();

        if (MainCityUIShow.Instance() != null)
        {
            MainCityUIShow.Instance().RefreshTeamMateHeadUI();
        }
    }
    void soldierEquipUp(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte result = ReadData.Singleton().ReadByte();
    }
    void soldierEquipDown(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte result = ReadData.Singleton().ReadByte();
    }

    void dungeonReadyEnter(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int result = ReadData.Singleton().ReadByte();
    }


    void dungeonEnterQueue(byte[] message)
    {
    }


    /// <summary>
    /// The dungeon party list is cleared first, then rebuilt from the payload: dungeon id, role
    /// count, then per role id, name, camp and level. The selection and Samsara UIs are updated
    /// after the list is complete.
    /// </summary>
    void dungeonPartyNotice(byte[] message)
    {
        PlayerPrototypeManage playerList = PlayerPrototypeManage.getInstance();
        playerList.clearDungeonList();
        ReadData.Singleton().ChangeMessage(message);
        DungeonSelect.curMatchFBId = ReadData.Singleton().ReadInt();
        byte roleNums = ReadData.Singleton().ReadByte();
        for (int i = 0; i < roleNums; i++)
        {
            DungeonPartyRole partyRole = new DungeonPartyRole();
            partyRole.partyRoleId = ReadData.Singleton().ReadLong();
            partyRole.PartyRoleName = ReadData.Singleton().ReadString();
            partyRole.PartyRoleCamp = ReadData.Singleton().ReadByte();
            partyRole.PartyRoleLevel = ReadData.Singleton().ReadShort();
            playerList.addDungeonPartyRole(partyRole);
        }

        if (DungeonSelect.Instance())
        {
            DungeonSelect.Instance().DungeonPartyChange();
            DungeonSelect.Instance().ShowPiPei();
        }
        if (SamsaraUI.Instance())
        {
            SamsaraUI.Instance().JoinSuccess(true);
        }

    }


    void dungeonExit(byte[] message)
    {

    }

    void dungeonExitNotice(byte[] message)
    {
        PlayerPrototypeManage playerList = PlayerPrototypeManage.getInstance();
        ReadData.Singleton().ChangeMessage(message);
        int roleSize = ReadData.Singleton().ReadByte();
        // The party list is fetched before any roles are deleted below.
        List<DungeonPartyRole> partyRoleList = playerList.getAllDungeonPartyRole();
        if (!playerList.IsWaitingPartyDungeont() && SamsaraUI.Instance())
        {
            SamsaraUI.Instance().JoinSuccess(false);
        }
        // Each listed id is matched against every party entry, and the entry is deleted from the
        // party list after the inner loop.
        for (int i = 0; i < roleSize; i++)
        {

            long roleId = ReadData.Singleton().ReadLong();
            for (int j = 0; j < partyRoleList.Count; j++)
            {
                DungeonPartyRole curPartyRole = partyRoleList[j];
                // The local-role check sits inside the inner loop, so the clear and notices run
                // once per party entry; with an empty party list they do not run.
                if (roleId == Person_RoleInfo.Instance().Id)
                {
                    PlayerPrototypeManage.getInstance().clearDungeonList();
                    if (DungeonSelect.Instance())
                    {
                        DungeonSelect.Instance().DungeonPartyChange();
                    }

                    MyUI_SceneMgr.Instance().OpenUI(10, "退出成功");
                    if (SamsaraUI.Instance())
                    {
                        SamsaraUI.Instance().JoinSuccess(false);
                    }
                }
                else if (partyRoleList[j].partyRoleId == roleId)
                {
                    MyUI_SceneMgr.Instance().OpenUI(10, "玩家(" + partyRoleList[j].PartyRoleName + ")退出了组队地下城");
                   
                    Debug.Log(partyRoleList[j].PartyRoleName + "   退出地下城排队");
                    if (SamsaraUI.Instance())
                    {
                        SamsaraUI.Instance().JoinSuccess(true);
                    }
                }

            }
            playerList.deleteDungeonPartyRolesById(roleId);
        }

        // UI 51 is closed if it is open, and the party panel is refreshed once after all removals.
        if (MyUI_SceneMgr.Instance().HasOpened(51))
        {
            MyUI_SceneMgr.Instance().CloseUI(51);
        }
        if (DungeonSelect.Instance())
        {
            DungeonSelect.Instance().DungeonPartyChange();
        }
    }



    void dungeonCountDwonNotice(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte num = ReadData.Singleton().ReadByte();
        // The party list is cleared and a confirm dialog is opened; its buttons call DungeonEnter
        // or DungeonExit by name.
        PlayerPrototypeManage.getInstance().clearDungeonList();
        MyUI_SceneMgr.Instance().OpenDialog("即将进入地下城", gameObject, "DungeonEnter", "DungeonExit", "确定", "取消", false, false);

    }

    void teamMemberEnergyChange(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        // Payload: role id, then the new energy value, which is passed to Team_Mgr.
        long roleId = ReadData.Singleton().ReadLong();
        short Energy = ReadData.Singleton().ReadShort();
        Team_Mgr.Instance().ChangeEnergy(roleId, Energy);
    }
    void dungeonTimesNotEnough(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        // Payload: role count, then that many role ids, each named from the team list or, for the
        // local role, from its own record.
        byte roleNum = ReadData.Singleton().ReadByte();
        List<long> roleList = new List<long>();
        for (int i = 0; i < roleNum; i++)
        {
            roleList.Add(ReadData.Singleton().ReadLong());
        }
        string tempName = string.Empty;
        for (int j = 0; j < roleList.Count; j++)
        {
            Team_Dat tempData = Team_Mgr.Instance().GetTeamDatabyId(roleList[j]);
            if (tempData != null)
                tempName += tempData.name + ",";
            else if (roleList[j] == Person_RoleInfo.Instance().Id)
                tempName += Person_RoleInfo.Instance().name + ",";
        }
        // A role matching alone is not in the team list and is named from its own record; when no
        // names were found tempName is empty and the trailing comma cut is skipped.
        if (tempName.Length > 0)
            tempName = tempName.Substring(0, tempName.Length - 1);

        // For example, ids naming two roles "X" and "Y" yield "X,Y,", which is trimmed to "X,Y"
        // before this suffix.
        tempName += "的可进入次数不足，无法申请匹配";
        MyUI_SceneMgr.Instance().OpenUI(10, tempName);
        if (DungeonSelect.Instance() != null)
        {
            // The join button is re-enabled so matching can be requested again.
            DungeonSelect.Instance().EnableJoinBtn();
        }
        if (SamsaraUI.Instance())
        {
            SamsaraUI.Instance().JoinSuccess(false);
        }
    }
    /// <summary>
    /// Same name-building as dungeonTimesNotEnough, with a different notice suffix; here the join
    /// button is not re-enabled.
    /// </summary>
    void dungeonPreviousFBNotMeet(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte roleNum = ReadData.Singleton().ReadByte();
        List<long> roleList = new List<long>();
        for (int i = 0; i < roleNum; i++)
        {
            roleList.Add(ReadData.Singleton().ReadLong());
        }
        string tempName = string.Empty;
        for (int j = 0; j < roleList.Count; j++)
        {
            Team_Dat tempData = Team_Mgr.Instance().GetTeamDatabyId(roleList[j]);
            if (tempData != null)
                tempName += tempData.name + ",";
            else if (roleList[j] == Person_RoleInfo.Instance().Id)
                tempName += Person_RoleInfo.Instance().name + ",";
        }
        // Only the final comma is cut, so "X," becomes "X"; an empty name string leaves just the
        // suffix.
        if (tempName.Length > 0)
            tempName = tempName.Substring(0, tempName.Length - 1);

        tempName += "未完成前置副本，无法申请匹配";
        MyUI_SceneMgr.Instance().OpenUI(10, tempName);
        if (SamsaraUI.Instance())
        {
            SamsaraUI.Instance().JoinSuccess(false);
        }
    }

    /// <summary>
    /// Button callbacks for the dialog opened by dungeonCountDwonNotice, called by method name.
    /// </summary>
    void DungeonEnter()
    {
        Team_SendMessage.dungeonEnter();
    }

    void DungeonExit()
    {
        Team_SendMessage.dungeonExitQueue();
    }


    /// <summary>
    /// Roles below level 15 are told so and refused through RefuseTeamInvite, which also cancels
    /// the pending auto-close. Otherwise a role at home first returns to the main city, then the
    /// acceptance is sent and the timer is cancelled.
    /// </summary>
    void AcceptTeamInvite()
    {
        if (Person_RoleInfo.Instance() != null && 15 > Person_RoleInfo.Instance().level)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "您的等级太低，无法接受组队邀请!");
            RefuseTeamInvite();

            return;
        }

        if (Home_Ctr.IsAtHome()&&Home_MainUI.Instance()!=null)
        {
            Home_MainUI.Instance().ReturnMainCity();
        }
        Team_SendMessage.AcceptInvite();

        if (IsInvoking("AutoCloseInviteDialog"))
        {
            CancelInvoke("AutoCloseInviteDialog");
        }
    }
    /// <summary>
    /// Refuses with code 1, unlike the code 2 used by the automatic refusals, and stops the
    /// auto-close timer so it cannot send a second refusal.
    /// </summary>
    void RefuseTeamInvite()
    {
        Team_SendMessage.RefuseInvite(1);

        if (IsInvoking("AutoCloseInviteDialog"))
        {
            CancelInvoke("AutoCloseInviteDialog");
        }
    }
}
