// The daily windows the game opens itself: UI 47, the scene title; the main screen's scene name, which
// also carries the online timer and its icon; UI 62, the golden eggs after a boss fight or a task.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterDaily()
	{
		Frames.RegisterPrefab("UI/SceneTitle", SceneTitle);
		Frames.RegisterPrefab("A_NewUIPerfabs/HeroKillReward", HeroKillReward);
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

	// On the main screen (MainCityUI): the scene's name, and the online reward's icon its timer lights.
	static void MainScreenSceneName(GameObject parent)
	{
		GameObject title = Build.Child(parent, "SceneName");
		title.AddComponent<ShowSceneName>().label = Build.Label(title, "Label", string.Empty);
		TimerReward timer = title.AddComponent<TimerReward>();
		GameObject icon = Build.Child(title, "OnlineReward");
		icon.AddComponent<BoxCollider>();
		timer.iconButton = icon.AddComponent<UIImageButton>();
		timer.iconButton.target = Build.Add<UISprite>(icon, "Icon");
		timer.iconBlink = Build.Child(icon, "Blink");
		timer.iconBlink.SetActive(false);
	}

	// UI 62: five eggs, each with its hammer (the swinging sprite under it) and its burst; the boss
	// fight's rating and rewards, or the task's rewards.
	static GameObject HeroKillReward()
	{
		GameObject root = Build.Root("HeroKillReward");
		root.AddComponent<MyUI_Id>().Id = 62;
		Daily_HeroKillReward reward = root.AddComponent<Daily_HeroKillReward>();
		reward.heroKillBgObj = Build.Child(root, "HeroKillBg");
		reward.battleLevel = Build.Add<UISprite>(reward.heroKillBgObj, "Level");
		reward.levelSpriteName = new string[] { "C", "B", "A" };
		reward.rewardMsg = Build.Label(reward.heroKillBgObj, "RewardMsg", string.Empty);
		reward.taskBgObj = Build.Child(root, "TaskBg");
		reward.taskRewardMsg = Build.Label(reward.taskBgObj, "RewardMsg", string.Empty);
		reward.eggSpriteNames = new string[] { "egg", "egg_broken" };
		reward.hammerRotateCenter = new GameObject[5];
		reward.egg = new UISprite[5];
		reward.eggEffects = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			reward.egg[i] = Build.Add<UISprite>(root, "Egg" + (i + 1));
			Build.Button(reward.egg[i].gameObject, "Button", root, "GetEggReward" + (i + 1));
			reward.hammerRotateCenter[i] = Build.Child(root, "Hammer" + (i + 1));
			Build.Add<UISprite>(reward.hammerRotateCenter[i], "Sprite");
			reward.eggEffects[i] = Build.Child(root, "Effect" + (i + 1));
			reward.eggEffects[i].SetActive(false);
		}
		reward.hammerSoundPath = "Sound/Hammer";
		reward.eggSoundPath = "Sound/Egg";
		Build.Button(root, "CloseBtn", root, "Close");
		Build.Button(root, "VipBtn", root, "buttonOpenVIP");
		return root;
	}
}
