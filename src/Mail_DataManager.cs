/*
 * Stores the player's system mails and private messages in one XML file per server and role, and
 * keeps them in memory as two dictionaries. System mail groups are keyed by mail id and private
 * message groups by the other role's id. The lazily created singleton builds the file path and
 * loads the file. Each change to the dictionaries is followed by WriteToLocal, which rebuilds the
 * Email and PersonMsg sections and saves the whole file. Loading drops items older than their
 * type's keep time and drops groups left with no items. After each load and save, the unread check
 * starts or stops the new-mail animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;

public class Mail_DataManager
{
    //私信最大保存时间3天(3天前的私信是0)
    private const byte MAIL_PRIVATE_EXIST_DAY = 3;

    //系统邮件最大保存时间5天(5天前的邮件是1)
    private const byte MAIL_EMAIL_EXIST_DAY = 5;

    /// <summary>
    /// Shared document that MailItem.ConvertToXmlElement creates nodes on; ReadFromLoacal replaces
    /// it on every load, and the two section nodes below come from that current instance.
    /// </summary>
    public XmlDocument xmlDoc = new XmlDocument();
    /// <summary>
    /// Set only in ReadFromLoacal; WriteToLocal dereferences both, so the loaded file needs Email
    /// and PersonMsg children under data.
    /// </summary>
    private XmlNode emailRootNode;
    private XmlNode personMsgRootNode;

    private string mailLocalPath;//邮件各项文件的本地存储的目录就为该目录
    private Mail_DataManager()
    {
        string ipAddress = LoginControl.selectedServer.ip;
        // Dots in the server ip are replaced so the address can serve as a folder name.
        ipAddress = ipAddress.Replace(".", CopyReourcesToSandBox.replaceStr);

        // Layout is base path, then the converted ip, then mail, then the role id, and the file is
        // mail.dat inside that folder.
        string mailRoot = UpdateUtils.fileBasePath + ipAddress + "/mail/" + Person_RoleInfo.Instance().Id + "/";
        if (!Directory.Exists(mailRoot))
        {
            Directory.CreateDirectory(mailRoot);
        }
        mailLocalPath = mailRoot + "mail.dat";

        // Loading runs inside the constructor, so the first GetInstance call reads the file and
        // may already touch CreateSecondaryUI.
        ReadFromLoacal();
    }

    /** 单例模式 */
    private static Mail_DataManager m_Instance = null;

    /// <summary>
    /// Returns the cached manager, creating and loading it on first use or after ClearAllData has
    /// reset the field.
    /// </summary>
    public static Mail_DataManager GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new Mail_DataManager();
        }

        return m_Instance;
    }

    /** 将数据写入到文件，以后每次修改玩之后都将调用该接口写入到文件 */
    private void WriteToLocal()
    {
        lock (xmlDoc)
        {
            // The file is rebuilt from the dictionaries on every save: both sections are emptied
            // and refilled, so anything removed from memory also leaves the disk.
            emailRootNode.RemoveAll();
            personMsgRootNode.RemoveAll();

            XmlElement xe = xmlDoc.DocumentElement;
            // The last fetch time is kept as the data element's time attribute and read back on
            // load.
            xe.SetAttribute("time",""+ lastGetMailAndMsgDataTime);

            foreach (KeyValuePair<long, MailPrototype> de1 in mails)
            {
                MailPrototype item = de1.Value;

                XmlElement mail = xmlDoc.CreateElement("mail");
                mail.SetAttribute("id", "" + item.mailId);
                mail.SetAttribute("access", "" + item.access);
                foreach (MailItem mailItem1 in item.mailList)
                {
                    XmlElement mailItem = mailItem1.ConvertToXmlElement();
                    mail.AppendChild(mailItem);
                }
                emailRootNode.AppendChild(mail);
            }

            foreach (KeyValuePair<long, PersonMsgPrototype> de2 in personMsgs)
            {
                PersonMsgPrototype item = de2.Value;

                // Private messages use the same mail element name as system mails; only the
                // enclosing section tells them apart, and the id attribute holds the other role
                // id.
                XmlElement msg = xmlDoc.CreateElement("mail");
                msg.SetAttribute("id", "" + item.personMsgId);
                msg.SetAttribute("access", "" + item.access);
                foreach (MailItem mailItem1 in item.personMsgList)
                {
                    XmlElement mailItem = mailItem1.ConvertToXmlElement();
                    msg.AppendChild(mailItem);
                }
                personMsgRootNode.AppendChild(msg);
            }

            xmlDoc.Save(mailLocalPath);

            // Saving also refreshes the new-mail animation from the updated read flags.
            JudgeIsHaveUnOpenedMailOrMsg();

        }//End of lock(xmlDoc)
    }

    /// <summary>
    /// Appends the still-valid mailItem children of one group to the given list and returns that
    /// same list. Type 0 items are kept for up to 3 days and type 1 items for up to 5; items of any
    /// other type are dropped. Example: an item 3.5 days old has TotalDays 3.5, which is over 3, so
    /// it is skipped as type 0 but kept as type 1.
    /// </summary>
    private List<MailItem> InitDicFrom(XmlNode mailNode, ref List<MailItem> mailItemList )
    {
        XmlNodeList mailItemNodes = mailNode.SelectNodes("mailItem");
        foreach (XmlNode mailItemNode in mailItemNodes)
        {
            MailItem mailItem = new MailItem(mailItemNode);
            DateTime systemTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
            DateTime mailItemTime = TimeControl.SwitchServerTime(mailItem.resTime);
            TimeSpan time = systemTime - mailItemTime;
            if (time.TotalDays <= MAIL_PRIVATE_EXIST_DAY && mailItem.mailType == 0)
            {
                mailItemList.Add(mailItem);
            }
            else if(time.TotalDays <= MAIL_EMAIL_EXIST_DAY && mailItem.mailType == 1 ) 
            {
                mailItemList.Add(mailItem);
            }
        }
        return mailItemList;
    }

    /** 上次邮件获得的时间  */
    private long lastGetMailAndMsgDataTime=0;

    /** 从文件读取数据 */
    public void ReadFromLoacal()
    {
        lock (xmlDoc)
        {
            xmlDoc = new XmlDocument();
            mails.Clear();
            personMsgs.Clear();

            // A missing file is first written as an empty skeleton: data with time 0 holding empty
            // Email and PersonMsg elements, so the load below finds both sections.
            if (!File.Exists(mailLocalPath))
            {
                XmlDocument doc = new XmlDocument();

                XmlDeclaration xd = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(xd);

                XmlElement rootNode = doc.CreateElement("data");
                rootNode.SetAttribute("time", "" + 0);
                doc.AppendChild(rootNode);

                XmlElement emailElement = doc.CreateElement("Email");
                rootNode.AppendChild(emailElement);
                XmlElement privateMsgElement = doc.CreateElement("PersonMsg");
                rootNode.AppendChild(privateMsgElement);

                doc.Save(mailLocalPath);
            }

            xmlDoc.Load(mailLocalPath);

            XmlNodeList nodes = xmlDoc.SelectSingleNode("data").ChildNodes;
            // Throws if the data element lacks a time attribute.
            lastGetMailAndMsgDataTime = long.Parse(xmlDoc.SelectSingleNode("data").Attributes["time"].Value);
            foreach (XmlNode node in nodes)
            {
                if (node.Name == "Email")
                {
                    emailRootNode = node;
                    XmlNodeList mailNodes = node.SelectNodes("mail");
                    foreach (XmlNode mailNode in mailNodes)
                    {
                        MailPrototype mail = new MailPrototype();
                        long mailId = long.Parse(mailNode.Attributes["id"].Value);
                        byte access = byte.Parse(mailNode.Attributes["access"].Value);
                        mail.mailId = mailId;
                        mail.access = access;
                        InitDicFrom(mailNode, ref mail.mailList);
                        // A later group with the same id replaces an earlier one, and a group
                        // whose items all expired is left out, so it vanishes from the file at the
                        // next save.
                        if( mails.ContainsKey(mailId))
                        {
                            mails.Remove(mailId);
                        }
                        if (mail.mailList.Count > 0)
                        {
                            mails.Add(mailId, mail);
                        }
                    }
                }
                else if (node.Name == "PersonMsg")
                {
                    personMsgRootNode = node;
                    XmlNodeList mailNodes = node.SelectNodes("mail");
                    foreach (XmlNode mailNode in mailNodes)
                    {
                        PersonMsgPrototype mail = new PersonMsgPrototype();
                        long mailId = long.Parse(mailNode.Attributes["id"].Value);
                        byte access = byte.Parse(mailNode.Attributes["access"].Value);
                        mail.personMsgId = mailId;
                        mail.access = access;
                        InitDicFrom(mailNode, ref mail.personMsgList);
                        if (personMsgs.ContainsKey(mailId))
                        {
                            personMsgs.Remove(mailId);
                        }
                        if (mail.personMsgList.Count > 0)
                        {
                            personMsgs.Add(mailId, mail);
                        }
                    }
                }
            }

            //下面是在退出游戏之后判断是否有未领取的附近或者是私信，若有则在界面显示
            JudgeIsHaveUnOpenedMailOrMsg();
        }//End of lock(xmlDoc)
    }

    /** 邮件键值对(邮件是批量连接在一起的) */
    private Dictionary<long, MailPrototype> mails = new Dictionary<long, MailPrototype>();

    /// <summary>
    /// Returns the live dictionary rather than a copy; edits made through it are written only when
    /// some other change triggers WriteToLocal.
    /// </summary>
    public Dictionary<long, MailPrototype> GetAllMails()
    {
        return mails;
    }

    /** 获取私人消息 */
    private Dictionary<long, PersonMsgPrototype> personMsgs = new Dictionary<long, PersonMsgPrototype>();

    public Dictionary<long, PersonMsgPrototype> GetAllPersonMsgs()
    {
        return personMsgs;
    }

    public MailPrototype GetMailPrototypeById(long mailId)
    {
        if(mails.ContainsKey(mailId))
        {
            return mails[mailId];
        }

        return null;
    }

    public PersonMsgPrototype GetPersonMsgPrototypeById(long mailId)
    {
        if(personMsgs.ContainsKey(mailId))
        {
            return personMsgs[mailId];
        }

        return null;
    }

    /** 具体获取邮件列表里面的单一邮件 */
    public MailItem GetMailItemByMailIdAndMailItemId( long mailId , long mailItemId )
    {
        // Finds the item inside group mailId whose own mailId equals mailItemId, and returns null
        // if either the group or the item is absent.
        if( ! mails.ContainsKey(mailId))
        {
            return null;
        }

        List<MailItem> mailItems = mails[mailId].mailList;
        for( int i=0 ; i<mailItems.Count ; i++ )
        {
            MailItem mailItem = mailItems[i];
            if (mailItem.mailId == mailItemId)
            {
                return mailItem;
            }
        }
        return null;
    }

    /** 具体获取私信息列表里面的单一邮件 */
    public MailItem GetPersonMsgItemByMailIdAndMailItemId(long personMsgId, long mailItemId)
    {
        if( ! personMsgs.ContainsKey(personMsgId) )
        {
            return null;
        }

        List<MailItem> mailItems = personMsgs[personMsgId].personMsgList;
        for (int i = 0; i < mailItems.Count; i++)
        {
            MailItem mailItem = mailItems[i];
            if (mailItem.mailId == mailItemId)
            {
                return mailItem;
            }
        }
        return null;
    }

    /** 添加邮件记录 */
    public void AddMailItems(List<MailItem> mailItems , List<long> mailKeys )
    {
        // mailItems[i] goes into the group keyed by mailKeys[i], so both lists must have the same
        // length; mismatched input is logged and nothing is stored.
        if (mailItems.Count != mailKeys.Count)
        {
            Debug.Log("长度不一致");
            return;
        }

        if (mailItems.Count == 0)
            return;

        for (int i = 0; i < mailItems.Count; i++)
        {
            Dictionary<long, MailPrototype> dic = mails;
            // An item with the same id already in the group is removed first, so a repeated
            // delivery replaces it instead of adding a second copy.
            MailItem temp = GetMailItemByMailIdAndMailItemId(mailKeys[i], mailItems[i].mailId);
            if (temp != null)
            {
                MailPrototype mail = GetMailPrototypeById(mailKeys[i]);
                mail.mailList.Remove(temp);
            }
            MailPrototype tempMail = GetMailPrototypeById( mailKeys[i] );
            if (tempMail == null)
            {
                tempMail = new MailPrototype();
                tempMail.mailId = mailKeys[i];
                dic.Add(mailKeys[i], tempMail);
            }
            // Adding any item marks the whole group unread again.
            tempMail.access = 0;
            tempMail.mailList.Add(mailItems[i]);
            tempMail.mailList.Sort();
        }

        // One save covers the whole batch.
        WriteToLocal();

    }

    /// <summary>
    /// Groups private messages by the other role's id. An incoming item whose mailId is -1 is
    /// appended but never replaces an existing item and does not mark its group unread.
    /// </summary>
    public void AddPersonMsgItems(List<MailItem> mailItems, List<long> otherRoleIds )
    {
        if(mailItems.Count != otherRoleIds.Count)
        {
            Debug.Log("长度不一致");
            return;
        }

        if (mailItems.Count == 0)
            return;

        for (int i = 0; i < mailItems.Count; i++)
        {
            Dictionary<long, PersonMsgPrototype> dic = personMsgs;
            MailItem temp = GetPersonMsgItemByMailIdAndMailItemId(otherRoleIds[i], mailItems[i].mailId);
            PersonMsgPrototype mail = GetPersonMsgPrototypeById(otherRoleIds[i]);

            // mail is non-null whenever temp is, because temp was found inside that group.
            if (temp != null && temp.mailId != -1)
            {
                mail.personMsgList.Remove(temp);
            }

            if (mail == null)
            {
                mail = new PersonMsgPrototype();
                mail.personMsgId = otherRoleIds[i];
                dic.Add(otherRoleIds[i], mail);
            }
            if (mailItems[i].mailId != -1)
                mail.access = 0;
            mail.personMsgList.Add(mailItems[i]);
        }

        WriteToLocal();
    }

    /** 更新邮件读取状态 */
    public void UpdateMailAccess(long mailKey)
    {
        // Only an unread group changes, so repeated calls on a group that is already read skip the
        // save and the UI refresh.
        MailPrototype mail = GetMailPrototypeById(mailKey);
        if (mail != null && mail.access == 0)
        {
            mail.access = 1;
            WriteToLocal();
            if (MailUI.Instance() == true)
            {
                MailUI.Instance().Refresh(false,true);
            }
        }
    }

    public void UpdatePersonMsgAccess(long personMsgKey)
    {
        PersonMsgPrototype personMsg = GetPersonMsgPrototypeById(personMsgKey);
        if (personMsg != null && personMsg.access == 0)
        {
            personMsg.access = 1;
            WriteToLocal();
            if (MailUI.Instance() == true)
            {
                MailUI.Instance().Refresh(true, false);
            }
        }
    }

    /// <summary>
    /// Unknown ids are skipped; the file is saved even when nothing was removed.
    /// </summary>
    public void DeleteMailByMailIds(List<long> mailKeys)
    {
        for (int i = 0; i < mailKeys.Count; i++)
        {
            MailPrototype mail = GetMailPrototypeById(mailKeys[i]);
            if (mail != null)
            {
                mails.Remove(mail.mailId);
            }
        }

        WriteToLocal();
    }

    public void DeletePersonMsgByMsgIds(List<long> personMsgKeys)
    {
        for (int i = 0; i < personMsgKeys.Count; i++)
        {
            PersonMsgPrototype mail = GetPersonMsgPrototypeById(personMsgKeys[i]);
            if (mail != null)
            {
                personMsgs.Remove(mail.personMsgId);
            }
        }

        WriteToLocal();
    }

    /** 更新上次获取数据的时间 */
    public void UpdateLastGetDataTime(long time)
    {
        lastGetMailAndMsgDataTime = time;
    }

    /** 判断是否有未领取的邮件或者私信
     *  return 0：没有
     *         1：邮件有未领取
     *         2：私信有未领取 */
    public int JudgeIsHaveUnOpenedMailOrMsg()
    {
        // Private messages are checked second, so when both kinds have unread groups the result is
        // 2, not 1. Any nonzero result starts the new-mail animation and zero stops it; nothing
        // happens to the UI if CreateSecondaryUI has no instance.
        int ret = 0;
        foreach (KeyValuePair<long, MailPrototype> de in mails)
        {
            if (0 == de.Value.access)
            {
                ret = 1;
                break;
            }
        }
        foreach (KeyValuePair<long, PersonMsgPrototype> de in personMsgs)
        {
            if (0 == de.Value.access)
            {
                ret = 2;
                break;
            }
        }

        if (CreateSecondaryUI.Instance() != null)
        {
            if (ret != 0)
            {
                CreateSecondaryUI.Instance().startNewMailAim();
            }
            else
            {
                CreateSecondaryUI.Instance().stopNewMailAim();
            }
        }

        return ret;
        }

    /** 当领取邮件附件时 */
    public void ClearMailItems(long mailId)
    {
        // The mail id serves as both group key and item id, matching how system mail is stored on
        // receipt, where an item is keyed by its own id.
        MailItem item = GetMailItemByMailIdAndMailItemId(mailId, mailId);
        item.items.Clear();
        WriteToLocal();
        if (MailUI.Instance() == true)
        {
            MailUI.Instance().Refresh(false,true);
            MailUI.Instance().ReturnSystemMail();
        }
    }

    /** 最后邮件时间 */
    public long lastMailInformTime = 0;
    public void UpdateLastMailTime()
    {
        // Copies the time of the latest new-mail notice into the fetch time; it reaches the file
        // only at the next save.
        lastGetMailAndMsgDataTime = lastMailInformTime;
    }

    /** 当发送私信时，因为需要连接服务器，所以假如先保存私信的一些基本信息字段，
     *  如果返回发送成功则按照该私信进行持久保存。
     *  如果返回发送不成功则只是在返回时提示错误信息即可，不用保存数据 */
    private MailItem tempPersonMsgItem = null;
    /// <summary>
    /// Holds an outgoing private message until the server answers. AddTempPersonMsg then stores it
    /// under the role id that the reply returns, and ClearTempPersonMsg drops it.
    /// </summary>
    public void SaveTempPersonMsg(MailItem personMsgItem)
    {
        tempPersonMsgItem = personMsgItem;
    }
    /// <summary>
    /// SaveTempPersonMsg must have been called since the last clear, because the held item is
    /// dereferenced here.
    /// </summary>
    public void AddTempPersonMsg(long otherRoleId)
    {
        List<MailItem> mailItems = new List<MailItem>();
        tempPersonMsgItem.otherRoleId = otherRoleId;
        mailItems.Add( tempPersonMsgItem );
        List<long> personMsgIds = new List<long>();
        personMsgIds.Add(tempPersonMsgItem.otherRoleId);
        AddPersonMsgItems(mailItems , personMsgIds);

        if (MailUI.Instance() == true)
        {
            MailUI.Instance().Refresh(true, false);
        }
    }

    /** 当发送私信结束后，清除一些临时变量。防止多次点击发送或其他异常行为就保存了许多临时变量 */
    public void ClearTempPersonMsg()
    {
        tempPersonMsgItem = null;
    }

    /** 当切换角色时，邮件客户端需要重新初始化 */
    public void ClearAllData()
    {
        // Only drops the singleton; the next GetInstance builds a new manager with the server and
        // role current at that time and reloads that file.
        m_Instance = null;
    }

}

/// <summary>
/// One system mail group: its key, a read flag (0 unread, 1 after UpdateMailAccess) and its items.
/// </summary>
public class MailPrototype
{
    public long mailId;
    public byte access;
    public List<MailItem> mailList = new List<MailItem>();
}

/// <summary>
/// A group created in AddPersonMsgItems starts at 1 and becomes 0 only when a message with a real
/// id is added.
/// </summary>
public class PersonMsgPrototype
{
    public long personMsgId;
    public byte access = 1; // 表示的是是否已读取，如果有1条没有读取则是1.

    public List<MailItem> personMsgList = new List<MailItem>();
}
