// Scene "Home", loaded on top of the city (Home_Ctr.LoadHome) and shown and hidden with its root:
// Home_Ctr with the buildings (tavern, lingxiu hall, two prisons) and their name boards, the camera
// spot it moves the main camera to, the home's own camera a drag turns (HomeCameraControl), the
// prisons' view (Home_PrisionCtr), the home's screen (Home_MainUI) and its guide (HomeUIGuide).
using UnityEngine;

public static class HomeScene
{
	public const string Name = "Home";

	public static void Create()
	{
		GameObject root = Build.Root("Home");
		Home_Ctr home = root.AddComponent<Home_Ctr>();
		home.HomeCam = Build.Child(root, "HomeCam");
		GameObject homeCamera = Build.Child(root, "HomeCamera");
		homeCamera.AddComponent<Camera>();
		homeCamera.AddComponent<HomeCameraControl>().target = Build.Child(root, "HomeCenter").transform;

		// the tavern and the lingxiu hall: a click opens their window (UI 50, UI 13)
		GameObject tavern = Build.Child(root, "JiuGuan");
		tavern.AddComponent<Home_Wine>();
		GameObject hall = Build.Child(root, "LingXiuDian");
		hall.AddComponent<Home_Xinfa>();
		GameObject tavernBoard = Build.Child(root, "JiuGuanName");
		GameObject hallBoard = Build.Child(root, "LingXiuDianName");

		Home_PrisionCtr prisons = Build.Add<Home_PrisionCtr>(root, "Prisions");
		prisons.homeCenter = Build.Child(prisons.gameObject, "HomeCenter").transform;
		prisons.modelParents = new Transform[2];
		prisons.prisionNames = new UILabel[2];
		prisons.prisionInfos = new UILabel[2];
		prisons.prisions = new Home_PrisionUpdate[2];
		prisons.prisionItem = new Home_Product[4];
		GameObject[] prisonBoards = new GameObject[2];
		Collider[] colliders = new Collider[4];
		for (int i = 0; i < 2; i++)
		{
			// the model's name ends with the prison's number (OperatePrision)
			GameObject prison = Build.Button(prisons.gameObject, "Prison" + (i + 1), prisons.gameObject, "OperatePrision");
			prisons.prisions[i] = prison.AddComponent<Home_PrisionUpdate>();
			prisons.modelParents[i] = Build.Child(prison, "Model").transform;
			colliders[2 + i] = prison.collider;

			prisonBoards[i] = Build.Child(prisons.gameObject, "PrisonName" + (i + 1));
			prisons.prisionNames[i] = Build.Label(prisonBoards[i], "Label", string.Empty);
			prisons.prisionInfos[i] = Build.Label(prisonBoards[i], "Info", string.Empty);
			// the chest (1) and lingxiu (2) ready to collect, beside the effect spot
			GameObject products = Build.Child(prison, "Products");
			Build.Child(products, "EffectPos");
			for (int type = 1; type <= 2; type++)
			{
				Home_Product product = Build.Add<Home_Product>(products, "Product" + type);
				product.gameObject.AddComponent<BoxCollider>();
				product.productType = (byte)type;
				product.productCount = Build.Label(product.gameObject, "Count", string.Empty);
				prisons.prisionItem[i * 2 + type - 1] = product;
			}
		}

		colliders[0] = tavern.AddComponent<BoxCollider>();
		colliders[1] = hall.AddComponent<BoxCollider>();
		home.allNames = new UILabel[] {
			Build.Label(tavernBoard, "Label", string.Empty), Build.Label(hallBoard, "Label", string.Empty),
			prisons.prisionNames[0], prisons.prisionNames[1] };
		home.mayDisabledBuildingNames = new GameObject[] { tavernBoard, hallBoard };
		home.prisionNames = prisonBoards;
		home.mayDisabledColliders = colliders;

		GameObject returnCity = HomeUI(root);

		// the tavern's guide, which stays only while the main task's guide is this one
		HomeUIGuide guide = root.AddComponent<HomeUIGuide>();
		guide.guideId = RalmeviaGuideButtonID.HomeWineGuide;
		guide.wineKidGuide = tavernBoard.transform;
		guide.prisionKidGuide = prisonBoards[0].transform;
		guide.wineCollider = (BoxCollider)colliders[0];
		guide.lingxiuCollider = (BoxCollider)colliders[1];
		guide.prision1Collider = (BoxCollider)colliders[2];
		guide.returnSceneBtnCollider = returnCity.GetComponent<BoxCollider>();
	}

	// The home's screen: the build queue's two slots, the buttons, the role's money, and the list of the
	// queue's two slots (a tap speeds an upgrade up or opens the slot).
	static GameObject HomeUI(GameObject root)
	{
		GameObject go = Build.Child(root, "Home_MainUI");
		Home_MainUI ui = go.AddComponent<Home_MainUI>();
		ui.backHomeButton = Build.Button(go, "BackHome", go, "BackHome");
		ui.slaveButton = Build.Button(go, "Slave", go, "Slave");
		ui.soldierButton = Build.Button(go, "Soldier", go, "buttonSoldierUI");
		GameObject returnCity = Build.Button(go, "ReturnMainCity", go, "ReturnMainCity");
		Build.Button(go, "Task", go, "Task");
		ui.buildingUpQueue = Build.Child(go, "BuildingUpQueue");
		ui.buildingUpInfors = new UILabel[4];
		for (int i = 0; i < 2; i++)
		{
			ui.buildingUpInfors[i * 2] = Build.Label(ui.buildingUpQueue, "Name" + (i + 1), string.Empty);
			ui.buildingUpInfors[i * 2 + 1] = Build.Label(ui.buildingUpQueue, "Time" + (i + 1), string.Empty);
		}
		Build.Button(ui.buildingUpQueue, "SpeedUp1", go, "SpeedUp1");
		GameObject second = Build.Button(ui.buildingUpQueue, "SpeedUp2", go, "SpeedUp2");
		ui.button2Label = Build.Label(second, "Label", string.Empty);
		Build.Button(ui.buildingUpQueue, "FoldBtn", go, "moveColse");
		ui.autonButton = Build.Add<UIButtonTween>(go, "AutoButton");
		ui.roleInfo = new UILabel[] {
			Build.Label(go, "Gold", string.Empty), Build.Label(go, "Diamond", string.Empty),
			Build.Label(go, "Wuhun", string.Empty), Build.Label(go, "Lingxiu", string.Empty) };
		ui.slaveAim = Build.Child(go, "SlaveAim");
		Build.Button(go, "DiamondRansomBtn", go, "DoDiamond");
		Build.Button(go, "BattleRansomBtn", go, "DoBattleRehabilitate");
		ui.arrowGuideParent = Build.Child(go, "ArrowGuide").transform;

		GameObject list = Build.Child(go, "BuildingList");
		Home_BuildingList buildingList = list.AddComponent<Home_BuildingList>();
		buildingList.buildingItems = new Home_BuildingListItem[2];
		for (int i = 0; i < 2; i++)
		{
			Home_BuildingListItem item = Build.Add<Home_BuildingListItem>(list, "Item" + (i + 1));
			item.listName = Build.Label(item.gameObject, "Name", string.Empty);
			item.listTime = Build.Label(item.gameObject, "Time", string.Empty);
			GameObject button = Build.Button(item.gameObject, "Button", item.gameObject, "ItemButtonEvent");
			item.buttonBG = Build.Add<UISlicedSprite>(button, "Background");
			buildingList.buildingItems[i] = item;
		}
		return returnCity;
	}
}
