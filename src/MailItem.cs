/*
 * Holds one system mail or private message and converts it to and from a mailItem element in the
 * local mail file. The XML constructor matches child elements by name, so unknown elements are
 * ignored and missing ones keep their default values. ConvertToXmlElement writes the same names
 * back, creating the nodes on the shared Mail_DataManager document so they can be appended there.
 * GetTimeString formats the receive time against the current server time.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/** 单条邮件或私信 */
public class MailItem
{
    public const byte MAIL_TYPE_PRIVATE_EXIST_DAY = 3;
    public const byte MAIL_TYPE_EMIL_EXIST_DAY = 5;

    public long otherRoleId;
    public string otherRoleName;
    public string mailTitle;
    public string mailContent;
    public byte mailType;
    public long resTime;
    /// <summary>
    /// -1 marks an item with no server id; AddPersonMsgItems never replaces an existing -1 item and
    /// does not mark its group unread for one.
    /// </summary>
    public long mailId = -1;
    public Dictionary<int, int> items = new Dictionary<int, int>();

    public MailItem()
    {
    }

    /** 从本地文件的mailItem节点构造 */
    public MailItem(XmlNode mailItemRoot)
    {
        XmlNodeList children = mailItemRoot.ChildNodes;
        foreach (XmlNode child in children)
        {
            if (child.Name == "sendMailRoleId")
            {
                otherRoleId = long.Parse(child.InnerText);
            }
            if (child.Name == "sendMaileRoleName")
            {
                otherRoleName = child.InnerText;
            }
            if (child.Name == "mailId")
            {
                mailId = long.Parse(child.InnerText);
            }
            if (child.Name == "mailTitle")
            {
                mailTitle = child.InnerText;
            }
            if (child.Name == "mailContent")
            {
                mailContent = child.InnerText;
            }
            if (child.Name == "mailType")
            {
                mailType = byte.Parse(child.InnerText);
            }
            if (child.Name == "Items")
            {
                XmlNodeList itemNodes = child.ChildNodes;
                foreach (XmlNode itemNode in itemNodes)
                {
                    int id = int.Parse(itemNode.Attributes["id"].InnerText);
                    int num = int.Parse(itemNode.InnerText);
                    // Dictionary.Add throws ArgumentException when two item nodes share an id, and
                    // a node without an id attribute throws before that.
                    items.Add(id, num);
                }
            }
            if (child.Name == "resTime")
            {
                resTime = long.Parse(child.InnerText);
            }
        }
    }

    /** 当天显示时:分，否则显示月日 */
    public string GetTimeString()
    {
        DateTime mailTime = TimeControl.SwitchServerTime(resTime);
        string ret = string.Empty;
        DateTime systemTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
        // TimeSpan.Days truncates, so any gap under 24 hours counts as today even across midnight:
        // mail at 23:50 viewed at 00:10 the next day still shows 23:50.
        if ((systemTime - mailTime).Days == 0)
        {
            // Minutes below 10 get a leading zero, giving 9:05 rather than 9:5; the hour is never
            // padded.
            if (mailTime.Minute > 9)
            {
                ret = mailTime.Hour.ToString() + ":" + mailTime.Minute.ToString();
            }
            else
            {
                ret = mailTime.Hour.ToString() + ":0" + mailTime.Minute.ToString();
            }
        }
        else
        {
            ret = mailTime.Month.ToString() + "月" + mailTime.Day.ToString() + "日";
        }
        return ret;
    }

    /** 转换成写入本地文件的mailItem节点 */
    public XmlElement ConvertToXmlElement()
    {
        // Elements must belong to the document they are appended to, so they are created on the
        // manager's xmlDoc; this call creates and loads the manager if none exists yet.
        XmlDocument doc = Mail_DataManager.GetInstance().xmlDoc;
        XmlElement mailItem = doc.CreateElement("mailItem");
        // The id is written both as an attribute and as a mailId child; the constructor reads back
        // only the child.
        mailItem.SetAttribute("id", "" + mailId);

        XmlElement roleIdElement = doc.CreateElement("sendMailRoleId");
        roleIdElement.InnerText = "" + otherRoleId;
        XmlElement roleNameElement = doc.CreateElement("sendMaileRoleName");
        roleNameElement.InnerText = "" + otherRoleName;
        XmlElement mailIdElement = doc.CreateElement("mailId");
        mailIdElement.InnerText = "" + mailId;
        XmlElement titleElement = doc.CreateElement("mailTitle");
        titleElement.InnerText = "" + mailTitle;
        XmlElement contentElement = doc.CreateElement("mailContent");
        contentElement.InnerText = "" + mailContent;
        XmlElement typeElement = doc.CreateElement("mailType");
        typeElement.InnerText = "" + mailType;

        XmlElement itemsElement = doc.CreateElement("Items");
        foreach (KeyValuePair<int, int> de in items)
        {
            XmlElement itemElement = doc.CreateElement("item");
            itemElement.SetAttribute("id", "" + de.Key);
            itemElement.InnerText = "" + de.Value;
            itemsElement.AppendChild(itemElement);
        }

        XmlElement timeElement = doc.CreateElement("resTime");
        timeElement.InnerText = "" + resTime;

        mailItem.AppendChild(roleIdElement);
        mailItem.AppendChild(roleNameElement);
        mailItem.AppendChild(mailIdElement);
        mailItem.AppendChild(titleElement);
        mailItem.AppendChild(contentElement);
        mailItem.AppendChild(typeElement);
        mailItem.AppendChild(itemsElement);
        mailItem.AppendChild(timeElement);
        return mailItem;
    }
}
