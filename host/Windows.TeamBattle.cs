// The fight's assets the game loads itself: the battle scene Battle_Ctr builds (Host/BattleScene), the
// monster of the first dungeon (Monster/monster_201), UI 44 the fight screen with the blood bars, UI 12
// the award panel, the gate left where the last monster fell (DynamicPrefab/mainCityGate), and UI 53/54
// the camera guides of the first fight (raise/lower, zoom), and the numbers and words that float up from
// a fighter that is hit (the UI root's BattleNum, BattleString).
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterTeamBattle()
	{
		Frames.RegisterPrefab("Host/BattleScene", BattleScene);
		Frames.RegisterPrefab("Monster/monster_201", Monster);
		Frames.RegisterPrefab("A_NewUIPerfabs/Battle_UIScene", BattleUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/Battle_AwardPanel", AwardPanel);
		Frames.RegisterPrefab("DynamicPrefab/mainCityGate", Gate);
		Frames.RegisterPrefab("A_NewUIPerfabs/BattleHighGuide", HighGuide);
		Frames.RegisterPrefab("A_NewUIPerfabs/BattleScaleGuide", ScaleGuide);
		Frames.RegisterPrefab("Host/BattleNum", BattleNum);
		Frames.RegisterPrefab("Host/BattleString", BattleString);
	}

	// A damage or heal number: the sign, then up to seven digits.
	static GameObject BattleNum()
	{
		GameObject root = Build.Root("BattleNum");
		Battle_Num num = root.AddComponent<Battle_Num>();
		num.numRoot = root;
		num.pics = new Transform[8];
		for (int i = 0; i < num.pics.Length; i++)
		{
			num.pics[i] = Build.Add<UISprite>(root, "Pic" + i).transform;
		}
		return root;
	}

	// A word (dodge, critical, counter) shown as one sprite.
	static GameObject BattleString()
	{
		GameObject root = Build.Root("BattleString");
		Battle_Str str = root.AddComponent<Battle_Str>();
		str.strRoot = root;
		str.pics = new Transform[] { Build.Add<UISprite>(root, "Pic0").transform };
		return root;
	}

	// UI 53: the swipe hint (down and up arrows, the hand) and the guide kid's place.
	static GameObject HighGuide()
	{
		GameObject root = Build.Root("BattleHighGuide");
		root.AddComponent<MyUI_Id>().Id = 53;
		BattleHighGuide guide = root.AddComponent<BattleHighGuide>();
		guide.down = Build.Add<UISprite>(root, "Down").gameObject;
		guide.up = Build.Add<UISprite>(root, "Up").gameObject;
		guide.hand = Build.Add<UISprite>(root, "Hand").gameObject;
		guide.kidGuideParent = Build.Child(root, "Kid").transform;
		guide.helpInfor = "上下滑动可以调整战斗视角";
		return root;
	}

	// UI 54: the pinch hint, two pairs of arrows on each side, and the guide kid's place.
	static GameObject ScaleGuide()
	{
		GameObject root = Build.Root("BattleScaleGuide");
		root.AddComponent<MyUI_Id>().Id = 54;
		BattleScaleGuide guide = root.AddComponent<BattleScaleGuide>();
		guide.leftRightParent = Build.Child(root, "LeftRight");
		guide.leftLeftParent = Build.Child(root, "LeftLeft");
		guide.rightLeftParent = Build.Child(root, "RightLeft");
		guide.rightRightParent = Build.Child(root, "RightRight");
		guide.leftRightArrow = Build.Add<UISprite>(guide.leftRightParent, "Arrow").gameObject;
		guide.leftLeftArrow = Build.Add<UISprite>(guide.leftLeftParent, "Arrow").gameObject;
		guide.rightLeftArrow = Build.Add<UISprite>(guide.rightLeftParent, "Arrow").gameObject;
		guide.rightRightArrow = Build.Add<UISprite>(guide.rightRightParent, "Arrow").gameObject;
		guide.kidGuideParent = Build.Child(root, "Kid").transform;
		guide.helpInfor = "双指缩放可以拉近镜头";
		return root;
	}

	// Battle scene 1: each group's nine cells (1..9, 5 in the middle) register with Battle_Ctr when it is
	// made; the camera spots Center<self row>-<enemy row> its camera control turns to.
	static GameObject BattleScene()
	{
		GameObject root = Build.Root("BattleScene");
		root.AddComponent<Battle_Scene>().Id = 1;
		for (int group = 0; group < 2; group++)
		{
			Battle_Zhenfa zhenfa = Build.Add<Battle_Zhenfa>(root, group == 0 ? "Self" : "Enemy");
			zhenfa.Id = group;
			for (int cell = 1; cell <= 9; cell++)
			{
				Battle_Matrix matrix = Build.Add<Battle_Matrix>(zhenfa.gameObject, cell.ToString());
				matrix.index = cell;
				matrix.zf = zhenfa;
				// rows of three, the groups 8 apart facing each other
				int row = (cell - 1) / 3;
				int column = (cell - 1) % 3;
				float z = group == 0 ? -2f - 2f * row : 2f + 2f * row;
				matrix.transform.localPosition = new Vector3(2f * column - 2f, 0f, z);
			}
		}

		GameObject cam = Build.Child(root, "Camera");
		BattleCameraControl control = cam.AddComponent<BattleCameraControl>();
		GameObject centers = Build.Child(root, "Centers");
		control.centerParent = centers.transform;
		control.definedDistance = new float[9];
		control.definedHeight = new float[9];
		control.definedAngle = new float[9];
		for (int i = 0; i < 9; i++)
		{
			Build.Child(centers, "Center" + (i / 3 + 1) + "-" + (i % 3 + 1));
			control.definedDistance[i] = 8.3f;
			control.definedHeight[i] = 4.26f;
		}
		cam.AddComponent<MySmoothFollow>();
		return root;
	}

	// A monster walking the dungeon, which is also its fighter: it patrols, closes in on the player and
	// starts the fight (PVE_State), and plays the fight (Battle_Obj).
	static GameObject Monster()
	{
		GameObject root = Build.Root("monster_201");
		Bundles.AddAttackClip(root.AddComponent<Animation>());
		root.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		Battle_Obj fighter = root.AddComponent<Battle_Obj>();
		fighter.MoveSpeed = 9f;
		fighter.anchorBottom = Build.Child(root, "Bottom").transform;
		fighter.anchorMiddle = Build.Child(root, "Middle").transform;
		fighter.anchorTop = Build.Child(root, "Top").transform;
		root.AddComponent<AutoPatrol>();
		root.AddComponent<PVE_State>();
		return root;
	}

	// UI 44: the skill banners, the round digits, the names, the two groups' health, the camera-reset and
	// skip buttons; the blood bars follow the fighters under its UIFollow.
	static GameObject BattleUI()
	{
		GameObject root = Build.Root("Battle_UIScene");
		root.AddComponent<MyUI_Id>().Id = 44;
		root.AddComponent<UIAnchor>();
		Battle_UIScene ui = root.AddComponent<Battle_UIScene>();
		ui.Left = SkillBanner(root, "Left");
		ui.Right = SkillBanner(root, "Right");
		ui.h1 = Build.Add<UISlicedSprite>(root, "H1");
		ui.h2 = Build.Add<UISlicedSprite>(root, "H2");
		ui.sceneName = Build.Label(root, "SceneName", string.Empty);
		ui.selfName = Build.Label(root, "SelfName", string.Empty);
		ui.enemyName = Build.Label(root, "EnemyName", string.Empty);
		ui.resetButton = Build.Button(root, "ResetBtn", root, "BattleCameraReset");
		ui.skipBatButton = Build.Button(root, "SkipBtn", root, "EndBattle");

		BloodValueProgress blood = root.AddComponent<BloodValueProgress>();
		blood.selfProgress = Build.Add<UISlider>(root, "SelfProgress");
		blood.enemyProgress = Build.Add<UISlider>(root, "EnemyProgress");
		blood.selfAllValue = Digits(root, "SelfValue");
		blood.enemyAllValue = Digits(root, "EnemyValue");

		UIFollow follow = Build.Add<UIFollow>(root, "UIFollow");
		follow.Blood = BloodBar(root).transform;
		return root;
	}

	static Battle_UIMove SkillBanner(GameObject parent, string name)
	{
		Battle_UIMove banner = Build.Add<Battle_UIMove>(parent, name);
		banner.skillName = Build.Label(banner.gameObject, "SkillName", string.Empty);
		banner.final = Build.Child(banner.gameObject, "Final").transform;
		banner.gameObject.SetActive(false);
		return banner;
	}

	// current health in the first half, the greatest in the second, five digits each
	static UISprite[] Digits(GameObject parent, string name)
	{
		GameObject holder = Build.Child(parent, name);
		UISprite[] digits = new UISprite[10];
		for (int i = 0; i < digits.Length; i++)
		{
			digits[i] = Build.Add<UISprite>(holder, "Digit" + i);
		}
		return digits;
	}

	// The bar UIFollow clones for each fighter (kept inactive, as a template).
	static GameObject BloodBar(GameObject parent)
	{
		GameObject bar = Build.Child(parent, "BloodBar");
		UIPosConvert convert = bar.AddComponent<UIPosConvert>();
		convert.Name = Build.Label(bar, "Name", string.Empty);
		ProgressAnim anim = Build.Add<ProgressAnim>(bar, "Bar");
		anim.progress = anim.gameObject.AddComponent<UISlider>();
		convert.BarBlood = anim.progress;
		ShowDifBar show = bar.AddComponent<ShowDifBar>();
		show.batTag = Build.Label(bar, "Tag", string.Empty);
		show.tagColors = new Color[] { Color.green, Color.blue, Color.red, Color.yellow };
		show.bg = Build.Add<UISprite>(bar, "Bg");
		show.fg = Build.Add<UISprite>(bar, "Fg");
		show.fgSpriteNames = new string[] { "blood_green", "blood_red" };
		BuffShowCtr buffs = bar.AddComponent<BuffShowCtr>();
		buffs.buffSprite = Build.Add<UISprite>(bar, "Buff");
		buffs.debuffSprite = Build.Add<UISprite>(bar, "Debuff");
		buffs.buffBorderSprite = Build.Add<UISprite>(bar, "BuffBorder");
		buffs.debuffBorderSprite = Build.Add<UISprite>(bar, "DebuffBorder");
		bar.SetActive(false);
		return bar;
	}

	// UI 12: won or lost, the reward lines and item cells, the mercenaries' wuhun.
	static GameObject AwardPanel()
	{
		GameObject root = Build.Root("Battle_AwardPanel");
		root.AddComponent<MyUI_Id>().Id = 12;
		Battle_AwardPanel panel = root.AddComponent<Battle_AwardPanel>();
		panel.grid = Build.Add<UIGrid>(root, "Grid");
		panel.prefab = AwardCell(root);
		panel.woman = Build.Add<UITexture>(root, "Woman");
		panel.chengGong = Build.Add<UITexture>(root, "ChengGong");
		panel.shiBai = Build.Add<UITexture>(root, "ShiBai");
		panel.describe_battleText = Build.Label(root, "Describe", string.Empty);
		panel.merNameLabel = Build.Label(root, "MerName", string.Empty);
		panel.merWuhunLabel = Build.Label(root, "MerWuhun", string.Empty);
		panel.AwardItemAnim_ctrl = panel.grid.gameObject.AddComponent<TweenPosition>();
		panel.Success_Obj = Build.Child(root, "Success");
		panel.Fail_Obj = Build.Child(root, "Fail");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// one reward item: its icon, count and grade frame
	static GameObject AwardCell(GameObject parent)
	{
		GameObject cell = Build.Child(parent, "AwardItem");
		AwardItem item = cell.AddComponent<AwardItem>();
		item.sprite = Build.Add<UISprite>(cell, "Icon");
		item.labelcount = Build.Label(cell, "Count", string.Empty);
		item.levelSprite = Build.Add<UISprite>(cell, "Border");
		cell.SetActive(false);
		return cell;
	}

	static GameObject Gate()
	{
		GameObject root = Build.Root("mainCityGate");
		root.AddComponent<BoxCollider>();
		return root;
	}
}
