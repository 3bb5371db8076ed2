using System;
using UnityEngine;
using Xunit;

// V. Chat: Chat_SendMessageHandler's rules, the stand-in's channels, and Chat_RecMassageHandler into
// Chat_MessageRecord, with a second player on its own connection.
[Collection("Game")]
public class ChatTests
{
    static int Count(Chat_Message[] record)
    {
        return Array.FindAll(record, delegate(Chat_Message m) { return m != null; }).Length;
    }

    static Chat_Message Last(Chat_Message[] record)
    {
        return record[Count(record) - 1];
    }

    // a fresh game (the account change empties the chat record and the bag), not just after a send
    static void Enter(string name)
    {
        PlayerPrefs.DeleteKey("MaskingWorld");
        ShopTests.EnterWithFreshShop(name);
        Chat_State.Instance().lastSendChatMessageTime = DateTime.Now.AddSeconds(-10);
    }

    [Fact]
    public void SceneChatReachesPlayersInTheScene()
    {
        Enter("说话人");
        using (OtherPlayer other = new OtherPlayer("听众"))
        {
            Assert.True(new Chat_SendMessageHandler().sendChatMessageSend(1, "大家好"));
            PacketReader heard = other.WaitFor(904);
            Assert.Equal(1, heard.ReadByte());
            Assert.Equal(Person_RoleInfo.Instance().Id, heard.ReadLong());

            // V2: the other player's line comes back into this game's scene record
            other.Send(903, new PacketWriter().Byte(1).String("你好"));
            Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatSceneRecord()) == 2; }, 300));
            Chat_Message line = Last(Chat_MessageRecord.getInstance().getChatSceneRecord());
            Assert.Equal("听众", line.roleName);
            Assert.Equal("你好", line.content);
        }
    }

    [Fact]
    public void WorldChatNeedsAHornAndSpendsIt()
    {
        Enter("吆喝人");
        Assert.False(new Chat_SendMessageHandler().sendChatMessageSend(0, "收金疮药"));
        Assert.Equal("您身上没有喇叭道具", Last(Chat_MessageRecord.getInstance().getChatSystemRecord()).content);

        // a horn from the shop (commodity 2, item 47), then the world line goes out and the horn is gone
        ShopMgr.Instance().PurchaseCommodity(2, 1);
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().GetItemByID(47) != null; }, 300));
        Assert.True(new Chat_SendMessageHandler().sendChatMessageSend(0, "收金疮药"));
        Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatWorldRecord()) == 1; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().GetItemByID(47) == null; }, 300));
    }

    [Fact]
    public void SendingIsLimitedToOneLineInThreeSeconds()
    {
        Enter("急性子");
        Chat_SendMessageHandler sender = new Chat_SendMessageHandler();
        Assert.True(sender.sendChatMessageSend(1, "一"));
        Assert.False(sender.sendChatMessageSend(1, "二"));
        Assert.Equal("发送消息过于频繁", Last(Chat_MessageRecord.getInstance().getChatSystemRecord()).content);

        // a gap of over an hour is no flood (the minutes and seconds of the gap alone said it was)
        Chat_State.Instance().lastSendChatMessageTime = DateTime.Now.AddHours(-1).AddSeconds(-1);
        Assert.True(sender.sendChatMessageSend(1, "三"));
        // team chat needs a team
        Chat_State.Instance().lastSendChatMessageTime = DateTime.Now.AddSeconds(-10);
        Assert.False(sender.sendChatMessageSend(2, "四"));
        Assert.Equal("您处于无组队状态", Last(Chat_MessageRecord.getInstance().getChatSystemRecord()).content);
    }

    [Fact]
    public void MaskedWorldChannelIsNotKept()
    {
        Enter("清静者");
        using (OtherPlayer other = new OtherPlayer("喇叭手"))
        {
            GameObject go = new GameObject("ChatMasking");
            Chat_MessageMasking masking = go.AddComponent<Chat_MessageMasking>();
            masking.worldBox = new GameObject("World").AddComponent<CheckButton>();
            masking.worldBox.checkSprite = masking.worldBox.gameObject.AddComponent<UISprite>();
            go.SendMessage("MaskingWorldMessage", true);

            // the other player buys a horn and speaks in the world, then in the scene: only the scene line is kept
            other.Send(1302, new PacketWriter().Int(2).Int(1));
            other.WaitFor(1302);
            other.Send(903, new PacketWriter().Byte(0).String("世界里说"));
            other.Send(903, new PacketWriter().Byte(1).String("场景里说"));
            Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatSceneRecord()) == 1; }, 300));
            Assert.Equal(0, Count(Chat_MessageRecord.getInstance().getChatWorldRecord()));
            Assert.True(SystemSetting_EntityMgr.Instance().GetMaskChannelWorld());
            go.SendMessage("MaskingWorldMessage", false);
            Assert.False(SystemSetting_EntityMgr.Instance().GetMaskChannelWorld());
        }
    }

    [Fact]
    public void LeavingChatStopsTheLines()
    {
        Enter("退聊者");
        using (OtherPlayer other = new OtherPlayer("留守者"))
        {
            new Chat_SendMessageHandler().sendChatLogoutSend();
            Assert.NotNull(other.WaitFor(906));
            other.Send(903, new PacketWriter().Byte(1).String("还在吗"));
            other.WaitFor(904);
            GameHarness.Wait(30);
            Assert.Equal(0, Count(Chat_MessageRecord.getInstance().getChatSceneRecord()));
        }
    }

    [Fact]
    public void BroadcastsGoToTheSystemAndRumourRecords()
    {
        Enter("听广播");
        // V3: an operators' announcement (system) and a rumour
        GameHarness.server.ChatBroadcast(2, "今晚八点停服维护");
        Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatSystemRecord()) == 1; }, 300));
        Assert.Equal("今晚八点停服维护", Last(Chat_MessageRecord.getInstance().getChatSystemRecord()).content);
        GameHarness.server.ChatBroadcast(1, "有人在竹林小径拾得神兵");
        Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatCastRecord()) == 1; }, 300));
        Assert.Equal("有人在竹林小径拾得神兵", Last(Chat_MessageRecord.getInstance().getChatCastRecord()).content);
    }
}
