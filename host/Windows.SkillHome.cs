// The home's windows the game opens itself: UI 108 the several mercenaries just recruited, one egg
// each (Home_MultiRecruit, EggScript), and UI 152 the empty prison's window (Home_PrisionUI) with
// the players to capture and the enemies.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterSkillHome()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/Home_MultiRecruit", MultiRecruit);
		Frames.RegisterPrefab("A_NewUIPerfabs/Home_PrisionUI", PrisionUI);
	}

	static GameObject MultiRecruit()
	{
		GameObject root = Build.Root("Home_MultiRecruit");
		root.AddComponent<MyUI_Id>().Id = 108;
		Home_MultiRecruit ui = root.AddComponent<Home_MultiRecruit>();
		Build.Button(root, "CloseBtn", root, "Close");
		ui.parentGrid = Build.Add<UIGrid>(root, "Grid");

		// the egg a tap breaks: the hammer swings, the egg shakes and breaks, the head shows
		GameObject egg = Build.Button(root, "Egg", null, "Break");
		EggScript script = egg.AddComponent<EggScript>();
		script.headObj = Build.Child(egg, "Head");
		script.merheadSp = Build.Add<UISlicedSprite>(script.headObj, "MerHead");
		script.merGradeSp = Build.Add<UISlicedSprite>(script.headObj, "MerGrade");
		script.egg = Build.Add<UISprite>(Build.Child(egg, "EggParent"), "Egg");
		script.eggAnimSp = new string[] { "egg01", "egg02" };
		script.eggEffect = Build.Child(egg, "Effect");
		script.eggEffect.SetActive(false);
		script.hammerRotateCenter = Build.Child(egg, "Hammer");
		script.hammerRotateCenter.SetActive(false);
		script.hammerSoundPath = "Effect/hammer";
		script.eggSoundPath = "Effect/egg";
		egg.SetActive(false);
		ui.eggGameObj = egg;
		return root;
	}

	static GameObject PrisionUI()
	{
		GameObject root = Build.Root("Home_PrisionUI");
		root.AddComponent<MyUI_Id>().Id = 152;
		Home_PrisionUI ui = root.AddComponent<Home_PrisionUI>();
		Build.Button(root, "CloseBtn", root, "Close");
		ui.prisionLevel = Build.Label(root, "Level", string.Empty);
		ui.upgradeInfos = new UILabel[] {
			Build.Label(root, "Current", string.Empty), Build.Label(root, "Next", string.Empty), Build.Label(root, "Cost", string.Empty) };
		ui.upgradeTimeLabels = new UILabel[] { Build.Label(root, "TimeTitle", string.Empty), Build.Label(root, "Time", string.Empty) };
		GameObject upgrade = Build.Button(root, "UpgradeBtn", root, "UpgradeOrSpeedUp");
		ui.upgradeButton = upgrade.AddComponent<UIImageButton>();
		ui.upgradeButton.target = Build.Add<UISprite>(upgrade, "Background");
		Build.Label(upgrade, "Label", "升级");
		ui.waitingResponse = Build.Child(root, "Waiting");

		ui.availableGrid = Build.Add<UIGrid>(root, "AvailableGrid");
		ui.availablePlayer = PrisonPlayer(ui.availableGrid.gameObject, root, "CatchAvailablePlayer");
		ui.enemyGrid = Build.Add<UIGrid>(root, "EnemyGrid");
		ui.enemyPlayer = PrisonPlayer(ui.enemyGrid.gameObject, root, "Revenge");
		return root;
	}

	// One player of the prison's lists: head, level and name; a tap sends the player's object.
	static GameObject PrisonPlayer(GameObject grid, GameObject window, string functionName)
	{
		GameObject player = Build.Button(grid, "Player", window, functionName);
		GameObject infor = Build.Child(player, "Infor");
		Build.Add<UISprite>(infor, "BG_Touxiang");
		Build.Label(infor, "dengji", string.Empty);
		Build.Label(infor, "mingzi", string.Empty);
		return player;
	}
}
