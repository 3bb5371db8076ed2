/// <summary>
/// UI ids used by the recharge screens; passed uncast to MyUI_SceneMgr.
/// </summary>
public class UI_SceneDefine
{
    public const int PROMPT_UI = 10;        //浮动提示
    public const int RECHARGE_UI = 37;      //充值界面
    public const int VIP_TEQUAN_UI = 76;    //VIP特权界面
}
