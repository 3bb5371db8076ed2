/*
 * Checks team play from the client's side, with a second simulated player (OtherPlayer) that sends
 * numbered packets and waits for them as the server relays them. FormTeam builds the usual
 * starting point: the role at level 15 leads a two-player team. OpenTeamWindow and Row find the
 * team window and a unit's row by its id, and Drop fakes an NGUI drag-and-drop by setting
 * UICamera.lastHit before the release. The role's level, Team_Mgr and CGlobal.invateList are
 * shared client state the tests read and set, and each OtherPlayer is disposed at the end of its
 * test.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Team and formation, in the team window (UI 2) the main screen's button opens. The game's role plays
// with a second player (OtherPlayer). An invite is sent as the player menu's Invite sends it (the menus'
// selection does not reach their handlers here).
[Collection("Game")]
public class TeamTests
{
    // the newest short tip (UI 10)
    public static string Tip()
    {
        // Only the last entry of ui_scenesTip is read, so this returns the newest tip. With no
        // tips it returns an empty string, so a text assertion fails rather than throwing.
        List<Transform> tips = MyUI_SceneMgr.Instance().ui_scenesTip;
        return tips.Count > 0 ? tips[tips.Count - 1].GetComponent<PromptMessage>().messageLabel.text : string.Empty;
    }

    // The game's role (level 15, as inviting asks) leads a team with another player.
    static OtherPlayer FormTeam(string name)
    {
        // The steps run in a fixed order: the role enters the city, its level is raised to 15, the
        // other player enters scene 1 and is invited, and the invite is answered with 603. Below
        // level 15 the invite is refused with a tip and nothing is sent, so WaitFor(602) would not
        // be met.
        GameHarness.EnterMainCity(name);
        Person_RoleInfo.Instance().level = 15;
        OtherPlayer other = new OtherPlayer(name + "乙");
        other.EnterScene(1);
        Team_SendMessage.InviteTeamNumber(other.Id, other.Name, "清河镇", 1);
        // The first string of the invite the other player gets is the inviter's name, which must
        // match the role's name.
        PacketReader invite = other.WaitFor(602);
        Assert.Equal(name, invite.ReadString());
        other.Send(603, new PacketWriter());
        // The other player's 606 is awaited before the client is polled, for up to 100 ticks, for
        // a team. The caller owns the returned player and must dispose it.
        other.WaitFor(606);
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().IsHaveTeam(); }, 100));
        return other;
    }

    [Fact]
    public void InvitingAPlayerMakesATeam()
    {
        GameHarness.EnterMainCity("甲队长");
        OtherPlayer other = new OtherPlayer("乙队员");
        other.EnterScene(1);
        // below level 15 nothing is sent
        Team_SendMessage.InviteTeamNumber(other.Id, other.Name, "清河镇", 1);
        // No wait is needed before this check: the tip is already shown when InviteTeamNumber
        // returns.
        Assert.Equal("您的等级太低，无法邀请组队!", Tip());

        Person_RoleInfo.Instance().level = 15;
        Team_SendMessage.InviteTeamNumber(other.Id, other.Name, "清河镇", 1);
        // The invited name stays in CGlobal.invateList while the invite is open, and it is gone
        // once the team forms.
        Assert.Contains(other.Name, CGlobal.invateList);
        // The payload keeps the order of the call's arguments after the inviter's name: the scene
        // name "清河镇", then the int 1.
        PacketReader invite = other.WaitFor(602);
        Assert.Equal("甲队长", invite.ReadString());
        Assert.Equal("清河镇", invite.ReadString());
        Assert.Equal(1, invite.ReadInt());

        // The invitee sends an empty 603, which comes back to it with a first byte of 0 before the
        // client shows a two-member team with the role as leader.
        other.Send(603, new PacketWriter());
        Assert.Equal(0, other.WaitFor(603).ReadByte());
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().IsHaveTeam(); }, 100));
        Assert.True(Team_Mgr.Instance().IsLeader());
        Assert.Equal(2, Team_Mgr.Instance().NumberInTeam());
        Assert.Equal("乙队员", Team_Mgr.Instance().GetTeamDatabyId(other.Id).name);
        Assert.DoesNotContain(other.Name, CGlobal.invateList);
        other.Dispose();
    }

    [Fact]
    public void AnInviteIsAcceptedOrRefusedFromItsDialog()
    {
        GameHarness.EnterMainCity("丙");
        long own = Person_RoleInfo.Instance().Id;
        OtherPlayer leader = new OtherPlayer("丁");
        leader.EnterScene(1);

        // below level 15 accepting refuses (608 b 1 to the inviter)
        leader.Send(601, new PacketWriter().Long(own).String("清河镇").Int(1));
        Assert.Equal(0, leader.WaitFor(601).ReadByte());
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null; }, 100));
        Assert.Equal("丁", Team_Data.leaderName);
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.Equal("您的等级太低，无法接受组队邀请!", Tip());
        // The refusal reaches the inviter as 608 with byte 1, followed by the refusing role's
        // name. The yes button below level 15 and the cancel button both produce this byte.
        PacketReader refused = leader.WaitFor(608);
        Assert.Equal(1, refused.ReadByte());
        Assert.Equal("丙", refused.ReadString());
        GameHarness.Wait(5);

        // the cancel button refuses too
        leader.Send(601, new PacketWriter().Long(own).String("清河镇").Int(1));
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null; }, 100));
        GameHarness.Tap(GameHarness.Dialog().cancelButton.gameObject);
        Assert.Equal(1, leader.WaitFor(608).ReadByte());
        GameHarness.Wait(5);

        Person_RoleInfo.Instance().level = 15;
        leader.Send(601, new PacketWriter().Long(own).String("清河镇").Int(1));
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null; }, 100));
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().IsHaveTeam(); }, 100));
        Assert.False(Team_Mgr.Instance().IsLeader());
        // Once joined, the inviter's record in Team_Mgr is marked with isLeader 1, and the role
        // itself is not leader.
        Assert.Equal(1, Team_Mgr.Instance().GetTeamDatabyId(leader.Id).isLeader);
        leader.WaitFor(606);
        leader.Dispose();
    }

    [Fact]
    public void ARefusedInviterWaitsAMinute()
    {
        GameHarness.EnterMainCity("戊");
        Person_RoleInfo.Instance().level = 15;
        OtherPlayer other = new OtherPlayer("己");
        other.EnterScene(1);
        Team_SendMessage.InviteTeamNumber(other.Id, other.Name, "清河镇", 1);
        other.WaitFor(602);
        // A 607 with byte 1 from the invitee is shown to the inviter as a tip with the invitee's
        // name, and a second invite soon after is blocked on the client with a tip.
        other.Send(607, new PacketWriter().Byte(1));
        Assert.True(GameHarness.RunUntil(delegate { return Tip() == "己拒绝了你的组队邀请"; }, 100));
        Team_SendMessage.InviteTeamNumber(other.Id, other.Name, "清河镇", 1);
        Assert.Equal("该玩家拒绝过你,一分钟内不能再次邀请", Tip());
        other.Dispose();
    }

    // the team window (UI 2) as the main screen's button opens it
    public static TeamControl OpenTeamWindow()
    {
        GameHarness.TapMenu("TeamUI");
        return GameHarness.Window(2).GetComponent<TeamControl>();
    }

    // the list row of a unit, named after its id
    public static GameObject Row(TeamControl team, long id)
    {
        // Rows are siblings of leftListItem named by the id's decimal string. FindChild returns
        // null for an unknown id, so .gameObject then throws.
        return team.leftListItem.transform.parent.FindChild(id.ToString()).gameObject;
    }

    // a head let go over another head (or a row), as NGUI reports the drop
    public static void Drop(Transform head, Transform onto)
    {
        // RaycastHit is a struct, so it is boxed first: FieldInfo.SetValue then writes m_Collider
        // into the boxed value, and the unboxing below carries the collider into lastHit. SetValue
        // on an unboxed local would change only a temporary copy.
        object hit = new RaycastHit();
        typeof(RaycastHit).GetField("m_Collider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(hit, onto.collider);
        UICamera.lastHit = (RaycastHit)hit;
        // OnPress(false) is NGUI's release, and the handlers read UICamera.lastHit to find what
        // the head was let go over. The five-tick wait gives the result time to arrive.
        head.gameObject.SendMessage("OnPress", false);
        GameHarness.Wait(5);
    }

    [Fact]
    public void TheTeamWindowHandsOverTheLeadLeavesAndDisbands()
    {
        OtherPlayer other = FormTeam("庚");
        long own = Person_RoleInfo.Instance().Id;
        TeamControl team = OpenTeamWindow();
        // the leader chose himself: no handing over to oneself
        GameHarness.Tap(Row(team, own));
        GameHarness.Tap(team, "PartyView/Buttons/Button_Zhuanrang");
        Assert.Equal("不能转让给自己", Tip());
        GameHarness.Tap(Row(team, other.Id));
        GameHarness.Tap(team, "PartyView/Buttons/Button_Zhuanrang");
        // Handing over sends the other player a 605 whose first long is the role's own id. The
        // client then stops being leader and shows the new leader's name.
        PacketReader change = other.WaitFor(605);
        Assert.Equal(own, change.ReadLong());
        Assert.True(GameHarness.RunUntil(delegate { return !Team_Mgr.Instance().IsLeader(); }, 100));
        Assert.Equal("庚乙成为了队长", Tip());

        // a member leaves
        GameHarness.Tap(team, "PartyView/Buttons/Button_Likai");
        // The role is now a member, so the leave button sends the other player a 612, and the
        // client ends up with no team.
        other.WaitFor(612);
        Assert.True(GameHarness.RunUntil(delegate { return !Team_Mgr.Instance().IsHaveTeam(); }, 100));
        other.Dispose();

        other = FormTeam("壬");
        team = OpenTeamWindow();
        GameHarness.Tap(team, "PartyView/Buttons/Button_Jiesan");
        // Disbanding sends the member a 620 with a long, and the client's team count drops to 0
        // with a tip.
        Assert.Equal(own, other.WaitFor(620).ReadLong());
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().NumberInTeam() == 0; }, 100));
        Assert.Equal("队伍已解散", Tip());
        other.Dispose();
    }

    [Fact]
    public void TheLeaderKicksAMemberFromTheTeamWindow()
    {
        OtherPlayer other = FormTeam("辛");
        TeamControl team = OpenTeamWindow();
        GameHarness.Tap(Row(team, other.Id));
        GameHarness.Tap(team, "PartyView/Buttons/Button_Tichu");
        // Kicking sends the chosen member a 611 carrying that member's own id, and the team
        // shrinks from 2 to 1.
        Assert.Equal(other.Id, other.WaitFor(611).ReadLong());
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().NumberInTeam() == 1; }, 100));
        other.Dispose();
    }

    [Fact]
    public void TheLeaderChangesTheTeamFormation()
    {
        OtherPlayer other = FormTeam("癸");
        long own = Person_RoleInfo.Instance().Id;
        TeamControl team = OpenTeamWindow();
        GameHarness.Tap(team, "Formations/3");
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().GetMatrixIndex() == 3; }, 100));
        // The member gets 617 with two bytes: 2, then the chosen formation 3.
        PacketReader matrix = other.WaitFor(617);
        Assert.Equal(2, matrix.ReadByte());
        Assert.Equal(3, matrix.ReadByte());
        // again within 2 seconds: too often
        GameHarness.Tap(team, "Formations/4");
        Assert.Equal("你操作太频繁了，请2秒之后再操作", Tip());

        // the leader's head dropped on the member's cell: they swap
        Assert.Equal(1, Team_Mgr.Instance().GetTeamDatabyId(own).Slot);
        Transform cells = team.rightSelectedmatrix[0].transform;
        Drop(cells.FindChild("1/ItemP"), cells.FindChild("2/ItemP"));
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().GetTeamDatabyId(own).Slot == 2; }, 100));
        Assert.Equal(1, Team_Mgr.Instance().GetTeamDatabyId(other.Id).Slot);
        other.Dispose();
    }

    // The role's own formation, from 1 to 4 and back to 1 (the role record brings the one in use)
    [Fact]
    public void TheOwnFormationIsChosenAndChosenBack()
    {
        GameHarness.EnterMainCity("阵法者");
        RoleState role = GameHarness.server.FindRoleByName("阵法者");
        TeamControl team = OpenTeamWindow();
        GameHarness.Tap(team, "Formations/4");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().matrixID == 4; }, 100));
        // 150 ticks, 5 seconds at the 30 ticks a second that the other tests' waits assume, is
        // more than the 2-second limit, so the second choice is not refused. The server's role
        // record and the client must both end at 1.
        GameHarness.Wait(150);
        GameHarness.Tap(team, "Formations/1");
        Assert.True(GameHarness.RunUntil(delegate { return role.MatrixId == 1 && Person_RoleInfo.Instance().matrixID == 1; }, 100));
    }

    // the role's own row (16_TeamList) and cell, and the role's head dragged onto another cell (618)
    [Fact]
    public void TheOwnRowAndTheRolesFormationDrag()
    {
        GameHarness.EnterMainCity("布阵者");
        // the mercenary a new role holds
        Assert.True(GameHarness.RunUntil(delegate { return Home_PlayerDataManage.getInstance().getAllSoldierInfos().Count == 1; }, 100));
        Home_SoldierInfo soldier = Home_PlayerDataManage.getInstance().getAllSoldierInfos()[0];
        TeamControl team = OpenTeamWindow();
        UILabel explain = team.transform.FindChild("Anchor/StaticPanel/Explain/Name").GetComponent<UILabel>();
        // Tapping the first list row shows the role's own name in the details.
        GameHarness.Tap(team.leftListItem);
        Assert.Equal("布阵者", explain.text);

        // with the recruit chosen, pressing the role's cell chooses the role's row again
        Transform cells = team.rightSelectedmatrix[0].transform;
        // The role's own head starts in cell 5 of the first formation.
        Transform own = cells.FindChild("5/ItemP");
        GameHarness.Tap(Row(team, soldier.id));
        // OnPress(true) on the role's cell switches the details back to the role even while the
        // recruit's row is chosen. Dropping it on cell 1 then sets formationPos to 1.
        own.gameObject.SendMessage("OnPress", true);
        Assert.Equal("布阵者", explain.text);
        Drop(own, cells.FindChild("1/ItemP"));
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().formationPos == 1; }, 100));
    }

    [Fact]
    public void AnUnansweredInviteIsRefusedAfter15SecondsAndAtOnceInADungeon()
    {
        GameHarness.EnterMainCity("子");
        OtherPlayer leader = new OtherPlayer("午");
        leader.EnterScene(1);
        leader.Send(601, new PacketWriter().Long(Person_RoleInfo.Instance().Id).String("清河镇").Int(1));
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null; }, 100));
        // After 14 seconds (14 * 30 ticks) the dialog is still open. The 608 with byte 2 comes
        // after that, and within 2 more ticks the dialog is closed.
        GameHarness.Wait(14 * 30);
        Assert.NotNull(GameHarness.Dialog());
        Assert.Equal(2, leader.WaitFor(608).ReadByte());
        GameHarness.Wait(2);
        Assert.Null(GameHarness.Dialog());

        // in a dungeon no dialog opens
        Sence_RequestServer.Instance().SenceChange(BattleTests.Dungeon);
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && GameObject.FindWithTag("Player") != null; }, 600));
        leader.Send(601, new PacketWriter().Long(Person_RoleInfo.Instance().Id).String("清河镇").Int(1));
        Assert.Equal(2, leader.WaitFor(608).ReadByte());
        Assert.Null(GameHarness.Dialog());
        leader.Dispose();
    }

    [Fact]
    public void TheOldDungeonSignUpListShowsWhoSignedUp()
    {
        GameHarness.EnterMainCity("报名");
        TeamControl team = OpenTeamWindow();
        UILabel list = team.transform.FindChild("SignUp/List").GetComponent<UILabel>();
        // no dungeon chosen yet: nothing is sent
        GameHarness.Tap(team, "SignUp/signUp");
        GameHarness.Tap(team, "SignUp/copy1");
        GameHarness.Tap(team, "SignUp/signUp");
        GameHarness.Tap(team, "SignUp/copy1");
        Assert.True(GameHarness.RunUntil(delegate { return list.text.StartsWith("\n报名 "); }, 100));
        Assert.Single(Team_AcceptMessage.Instance().teamInfor);

        GameHarness.Tap(team, "SignUp/cancelSignUp");
        Assert.True(GameHarness.RunUntil(delegate { return Team_AcceptMessage.Instance().teamInfor.Count == 0; }, 100));
    }

    static string Detail(TeamControl team, string path)
    {
        // Reads a details label under Anchor/StaticPanel. A wrong path makes FindChild return null
        // and this throws.
        return team.transform.FindChild("Anchor/StaticPanel/" + path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void AMembersDetailsShowWhenChosenInTheTeamWindow()
    {
        OtherPlayer other = FormTeam("子");
        TeamControl team = OpenTeamWindow();
        // the role's own details first; each member has a row named for its id
        Assert.Equal("子", Detail(team, "Explain/Name"));
        Transform row = Row(team, other.Id).transform;
        Assert.Equal("子乙", row.FindChild("Playername").GetComponent<UILabel>().text);
        Assert.Equal("队员", row.FindChild("Playerstate").GetComponent<UILabel>().text);

        // chosen, the member's record is asked for (103) and shown
        GameHarness.Tap(row.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Detail(team, "Explain/Name") == "子乙"; }, 100));
        // The HP label must equal the maxHP in the member's Team_Mgr record and must not be "0",
        // which shows that the requested record has arrived.
        Assert.Equal("1", Detail(team, "SX_Grid/Level/shuzhi"));
        Assert.Equal(Team_Mgr.Instance().GetTeamDatabyId(other.Id).maxHP.ToString(), Detail(team, "SX_Grid/HP/shuzhi"));
        Assert.NotEqual("0", Detail(team, "SX_Grid/HP/shuzhi"));
        GameHarness.Tap(team, "CloseBtn");
        Assert.Null(GameHarness.Window(2));
        other.Dispose();
    }

    [Fact]
    public void MercenariesAreDraggedInAndOutOfTheFormation()
    {
        GameHarness.EnterMainCity("丑");
        // the mercenary a new role holds, and a free recruit
        new Home_SendMessageHandler().addSoldier(1, 1);
        Assert.True(GameHarness.RunUntil(delegate { return Home_PlayerDataManage.getInstance().getAllSoldierInfos().Count == 2; }, 100));
        Home_SoldierInfo first = Home_PlayerDataManage.getInstance().getAllSoldierInfos()[0];
        Home_SoldierInfo second = Home_PlayerDataManage.getInstance().getAllSoldierInfos()[1];
        TeamControl team = OpenTeamWindow();
        Transform cells = team.rightSelectedmatrix[0].transform;
        // The "default" sprite marks an empty formation cell.
        Assert.Equal("default", cells.FindChild("1/ItemP/Item").GetComponent<UISprite>().spriteName);

        // the first one's head dropped on cell 1 takes it: the one mercenary the role may take
        Drop(Row(team, first.id).transform.FindChild("TeamList/TeamHead/ItemP"), cells.FindChild("1/ItemP"));
        Assert.True(GameHarness.RunUntil(delegate { return first.matrixIndex == 1; }, 100));
        Assert.NotEqual("default", cells.FindChild("1/ItemP/Item").GetComponent<UISprite>().spriteName);

        // the second on the empty cell 2 is refused
        Drop(Row(team, second.id).transform.FindChild("TeamList/TeamHead/ItemP"), cells.FindChild("2/ItemP"));
        Assert.Equal("不能再携带更多的佣兵了", Tip());
        Assert.True(second.matrixIndex < 1);
        Assert.Equal("default", cells.FindChild("2/ItemP/Item").GetComponent<UISprite>().spriteName);

        // the first, dropped back on the list, leaves cell 1
        Drop(cells.FindChild("1/ItemP"), Row(team, first.id).transform);
        Assert.True(GameHarness.RunUntil(delegate { return first.matrixIndex < 1; }, 100));
        Assert.Equal("default", cells.FindChild("1/ItemP/Item").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void DiamondsLetOneMoreMercenaryFight()
    {
        GameHarness.EnterMainCity("卯");
        TeamControl team = OpenTeamWindow();
        // 100 diamonds are too few: the recharge dialog instead
        GameHarness.Tap(team, "MerView/AddMerBtn");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null && GameHarness.Dialog().message.text == "您的钻石不足，请前往充值"; }, 100));
        GameHarness.Tap(GameHarness.Dialog().cancelButton.gameObject);

        // The diamonds are set both in the server's role record and on the client, so the two
        // agree. After the purchase the role may carry 2 mercenaries, and the label names the
        // condition for a third.
        BagTests.Role().Diamond = 1000;
        Person_RoleInfo.Instance().diamond = 1000;
        GameHarness.Tap(team, "MerView/AddMerBtn");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().haveSoldierCounts == 2; }, 100));
        Assert.Equal("完成45级主线任务后可携带第三个佣兵", team.canHoldMercernaryCount.text);
    }
}
