/*
 * Builds shop requests and sends them through the Server instance captured when the handler is
 * created. A purchase carries the commodity id and then the count, each appended by
 * TypeConversion.IntConversion; the shop item request carries an empty payload of length 0.
 */
using System.Collections.Generic;

public class Shop_SendMessageHandler
{
    private Server sendServer = Server.Instance();

    public void PurchaseCommodity(int commodityId, int commodityCount)
    {
        List<byte> message = new List<byte>();
        TypeConversion.IntConversion(message, commodityId);
        TypeConversion.IntConversion(message, commodityCount);

        MsgContent msgContent = new MsgContent(ProtoID.UC_PURCHASE_COMMODITY, message.Count, message.ToArray());
        sendServer.SendMessages(msgContent);
    }
    
        public void GetShopItem ()
    {
        List<byte> message = new List<byte>();

        MsgContent msgContent = new MsgContent(ProtoID.UC_SHOP_ITEM, message.Count, message.ToArray());
        sendServer.SendMessages(msgContent);
    }

}
