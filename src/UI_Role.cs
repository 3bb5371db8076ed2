/// <summary>
/// UI ids of daily activity windows.
/// </summary>
public enum UI_Role
{
    TowerTrial = 45,            //龙城试练
    Daily_DigTreasure = 61,     //开心寻宝挖掘界面
    Samsara = 86,               //九道轮回
}
