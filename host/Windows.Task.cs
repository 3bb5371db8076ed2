// The task windows the game opens itself: UI 31, the story pages a task plays.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterTask()
	{
		Frames.RegisterPrefab("UI/StoryShow", StoryShow);
	}

	// The page text, the page count and the next-page button.
	static GameObject StoryShow()
	{
		GameObject root = Build.Root("StoryShow");
		root.AddComponent<MyUI_Id>().Id = 31;
		StoryShow story = root.AddComponent<StoryShow>();
		story.contentLabel = Build.Label(root, "Content", string.Empty);
		story.pageLabel = Build.Label(root, "Page", string.Empty);
		Build.Button(root, "NextBtn", root, "ClickNextPage");
		return root;
	}
}
