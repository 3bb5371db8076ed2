// The UI root each scene holds: MyUI_SceneMgr, the UI camera (tagged "UICamera") and the
// listener used when sound is off.
using UnityEngine;

public static class UiRoot
{
	public static MyUI_SceneMgr Create(GameObject parent)
	{
		GameObject root = Build.Child(parent, "UI Root");
		MyUI_SceneMgr mgr = root.AddComponent<MyUI_SceneMgr>();

		GameObject cam = Build.Child(root, "Camera");
		cam.tag = "UICamera";
		mgr.myCamera = cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		mgr.parent = root.transform;

		mgr.AudioTmp = Build.Child(root, "AudioTmp");
		AudioListener faraway = mgr.AudioTmp.AddComponent<AudioListener>();
		faraway.enabled = false;

		// Item grades 1 to 6.
		mgr.fontColor = new Color[6];
		for (int i = 0; i < 6; i++)
		{
			mgr.fontColor[i] = GlobalFunc.GetItemGradeColor(i + 1);
		}
		mgr.npcNameColor = Color.yellow;
		mgr.playerNameColor = Color.green;
		mgr.otherPlayerNameColor = Color.white;
		mgr.npcNameTint = Color.black;
		mgr.playerNameTint = Color.black;
		mgr.otherPlayerNameTint = Color.black;
		mgr.NamePrefab = Build.Prefab("Host/Name").transform;
		mgr.levelUpPrefab = Build.Prefab("Host/LevelUp");
		mgr.directionArrow = Build.Prefab("Host/DirectionArrow");
		mgr.BattleNum = Build.Prefab("Host/BattleNum").transform;
		mgr.BattleString = Build.Prefab("Host/BattleString").transform;
		mgr.guidePrefabs = Windows.GuidePrefabs();
		mgr.myHUDText = Windows.HeadChat(root);
		mgr.dyfont = new UIFont[0];
		return mgr;
	}
}
