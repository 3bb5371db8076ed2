/*
 * Handles mail replies from the server: Start subscribes OnRevMsg to the server's receive event,
 * and OnDestroy unsubscribes. A received Msg can hold several parts. Parts with ids 1001 to 1004
 * are parsed through the shared ReadData reader and passed to Mail_DataManager and the mail UI,
 * and this switch ignores other ids. A 1004 notice records its time and asks for the new items.
 * The 1002 reply then stores them as mails or private messages, 1001 confirms a sent private
 * message and 1003 reports an attachment claim.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 收到邮件客户端服务器的消息后的处理逻辑,
/// 本类继承MonoBehavior只是为了在父类中订阅更新事件，供服务器调用本类的方法
/// </summary>
public class Mail_ResMessageHandler : MonoBehaviour
{
    /** 构造函数 */
    public Mail_ResMessageHandler()
	{
	}

    /** 订阅 */
    void Start()
    {
        Server.Instance().OnRev += OnRevMsg;
    }

    /** 取消订阅 */
    void OnDestroy()
    {
        if (null != Server.Instance())
        {
            Server.Instance().OnRev -= OnRevMsg;
        }
    }

    /** 分发每一条从服务器上收到的数据 */
    void OnRevMsg(Msg msg)
    {
        for (int i = 0; i < msg.Msg_Count; i++)
        {
            switch (msg.msg_content[i].Msg_Id)
            {
                //发送私信
                case 1001:
                    mailSendMessage(msg.msg_content[i].Msg_Content);
                    break;
                case 1002:
                    mailGetNewMail(msg.msg_content[i].Msg_Content);
                    break;
                case 1003:
                    mailGetMailItems(msg.msg_content[i].Msg_Content);
                    break;
                case 1004:
                    mailNewMailNotice(msg.msg_content[i].Msg_Content);
                    break;
            }
        }
    }


    /** 处理发送私信后的消息 */
    void mailSendMessage(byte[] message)
    {
        //先读取服务器返回的数据状态码
        ReadData.Singleton().ChangeMessage(message);
        // The first byte is the result; only on success (0) does the reply carry the recipient's
        // role id, which becomes the key of the saved message.
        byte mainState = ReadData.Singleton().ReadByte();
        if (mainState == 0)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "消息发送成功");
            long otherRoleId = ReadData.Singleton().ReadLong();
            Mail_DataManager.GetInstance().AddTempPersonMsg(otherRoleId);
        }
        else
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "消息发送失败");
        }

        // The pending message is cleared after both outcomes, so a failed send is never stored.
        Mail_DataManager.GetInstance().ClearTempPersonMsg();
    }

    /** 处理接受邮件后的消息 */
    void mailGetNewMail(byte[] message)
    {

        // Adopts the time from the last notice as the fetch time before parsing; it is written by
        // the saves below.
        Mail_DataManager.GetInstance().UpdateLastMailTime();
        ReadData.Singleton().ChangeMessage(message);

        List<MailItem> personMsgItems = new List<MailItem>();
        List<long> personMsgKeys = new List<long>();
        List<MailItem> emailItems = new List<MailItem>();
        List<long> emailKeys = new List<long>();

        // Each entry is read in a fixed order: role id, time, type, name, id, content, award
        // count, then id and count pairs. Reading in any other order would misalign the rest of
        // the message.
        byte itemCount = ReadData.Singleton().ReadByte();
        for (int i = 0; i < itemCount; i++)
        {
            long otherRoleId = ReadData.Singleton().ReadLong();
            long resTime = ReadData.Singleton().ReadLong();
            byte mailType = ReadData.Singleton().ReadByte();
            string otherRoleName = ReadData.Singleton().ReadString();
            long mailId = ReadData.Singleton().ReadLong();
            string mailContent = ReadData.Singleton().ReadString();
            string mailTitle = string.Empty;
            string realMailContent = mailContent;
            // System mail carries title and body in one string split on '#': "Reward#Thanks" gives
            // title "Reward" and body "Thanks", and text after a second '#' is dropped.
            if (mailType == 1)
            {
                string[] strs = mailContent.Split('#');
                mailTitle = strs[0];
                realMailContent = strs[1];
            }

            byte awardCount = ReadData.Singleton().ReadByte();
            Dictionary<int, int> myAwards = new Dictionary<int, int>();
            for (int j = 0; j < awardCount; j++)
            {
                int key = ReadData.Singleton().ReadInt();
                int value = ReadData.Singleton().ReadInt();
                myAwards.Add(key, value);
            }

            //生成新的邮件或私信，并构造成MailItem
            MailItem item = new MailItem();
            item.mailId = mailId;
            item.otherRoleId = otherRoleId;
            item.otherRoleName = otherRoleName;
            item.mailContent = realMailContent;
            item.mailTitle = mailTitle;
            item.mailType = mailType;
            item.resTime = resTime;
            item.items = myAwards;

            // Type 0 goes to private messages keyed by the sender's id, and every other type goes
            // to system mail keyed by its own id.
            if (mailType == 0)
            {
                personMsgItems.Add(item);
                personMsgKeys.Add(otherRoleId);
            }
            else
            {
                emailItems.Add(item);
                emailKeys.Add(mailId);
            }
        }

        // Each add returns early on an empty list, so a batch of one kind does not save an empty
        // batch of the other.
        Mail_DataManager.GetInstance().AddPersonMsgItems(personMsgItems, personMsgKeys);
        Mail_DataManager.GetInstance().AddMailItems(emailItems, emailKeys);

        if(CreateSecondaryUI.Instance() != null)
        {
            // Started after the saves, so it overrides any stop issued by the unread check inside
            // WriteToLocal.
            CreateSecondaryUI.Instance().startNewMailAim();
        }

        bool isNewPersonMsg = false;
        bool isNewMail = false;
        if (personMsgItems.Count != 0 )
        {
            isNewPersonMsg = true;
        }
        if(emailItems.Count != 0)
        {
            isNewMail = true;
        }
        if (MailUI.Instance() == true)
        {
            MailUI.Instance().Refresh(isNewPersonMsg,isNewMail);
        }

    }

    void mailGetMailItems(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        // State 0 means success and is followed by the mail id; states 1 and 2 re-enable the claim
        // button; any other state does nothing.
        byte m_state=ReadData.Singleton().ReadByte();

        //获取道具成功
        if (m_state == 0)
        {
            long mailId = ReadData.Singleton().ReadLong();
            MyUI_SceneMgr.Instance().OpenUI(10, "邮件附件领取成功");
            Mail_DataManager.GetInstance().ClearMailItems(mailId);
        }
        //临时背包里面还有道具
        else if (m_state == 1)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "临时背包内有道具，请整理。");
            if (MailUI.Instance() == true)
            {
                MailUI.Instance().ResetGetAwardBtn();
            }
        }
        //主背包满
        else if (m_state == 2)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "背包已满，请整理。");
            if (MailUI.Instance() == true)
            {
                MailUI.Instance().ResetGetAwardBtn();
            }
        }

    }


    void mailNewMailNotice(byte[] message)
    {

        ReadData.Singleton().ChangeMessage(message);
        long informTime = ReadData.Singleton().ReadLong();
        byte privateMailCount = ReadData.Singleton().ReadByte();
        byte emailCount = ReadData.Singleton().ReadByte();

        // The stored time is later adopted by UpdateLastMailTime when the 1002 reply arrives; the
        // request below sends the same time.
        Mail_DataManager.GetInstance().lastMailInformTime = informTime;
        Mail_SendMessageHandler sender = new Mail_SendMessageHandler();

        //向服务器请求新的邮件和私信
        sender.GetNewInfo(informTime);
    }

}
