// The daily windows the game opens itself: UI 47, the scene title, which also carries the online timer.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterDaily()
	{
		Frames.RegisterPrefab("UI/SceneTitle", SceneTitle);
	}

	// The scene's name shown on entering the main city.
	static GameObject SceneTitle()
	{
		GameObject root = Build.Root("SceneTitle");
		root.AddComponent<MyUI_Id>().Id = 47;
		ShowSceneName title = root.AddComponent<ShowSceneName>();
		title.label = Build.Label(root, "Label", string.Empty);
		return root;
	}
}
