// The guides' pieces: the six prefabs the UI root holds (MyUI_SceneMgr.guidePrefabs: 0 the button mark, 1 the
// guide kid with its speech bubble, 2-5 the arrows up, down, left, right), UI 89 the guide's end and UI 109 the
// empty layer the guides go under; and the guides the main screen holds.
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

	// On the main screen (UI 1): the main-screen guide, whose icons are the menu buttons its task guides point at
	// (0 equipment, 2 skills, 3 home, 4 formation, 5 forge, 9 arena, 10 dungeons, 11 ranking, 15 mercenaries), each
	// with a spot for the kid and one for the arrow, and a tap on it ends the guide; the task guides: each accepted
	// task with no guide row opens the menu and points at the skill button, and while the dungeon task is on the kid
	// tells its lines when the screen's right side comes up (hidden at home and in a fight).
	static void MainCityGuide(GameObject root)
	{
		ZhuJieMianGuide guide = root.AddComponent<ZhuJieMianGuide>();
		string[] icons = { "Menu/PersonUI", null, "Menu/FightSkill", "HomeBtn", "Menu/TeamUI", "Menu/StrengthenUI", null, null,
			null, "Menu/PvPRankUI", "Menu/OpenDungeon", "Menu/BattleTopUI", null, null, null, "Menu/buttonSoldierUI", null, null, null, null };
		guide.icons = new GameObject[icons.Length];
		guide.kidGuideParents = new GameObject[icons.Length];
		guide.arrowGuideParents = new GameObject[icons.Length];
		for (int i = 0; i < icons.Length; i++)
		{
			if (icons[i] != null)
			{
				GameObject icon = root.transform.Find("AnchorBottom/" + icons[i]).gameObject;
				UIButtonMessage clicked = icon.AddComponent<UIButtonMessage>();
				clicked.target = root;
				clicked.functionName = "ClickedGuideBtn";
				guide.icons[i] = icon;
				guide.kidGuideParents[i] = Build.Child(icon, "Kid");
				guide.arrowGuideParents[i] = Build.Child(icon, "Arrow");
			}
		}
		guide.menu = root.transform.Find("AnchorBottom/BlinkIcon");
		guide.xunbaoKidParent = Build.Child(root, "XunbaoKid").transform;
		guide.DuanjiKidParent = Build.Child(root, "DuanjiKid").transform;

		GameObject skill = guide.icons[2];
		GGBArrow arrow = skill.AddComponent<GGBArrow>();
		arrow.buttonId = RalmeviaGuideButtonID.SkillFirstGuide;
		arrow.type = GameGuideBase.TYPE.Accept;
		arrow.preGuide = skill.AddComponent<GGBMenu>();
		arrow.arrowHost = Build.Prefab("Host/GuideArrow");
		GameObject right = root.transform.Find("AnchorRight").gameObject;
		GGBKid kid = Build.Add<GGBKid>(right, "TaskKid");
		kid.buttonId = RalmeviaGuideButtonID.FubenFirstGuide;
		kid.type = GameGuideBase.TYPE.Awake;
		kid.kidHost = Build.Prefab("Host/GuideKid").GetComponent<RalmeviaGuideKidShow>();
		root.AddComponent<GameGuideAcceptController>();
		right.AddComponent<GameGuideAwakeController>();
	}

	// A window's step guide (BaseUIGuide, kept only while the accepted main task's guide row names its id): the
	// kid's spots, one per line of the row; per step (a path under the window, null for none) the button it
	// unlocks, with a spot for its mark and one for its arrow; those buttons and the window's close button are
	// locked meanwhile; the guide's end shows UI 89.
	static T StepGuide<T>(GameObject root, RalmeviaGuideButtonID id, int kidSpots, params string[] steps) where T : BaseUIGuide
	{
		T guide = root.AddComponent<T>();
		guide.guideId = id;
		guide.showGuideOver = true;
		guide.kidGuideParents = new GameObject[kidSpots];
		for (int i = 0; i < kidSpots; i++)
		{
			guide.kidGuideParents[i] = Build.Child(root, "KidSpot" + i);
		}
		guide.stepEnableBtns = new GameObject[steps.Length];
		guide.buttonGuideParents = new GameObject[steps.Length];
		guide.arrowGuideParents = new GameObject[steps.Length];
		for (int i = 0; i < steps.Length; i++)
		{
			if (steps[i] != null)
			{
				GameObject button = root.transform.Find(steps[i]).gameObject;
				guide.stepEnableBtns[i] = button;
				guide.buttonGuideParents[i] = Build.Child(button, "MarkSpot");
				guide.arrowGuideParents[i] = Build.Child(button, "ArrowSpot");
			}
		}
		Transform close = root.transform.Find("CloseBtn");
		if (close == null)
		{
			close = root.transform.Find("close");
		}
		guide.allBtns = new GameObject[steps.Length + 1];
		guide.stepEnableBtns.CopyTo(guide.allBtns, 0);
		guide.allBtns[steps.Length] = close == null ? null : close.gameObject;
		return guide;
	}

	// The hand a drag guide moves from a cell to its target, carrying the cell's icon.
	static HandAnimGuide GuideHand(GameObject root)
	{
		HandAnimGuide hand = Build.Add<HandAnimGuide>(root, "GuideHand");
		hand.handSprite = Build.Add<UISprite>(hand.gameObject, "Hand");
		hand.itemSprite = Build.Add<UISprite>(hand.gameObject, "Item");
		hand.gameObject.SetActive(false);
		return hand;
	}
}
