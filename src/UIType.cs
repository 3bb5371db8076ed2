/// <summary>
/// UI ids used by FriendUI.
/// </summary>
public enum UIType
{
    dyn_OnlyContent = 10,       //浮动提示
    FriendUI = 79,              //好友界面
}
