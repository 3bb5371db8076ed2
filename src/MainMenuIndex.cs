/// <summary>
/// UI ids opened from the main menu guide (ZhuJieMianGuide).
/// </summary>
public enum MainMenuIndex
{
    Duandi = 64,                //段机密室: 副本选择界面
}
