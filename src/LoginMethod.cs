/// <summary>
/// Login channel PlateformConnect fixes: Duoku, loginType 8 as Person_Message tests it (0 is the
/// guest login).
/// </summary>
public enum LoginMethod
{
    DUOKU = 8,
}
