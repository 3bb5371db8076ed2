/// <summary>
/// UI ids used by SaleTool.
/// </summary>
public enum SHOW_UI
{
    SHOW_MESSAGE = 10,          //浮动提示
}
