using System;
using UnityEngine;
using Xunit;

// Chat: the main screen's chat window, through Chat_SendMessageHandler's rules, the stand-in's channels,
// and Chat_RecMassageHandler into Chat_MessageRecord, with a second player on its own connection.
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
        GameHarness.EnterMainCity(name);
        Chat_State.Instance().lastSendChatMessageTime = DateTime.Now.AddSeconds(-10);
    }

    // the chat window's part at that path (AnchorBottom/Chat/Panel/…)
    static GameObject Part(string path)
    {
        return CreateSecondaryUI.Instance().chatBegin.Find("Panel/" + path).gameObject;
    }

    // the lines the window shows
    static string[] Lines()
    {
        GameHarness.Wait(2);
        Transform grid = Chat_Send.Instance().chatGrid;
        string[] lines = new string[grid.childCount];
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = grid.GetChild(i).GetComponent<Chat_SelectOperate>().label.text;
        }
        return lines;
    }

    static void Say(string text)
    {
        Part("Input").GetComponent<UIInput>().text = text;
        GameHarness.Tap(Part("SendBtn"));
    }

    [Fact]
    public void AWorldLineNeedsAHornAndOneLineInThreeSeconds()
    {
        Enter("吆喝人");
        // The chat slides in; with no horn the world line is refused
        GameHarness.TapMenu("OpenChat");
        GameHarness.Wait(30);
        Assert.Equal(Vector3.zero, Part("").transform.localPosition);
        Say("收金疮药");
        Assert.Equal("您身上没有喇叭道具", Last(Chat_MessageRecord.getInstance().getChatSystemRecord()).content);
        Assert.Equal(0, Count(Chat_MessageRecord.getInstance().getChatWorldRecord()));

        // with horns the line goes out, shows on the world tab, and spends one
        BagTests.Give(47, 2);
        Say("收金疮药");
        Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatWorldRecord()) == 1; }, 300));
        string[] lines = Lines();
        Assert.EndsWith("吆喝人:收金疮药", lines[lines.Length - 1]);
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().getItemCountByID(47) == 1; }, 300));
        Say("再收");
        Assert.Equal("发送消息过于频繁", Last(Chat_MessageRecord.getInstance().getChatSystemRecord()).content);

        // a gap of over an hour is no flood (the minutes and seconds of the gap alone said it was)
        Chat_State.Instance().lastSendChatMessageTime = DateTime.Now.AddHours(-1).AddSeconds(-1);
        Say("再收");
        Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatWorldRecord()) == 2; }, 300));
    }

    // The input shows NGUI's prompt while empty, also after a line went out; a send then sends nothing
    [Fact]
    public void AnEmptyLineIsNotSentBeforeOrAfterALine()
    {
        Enter("无言者");
        BagTests.Give(47, 2);
        GameHarness.TapMenu("OpenChat");
        UILabel input = Part("Input").GetComponent<UIInput>().label;
        Assert.Equal("亲，在这里输入^-^", input.text);
        GameHarness.Tap(Part("SendBtn"));
        Say("收金疮药");
        Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatWorldRecord()) == 1 && Item_Mgr.Instance().getItemCountByID(47) == 1; }, 300));
        Assert.Equal("收金疮药", Last(Chat_MessageRecord.getInstance().getChatWorldRecord()).content);
        GameHarness.Wait(1);
        Assert.Equal("亲，在这里输入^-^", input.text);
        Chat_State.Instance().lastSendChatMessageTime = DateTime.Now.AddSeconds(-10);
        GameHarness.Tap(Part("SendBtn"));
        GameHarness.Wait(30);
        Assert.Equal(1, Count(Chat_MessageRecord.getInstance().getChatWorldRecord()));
        Assert.Equal(1, Item_Mgr.Instance().getItemCountByID(47));
    }

    [Fact]
    public void SceneChatComesOnTheCurrentTab()
    {
        Enter("说话人");
        using (OtherPlayer other = new OtherPlayer())
        {
            long id = other.Enter(43, "听众", 1);
            Assert.True(GameHarness.RunUntil(delegate { return Pve_Mgr.Instance().GetPlayerById(id) != null; }, 300));
            GameHarness.Tap(Part("Tab1"));
            // The other player's scene line, in the record, over his head and on the tab
            other.Send(903, new PacketWriter().Byte(1).String("你好"));
            Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatSceneRecord()) == 1; }, 300));
            Assert.Equal("听众", Last(Chat_MessageRecord.getInstance().getChatSceneRecord()).roleName);
            Assert.Equal("你好", Pve_Mgr.Instance().GetPlayerById(id).pivot.hudText.entries[0].text);
            Assert.EndsWith("听众:你好", Lines()[0]);
        }
    }

    // A team line reaches each member of the sender's team, and a member's reaches the leader
    [Fact]
    public void TeamChatReachesTheTeam()
    {
        Enter("领队人");
        Person_RoleInfo.Instance().level = 15;
        using (OtherPlayer other = new OtherPlayer("跟队人"))
        {
            other.EnterScene(1);
            Team_SendMessage.InviteTeamNumber(other.Id, other.Name, "清河镇", 1);
            other.WaitFor(602);
            other.Send(603, new PacketWriter());
            Assert.True(GameHarness.RunUntil(delegate { return Team_Mgr.Instance().IsHaveTeam(); }, 100));
            Part("Channel").GetComponent<UIPopupList>().selection = "组队";
            Say("集合");
            PacketReader line = other.WaitFor(904);
            Assert.Equal(2, line.ReadByte());
            line.ReadLong();
            Assert.Equal("领队人", line.ReadString());
            line.ReadByte();
            Assert.Equal("集合", line.ReadString());
            other.Send(903, new PacketWriter().Byte(2).String("收到"));
            Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatPartyRecord()) == 2; }, 300));
            Assert.Equal("跟队人", Last(Chat_MessageRecord.getInstance().getChatPartyRecord()).roleName);
        }
    }

    [Fact]
    public void MaskedWorldChannelIsNotKept()
    {
        Enter("清静者");
        using (OtherPlayer other = new OtherPlayer("喇叭手"))
        {
            // The world box ticked
            GameHarness.Tap(Part("Masking/World"));
            Assert.True(SystemSetting_EntityMgr.Instance().GetMaskChannelWorld());

            // the other player buys a horn and speaks in the world, then in the scene: only the scene line is kept
            other.Send(1302, new PacketWriter().Int(2).Int(1));
            other.WaitFor(1302);
            other.Send(903, new PacketWriter().Byte(0).String("世界里说"));
            other.Send(903, new PacketWriter().Byte(1).String("场景里说"));
            Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatSceneRecord()) == 1; }, 300));
            Assert.Equal(0, Count(Chat_MessageRecord.getInstance().getChatWorldRecord()));
            GameHarness.Tap(Part("Masking/World"));
            Assert.False(SystemSetting_EntityMgr.Instance().GetMaskChannelWorld());
        }
    }

    [Fact]
    public void LeavingChatStopsTheLinesUntilTheNextChatLogin()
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

            // a new sign-in's main screen starts its chat, which logs in (901): the lines come again
            GameHarness.SignInAgain();
            other.Send(903, new PacketWriter().Byte(1).String("回来了"));
            Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatSceneRecord()) == 1; }, 300));
        }
    }

    [Fact]
    public void BroadcastsGoToTheSystemAndRumourRecords()
    {
        Enter("听广播");
        // An operators' announcement (system), which scrolls over the screen, and a rumour
        GameHarness.server.ChatBroadcast(2, "今晚八点停服维护");
        Assert.True(GameHarness.RunUntil(delegate { return Last(Chat_MessageRecord.getInstance().getChatSystemRecord()).content == "今晚八点停服维护"; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return Chat_Send.Instance().promptLabel.text == "今晚八点停服维护"; }, 30));
        GameHarness.server.ChatBroadcast(1, "有人在竹林小径拾得神兵");
        Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatCastRecord()) == 1; }, 300));
        Assert.Equal("有人在竹林小径拾得神兵", Last(Chat_MessageRecord.getInstance().getChatCastRecord()).content);
    }

    [Fact]
    public void ChatTabsShowTheirChannelsRecords()
    {
        Enter("翻页人");
        // a line on the current channel, chosen from the channel list, then one on the world's
        UIPopupList channel = Part("Channel").GetComponent<UIPopupList>();
        channel.selection = "当前";
        Say("场景一句");
        Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatSceneRecord()) == 1; }, 300));
        Chat_State.Instance().lastSendChatMessageTime = DateTime.Now.AddSeconds(-10);
        channel.selection = "世界";
        Say("世界一句");

        // The world tab first (no world line, only the system's: the arrival, the refusal); then the current and
        // the system channels
        string[] lines = Lines();
        Assert.Equal(new string[] { "到达清河镇", "您身上没有喇叭道具" }, Array.ConvertAll(lines, delegate(string line) { return line.Substring(line.IndexOf(':') + 1); }));
        GameHarness.Tap(Part("Tab1"));
        lines = Lines();
        Assert.Single(lines);
        Assert.EndsWith("翻页人:场景一句", lines[0]);
        GameHarness.Tap(Part("Tab3"));
        lines = Lines();
        Assert.EndsWith("您身上没有喇叭道具", lines[lines.Length - 1]);
    }

    [Fact]
    public void AChatLinesSenderIsInvitedBefriendedWrittenToAndBlocked()
    {
        Friends_DataManage.getInstance().clearAllFriendsData();
        Enter("点名人");
        Person_RoleInfo.Instance().level = 15;
        using (OtherPlayer other = new OtherPlayer("被点者"))
        {
            other.EnterScene(1);
            GameHarness.Tap(Part("Tab1"));
            other.Send(903, new PacketWriter().Byte(1).String("有人组队吗"));
            Assert.True(GameHarness.RunUntil(delegate { return Chat_Send.Instance().chatGrid.childCount == 1; }, 300));
            GameObject line = Chat_Send.Instance().chatGrid.GetChild(0).gameObject;
            GameObject menu = Part("Operate");
            GameHarness.Wait(1);

            // The line's menu acts on its sender; losing the selection hides it
            GameHarness.Tap(line);
            Assert.True(menu.activeSelf);
            menu.SendMessage("OnSelect", false);
            Assert.False(menu.activeSelf);

            GameHarness.Tap(line);
            GameHarness.Tap(Part("Operate/Buttons/FormTeam"));
            Assert.False(menu.activeSelf);
            Assert.Equal("点名人", other.WaitFor(602).ReadString());
            GameHarness.Tap(line);
            GameHarness.Tap(Part("Operate/Buttons/AddFriend"));
            PacketReader asked = other.WaitFor(1702);
            asked.ReadLong();
            Assert.Equal("点名人", asked.ReadString());
            GameHarness.Tap(line);
            GameHarness.Tap(Part("Operate/Buttons/Talk"));
            Assert.Equal("被点者", GameHarness.Window(73).GetComponent<MailUI>().targetNameInput.text);
            GameHarness.Tap(line);
            GameHarness.Tap(Part("Operate/Buttons/AddBlackFriend"));
            Assert.True(GameHarness.RunUntil(delegate { return Friends_DataManage.getInstance().getPlayerBlackList().Count == 1; }, 300));
            Assert.Equal(other.Id, Friends_DataManage.getInstance().getPlayerBlackList()[0].id);
        }
    }
}
