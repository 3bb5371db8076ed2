/// <summary>
/// UI ids used by MailUI; passed uncast to MyUI_SceneMgr.
/// </summary>
public class MyUIType
{
    public const int UI_CommonWarning = 10;     //浮动提示
    public const int UI_Mail = 73;              //短信及邮件界面
}
