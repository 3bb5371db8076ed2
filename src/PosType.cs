/// <summary>
/// Equipment slots as the bag numbers them (CGlobal.ITEM_TYPE_EQUIP_*), plus the grid slot of
/// the bag's 3D model, which no item occupies.
/// </summary>
public enum PosType
{
    EP_HAT = CGlobal.ITEM_TYPE_EQUIP_HEAD,
    EP_CHEST = CGlobal.ITEM_TYPE_EQUIP_Chest,
    EP_WEAPON = CGlobal.ITEM_TYPE_EQUIP_WEAPON,
    EP_SHOES = CGlobal.ITEM_TYPE_EQUIP_FOOT,
    EP_BAG_MODEL = -100,
}
