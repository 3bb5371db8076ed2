// The main city, the scene the teleport table names for scene id 1 (CGlobal.SCENE_NAME, "MainCity02"):
// its camera, the floor, the scene's music and the model maker; the main screen (UI 1) is the one the
// game opened on the way in, kept with the UI root; the characters come from the 302 reply.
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

		// The ground, tagged Floor: a tap on it walks the player there; the characters stand on its top (y 0).
		GameObject floor = Build.Root("Floor");
		floor.tag = "Floor";
		BoxCollider ground = floor.AddComponent<BoxCollider>();
		ground.size = new Vector3(200f, 1f, 200f);
		ground.center = new Vector3(0f, -0.5f, 0f);
		floor.AddComponent<Click_Floor>();

		// The music the music table names for the role's scene.
		Build.Root("SceneAudio").AddComponent<SceneAudio>();

		Build.Root("DressUp_Mgr").AddComponent<DressUp_Mgr>();

		// the camera and cursor anchor a dragged head goes under (Item_Drag); the floor tap's marker (Click_Floor)
		GameObject game = Build.Root("Game");
		game.tag = "Game";
		game.AddComponent<Input_Click>().PointPrefab = Build.Prefab("Host/ClickPoint").transform;
		Build.Child(game, "Camera").AddComponent<Camera>();
		Build.Child(Build.Child(game, "Cursor"), "Anchor - Center");
	}
}
