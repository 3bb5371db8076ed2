// The guides' pieces: the six prefabs the UI root holds (MyUI_SceneMgr.guidePrefabs: 0 the button mark, 1 the
// guide kid with its speech bubble, 2-5 the arrows up, down, left, right), UI 89 the guide's end and UI 109 the
// empty layer the guides go under.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterGuide()
	{
		Frames.RegisterPrefab("Host/GuideMark", GuideMark);
		Frames.RegisterPrefab("Host/GuideKid", GuideKid);
		Frames.RegisterPrefab("Host/GuideArrow", GuideArrow);
		Frames.RegisterPrefab("A_NewUIPerfabs/GuideOverUI", GuideOverUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/GuideLayer", GuideLayer);
	}

	public static GameObject[] GuidePrefabs()
	{
		GameObject arrow = Build.Prefab("Host/GuideArrow");
		return new GameObject[] { Build.Prefab("Host/GuideMark"), Build.Prefab("Host/GuideKid"), arrow, arrow, arrow, arrow };
	}

	static GameObject GuideMark()
	{
		return Build.Root("GuideMark");
	}

	static GameObject GuideKid()
	{
		GameObject root = Build.Root("GuideKid");
		RalmeviaGuideKidShow show = root.AddComponent<RalmeviaGuideKidShow>();
		show.chatBg = Build.Add<UISprite>(root, "Bg");
		show.chatLabel = Build.Label(root, "Label", string.Empty);
		show.transMask = Build.Add<UITexture>(root, "Mask");
		show.transMask.gameObject.SetActive(false);
		return root;
	}

	static GameObject GuideArrow()
	{
		GameObject root = Build.Root("GuideArrow");
		root.AddComponent<UISprite>();
		return root;
	}

	static GameObject GuideOverUI()
	{
		GameObject root = Build.Root("GuideOverUI");
		root.AddComponent<MyUI_Id>().Id = 89;
		GuideOverUI ui = root.AddComponent<GuideOverUI>();
		ui.soundName = "GuideOver";
		ui.destroyTime = 0.5f;
		return root;
	}

	static GameObject GuideLayer()
	{
		GameObject root = Build.Root("GuideLayer");
		root.AddComponent<MyUI_Id>().Id = 109;
		return root;
	}
}
