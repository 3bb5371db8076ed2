/*
 * Sends a gift-code redemption request. The code string is serialized to bytes by
 * TypeConversion.StringConversion and sent as a REQ_GET_GIFTCODE message through the Server
 * instance captured when the handler is constructed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Award_SendMessageHandler
{
    private Server sendServer = Server.Instance();

    public Award_SendMessageHandler()
    {
    }
    //兑换激活码
    public  void getRedemptionCodeAward(string strRedemptionCode)
    {
        List<byte> list = new List<byte>();
        TypeConversion.StringConversion(list, strRedemptionCode);
        MsgContent sendMsg = new MsgContent((int)CtoGSMsgID.REQ_GET_GIFTCODE, list.Count, list.ToArray());
        sendServer.SendMessages(sendMsg);
    }
}
