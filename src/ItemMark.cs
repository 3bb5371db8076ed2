/// <summary>
/// Item ids of gold and diamonds in reward lists.
/// </summary>
public enum ItemMark
{
    GOLD = CGlobal.goldItemId,
    MONEY = CGlobal.diamondItemId,
}
