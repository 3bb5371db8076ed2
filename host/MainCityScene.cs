// The main city, the scene the teleport table names for scene id 1 (CGlobal.SCENE_NAME, "MainCity02"):
// its camera, its UI root with the main screen (UI 1: the one opened on the way in goes with the Login
// scene) and the model maker; the characters come from the 302 reply.
using UnityEngine;

public static class MainCityScene
{
	public static string Name { get { return CGlobal.SCENE_NAME; } }

	public static void Create()
	{
		Camera main = Build.Root("Main Camera").AddComponent<Camera>();
		main.gameObject.tag = "MainCamera";
		main.gameObject.AddComponent<AudioListener>();
		main.gameObject.AddComponent<SceneCameraControl>();

		Build.Root("DressUp_Mgr").AddComponent<DressUp_Mgr>();

		UiRoot.Create(Build.Root("UI"));
		// the camera and cursor anchor a dragged head goes under (Item_Drag)
		GameObject game = Build.Root("Game");
		Build.Child(game, "Camera").AddComponent<Camera>();
		Build.Child(Build.Child(game, "Cursor"), "Anchor - Center");
		Object.Instantiate(Build.Prefab("A_NewUIPerfabs/MainCityUI"));
	}
}
