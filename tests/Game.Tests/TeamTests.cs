using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// J. Team and formation; K3/K4 the party-dungeon queue. The game's role plays with a second player,
// a plain connection to the stand-in that speaks the wire as a client would.
[Collection("Game")]
public class TeamTests
{
    // the newest short tip (UI 10)
    public static string Tip()
    {
        List<Transform> tips = MyUI_SceneMgr.Instance().ui_scenesTip;
        return tips.Count > 0 ? tips[tips.Count - 1].GetComponent<PromptMessage>().messageLabel.text : string.Empty;
    }

    static CommonDialog Dialog()
    {
        GameObject dialog = GameObject.Find("CommonDialog(Clone)");
        return dialog != null ? dialog.GetComponent<CommonDialog>() : null;
    }

    // The game's role (level 15, as inviting asks) leads a team with another player.
    static OtherPlayer FormTeam(string name)
    {
        GameHarness.EnterMainCity(name);
        Person_RoleInfo.Instance().level = 15;
        OtherPlayer other = new OtherPlayer(name + "乙");
        other.EnterScene(1);
        Team_SendMessage.InviteTeamNumber(other.Id, other.Name, "清河镇", 1);
        PacketReader invite = other.WaitFor(602);
        Assert.Equal(name, invite.ReadString());
        other.Send(603, new PacketWriter());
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
        Assert.Equal("您的等级太低，无法邀请组队!", Tip());

        Person_RoleInfo.Instance().level = 15;
        Team_SendMessage.InviteTeamNumber(other.Id, other.Name, "清河镇", 1);
        Assert.Contains(other.Name, CGlobal.invateList);
        PacketReader invite = other.WaitFor(602);
        Assert.Equal("甲队长", invite.ReadString());
        Assert.Equal("清河镇", invite.ReadString());
        Assert.Equal(1, invite.ReadInt());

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
        Assert.True(GameHarness.RunUntil(delegate { return Dialog() != null; }, 100));
        Assert.Equal("丁", Team_Data.leaderName);
        Dialog().yesButton.SendMessage("OnClick");
        Assert.Equal("您的等级太低，无法接受组队邀请!", Tip());
        PacketReader refused = leader.WaitFor(608);
        Assert.Equal(1, refused.ReadByte());
        Assert.Equal("丙", refused.ReadString());
        GameHarness.Wait(5);

        // the cancel button refuses too
        leader.Send(601, new PacketWriter().Long(own).String("清河镇").Int(1));
        Assert.True(GameHarness.RunUntil(delegate { return Dialog() != null; }, 100));
        Dialog().cancelButton.SendMessage("OnClick");
        Assert.Equal(1, leader.WaitFor(608).ReadByte());
        GameHarness.Wait(5);

        Person_RoleInfo.Instance().level = 15;
        leader.Send(601, new PacketWriter().Long(own).String("清河镇").Int(1));
        Assert.True(GameHarness.RunUntil(delegate { return Dialog() != null; }, 100));
        Dialog().yesButton.SendMessage("OnClick");
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().IsHaveTeam(); }, 100));
        Assert.False(Team_Mgr.Instance().IsLeader());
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
        other.Send(607, new PacketWriter().Byte(1));
        Assert.True(GameHarness.RunUntil(delegate { return Tip() == "己拒绝了你的组队邀请"; }, 100));
        Team_SendMessage.InviteTeamNumber(other.Id, other.Name, "清河镇", 1);
        Assert.Equal("该玩家拒绝过你,一分钟内不能再次邀请", Tip());
        other.Dispose();
    }

    [Fact]
    public void LeadershipKickLeaveAndDisband()
    {
        OtherPlayer other = FormTeam("庚");
        long own = Person_RoleInfo.Instance().Id;

        Team_SendMessage.ChangeTeamLeader(other.Id);
        PacketReader change = other.WaitFor(605);
        Assert.Equal(own, change.ReadLong());
        Assert.Equal(other.Id, change.ReadLong());
        Assert.True(GameHarness.RunUntil(delegate { return !Team_Mgr.Instance().IsLeader(); }, 100));
        Assert.Equal("庚乙成为了队长", Tip());

        // a member cannot kick; the leader can
        Team_SendMessage.KickOutTeamNumber(other.Id);
        other.Send(609, new PacketWriter().Long(own));
        Assert.Equal(0, other.WaitFor(609).ReadByte());
        Assert.True(GameHarness.RunUntil(delegate { return !Team_Mgr.Instance().IsHaveTeam(); }, 100));
        Assert.Equal("您已被踢出队伍", Tip());
        other.Dispose();

        other = FormTeam("辛");
        other.Send(610, new PacketWriter());
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().NumberInTeam() == 1; }, 100));
        Assert.False(Team_Mgr.Instance().IsHaveTeam());
        other.Dispose();

        other = FormTeam("壬");
        Team_SendMessage.DisBandTeam();
        Assert.Equal(Person_RoleInfo.Instance().Id, other.WaitFor(620).ReadLong());
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().NumberInTeam() == 0; }, 100));
        Assert.Equal("队伍已解散", Tip());
        other.Dispose();
    }

    [Fact]
    public void TheLeaderChangesTheTeamFormation()
    {
        OtherPlayer other = FormTeam("癸");
        long own = Person_RoleInfo.Instance().Id;
        Team_SendMessage.ChangeMatrix(3);
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().GetMatrixIndex() == 3; }, 100));
        PacketReader matrix = other.WaitFor(617);
        Assert.Equal(2, matrix.ReadByte());
        Assert.Equal(3, matrix.ReadByte());

        // the members of cells 1 and 2 swap
        Assert.Equal(1, Team_Mgr.Instance().GetTeamDatabyId(own).Slot);
        Team_SendMessage.changeFormationIndex(1, 2);
        Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().GetTeamDatabyId(own).Slot == 2; }, 100));
        Assert.Equal(1, Team_Mgr.Instance().GetTeamDatabyId(other.Id).Slot);

        // a member may not
        other.Send(616, new PacketWriter().Byte(4));
        Assert.Equal(1, other.WaitFor(616).ReadByte());
        other.Dispose();
    }

    [Fact]
    public void PlayersQueueForThePartyDungeonAndEnterIt()
    {
        GameHarness.EnterMainCity("丑");
        PlayerPrototypeManage party = PlayerPrototypeManage.getInstance();
        Team_SendMessage.dungeonAddQueue(BattleTests.Dungeon);
        Assert.True(GameHarness.RunUntil(delegate { return party.IsWaitingPartyDungeont(); }, 100));
        Assert.Equal(BattleTests.Dungeon, DungeonSelect.curMatchFBId);
        Team_SendMessage.dungeonExitQueue();
        Assert.True(GameHarness.RunUntil(delegate { return !party.IsWaitingPartyDungeont(); }, 100));
        Assert.Equal("退出成功", Tip());

        // two waiting make a party: the countdown asks both, both confirm and enter together
        Team_SendMessage.dungeonAddQueue(BattleTests.Dungeon);
        OtherPlayer other = new OtherPlayer("寅");
        other.EnterScene(1);
        other.Send(625, new PacketWriter().Int(BattleTests.Dungeon));
        PacketReader notice = other.WaitFor(626);
        Assert.Equal(BattleTests.Dungeon, notice.ReadInt());
        Assert.Equal(2, notice.ReadByte());
        other.WaitFor(629);
        Assert.True(GameHarness.RunUntil(delegate { return Dialog() != null && Dialog().message.text == "即将进入地下城"; }, 100));
        Dialog().yesButton.SendMessage("OnClick");
        other.Send(624, new PacketWriter());
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && GameObject.FindWithTag("Player") != null; }, 600));
        Assert.Equal(95, Person_RoleInfo.Instance().ernergy);
        other.Dispose();
    }

    [Fact]
    public void AnUnansweredInviteIsRefusedAfter15SecondsAndAtOnceInADungeon()
    {
        GameHarness.EnterMainCity("子");
        OtherPlayer leader = new OtherPlayer("午");
        leader.EnterScene(1);
        leader.Send(601, new PacketWriter().Long(Person_RoleInfo.Instance().Id).String("清河镇").Int(1));
        Assert.True(GameHarness.RunUntil(delegate { return Dialog() != null; }, 100));
        GameHarness.Wait(14 * 30);
        Assert.NotNull(Dialog());
        Assert.Equal(2, leader.WaitFor(608).ReadByte());
        GameHarness.Wait(2);
        Assert.Null(Dialog());

        // in a dungeon no dialog opens
        Sence_RequestServer.Instance().SenceChange(BattleTests.Dungeon);
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && GameObject.FindWithTag("Player") != null; }, 600));
        leader.Send(601, new PacketWriter().Long(Person_RoleInfo.Instance().Id).String("清河镇").Int(1));
        Assert.Equal(2, leader.WaitFor(608).ReadByte());
        Assert.Null(Dialog());
        leader.Dispose();
    }

    [Fact]
    public void TheOldDungeonSignUpListShowsWhoSignedUp()
    {
        GameHarness.EnterMainCity("报名");
        GameObject gui = new GameObject("SignUp");
        gui.tag = "Gui";
        Team_GUiShowList list = gui.AddComponent<Team_GUiShowList>();
        list.teamInforShow = gui.AddComponent<UILabel>();
        // no dungeon chosen yet: nothing is sent
        gui.SendMessage("signUp");
        gui.SendMessage("copy1");
        gui.SendMessage("signUp");
        gui.SendMessage("copy1");
        Assert.True(GameHarness.RunUntil(delegate { return list.teamInforShow.text.StartsWith("\n报名 "); }, 100));
        Assert.Single(Team_AcceptMessage.Instance().teamInfor);

        gui.SendMessage("cancelSignUp");
        Assert.True(GameHarness.RunUntil(delegate { return Team_AcceptMessage.Instance().teamInfor.Count == 0; }, 100));
        // cancelling again is refused (614 b 1): the list stays as it is
        gui.SendMessage("copy1");
        gui.SendMessage("cancelSignUp");
        GameHarness.Wait(20);
        Assert.Equal(string.Empty, list.teamInforShow.text);
    }

    // a head (list row or formation cell): its collider and drag, its icon and type sprites
    static GameObject Head(GameObject parent)
    {
        GameObject head = Build.Child(parent, "ItemP");
        head.AddComponent<BoxCollider>();
        Item_Drag drag = head.AddComponent<Item_Drag>();
        drag.headSprite = Build.Add<UISlicedSprite>(head, "Item");
        drag.otherMoveSprites = new UISprite[0];
        Build.Add<UISprite>(head, "Footer");
        return head;
    }

    static UIImageButton ImageButton(GameObject parent, string name)
    {
        GameObject go = Build.Child(parent, name);
        go.AddComponent<BoxCollider>();
        go.AddComponent<UISlicedSprite>();
        return go.AddComponent<UIImageButton>();
    }

    // UI 2 (TeamControl) with the widgets its code reads: the list (a row template in a grid in a
    // panel, rows clicked to choose them), the nine formation cells, the party buttons and the
    // details of the chosen unit. It wakes at once (Awake paints the list).
    static TeamControl TeamWindow()
    {
        GameObject root = new GameObject("TeamUI");
        root.SetActive(false);
        TeamControl team = root.AddComponent<TeamControl>();
        GameObject grid = Build.Child(Build.Add<UIPanel>(root, "ListPanel").gameObject, "Grid");
        grid.AddComponent<UIGrid>();
        GameObject row = Build.Child(grid, "Row");
        UIButtonMessage choose = row.AddComponent<UIButtonMessage>();
        choose.target = root;
        choose.functionName = "SelectedListItem";
        Head(Build.Child(Build.Child(row, "TeamList"), "TeamHead"));
        Build.Label(row, "Playername", string.Empty);
        Build.Label(row, "Playerlevel", string.Empty);
        Build.Label(row, "Playerstate", string.Empty);
        GameObject bg = Build.Child(row, "BgAndState");
        Build.Add<UISlicedSprite>(bg, "Bg");
        Build.Add<UISprite>(bg, "CurState");
        team.leftListItem = row;

        GameObject matrix = Build.Child(root, "Matrix");
        for (int i = 1; i <= 9; i++)
        {
            Head(Build.Child(matrix, i.ToString()));
        }
        team.rightSelectedmatrix = new GameObject[] { matrix };
        team.partyView = Build.Child(root, "PartyView");
        GameObject buttons = Build.Child(team.partyView, "Buttons");
        foreach (string name in new string[] { "Button_Tichu", "Button_Jiesan", "Button_Likai", "Button_Zhuanrang" })
        {
            ImageButton(buttons, name);
        }
        team.merceryView = Build.Child(root, "MerView");
        team.partyBtn = ImageButton(root, "PartyBtn");
        team.mercernaryBtn = ImageButton(root, "MerBtn");
        team.partyBg = Build.Add<UISlicedSprite>(root, "PartyBg");
        team.mercernaryBg = Build.Add<UISlicedSprite>(root, "MerBg");
        team.canHoldMercernaryCount = Build.Label(root, "MerCount", string.Empty);

        GameObject panel = Build.Child(Build.Child(root, "Anchor"), "StaticPanel");
        Build.Label(Build.Child(panel, "Explain"), "Name", string.Empty);
        GameObject values = Build.Child(panel, "SX_Grid");
        foreach (string name in new string[] { "Level", "HP", "Atk", "Def", "mAtk", "mDef" })
        {
            Build.Label(Build.Child(values, name), "shuzhi", string.Empty);
        }
        root.SetActive(true);
        return team;
    }

    static string Detail(TeamControl team, string path)
    {
        return team.transform.FindChild("Anchor/StaticPanel/" + path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void AMembersDetailsShowWhenChosenInTheTeamWindow()
    {
        OtherPlayer other = FormTeam("子");
        TeamControl team = TeamWindow();
        // the role's own details first; each member has a row named for its id
        Assert.Equal("子", Detail(team, "Explain/Name"));
        Transform row = team.leftListItem.transform.parent.FindChild(other.Id.ToString());
        Assert.Equal("子乙", row.FindChild("Playername").GetComponent<UILabel>().text);
        Assert.Equal("队员", row.FindChild("Playerstate").GetComponent<UILabel>().text);

        // chosen, the member's record is asked for (103) and shown
        row.gameObject.SendMessage("OnClick");
        Assert.True(GameHarness.RunUntil(delegate { return Detail(team, "Explain/Name") == "子乙"; }, 100));
        Assert.Equal("1", Detail(team, "SX_Grid/Level/shuzhi"));
        Assert.Equal(Team_Mgr.Instance().GetTeamDatabyId(other.Id).maxHP.ToString(), Detail(team, "SX_Grid/HP/shuzhi"));
        Assert.NotEqual("0", Detail(team, "SX_Grid/HP/shuzhi"));
        other.Dispose();
    }

    [Fact]
    public void AFullFormationTakesNoMoreMercenaries()
    {
        GameHarness.EnterMainCity("丑");
        // two recruits (free, then paid), the first in cell 1: the one mercenary the role may take
        for (int i = 1; i <= 2; i++)
        {
            new Home_SendMessageHandler().addSoldier(1, i == 1 ? 1 : 0);
            Assert.True(GameHarness.RunUntil(delegate { return Home_PlayerDataManage.getInstance().getAllSoldierInfos().Count == i; }, 100));
        }
        Home_SoldierInfo first = Home_PlayerDataManage.getInstance().getAllSoldierInfos()[0];
        Home_SoldierInfo second = Home_PlayerDataManage.getInstance().getAllSoldierInfos()[1];
        // as the window's drop does: told to the server, then kept here
        Team_SendMessage.soldierEquipUp(first.id, 1);
        Home_PlayerDataManage.getInstance().updateFormationIndex(first.id, 1);
        if (GameObject.Find("Game") == null)
        {
            Camera camera = Build.Child(Build.Root("Game"), "Camera").AddComponent<Camera>();
            Build.Child(Build.Child(camera.transform.parent.gameObject, "Cursor"), "Anchor - Center");
        }
        TeamControl team = TeamWindow();
        GameHarness.Wait(1);
        Assert.Equal("default", team.rightSelectedmatrix[0].transform.FindChild("2/ItemP/Item").GetComponent<UISprite>().spriteName);

        // the second recruit's head dropped on the empty cell 2 is refused
        Transform grid = team.leftListItem.transform.parent;
        GameObject head = grid.FindChild(second.id.ToString()).FindChild("TeamList/TeamHead/ItemP").gameObject;
        object hit = new RaycastHit();
        typeof(RaycastHit).GetField("m_Collider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(hit, team.rightSelectedmatrix[0].transform.FindChild("2/ItemP").collider);
        UICamera.lastHit = (RaycastHit)hit;
        head.SendMessage("OnPress", false);
        Assert.Equal("不能再携带更多的佣兵了", Tip());
        GameHarness.Wait(5);
        Assert.True(second.matrixIndex < 1);
        Assert.Equal("default", team.rightSelectedmatrix[0].transform.FindChild("2/ItemP/Item").GetComponent<UISprite>().spriteName);
        Assert.NotEqual("default", team.rightSelectedmatrix[0].transform.FindChild("1/ItemP/Item").GetComponent<UISprite>().spriteName);
    }
}
