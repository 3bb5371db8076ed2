// The daily windows the game opens itself: UI 47, the arrival title; the main screen's scene name, which
// also carries the online timer and its icon; UI 62, the golden eggs after a boss fight or a task;
// UI 58 the ring quest, UI 87 the bounty, and UI 75 the pop-up when a ring or bounty task is done.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterDaily()
	{
		Frames.RegisterPrefab("UI/SceneTitle", SceneTitle);
		Frames.RegisterPrefab("A_NewUIPerfabs/HeroKillReward", HeroKillReward);
		Frames.RegisterPrefab("A_NewUIPerfabs/XinhuanUI", XinhuanUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/ShangjinUI", ShangjinUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DailyChainComplete", DailyChainComplete);
	}

	// UI 58 (with its step guide): the ring count and progress, the target and its map, the stars, the rewards of this ring
	// and of the whole chain, and the refresh / follow / finish / claim / close buttons.
	static GameObject XinhuanUI()
	{
		GameObject root = Build.Root("XinhuanUI");
		root.AddComponent<MyUI_Id>().Id = 58;
		xinhuanShow show = root.AddComponent<xinhuanShow>();
		XinghuanUIGuide guide = root.AddComponent<XinghuanUIGuide>();
		guide.guideId = RalmeviaGuideButtonID.XingHuanGuide;
		guide.isXinghuanUI = true;
		show.completeReward_label1 = Build.Add<UISprite>(root, "Total1");
		show.completeReward_label2 = Build.Add<UISprite>(root, "Total2");
		show.description1 = Build.Label(root, "Description1", string.Empty);
		show.description3 = Build.Label(root, "Description3", string.Empty);
		show.myProgress = Build.Add<UISlider>(root, "Progress");
		show.myProgressText = Build.Label(root, "ProgressText", string.Empty);
		show.ShowCount = Build.Add<UISlicedSprite>(root, "Count1");
		show.ShowCount2 = Build.Add<UISlicedSprite>(root, "Count2");
		show.destination = Build.Label(root, "Destination", string.Empty);
		show.map = Build.Label(root, "Map", string.Empty);
		show.star = new UISlicedSprite[5];
		for (int i = 0; i < 5; i++)
		{
			show.star[i] = Build.Add<UISlicedSprite>(root, "Star" + (i + 1));
		}
		show.afterFiveCircle = Awards(root, "ChainAward");
		show.nowCircle = Awards(root, "RingAward");
		show.lingqu_btn = Build.Add<UISlicedSprite>(Build.Button(root, "ClaimBtn", root, "getPrizeFiveOther"), "Sprite");
		show.wangcheng_btn = ImageButton(root, "FinishBtn", "finish").gameObject;
		show.shuaxing_btn = ImageButton(root, "RefreshBtn", "refresh").gameObject;
		show.grayAtlas = Build.Add<UIAtlas>(root, "GrayAtlas");
		show.colorAtlas = Build.Add<UIAtlas>(root, "ColorAtlas");
		Build.Button(root, "FollowBtn", root, "follow");
		Build.Button(root, "CloseBtn", root, "close");
		return root;
	}

	// UI 87: as the ring quest, with a border per star level, and its step guide.
	static GameObject ShangjinUI()
	{
		GameObject root = Build.Root("ShangjinUI");
		root.AddComponent<MyUI_Id>().Id = 87;
		ShangjinShow show = root.AddComponent<ShangjinShow>();
		root.AddComponent<ShangjinUIGuide>().guideId = RalmeviaGuideButtonID.ShangjinGuide;
		show.countDes = Build.Label(root, "Total", string.Empty);
		show.myProgress = Build.Add<UISlider>(root, "Progress");
		show.myProgressText = Build.Label(root, "ProgressText", string.Empty);
		show.destination = Build.Label(root, "Destination", string.Empty);
		show.map = Build.Label(root, "Map", string.Empty);
		show.normalBorders = new UISprite[5];
		show.selectedBorders = new UISprite[5];
		for (int i = 0; i < 5; i++)
		{
			show.normalBorders[i] = Build.Add<UISprite>(root, "Border" + (i + 1));
			show.selectedBorders[i] = Build.Add<UISprite>(root, "Selected" + (i + 1));
		}
		show.afterFiveCircle = Awards(root, "ChainAward");
		show.nowCircle = Awards(root, "TaskAward");
		show.lingqu_btn = ImageButton(root, "ClaimBtn", "GetExtraPrize");
		show.wangcheng_btn = ImageButton(root, "FinishBtn", "Finish");
		show.shuaxing_btn = ImageButton(root, "RefreshBtn", "Refresh");
		Build.Button(root, "FollowBtn", root, "Follow");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// Five reward cells (icon, count) with their tooltips.
	static AwardItem[] Awards(GameObject parent, string name)
	{
		AwardItem[] items = new AwardItem[5];
		for (int i = 0; i < 5; i++)
		{
			items[i] = Build.Add<AwardItem>(parent, name + (i + 1));
			items[i].sprite = Build.Add<UISprite>(items[i].gameObject, "Icon");
			items[i].labelcount = Build.Label(items[i].gameObject, "Count", string.Empty);
			items[i].gameObject.AddComponent<ClickShowToolTips>();
		}
		return items;
	}

	// A button with its normal and disabled sprites.
	static UIImageButton ImageButton(GameObject parent, string name, string functionName)
	{
		GameObject button = Build.Button(parent, name, parent, functionName);
		UIImageButton image = button.AddComponent<UIImageButton>();
		image.target = Build.Add<UISprite>(button, "Sprite");
		image.normalSprite = "Button_Normal";
		image.disabledSprite = "Button_Disabled";
		return image;
	}

	// UI 75: the ring (xinhuanComplete) or bounty (ShangjinComplete) count done of the total; the
	// one not wanted is removed by who opens it.
	static GameObject DailyChainComplete()
	{
		GameObject root = Build.Root("DailyChainComplete");
		root.AddComponent<MyUI_Id>().Id = 75;
		UISlicedSprite[] digits = new UISlicedSprite[4];
		for (int i = 0; i < 4; i++)
		{
			digits[i] = Build.Add<UISlicedSprite>(root, "Digit" + (i + 1));
		}
		xinhuanComplete ring = root.AddComponent<xinhuanComplete>();
		ring.number_1 = digits[0];
		ring.number_2 = digits[1];
		ring.total_1 = digits[2];
		ring.total_2 = digits[3];
		ring.shangjinLabel = Build.Label(root, "ShangjinLabel", "赏金");
		ShangjinComplete bounty = root.AddComponent<ShangjinComplete>();
		bounty.number_1 = digits[0];
		bounty.number_2 = digits[1];
		bounty.total_1 = digits[2];
		bounty.total_2 = digits[3];
		bounty.xinghuanLabel = Build.Label(root, "XinghuanLabel", "星环");
		Build.Button(root, "ContinueBtn", root, "buttonContinue");
		Build.Button(root, "CloseBtn", root, "buttonColse");
		return root;
	}

	// The town's picture shown on arriving there; it fades and closes itself.
	static GameObject SceneTitle()
	{
		GameObject root = Build.Root("SceneTitle");
		root.AddComponent<MyUI_Id>().Id = 47;
		sceneTitle title = root.AddComponent<sceneTitle>();
		title.pic = Build.Add<UISlicedSprite>(root, "Pic");
		return root;
	}

	// On the main screen (MainCityUI): the scene's name, and the online reward's icon its timer lights
	// (tapped, it opens the welfare window).
	static void MainScreenSceneName(GameObject parent)
	{
		GameObject title = Build.Child(parent, "SceneName");
		title.AddComponent<ShowSceneName>().label = Build.Label(title, "Label", string.Empty);
		TimerReward timer = title.AddComponent<TimerReward>();
		GameObject icon = Build.Button(title, "OnlineReward", title, "ShowReward");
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
