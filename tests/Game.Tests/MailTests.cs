/*
 * Tests of the mail window and private messages, driven by tapping the game's own UI. Each test
 * first calls EnterWithEmptyMailBox, which deletes the mail folders kept on disk and then enters
 * the main city. System-mail tests wait until WelcomeMail finds the mail that arrives, then open
 * window 73 through OpenMail and tap paths inside it. Message tests use an OtherPlayer that sends
 * packets such as 1001 and 1002 and waits for 1004. Checks read both the window's widgets and
 * Mail_DataManager, so a test can fail on either the shown state or the stored state.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Mail and private messages: the mail window (UI 73) opened from the main screen, through the game's
// senders, Server, the stand-in and Mail_ResMessageHandler.
[Collection("Game")]
public class MailTests
{
    // Each game in this process plays role 10001, so the mail box the last game kept on the device
    // (a file per role) is emptied first.
    public static User EnterWithEmptyMailBox(string name)
    {
        // The process id is part of the path, so only folders written by games in this same test
        // process are cleared.
        string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);
        // Before the first game in the process, the root may not exist, and
        // Directory.GetDirectories would throw DirectoryNotFoundException on a missing directory.
        if (Directory.Exists(dataDir))
        {
            // Every folder named mail is matched at any depth, so each role's box is found
            // wherever it sits under the root.
            foreach (string dir in Directory.GetDirectories(dataDir, "mail", SearchOption.AllDirectories))
            {
                // Passing true deletes the folder's contents too; without it a folder that is not
                // empty would throw an IOException.
                Directory.Delete(dir, true);
            }
        }
        // Clearing has to come before this call, because entering the city is when the game would
        // read the box kept on disk.
        return GameHarness.EnterMainCity(name);
    }

    static MailPrototype WelcomeMail()
    {
        // Returns whatever the collection yields first, picking no key; this is only meaningful
        // while the box holds a single system mail. It returns null once the box is empty, which
        // the delete test checks.
        foreach (MailPrototype mail in Mail_DataManager.GetInstance().GetAllMails().Values)
        {
            return mail;
        }
        return null;
    }

    // UI 73 from the main screen's mail button.
    static MailUI OpenMail()
    {
        GameHarness.TapMenu("buttonMail");
        return GameHarness.Window(73).GetComponent<MailUI>();
    }

    [Fact]
    public void TheWindowListsBothBoxesAndReadsASystemMail()
    {
        EnterWithEmptyMailBox("读信人");
        // The result is not asserted here, so a mail that never arrives shows up as a failure at
        // the row lookup further on.
        GameHarness.RunUntil(delegate { return WelcomeMail() != null; }, 300);
        MailUI ui = OpenMail();
        // Private messages first (none), then the system mail box
        Assert.True(ui.personMsgListPanel.activeSelf);
        Assert.Equal(0, ui.personMsgGrid.transform.childCount);
        GameHarness.Tap(ui, "Base/SystemMailBtn");
        Assert.True(ui.systemMailListPanel.activeSelf);
        Assert.False(ui.systemMailBtn.collider.enabled);
        Transform row = ui.systemMailGrid.transform.GetChild(0);
        Assert.Equal("江湖来信", row.GetComponent<MailListItem>().titleLabel.text);
        Assert.True(row.Find("UnRead").gameObject.activeSelf);

        // The mail, its two potions, and read from now on
        GameHarness.Tap(row.gameObject);
        Assert.True(ui.systemMailContentPanel.activeSelf);
        Assert.Equal("欢迎来到清河镇，附上金疮药两瓶。", ui.systemMailContentContent.text);
        Assert.Equal("2", ui.systemMailContentGrid.transform.GetChild(0).GetComponent<AwardItem>().labelcount.text);
        // The access value starts at 0 on arrival, as NewMailIsNoticedAndDownloaded checks, and
        // becomes 1 once the mail is opened.
        Assert.Equal(1, WelcomeMail().access);
        GameHarness.Tap(ui, "SystemMailContent/BackBtn");
        Assert.True(ui.systemMailListPanel.activeSelf);
        // Going back empties the content grid, so the next mail opened does not show rows left
        // from this one.
        Assert.Equal(0, ui.systemMailContentGrid.transform.childCount);
    }

    [Fact]
    public void AttachmentsAreTakenIntoTheBag()
    {
        EnterWithEmptyMailBox("取件人");
        GameHarness.RunUntil(delegate { return WelcomeMail() != null; }, 300);
        // The bag count is taken first, so the +2 check holds whatever the bag already held.
        int before = ShopTests.Count(101);
        MailUI ui = OpenMail();
        GameHarness.Tap(ui, "Base/SystemMailBtn");
        GameHarness.Tap(ui.systemMailGrid.transform.GetChild(0).gameObject);

        // The two potions go to a bag slot as the client numbers them, and the mail is emptied
        GameHarness.Tap(ui, "SystemMailContent/GetAwardBtn");
        // The mail's own item list must empty before the bag grows; these are two separate waits
        // because they update separately.
        Assert.True(GameHarness.RunUntil(delegate { return WelcomeMail().mailList[0].items.Count == 0; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == before + 2; }, 300));
        // xUnit's InRange includes both ends, so any slot from 1 up to BagSlots passes.
        Assert.InRange(Item_Mgr.Instance().GetItemByID(101).Slot, 1, BagTests.Role().BagSlots);
    }

    [Fact]
    public void AConversationIsReadAndAnswered()
    {
        EnterWithEmptyMailBox("聊天人");
        using (OtherPlayer other = new OtherPlayer("来信人"))
        {
            // The fields go in this order: a byte, then this role's id as the target, then the
            // text.
            other.Send(1001, new PacketWriter().Byte(0).Long(Person_RoleInfo.Instance().Id).String("好久不见"));
            Assert.True(GameHarness.RunUntil(delegate { return Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id) != null; }, 300));
            MailUI ui = OpenMail();
            // The conversation, a bubble per message, read once opened
            GameHarness.Tap(ui.personMsgGrid.transform.GetChild(0).gameObject);
            Assert.True(ui.personMsgContentPanel.activeSelf);
            Assert.Equal("来信人", ui.personMsgContentTitle.text);
            Assert.Equal("好久不见", ui.personMsgContentItemParent.GetChild(0).Find("Content").GetComponent<UILabel>().text);
            Assert.Equal(1, Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id).access);

            // The answer goes to the other player and stays in the conversation
            ui.personMsgReplyInput.text = "别来无恙";
            GameHarness.Tap(ui, "PersonMsgContent/SendBtn");
            Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("消息发送成功"); }, 300));
            // Index 0 holds the received message and index 1 the reply appended after it.
            Assert.Equal("别来无恙", Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id).personMsgList[1].mailContent);
            // Waits until the other player receives 1004 about the reply.
            other.WaitFor(1004);
            GameHarness.Tap(ui, "PersonMsgContent/BackBtn");
            Assert.Equal(0, ui.personMsgContentItemParent.childCount);
            Assert.True(ui.personMsgListPanel.activeSelf);
        }
    }

    [Fact]
    public void ANewMessageIsWrittenToANamedPlayer()
    {
        EnterWithEmptyMailBox("写信人");
        using (OtherPlayer other = new OtherPlayer("回信人"))
        {
            MailUI ui = OpenMail();
            // To a named player; the sent message is kept in the conversation with that player
            GameHarness.Tap(ui, "Base/WriteBtn");
            ui.targetNameInput.text = "回信人";
            ui.targetContentInput.text = "在吗";
            GameHarness.Tap(ui, "Write/SendBtn");
            Assert.True(ui.personMsgListPanel.activeSelf);
            Assert.True(GameHarness.RunUntil(delegate { return Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id) != null; }, 300));
            Assert.Equal("在吗", Mail_DataManager.GetInstance().GetPersonMsgPrototypeById(other.Id).personMsgList[0].mailContent);
            Assert.Equal("回信人", ui.personMsgGrid.transform.GetChild(0).GetComponent<MailListItem>().titleLabel.text);

            // the other side is told, fetches it: its welcome mail and this message
            other.WaitFor(1004);
            other.Send(1002, new PacketWriter().Long(0));
            Assert.Equal(2, other.WaitFor(1002).ReadByte());
        }
    }

    [Fact]
    public void SelectedMailsAreDeletedOnTheDevice()
    {
        EnterWithEmptyMailBox("删信人");
        GameHarness.RunUntil(delegate { return WelcomeMail() != null; }, 300);
        MailUI ui = OpenMail();
        GameHarness.Tap(ui, "Base/SystemMailBtn");
        // Pick every mail, cancel, then pick one and delete
        GameHarness.Tap(ui, "SystemMailList/DeleteBtn");
        // These waits are not asserted, so a select bar that never changes state is caught only by
        // the asserts that follow.
        GameHarness.RunUntil(delegate { return !ui.allSelectObj.enabled; }, 100);
        GameHarness.Tap(ui, "SelectBar/AllSelectBtn");
        // After all mails are selected, the all-select button's label switches to "反选".
        Assert.Equal("反选", ui.allSelectBtnLabel.text);
        GameHarness.Tap(ui, "SelectBar/CancelBtn");
        GameHarness.RunUntil(delegate { return !ui.allSelectObj.gameObject.activeSelf; }, 100);
        // Cancelling the selection must not remove anything.
        Assert.NotNull(WelcomeMail());

        GameHarness.Tap(ui, "SystemMailList/DeleteBtn");
        GameHarness.RunUntil(delegate { return !ui.allSelectObj.enabled; }, 100);
        GameHarness.Tap(ui.systemMailGrid.transform.GetChild(0).gameObject);
        GameHarness.Tap(ui, "SelectBar/DeleteBtn");
        // There is no wait before this check, because deleting acts on the client's data at once.
        Assert.Null(WelcomeMail());
        Assert.Equal(0, ui.systemMailGrid.transform.childCount);
    }

    [Fact]
    public void NewMailIsNoticedAndDownloaded()
    {
        EnterWithEmptyMailBox("收信人");
        Assert.True(GameHarness.RunUntil(delegate { return WelcomeMail() != null; }, 300));
        MailItem item = WelcomeMail().mailList[0];
        Assert.Equal("江湖来信", item.mailTitle);
        // The items are keyed by item id; here item 101 has a count of 2.
        Assert.Equal(2, item.items[101]);
        Assert.Equal(0, WelcomeMail().access);
        // The welcome mail, still unopened, is counted as one.
        Assert.Equal(1, Mail_DataManager.GetInstance().JudgeIsHaveUnOpenedMailOrMsg());
        Assert.True(CreateSecondaryUI.Instance().newMailAndMessage.activeSelf);
    }

    [Fact]
    public void MessagesToNobodyOrToSelfAreRefused()
    {
        EnterWithEmptyMailBox("独行客");
        MailUI ui = OpenMail();
        GameHarness.Tap(ui, "Base/WriteBtn");
        ui.targetNameInput.text = "独行客";
        ui.targetContentInput.text = "自言自语";
        GameHarness.Tap(ui, "Write/SendBtn");
        // Sending to oneself is refused without a wait, while an unknown name needs a server reply
        // before its prompt appears.
        Assert.True(ShopTests.Prompted("无法向自己发送私信"));
        GameHarness.Tap(ui, "Base/WriteBtn");
        ui.targetNameInput.text = "无名氏";
        ui.targetContentInput.text = "有人吗";
        GameHarness.Tap(ui, "Write/SendBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("消息发送失败"); }, 300));
        // Neither refused message leaves a conversation behind.
        Assert.Empty(Mail_DataManager.GetInstance().GetAllPersonMsgs());
    }
}
