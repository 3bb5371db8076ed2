/// <summary>
/// Item_Mgr.getBagState results: 1 temporary bag holds items.
/// </summary>
public enum BagState
{
    LINSHI_BAG = 1,
}
