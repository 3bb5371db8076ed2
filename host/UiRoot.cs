// The UI root, built once and kept through loads: MyUI_SceneMgr, the UI camera (tagged "UICamera"),
// the listener used when sound is off, and the overlays: the chat bubbles over players (HUDControl),
// the icon carried in a drag (MyUI_Cursor), the success stamp (SuccessAim); CreateWindow puts tips
// under the root.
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
		mgr.myHUDText = Windows.HeadChat();
		mgr.dyfont = new UIFont[0];

		root.AddComponent<CreateWindow>();
		Build.Child(root, "HUD").AddComponent<HUDControl>();
		GameObject cursor = Build.Child(root, "Cursor");
		Build.Add<UISprite>(cursor, "Icon");
		cursor.AddComponent<MyUI_Cursor>().uiCamera = mgr.myCamera;
		GameObject stamp = Build.Child(root, "SuccessAim");
		UISprite aim = Build.Add<UISprite>(stamp, "Sprite");
		aim.gameObject.SetActive(false);
		stamp.AddComponent<SuccessAim>().aimSprite = aim;
		return mgr;
	}
}

// On the views the game opens on the Login scene for the city and keeps across the load (the main
// screen, the login reward): they stay with the UI root, as the rest of the UI.
public class KeptOnLoad : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
