/// <summary>
/// Activity table type of the limit-time recharge activity.
/// </summary>
public enum RECURSIVE_TYPE
{
    LIMIT = 4,
}
