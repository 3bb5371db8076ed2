/// <summary>
/// UI ids opened by TimerReward; the online reward lives in the 福利 window (FuliUI.onlinePanel).
/// </summary>
public enum UIWindowCreate
{
    UI_TIMEREWARD = (int)UI11.UIB_FULI,
}
