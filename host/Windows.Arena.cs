// The windows the game opens itself for the world boss and the dragon-boat war: BossBatBloodUI under
// the main screen's AnchorBottom (push 1901, O1), the tip shown while walking to it (UI/PathTips),
// the boss's and the war's NPCs, and the war's NPC
// windows (101 rules, 102 exchange, 103 ranking), its fail (91), win (104) and record (106) windows.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterArena()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/BossBatBloodUI", BossBatBloodUI);
		for (int id = 6101; id <= 6104; id++)
		{
			string model = "npc_" + id;
			Frames.RegisterPrefab("NPC/" + model, delegate { return Npc(model); });
		}
		Frames.RegisterPrefab("UI/PathTips", delegate { return Build.Root("PathTips"); });
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDFailUI", DLDFailUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDDesUI", DLDDesUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDBuyUI", DLDBuyUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDRankUI", DLDRankUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDSuccessUI", DLDSuccessUI);
		Frames.RegisterPrefab("A_NewUIPerfabs/DLDRecordUI", DLDRecordUI);
	}

	static GameObject Window(string name, int id)
	{
		GameObject root = Build.Root(name);
		root.AddComponent<MyUI_Id>().Id = id;
		return root;
	}

	// the countdown and the revive button, disabled until it ends
	static GameObject DLDFailUI()
	{
		GameObject root = Window("DLDFailUI", 91);
		DLDFailUI ui = root.AddComponent<DLDFailUI>();
		ui.countLabel = Build.Label(root, "Count", string.Empty);
		GameObject button = Build.Button(root, "ReliveBtn", root, "Relive");
		ui.reLiveBtn = button.AddComponent<UIImageButton>();
		ui.reLiveBtn.normalSprite = "btn_normal";
		ui.reLiveBtn.disabledSprite = "btn_disabled";
		ui.btnSprite = Build.Add<UISprite>(button, "Background");
		Build.Button(root, "CloseBtn", root, "CloseUI");
		return root;
	}

	static GameObject DLDDesUI()
	{
		GameObject root = Window("DLDDesUI", 101);
		DLDDesUIManager ui = root.AddComponent<DLDDesUIManager>();
		ui.desLabel = Build.Label(root, "Des", string.Empty);
		ui.dragTrans = Build.Child(root, "Drag").transform;
		Build.Button(root, "CloseBtn", root, "CloseUI");
		return root;
	}

	// pages of four goods, each its award cell, cost and buy button
	static GameObject DLDBuyUI()
	{
		GameObject root = Window("DLDBuyUI", 102);
		DLDBuyUIManager ui = root.AddComponent<DLDBuyUIManager>();
		ui.titleLabel = Build.Label(root, "Title", string.Empty);
		ui.myDldScore = Build.Label(root, "MyScore", string.Empty);
		ui.curpage = Build.Label(root, "CurPage", string.Empty);
		ui.totalpage = Build.Label(root, "TotalPage", string.Empty);
		ui.diamondLabel = Build.Label(root, "Diamond", string.Empty);
		ui.goldLabel = Build.Label(root, "Gold", string.Empty);
		ui.jifenLabel = Build.Label(root, "Score", string.Empty);
		GameObject scroll = Build.Child(root, "Scroll");
		scroll.SetActive(false);
		ui.myScrollClipUI = scroll.AddComponent<MyScrollClipUI>();
		ui.parentGrid = Build.Add<UIGrid>(scroll, "Pages");
		ui.myScrollClipUI.pageGrid = ui.parentGrid;
		ui.myScrollClipUI.pagePrefab = Build.Root("Page");
		ui.myScrollClipUI.pagePrefab.AddComponent<UIGrid>();
		scroll.SetActive(true);

		GameObject item = Build.Root("BuyItem");
		DLDBuyItemUI buy = item.AddComponent<DLDBuyItemUI>();
		buy.awardItem = Build.Add<AwardItem>(item, "Award");
		buy.awardItem.sprite = Build.Add<UISprite>(buy.awardItem.gameObject, "Icon");
		buy.awardItem.levelSprite = Build.Add<UISprite>(buy.awardItem.gameObject, "Level");
		buy.awardItem.labelcount = Build.Label(buy.awardItem.gameObject, "Count", string.Empty);
		buy.awardItem.labelName = Build.Label(buy.awardItem.gameObject, "Name", string.Empty);
		buy.showToolTips = buy.awardItem.gameObject.AddComponent<ClickShowToolTips>();
		buy.costDes = Build.Label(item, "Cost", string.Empty);
		Build.Button(item, "BuyBtn", item, "Buy");
		ui.buyItemPrefeb = item;
		Build.Button(root, "NextBtn", root, "MoveNextPage");
		Build.Button(root, "PreBtn", root, "MovePrePage");
		Build.Button(root, "CloseBtn", root, "CloseUI");
		return root;
	}

	static GameObject DLDRankUI()
	{
		GameObject root = Window("DLDRankUI", 103);
		DLDRankUIManager ui = root.AddComponent<DLDRankUIManager>();
		ui.timeLabel = Build.Label(root, "Time", string.Empty);
		ui.rankGrid = Build.Add<UIGrid>(root, "Grid");
		ui.rankItemPrefeb = RankItem();
		Build.Button(root, "CloseBtn", root, "CloseUI");
		return root;
	}

	// rank, name, level and wins
	static GameObject RankItem()
	{
		GameObject item = Build.Root("RankItem");
		DLDRankItemUI row = item.AddComponent<DLDRankItemUI>();
		row.rankLabel = Build.Label(item, "Rank", string.Empty);
		row.roleNameLabel = Build.Label(item, "Name", string.Empty);
		row.roleLevel = Build.Label(item, "Level", string.Empty);
		row.roleWinLabel = Build.Label(item, "Win", string.Empty);
		return item;
	}

	static GameObject DLDSuccessUI()
	{
		GameObject root = Window("DLDSuccessUI", 104);
		DLDSuccessUI ui = root.AddComponent<DLDSuccessUI>();
		ui.winLabel = Build.Label(root, "Win", string.Empty);
		ui.scoreLabel = Build.Label(root, "Score", string.Empty);
		Build.Button(root, "CloseBtn", root, "CloseUI");
		return root;
	}

	static GameObject DLDRecordUI()
	{
		GameObject root = Window("DLDRecordUI", 106);
		root.SetActive(false);
		DLDRecordUIManager ui = root.AddComponent<DLDRecordUIManager>();
		ui.parentGrid = Build.Add<UIGrid>(root, "Grid");
		ui.rankItemPrefeb = RankItem();
		Build.Button(root, "CloseBtn", root, "CloseUI");
		root.SetActive(true);
		return root;
	}

	static GameObject BossBatBloodUI()
	{
		GameObject root = Build.Root("BossBatBloodUI");
		BossBatBloodUI ui = root.AddComponent<BossBatBloodUI>();
		ui.timeLabel = Build.Label(root, "Time", string.Empty);
		ui.bloodSlider = Build.Add<UISlider>(root, "Blood");
		ui.bloodLabel = Build.Label(root, "BloodLabel", string.Empty);
		Build.Button(root, "FindPathBtn", root, "FindPath");
		Build.Button(root, "RankBtn", root, "OpenRankUI");
		return root;
	}
}
