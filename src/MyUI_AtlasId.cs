using UnityEngine;

/// <summary>
/// Names the icon id range an atlas prefab covers; MyUI_SceneMgr.GetAtlas picks the first atlas
/// whose inclusive range holds the id.
/// </summary>
public class MyUI_AtlasId : MonoBehaviour {

	public UIAtlas uiAtlas;
	public int startID;
	public int endID;
}
