using System.Collections.Generic;
using UnityEngine;
using Xunit;

// U. Friends: the game's Friends_SendMessageHandler and Friends_ResMessageHand against a second player
// on its own connection.
[Collection("Game")]
public class FriendTests
{
    static Friends_DataManage Friends()
    {
        return Friends_DataManage.getInstance();
    }

    // a fresh game with a role whose friend lists start empty (as after an account change)
    static void Enter(string name)
    {
        Friends().clearAllFriendsData();
        GameHarness.EnterMainCity(name);
    }

    static Friend Find(List<Friend> list, long id)
    {
        return list.Find(delegate(Friend f) { return f.id == id; });
    }

    [Fact]
    public void RequestByNameIsAcceptedByTheOtherPlayer()
    {
        Enter("求友者");
        using (OtherPlayer other = new OtherPlayer("受邀者"))
        {
            new Friends_SendMessageHandler().addFriend(1, "受邀者", 0);
            PacketReader notice = other.WaitFor(1702);
            Assert.Equal(Person_RoleInfo.Instance().Id, notice.ReadLong());
            Assert.Equal("求友者", notice.ReadString());

            other.Send(1703, new PacketWriter().Long(Person_RoleInfo.Instance().Id));
            Assert.True(GameHarness.RunUntil(delegate { return Find(Friends().getPlayerFriendList(), other.Id) != null; }, 300));
            Friend friend = Find(Friends().getPlayerFriendList(), other.Id);
            Assert.Equal("受邀者", friend.name);
            Assert.True(friend.isOnLine);

            // U4: the friend going off line is told
            other.Dispose();
            Assert.True(GameHarness.RunUntil(delegate { return !Find(Friends().getPlayerFriendList(), other.Id).isOnLine; }, 300));
        }
    }

    [Fact]
    public void IncomingRequestIsAcceptedThenTheFriendDeleted()
    {
        Enter("好客者");
        using (OtherPlayer other = new OtherPlayer("来访者"))
        {
            other.Send(1701, new PacketWriter().Byte(1).String("好客者"));
            Assert.True(GameHarness.RunUntil(delegate { return Friends().getPlayerRequestListById(other.Id) != null; }, 300));

            new Friends_SendMessageHandler().agreeAddFriend(other.Id);
            Assert.True(GameHarness.RunUntil(delegate { return Find(Friends().getPlayerFriendList(), other.Id) != null; }, 300));
            Assert.Empty(Friends().getPlayerRequestList());
            Assert.Equal(Person_RoleInfo.Instance().Id, other.WaitFor(1704).ReadLong());

            // U3
            new Friends_SendMessageHandler().deleteFriend(other.Id);
            Assert.True(GameHarness.RunUntil(delegate { return Find(Friends().getPlayerFriendList(), other.Id) == null; }, 300));
            Assert.Equal(Person_RoleInfo.Instance().Id, other.WaitFor(1706).ReadLong());
        }
    }

    [Fact]
    public void BlackListBlocksRequestsUntilRemoved()
    {
        Enter("冷面客");
        using (OtherPlayer other = new OtherPlayer("纠缠者"))
        {
            // U5 by id, as from a chat line
            new Friends_SendMessageHandler().addBlackList(2, "纠缠者", other.Id);
            Assert.True(GameHarness.RunUntil(delegate { return Friends().getPlayerBlackList().Count == 1; }, 300));
            Assert.Equal("纠缠者", Friends().getPlayerBlackList()[0].name);

            other.Send(1701, new PacketWriter().Byte(1).String("冷面客"));
            Assert.Equal(5, other.WaitFor(1701).ReadByte());

            new Friends_SendMessageHandler().deleteBlackList(other.Id);
            Assert.True(GameHarness.RunUntil(delegate { return Friends().getPlayerBlackList().Count == 0; }, 300));
            other.Send(1701, new PacketWriter().Byte(1).String("冷面客"));
            Assert.Equal(0, other.WaitFor(1701).ReadByte());
        }
    }

