// The welfare windows the game opens itself on its first scene load (Pve_Server.OnLevelWasLoaded) and
// when the login reward is offered (1602): UI 77 LoginRewardUI and UI 78 ActivityUI.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterShop()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/LoginRewardUI", LoginRewardUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/ActivityUI", ActivityUI);
		Frames.RegisterPrefab("Host/ActivityTitle", ActivityTitle);
	}

	// UI 77, the daily login reward: what it gives, take it or close.
	static GameObject LoginRewardUI()
	{
		GameObject root = Build.Root("LoginRewardUI");
		root.AddComponent<MyUI_Id>().Id = 77;
		Activity_Reward reward = root.AddComponent<Activity_Reward>();
		reward.desLabel = Build.Label(root, "Des", string.Empty);
		reward.itemName = Build.Label(root, "ItemName", string.Empty);
		Build.Button(root, "GetBtn", root, "GetReward");
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// UI 78, the operations activities of page 1: a tab per activity, its text, the gift-code box.
	static GameObject ActivityUI()
	{
		GameObject root = Build.Root("ActivityUI");
		root.AddComponent<MyUI_Id>().Id = 78;
		Activity_UIShow show = root.AddComponent<Activity_UIShow>();
		show.activityGrid = Build.Add<UIGrid>(root, "TitleGrid");
		show.activityTitleObj = Build.Prefab("Host/ActivityTitle");

		GameObject content = Build.Child(root, "Content");
		show.activityTitle = Build.Label(content, "Title", string.Empty);
		show.activityTitle_1 = Build.Label(content, "Title1", string.Empty);
		show.activityContent = Build.Label(content, "Text", string.Empty);
		show.rightDragPanel = Build.Add<UIDraggablePanel>(content, "DragPanel");
		show.rightDragObj = Build.Child(content, "DragBar").transform;
		show.awardDiamondObj = Build.Child(content, "AwardDiamond");
		show.awardItemObj = Build.Child(content, "AwardItem");
		show.awardTdAndOtherObj = Build.Child(content, "AwardBig");
		show.awardDesObj = Build.Child(content, "AwardDes");

		show.duiHuanObj = Build.Child(content, "DuiHuan");
		UIInput code = Build.Add<UIInput>(show.duiHuanObj, "CodeInput");
		code.gameObject.AddComponent<BoxCollider>();
		code.label = Build.Label(code.gameObject, "Label", string.Empty);
		show.RedemptionCodeLabel = code.label;
		Build.Button(show.duiHuanObj, "GetAwardBtn", root, "buttonGetAward");

		Build.Button(root, "DontShowBtn", root, "buttonDontShow");
		Build.Button(root, "CloseBtn", root, "buttonClose");
		return root;
	}

	// One activity tab, cloned per activity into the grid.
	static GameObject ActivityTitle()
	{
		GameObject root = Build.Root("ActivityTitle");
		root.AddComponent<BoxCollider>();
		Activity_TitleUIShow title = root.AddComponent<Activity_TitleUIShow>();
		title.titleBack = Build.Add<UISprite>(root, "Background");
		title.title = Build.Label(root, "Label", string.Empty);
		return root;
	}
}
