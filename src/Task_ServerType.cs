/// <summary>
/// isJson flag of Task_RequestServer.MutualTask: 1 sends the action tag (the bought item key).
/// </summary>
public class Task_ServerType
{
    public const int BUY_ITEM = 1;
}
