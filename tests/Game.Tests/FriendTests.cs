/*
 * Drives the friend window as this role through taps, while OtherPlayer, a second player on its
 * own connection, sends and awaits raw packets by id. The client only sees the other side through
 * the server. So each step waits with RunUntil until Friends_DataManage's lists or a page's grid
 * rows catch up, and the packet it receives is read field by field in order. Row and RowName only
 * read a page's first row, so callers rely on the wanted player being listed first.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Friends: the friend window (UI 79) opened from the main screen, through Friends_SendMessageHandler and
// Friends_ResMessageHand, against a second player on its own connection.
[Collection("Game")]
public class FriendTests
{
    static Friends_DataManage Friends()
    {
        // The singleton whose friend, request, black and recommend lists the assertions read
        // straight, next to what the window shows.
        return Friends_DataManage.getInstance();
    }

    // a fresh game with a role whose friend lists start empty (as after an account change)
    static void Enter(string name)
    {
        // Cleared before the fresh game, so friends, requests or black-list entries from an
        // earlier test can't break the Empty and count assertions.
        Friends().clearAllFriendsData();
        GameHarness.EnterMainCity(name);
    }

    static Friend Find(List<Friend> list, long id)
    {
        // Gives null when the id isn't listed; the tests use that to check a deletion and to wait
        // for an acceptance.
        return list.Find(delegate(Friend f) { return f.id == id; });
    }

    // UI 79 from the main screen's friends button.
    static FriendUI OpenFriends()
    {
        GameHarness.TapMenu("FriendsUI");
        // Window gives null when the tap opened nothing, and GetComponent then throws, so a window
        // that fails to open fails the test here.
        return GameHarness.Window(79).GetComponent<FriendUI>();
    }

    // the name typed into a page's box
    static void Type(FriendUI ui, int page, string name)
    {
        // The page index picks which page's box is filled: page 0 sends friend requests and page 1
        // adds to the black list.
        ui.allPages[page].transform.Find("NameInput").GetComponent<UIInput>().text = name;
    }

    static GameObject Row(FriendUI ui, int page)
    {
        // Only child 0, so on a page with several entries this is whichever row the grid put
        // first.
        return ui.allGrids[page].transform.GetChild(0).gameObject;
    }

    static string RowName(FriendUI ui, int page)
    {
        return Row(ui, page).transform.Find("Infor/Name").GetComponent<UILabel>().text;
    }

    [Fact]
    public void RequestByNameIsAcceptedByTheOtherPlayer()
    {
        Enter("求友者");
        using (OtherPlayer other = new OtherPlayer("受邀者"))
        {
            FriendUI ui = OpenFriends();
            Type(ui, 0, "受邀者");
            GameHarness.Tap(ui, "Page0/AddBtn");
            // The fields are read in the order the request carries them: first the requester's id,
            // then its name.
            PacketReader notice = other.WaitFor(1702);
            Assert.Equal(Person_RoleInfo.Instance().Id, notice.ReadLong());
            Assert.Equal("求友者", notice.ReadString());

            other.Send(1703, new PacketWriter().Long(Person_RoleInfo.Instance().Id));
            // The grid growing to one row, within 300 frames, shows the client took the reply
            // carrying its own id as the acceptance.
            Assert.True(GameHarness.RunUntil(delegate { return ui.allGrids[0].transform.childCount == 1; }, 300));
            Assert.Equal("受邀者", RowName(ui, 0));
            Assert.True(Find(Friends().getPlayerFriendList(), other.Id).isOnLine);

            // The friend going off line is told
            other.Dispose();
            // Closing the other connection inside the using block is what makes the client mark
            // the friend off line, both in the row's OffLine marker and in isOnLine.
            Assert.True(GameHarness.RunUntil(delegate { return Row(ui, 0).transform.Find("OffLine").gameObject.activeSelf; }, 300));
            Assert.False(Find(Friends().getPlayerFriendList(), other.Id).isOnLine);
        }
    }

    [Fact]
    public void IncomingRequestIsAcceptedThenTheFriendDeleted()
    {
        Enter("好客者");
        using (OtherPlayer other = new OtherPlayer("来访者"))
        {
            other.Send(1701, new PacketWriter().Byte(1).String("好客者"));
            // The incoming request is waited for in the data first, so the window opened next
            // already has it to show.
            Assert.True(GameHarness.RunUntil(delegate { return Friends().getPlayerRequestListById(other.Id) != null; }, 300));

            // The window opens on the waiting request
            FriendUI ui = OpenFriends();
            // The window opens on page 2 because a request is waiting.
            Assert.True(ui.allPages[2].activeSelf);
            Assert.Equal("来访者", RowName(ui, 2));
            // The row is tapped first, because the page's buttons act on the selected entry.
            GameHarness.Tap(Row(ui, 2));
            GameHarness.Tap(ui, "Page2/AcceptBtn");
            Assert.True(GameHarness.RunUntil(delegate { return Find(Friends().getPlayerFriendList(), other.Id) != null; }, 300));
            Assert.Empty(Friends().getPlayerRequestList());
            Assert.Equal(Person_RoleInfo.Instance().Id, other.WaitFor(1704).ReadLong());

            // The new friend is on line, and is invited to a team
            GameHarness.Tap(ui, "Tab0");
            Assert.Equal("来访者", RowName(ui, 0));
            Assert.False(Row(ui, 0).transform.Find("OffLine").gameObject.activeSelf);
            GameHarness.Tap(Row(ui, 0));
            // The level is raised before the team button; with it, the other player receives 602
            // carrying this role's name.
            Person_RoleInfo.Instance().level = 15;
            GameHarness.Tap(ui, "Page0/TeamBtn");
            Assert.Equal("好客者", other.WaitFor(602).ReadString());
            GameHarness.Tap(ui, "Page0/DeleteBtn");
            // Deleting empties both the grid and the friend list, and the other side is sent 1706
            // with this role's id.
            Assert.True(GameHarness.RunUntil(delegate { return ui.allGrids[0].transform.childCount == 0; }, 300));
            Assert.Null(Find(Friends().getPlayerFriendList(), other.Id));
            Assert.Equal(Person_RoleInfo.Instance().Id, other.WaitFor(1706).ReadLong());
        }
    }

    [Fact]
    public void BlackListBlocksRequestsUntilRemoved()
    {
        Enter("冷面客");
        using (OtherPlayer other = new OtherPlayer("纠缠者"))
        {
            // Put on the black list by name, on its page
            FriendUI ui = OpenFriends();
            GameHarness.Tap(ui, "Tab1");
            Type(ui, 1, "纠缠者");
            GameHarness.Tap(ui, "Page1/AddBtn");
            // Adding to the black list is checked on the page 1 grid, then on the request the
            // blocked player sends afterwards.
            Assert.True(GameHarness.RunUntil(delegate { return ui.allGrids[1].transform.childCount == 1; }, 300));
            Assert.Equal("纠缠者", RowName(ui, 1));

            other.Send(1701, new PacketWriter().Byte(1).String("冷面客"));
            // While blocked, the sender's own request comes back with the byte 5; after the
            // removal the same request gets 0.
            Assert.Equal(5, other.WaitFor(1701).ReadByte());

            GameHarness.Tap(Row(ui, 1));
            GameHarness.Tap(ui, "Page1/DeleteBtn");
            Assert.True(GameHarness.RunUntil(delegate { return Friends().getPlayerBlackList().Count == 0; }, 300));
            other.Send(1701, new PacketWriter().Byte(1).String("冷面客"));
            Assert.Equal(0, other.WaitFor(1701).ReadByte());
        }
    }

    [Fact]
    public void RequestsTheGameOrServerRefuse()
    {
        Enter("孤僻者");
        FriendUI ui = OpenFriends();
        Type(ui, 0, "孤僻者");
        GameHarness.Tap(ui, "Page0/AddBtn");
        // Adding oneself is refused without a server round trip, so the prompt is asserted right
        // after the tap; the unknown name needs RunUntil for the server's answer.
        Assert.True(ShopTests.Prompted("无法添加自己为好友"));
        Type(ui, 0, "查无此人");
        GameHarness.Tap(ui, "Page0/AddBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("该玩家不存在"); }, 300));
        Assert.Empty(Friends().getPlayerFriendList());
    }

    [Fact]
    public void ARecommendedPlayerIsAsked()
    {
        Enter("交游者");
        using (OtherPlayer other = new OtherPlayer("路人"))
        {
            // The page asks for the list (once a minute at most), a player is picked and asked
            Friends().updateLastRecommendTime(0);
            FriendUI ui = OpenFriends();
            GameHarness.Tap(ui, "Tab3");
            Assert.True(GameHarness.RunUntil(delegate { return ui.allGrids[3].transform.childCount > 0; }, 300));
            // The list index is used as the grid child index, which relies on the rows being built
            // in list order.
            int i = Friends().getPlayerRecommendList().FindIndex(delegate(Friend f) { return f.id == other.Id; });
            GameHarness.Tap(ui.allGrids[3].transform.GetChild(i).gameObject);
            GameHarness.Tap(ui, "Page3/AddBtn");
            Assert.Equal(Person_RoleInfo.Instance().Id, other.WaitFor(1702).ReadLong());
        }
    }

    [Fact]
    public void AFriendIsInvitedWrittenToButHisHomeIsTooLow()
    {
        Enter("邀友者");
        Person_RoleInfo.Instance().level = 15;
        using (OtherPlayer other = new OtherPlayer("应邀者"))
        {
            other.EnterScene(1);
            // The request goes straight through the send handler, not the window; the 1703 reply
            // then makes the two players friends before the window opens.
            new Friends_SendMessageHandler().addFriend(1, "应邀者", 0);
            other.WaitFor(1702);
            other.Send(1703, new PacketWriter().Long(Person_RoleInfo.Instance().Id));
            Assert.True(GameHarness.RunUntil(delegate { return Find(Friends().getPlayerFriendList(), other.Id) != null; }, 300));
            FriendUI ui = OpenFriends();

            // The chosen friend is invited; a level 1 home is not visited; a message is begun to him
            GameHarness.Tap(Row(ui, 0));
            GameHarness.Tap(ui, "Page0/TeamBtn");
            Assert.Equal("邀友者", other.WaitFor(602).ReadString());
            GameHarness.Tap(ui, "Page0/HomeBtn");
            Assert.True(ShopTests.Prompted("只可进入等级10以上玩家的家园"));
            // The home button's refusal leaves the role where it was.
            Assert.False(Home_Ctr.IsAtHome());
            GameHarness.Tap(ui, "Page0/TalkBtn");
            MailUI mail = GameHarness.Window(73).GetComponent<MailUI>();
            Assert.True(mail.personMsgWritePanel.activeSelf);
            Assert.Equal("应邀者", mail.targetNameInput.text);
        }
    }
}
