/// <summary>
/// Shop message ids; used uncast as Msg_Id in Shop_ResMessageHandler's switch, so plain ints.
/// </summary>
public class ProtoID
{
    public const int UC_PURCHASE_RECORD = MsgId.MSG_SHOP_PURCHASE_RECORD;          //购买记录 1301
    public const int UC_PURCHASE_COMMODITY = MsgId.MSG_SHOP_PURCHASE_COMMODITY;    //购买商品 1302
    public const int UC_SHOP_ITEM = MsgId.MSG_SHOP_GETSHOPITEM;                    //商店物品 1303
}
