using System.Collections.Generic;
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
}