    [Fact]
    public void RequestsTheGameOrServerRefuse()
    {
        Enter("孤僻者");
        new Friends_SendMessageHandler().addFriend(1, "孤僻者", 0);
        new Friends_SendMessageHandler().addFriend(1, "查无此人", 0);
        new Friends_SendMessageHandler().agreeAddFriend(99999);
        GameHarness.Wait(30);
        Assert.Empty(Friends().getPlayerFriendList());
        Assert.Empty(Friends().getPlayerRequestList());
    }

    [Fact]
    public void RecommendationsAreRateLimited()
    {
        Enter("交游者");
        using (OtherPlayer other = new OtherPlayer("路人"))
        {
            Friends().updateLastRecommendTime(0);
            Assert.True(new Friends_SendMessageHandler().getPlayerAllRecommandList());
            Assert.True(GameHarness.RunUntil(delegate { return Find(Friends().getPlayerRecommendList(), other.Id) != null; }, 300));
            // within friend_recommand_interval (60 s) of the last list, nothing is asked
            Assert.False(new Friends_SendMessageHandler().getPlayerAllRecommandList());
        }
    }

    // The friend window (UI 79) as its prefab gives it: four tabs (pages, grids, buttons), the row template, the labels.
    static FriendUI FriendWindow()
    {
        GameObject root = new GameObject("FriendUI");
        root.SetActive(false);
        FriendUI ui = root.AddComponent<FriendUI>();
        ui.allPages = new GameObject[4];
        ui.allGrids = new UIGrid[4];
        ui.pageButtons = new Collider[4];
        for (int i = 0; i < 4; i++)
        {
            ui.allPages[i] = Build.Child(root, "Page" + i);
            ui.allGrids[i] = Build.Add<UIGrid>(ui.allPages[i], "Grid");
            ui.pageButtons[i] = Build.Add<BoxCollider>(root, "PageButton" + i);
            Build.Add<UISprite>(ui.pageButtons[i].gameObject, "Background");
        }
        ui.addFriendLabel = Build.Label(root, "AddFriend", string.Empty);
        ui.addBlacklistLabel = Build.Label(root, "AddBlack", string.Empty);
        ui.friendCountLabel = Build.Label(root, "FriendCount", string.Empty);
        ui.blackFriendCountLabel = Build.Label(root, "BlackCount", string.Empty);
        GameObject row = Build.Child(root, "FriendItem");
        Build.Add<UISprite>(row, "SelectPoint");
        GameObject infor = Build.Child(row, "Infor");
        Build.Add<UISprite>(infor, "Camp");
        Build.Label(infor, "Level", string.Empty);
        Build.Label(infor, "Name", string.Empty);
        Build.Child(row, "OffLine");
        row.SetActive(false);
        ui.friendItem = row;
        root.SetActive(true);
        GameHarness.Wait(1);
        return ui;
    }

    [Fact]
    public void AFriendIsInvitedToTheTeamButHisHomeIsTooLow()
    {
        Enter("邀友者");
        Person_RoleInfo.Instance().level = 15;
        using (OtherPlayer other = new OtherPlayer("应邀者"))
        {
            other.EnterScene(1);
            new Friends_SendMessageHandler().addFriend(1, "应邀者", 0);
            other.WaitFor(1702);
            other.Send(1703, new PacketWriter().Long(Person_RoleInfo.Instance().Id));
            Assert.True(GameHarness.RunUntil(delegate { return Find(Friends().getPlayerFriendList(), other.Id) != null; }, 300));
            FriendUI ui = FriendWindow();

            // U7: nothing is sent for no friend chosen; the chosen friend is invited; a level 1 home is not visited
            ui.gameObject.SendMessage("FormTeam");
            Assert.True(ShopTests.Prompted("未选择对象"));
            ui.gameObject.SendMessage("OnSelect", ui.allGrids[0].transform.GetChild(0).gameObject);
            ui.gameObject.SendMessage("FormTeam");
            Assert.Equal("邀友者", other.WaitFor(602).ReadString());
            ui.gameObject.SendMessage("GoHome");
            Assert.True(ShopTests.Prompted("只可进入等级10以上玩家的家园"));
            Assert.False(Home_Ctr.IsAtHome());
            Object.Destroy(ui.gameObject);
        }
    }
}
