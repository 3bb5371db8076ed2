/// <summary>
/// UI ids used by the 福利 and 符文 reward windows.
/// </summary>
public enum UI11
{
    UIB_EQUIP_COMPOSE = 5,          //强化/合成界面 (EquipChangeManage)
    UIB_VIPDETAILS = 76,            //VIP界面
    UIB_FU_WEN_EN_COURAGE = 81,     //符文升级奖励
    UIB_RECHAR_ESONG = 94,          //充值送界面 (RechargeJsUI)
    UIB_FULI = 151,                 //福利界面 (FuliUI)
}
