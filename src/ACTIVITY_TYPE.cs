/// <summary>
/// Activity table page of the limit-time recharge activity (same row as CommonActivityType 3/4).
/// </summary>
public enum ACTIVITY_TYPE
{
    RECURSIVE = 3,
}
