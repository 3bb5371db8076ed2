/// <summary>
/// UI id of the floating tip; passed uncast to MyUI_SceneMgr.OpenUI(int, string).
/// </summary>
public class EMessageType
{
    public const int Tishi = 10;    //提示
}
