using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// T. Mail and private messages: through the game's senders, Server, the stand-in and Mail_ResMessageHandler,
// and the mail window's own code (MailUI) with the widgets its prefab would give it.
[Collection("Game")]
public class MailTests
{
    // Each game in this process plays role 10001, so the mail box the last game kept on the device
    // (a file per role) is emptied first.
    public static User EnterWithEmptyMailBox(string name)
    {
        string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);
        if (Directory.Exists(dataDir))
        {
            foreach (string dir in Directory.GetDirectories(dataDir, "mail", SearchOption.AllDirectories))
            {
                Directory.Delete(dir, true);
            }
        }
        return GameHarness.EnterMainCity(name);
    }

    static MailPrototype WelcomeMail()
    {
        foreach (MailPrototype mail in Mail_DataManager.GetInstance().GetAllMails().Values)
        {
            return mail;
        }
        return null;
    }



    static UIImageButton ImageButton(GameObject parent, string name)
    {
        UIImageButton button = Build.Child(parent, name).AddComponent<UIImageButton>();
        button.gameObject.AddComponent<BoxCollider>();
        button.target = Build.Label(button.gameObject, "Label", string.Empty).gameObject.AddComponent<UISprite>();
        button.normalSprite = "normal";
        button.disabledSprite = "disabled";
        return button;
    }

    static UIInput Input(GameObject parent, string name)
    {
        UIInput input = Build.Child(parent, name).AddComponent<UIInput>();
        input.label = Build.Label(input.gameObject, "Label", string.Empty);
        return input;
    }

    // A template as a prefab holds it: out of sight until cloned.
    static GameObject Template(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Bubble(string name)
    {
        GameObject go = Template(name);
        go.AddComponent<BoxCollider>();
        Build.Label(go, "Time", string.Empty);
        Build.Label(go, "Content", string.Empty);
        Build.Child(go, "Background");
        return go;
    }

    // UI 73 with the widgets MailUI and its list rows read.
    public static MailUI MailWindow()
    {
        GameObject root = new GameObject("MailUI");
        root.SetActive(false);
        MailUI ui = root.AddComponent<MailUI>();
        ui.basePanel = Build.Child(root, "Base");
        ui.personMsgListPanel = Build.Child(root, "PersonMsgList");
        ui.personMsgGrid = Build.Child(ui.personMsgListPanel, "Grid").AddComponent<UIGrid>();
        ui.systemMailListPanel = Build.Child(root, "SystemMailList");
        ui.systemMailGrid = Build.Child(ui.systemMailListPanel, "Grid").AddComponent<UIGrid>();
        ui.personMsgWritePanel = Build.Child(root, "Write");
        ui.targetNameInput = Input(ui.personMsgWritePanel, "Name");
        ui.targetContentInput = Input(ui.personMsgWritePanel, "Content");
        ui.personMsgContentPanel = Build.Child(root, "PersonMsgContent");
        ui.personMsgContentTitle = Build.Label(ui.personMsgContentPanel, "Title", string.Empty);
        ui.personMsgContentDragPanel = Build.Child(ui.personMsgContentPanel, "Drag").AddComponent<UIDraggablePanel>();
        ui.personMsgContentItemParent = ui.personMsgContentDragPanel.transform;
        ui.personMsgContentLabel = Build.Label(ui.personMsgContentPanel, "Label", string.Empty);
        ui.personMsgReplyInput = Input(ui.personMsgContentPanel, "Reply");
        ui.systemMailContentPanel = Build.Child(root, "SystemMailContent");
        ui.systemMailContentTitle = Build.Label(ui.systemMailContentPanel, "Title", string.Empty);
        ui.systemMailContentTime = Build.Label(ui.systemMailContentPanel, "Time", string.Empty);
        ui.systemMailContentContent = Build.Label(ui.systemMailContentPanel, "Content", string.Empty);
        ui.systemMailContentGrid = Build.Child(ui.systemMailContentPanel, "Grid").AddComponent<UIGrid>();
        ui.getAwardBtn = ImageButton(ui.systemMailContentPanel, "GetAward");
        ui.personMsgContentPanel.SetActive(false);
        ui.systemMailContentPanel.SetActive(false);
        ui.personMsgWritePanel.SetActive(false);
        ui.personMsgBtn = ImageButton(root, "PersonMsgBtn");
        ui.systemMailBtn = ImageButton(root, "SystemMailBtn");
        ui.allSelectBtnLabel = Build.Label(root, "AllSelect", string.Empty);
        ui.allSelectObj = Build.Child(root, "SelectBar").AddComponent<TweenPosition>();
        ui.allSelectObj.to = new Vector3(0, 50, 0);
        ui.allSelectObj.duration = 0.1f;
        ui.allSelectObj.enabled = false;
        ui.allSelectObj.gameObject.SetActive(false);
        ui.allSelectObjMethods = new UITweener.Method[] { UITweener.Method.EaseIn, UITweener.Method.EaseOut };

        GameObject row = Template("ListItem");
        row.AddComponent<BoxCollider>();
        MailListItem item = row.AddComponent<MailListItem>();
        item.titleLabel = Build.Label(row, "Title", string.Empty);
        item.timeLabel = Build.Label(row, "Time", string.Empty);
        item.unReadMark = Build.Child(row, "UnRead");
        item.selectBox = Build.Child(row, "SelectBox");
        item.selectMark = Build.Child(row, "SelectMark");
        ui.listItemPrefab = row;
        ui.personMsgLeftPrefab = Bubble("Left");
        ui.personMsgRightPrefab = Bubble("Right");
        GameObject award = Template("AwardItem");
        AwardItem awardItem = award.AddComponent<AwardItem>();
        awardItem.sprite = Build.Child(award, "Icon").AddComponent<UISprite>();
        awardItem.labelcount = Build.Label(award, "Count", string.Empty);
        ui.awardItemPrefab = award;
        root.SetActive(true);
        GameHarness.Wait(1);
        return ui;
    }

    static void Tap(Component widget)
    {
        widget.gameObject.SendMessage("OnClick");
    }

    static void Tap(MailUI ui, string method)
    {
        ui.gameObject.SendMessage(method);
    }

    [Fact]
    public void TheWindowListsBothBoxesAndReadsASystemMail()
    {
        EnterWithEmptyMailBox("读信人");
        GameHarness.RunUntil(delegate { return WelcomeMail() != null; }, 300);
        MailUI ui = MailWindow();
        // T2: private messages first (none), then the system mail box
        Assert.True(ui.personMsgListPanel.activeSelf);
        Assert.Equal(0, ui.personMsgGrid.transform.childCount);
        Tap(ui, "SelectSystemMail");
        Assert.True(ui.systemMailListPanel.activeSelf);
        Assert.False(ui.systemMailBtn.collider.enabled);
        Transform row = ui.systemMailGrid.transform.GetChild(0);
        Assert.Equal("江湖来信", row.GetComponent<MailListItem>().titleLabel.text);
        Assert.True(row.Find("UnRead").gameObject.activeSelf);

        // T6: the mail, its two potions, and read from now on
        Tap(row);
        Assert.True(ui.systemMailContentPanel.activeSelf);
        Assert.Equal("欢迎来到清河镇，附上金疮药两瓶。", ui.systemMailContentContent.text);
        Assert.Equal("2", ui.systemMailContentGrid.transform.GetChild(0).GetComponent<AwardItem>().labelcount.text);
        Assert.True(ui.getAwardBtn.collider.enabled);
        Assert.Equal(1, WelcomeMail().access);
        Tap(ui, "ReturnSystemMail");
        GameHarness.Wait(1);
        Assert.True(ui.systemMailListPanel.activeSelf);
        Assert.Equal(0, ui.systemMailContentGrid.transform.childCount);
    }

    [Fact]
    public void AConversationOpensWithItsMessages()
    {
        EnterWithEmptyMailBox("聊天人");
        using (OtherPlayer other = new OtherPlayer("来信人"))
        {
            other.Send(1001, new PacketWriter().Byte(0).Long(Person_RoleInfo.Instance().Id).String("好久不见"));
            Assert.True(GameHarness.RunUntil(delegate { return Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id) != null; }, 300));
            MailUI ui = MailWindow();
            // T3: the conversation, a bubble per message, read once opened
            Tap(ui.personMsgGrid.transform.GetChild(0));
            Assert.True(ui.personMsgContentPanel.activeSelf);
            Assert.Equal("来信人", ui.personMsgContentTitle.text);
            Transform bubble = ui.personMsgContentItemParent.GetChild(0);
            Assert.Equal("好久不见", bubble.Find("Content").GetComponent<UILabel>().text);
            Assert.Equal(1, Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id).access);
            Tap(ui, "ReturnPersonMsg");
            Assert.Equal(0, ui.personMsgContentItemParent.childCount);
            Assert.True(ui.personMsgListPanel.activeSelf);
        }
    }

    [Fact]
    public void SelectedMailsAreDeletedOnTheDevice()
    {
        EnterWithEmptyMailBox("删信人");
        GameHarness.RunUntil(delegate { return WelcomeMail() != null; }, 300);
        MailUI ui = MailWindow();
        Tap(ui, "SelectSystemMail");
        // T8: pick every mail, cancel, then pick again and delete
        Tap(ui, "StartDeleteSystemMail");
        GameHarness.RunUntil(delegate { return !ui.allSelectObj.enabled; }, 100);
        Tap(ui, "AllSelect");
        Assert.Equal("反选", ui.allSelectBtnLabel.text);
        Tap(ui, "CancelDelete");
        GameHarness.RunUntil(delegate { return !ui.allSelectObj.gameObject.activeSelf; }, 100);
        Assert.NotNull(WelcomeMail());

        Tap(ui, "StartDeleteSystemMail");
        GameHarness.RunUntil(delegate { return !ui.allSelectObj.enabled; }, 100);
        Tap(ui.systemMailGrid.transform.GetChild(0));
        Tap(ui, "DoDelete");
        Assert.Null(WelcomeMail());
        GameHarness.Wait(1);
        Assert.Equal(0, ui.systemMailGrid.transform.childCount);
    }

    [Fact]
    public void NewMailIsNoticedAndDownloaded()
    {
        EnterWithEmptyMailBox("收信人");
        Assert.True(GameHarness.RunUntil(delegate { return WelcomeMail() != null; }, 300));
        MailItem item = WelcomeMail().mailList[0];
        Assert.Equal("江湖来信", item.mailTitle);
        Assert.Equal(2, item.items[101]);
        Assert.Equal(0, WelcomeMail().access);
        Assert.Equal(1, Mail_DataManager.GetInstance().JudgeIsHaveUnOpenedMailOrMsg());
    }

    [Fact]
    public void AttachmentsGoToTheBagOnce()
    {
        EnterWithEmptyMailBox("取件人");
        GameHarness.RunUntil(delegate { return WelcomeMail() != null; }, 300);
        long mailId = WelcomeMail().mailId;
        int before = Item_Mgr.Instance().GetItemByID(101) == null ? 0 : ((Item)Item_Mgr.Instance().GetItemByID(101)).count;

        new Mail_SendMessageHandler().GetMailItems(mailId);
        Assert.True(GameHarness.RunUntil(delegate { return WelcomeMail().mailList[0].items.Count == 0; }, 300));
        GameHarness.Wait(10);
        Assert.Equal(before + 2, ((Item)Item_Mgr.Instance().GetItemByID(101)).count);
        // in a bag slot as the client numbers them
        Assert.InRange(Item_Mgr.Instance().GetItemByID(101).Slot, 1, BagTests.Role().BagSlots);

        // an emptied mail is not sent again (the sender checks the attachments first)
        new Mail_SendMessageHandler().GetMailItems(mailId);
        GameHarness.Wait(20);
        Assert.Equal(before + 2, ((Item)Item_Mgr.Instance().GetItemByID(101)).count);
    }

    [Fact]
    public void PrivateMessagesGoBothWays()
    {
        EnterWithEmptyMailBox("写信人");
        using (OtherPlayer other = new OtherPlayer("回信人"))
        {
            // T5: to a named player; the sent message is kept in the conversation with that player
            new Mail_SendMessageHandler().SendMailPrivateInfo(Person_RoleInfo.Instance().Id, 1, -1, "回信人", "在吗");
            Assert.True(GameHarness.RunUntil(delegate { return Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id) != null; }, 300));
            Assert.Equal("在吗", Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id).personMsgList[0].mailContent);

            // the other side is told, fetches it, and answers by id (T4 from its side)
            other.WaitFor(1004);
            other.Send(1002, new PacketWriter().Long(0));
            // its welcome mail and this message
            Assert.Equal(2, other.WaitFor(1002).ReadByte());
            other.Send(1001, new PacketWriter().Byte(0).Long(Person_RoleInfo.Instance().Id).String("在"));

            // T1 for a private message: it lands in the conversation keyed by the sender
            Assert.True(GameHarness.RunUntil(delegate { return Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id).personMsgList.Count == 2; }, 300));
            List<MailItem> talk = Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id).personMsgList;
            Assert.Equal("在", talk[1].mailContent);
            Assert.Equal("回信人", talk[1].otherRoleName);
            Assert.Equal(2, Mail_DataManager.GetInstance().JudgeIsHaveUnOpenedMailOrMsg());
        }
    }

    [Fact]
    public void MessagesToNobodyOrToSelfAreRefused()
    {
        EnterWithEmptyMailBox("独行客");
        new Mail_SendMessageHandler().SendMailPrivateInfo(Person_RoleInfo.Instance().Id, 1, -1, "独行客", "自言自语");
        new Mail_SendMessageHandler().SendMailPrivateInfo(Person_RoleInfo.Instance().Id, 1, -1, "无名氏", "有人吗");
        GameHarness.Wait(30);
        // the first never left the client; the server refused the second, so nothing was kept
        Assert.Empty(Mail_DataManager.GetInstance().GetAllPersonMsgs());
    }
}
