/// <summary>
/// UI ids used by the friend handlers.
/// </summary>
public enum MyUIName
{
    SystemNotice = 10,          //浮动提示
}
