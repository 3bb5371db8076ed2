using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

// T. Mail and private messages: through the game's senders, Server, the stand-in and Mail_ResMessageHandler.
[Collection("Game")]
public class MailTests
{
    // Each game in this process plays role 10001 on the same server, so the mail box (a static
    // manager over a file per role) is emptied first.
    public static User EnterWithEmptyMailBox(string name)
    {
        typeof(Mail_DataManager).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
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
