/// <summary>
/// UI ids of the home prison and recruit windows.
/// </summary>
public enum WINDOW_TYPE
{
    WINDOW_NET_VMESSAGE_LOG = 10,   //浮动提示
    WINDOW_MULTI_RECRUIT = 108,     //批量招募结果
    WINDOW_PRISONING = 152,         //空牢房, 关押界面 (Home_PrisionUI)
    WINDOW_QINGSHI = 153,           //牢房详情 (Home_PrisionItem)
}
