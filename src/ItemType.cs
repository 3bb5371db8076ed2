/// <summary>
/// Item kinds as Item.Type holds them (CGlobal.ITEM_TYPE_ITEM_*).
/// </summary>
public enum ItemType
{
    equip = CGlobal.ITEM_TYPE_ITEM_EQUIP,
    fuwen = CGlobal.ITEM_TYPE_ITEM_FUWEN,
}
