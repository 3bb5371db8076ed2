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

    // The chat window as its prefab gives it: the lines' grid, the line template (a label and the shared sender
    // menu with its four buttons), the small list, and tabs 0 (world), 1 (current) and 3 (system).
    static Chat_Send ChatWindow(out GameObject menu, out GameObject[] tabs)
    {
        GameObject root = new GameObject("ChatUI");
        root.SetActive(false);
        Chat_Send chat = root.AddComponent<Chat_Send>();
        chat.chatGrid = Build.Child(root, "Grid").transform;
        chat.smallTextList = Build.Add<UITextList>(root, "SmallList");
        chat.smallTextList.textLabel = Build.Label(chat.smallTextList.gameObject, "Label", string.Empty);
        chat.smallTextList.textLabel.gameObject.AddComponent<BoxCollider>();
        menu = Build.Child(root, "Operate");
        menu.AddComponent<Chat_Operate>();
        GameObject buttons = Build.Child(menu, "Buttons");
        foreach (string method in new string[] { "FormTeam", "AddFriend", "Talk", "AddBlackFriend" })
        {
            Build.Button(buttons, method, null, method);
        }
        menu.SetActive(false);
        GameObject line = Build.Child(root, "ChatItem");
        line.AddComponent<BoxCollider>();
        Chat_SelectOperate operate = line.AddComponent<Chat_SelectOperate>();
        operate.label = Build.Label(line, "Label", string.Empty);
        operate.label.gameObject.AddComponent<BoxCollider>();
        operate.operateObj = menu;
        line.SetActive(false);
        chat.chatItem = line;
        tabs = new GameObject[4];
        foreach (int stage in new int[] { 0, 1, 3 })
        {
            UITable_Item tab = Build.Add<UITable_Item>(root, "Tab" + stage);
            tab.gameObject.AddComponent<BoxCollider>();
            typeof(UITable_Item).GetField("stage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(tab, stage);
            tab.scrollBar = Build.Add<UIScrollBar>(root, "ScrollBar" + stage);
            tabs[stage] = tab.gameObject;
        }
        root.SetActive(true);
        GameHarness.Wait(2);
        return chat;
    }

    static string[] Lines(Chat_Send chat)
    {
        GameHarness.Wait(2);
        string[] lines = new string[chat.chatGrid.childCount];
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = chat.chatGrid.GetChild(i).GetComponent<Chat_SelectOperate>().label.text;
        }
        return lines;
    }

    [Fact]
    public void ChatTabsShowTheirChannelsRecords()
    {
        Enter("翻页人");
        Assert.True(new Chat_SendMessageHandler().sendChatMessageSend(1, "场景一句"));
        Assert.True(GameHarness.RunUntil(delegate { return Count(Chat_MessageRecord.getInstance().getChatSceneRecord()) == 1; }, 300));
        Chat_State.Instance().lastSendChatMessageTime = DateTime.Now.AddSeconds(-10);
        Assert.False(new Chat_SendMessageHandler().sendChatMessageSend(0, "世界一句"));
        GameObject menu;
        GameObject[] tabs;
        Chat_Send chat = ChatWindow(out menu, out tabs);

        // V4: the world tab opens first (no horn, no world line); then the current and the system channels
        Assert.Empty(Lines(chat));
        tabs[1].SendMessage("OnClick");
        string[] lines = Lines(chat);
        Assert.Single(lines);
        Assert.EndsWith("翻页人:场景一句", lines[0]);
        tabs[3].SendMessage("OnClick");
        lines = Lines(chat);
        Assert.Single(lines);
        Assert.EndsWith("您身上没有喇叭道具", lines[0]);
        UnityEngine.Object.Destroy(chat.gameObject);
    }

    [Fact]
    public void AChatLinesSenderIsInvitedBefriendedAndBlocked()
    {
        Friends_DataManage.getInstance().clearAllFriendsData();
        Enter("点名人");
        Person_RoleInfo.Instance().level = 15;
        using (OtherPlayer other = new OtherPlayer("被点者"))
        {
            other.EnterScene(1);
            GameObject menu;
            GameObject[] tabs;
            Chat_Send chat = ChatWindow(out menu, out tabs);
            tabs[1].SendMessage("OnClick");
            other.Send(903, new PacketWriter().Byte(1).String("有人组队吗"));
            Assert.True(GameHarness.RunUntil(delegate { return chat.chatGrid.childCount == 1; }, 300));
            GameObject line = chat.chatGrid.GetChild(0).gameObject;
            GameHarness.Wait(1);

            // V5: the line's menu acts on its sender; losing the selection hides it
            line.SendMessage("OnClick");
            Assert.True(menu.activeSelf);
            menu.SendMessage("OnSelect", false);
            Assert.False(menu.activeSelf);

            line.SendMessage("OnClick");
            menu.transform.Find("Buttons/FormTeam").gameObject.SendMessage("OnClick");
            Assert.False(menu.activeSelf);
            Assert.Equal("点名人", other.WaitFor(602).ReadString());
            line.SendMessage("OnClick");
            menu.transform.Find("Buttons/AddFriend").gameObject.SendMessage("OnClick");
            Assert.Equal("点名人", FriendName(other.WaitFor(1702)));
            line.SendMessage("OnClick");
            menu.transform.Find("Buttons/AddBlackFriend").gameObject.SendMessage("OnClick");
            Assert.True(GameHarness.RunUntil(delegate { return Friends_DataManage.getInstance().getPlayerBlackList().Count == 1; }, 300));
            Assert.Equal(other.Id, Friends_DataManage.getInstance().getPlayerBlackList()[0].id);
            UnityEngine.Object.Destroy(chat.gameObject);
        }
    }

    static string FriendName(PacketReader notice)
    {
        notice.ReadLong();
        return notice.ReadString();
    }
}
