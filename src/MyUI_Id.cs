using UnityEngine;

/// <summary>
/// Id holder on each UI window root; MyUI_SceneMgr finds and closes windows by Id. ui_type 1
/// marks a window that closes together with any ui_type 0 window.
/// </summary>
public class MyUI_Id : MonoBehaviour {

	public int Id = 0;
	public int ui_type = 0;
}
