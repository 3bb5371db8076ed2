/// <summary>
/// Page and type of the recharge activities in the activity table (page 3): 1 首充, 2 累充,
/// 3 月卡, 4 限时充值.
/// </summary>
public enum CommonActivityType
{
    ACTIVITY_PERTERN_TYPE_1 = 1,
    ACTIVITY_PERTERN_TYPE_2 = 2,
    ACTIVITY_PERTERN_TYPE_3 = 3,
    CLASS_TYPE = 3,
    ACTIVITY_PERTERN_TYPE_4 = 4,
}
