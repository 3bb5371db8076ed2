/// <summary>
/// Item_Mgr.getBagState results: 1 temporary bag holds items, 2 bag and temporary bag full.
/// </summary>
public enum ePackage_State
{
    Pack_Temporary = 1,
    Pack_Message = 2,
}
