/// <summary>
/// UI ids passed to MyUI_SceneMgr.OpenUI from the team member menu.
/// </summary>
public class Menu {

	public class INDEX {
		public const int INDEX_SCENE_NOTICE = 10;			//提示信息
	}
}
