/// <summary>
/// UI ids used by the sign-in and reward windows.
/// </summary>
public enum eMyUI_Name
{
    ShowMessageView = 10,       //浮动提示
    Daily_SignIn = 59,          //每日签到
    HeroKillReward = 62,        //翻牌奖励
    VIP = 76,                   //VIP界面
    DailyTaskReward = 85,       //任务奖励
    NewerGiftCue = 150,         //新手礼包提示 (opened by no code)
}
