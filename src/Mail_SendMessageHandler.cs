/*
 * Builds mail requests as byte payloads and sends them to the server wrapped in MsgContent with
 * ids 1001 to 1003. SendMailPrivateInfo checks the recipient and content locally and parks the
 * message in Mail_DataManager so the server's reply can confirm it, then sends it. GetNewInfo
 * sends a time, and GetMailItems sends a mail id only when the group's first item has attachments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/** 处理客户端发送消息相关的类 */
public class Mail_SendMessageHandler
{
    /** 获取网络服务器实例 */
    private Server sendServer = Server.Instance();

    /** 构造器 */
    public Mail_SendMessageHandler()
	{
	}

    /** 发送私信 ， resRoleId ：接收私信的人***   resRoleName*/
    public void SendMailPrivateInfo(long sendRoleId, byte sendType, long resRoleId, string resRoleName,string content)
    {
        //不能给自己发送私信
        if(resRoleId==Person_RoleInfo.Instance().Id ||
            resRoleName == Person_RoleInfo.Instance().name)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "无法向自己发送私信");
            return;
        }

        //限制发私信人名
        if (resRoleName.Contains("\n") || resRoleName.Contains(" "))
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "收件人名不能包含空格或者换行符");
            return;
        }
        // The name limit uses StringHandle.GetStringCisByteLen, while the content check below uses
        // plain string length.
        if(StringHandle.GetStringCisByteLen(resRoleName) > 10)
        {
            MyUI_SceneMgr.Instance().OpenUI(10,"收件人名不能超过10个字符");
            return;
        }

        //先判断私信内容
        if (content.Length > 250)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "您输入的内容过多");
            return;
        }

        //拼接私信
        MailItem temp = new MailItem();
        temp.otherRoleId = resRoleId;
        temp.otherRoleName = resRoleName;
        temp.mailContent = content;
        temp.mailType = 1;
        temp.resTime = CGlobal.SystemTime;
        Mail_DataManager.GetInstance().SaveTempPersonMsg(temp);

        List<byte> msgInfo = new List<byte>();
        msgInfo.Add(sendType);
        // sendType 0 addresses the recipient by role id and any other value by name; the content
        // string follows either way.
        if (sendType == 0)
            TypeConversion.LongConversion(msgInfo, resRoleId);
        else
            TypeConversion.StringConversion( msgInfo,resRoleName);
        TypeConversion.StringConversion(msgInfo, content);
        MsgContent msgContent = new MsgContent(1001, msgInfo.Count, msgInfo.ToArray());
        sendServer.SendMessages(msgContent);
    }

    /** 请求新的邮件和私信 :CurTimeStap  ：客户端最新时间 */
    public void GetNewInfo(long CurTimeStap)
    {
        List<byte> msgInfo = new List<byte>();
        TypeConversion.LongConversion(msgInfo, CurTimeStap);
        MsgContent msgContent = new MsgContent(1002, msgInfo.Count, msgInfo.ToArray());
        sendServer.SendMessages(msgContent);
    }


    /** 请求领取附件  */
    public void GetMailItems(long mailId)
    {
        //如果附件是空的就无须向服务器发送请求
        MailPrototype tempMailPrototype = Mail_DataManager.GetInstance().GetMailPrototypeById(mailId);
        // Only the first item's attachments are checked, and a group with no attachments sends
        // nothing.
        if (tempMailPrototype.mailList[0].items.Count > 0)
        {
            List<byte> msgInfo = new List<byte>();
            TypeConversion.LongConversion(msgInfo, mailId);
            MsgContent msgContent = new MsgContent(1003, msgInfo.Count, msgInfo.ToArray());
            sendServer.SendMessages(msgContent);
        }
    }

}
