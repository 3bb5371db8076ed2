// The bag's assets the game loads itself: the common tooltip (A_NewUIPerfabs/ToolTips_Common) that
// ClickShowToolTips puts under its createPos: its item half in full, of its equipment half the name and icon;
// and UI 80 the four gold packs the bag, the forge and the rune lottery open (Show_BuyCoin).
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterBag()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/ToolTips_Common", ToolTips);
		Frames.RegisterPrefab("A_NewUIPerfabs/Show_BuyCoin", BuyCoin);
	}

	static GameObject ToolTips()
	{
		GameObject root = Build.Root("ToolTips_Common");
		ToolTipsShow show = root.AddComponent<ToolTipsShow>();
		show.backAll = Build.Child(root, "BackAll").transform;
		show.backBase = Build.Child(root, "BackBase").transform;
		show.backAdd = Build.Child(root, "BackAdd").transform;
		show.jichu = Build.Child(root, "Jichu");
		show.fujia = Build.Child(root, "Fujia");
		show.fuwen = Build.Child(root, "Fuwen");
		show.equipToolTips = Build.Child(root, "Equip");
		show.iconSprite = Build.Add<UISlicedSprite>(show.equipToolTips, "Icon");
		show.name = Build.Label(show.equipToolTips, "Name", string.Empty);

		// the item half: icon, name, level, (spare), description, type, greatest count
		GameObject item = Build.Child(root, "Item");
		show.itemToolTips = item;
		ToolTipsItemShow itemShow = item.AddComponent<ToolTipsItemShow>();
		itemShow.sprite = Build.Add<UISlicedSprite>(item, "Icon");
		itemShow.itemEquipGradeShow = Build.Add<UISprite>(item, "Grade");
		for (int i = 0; i < itemShow.textLabels.Length; i++)
		{
			itemShow.textLabels[i] = Build.Label(item, "Text" + i, string.Empty);
		}
		return root;
	}

	// Each pack: icon, name, diamonds; a tap asks before buying.
	static GameObject BuyCoin()
	{
		GameObject root = Build.Root("Show_BuyCoin");
		root.AddComponent<MyUI_Id>().Id = 80;
		Show_BuyCoin ui = root.AddComponent<Show_BuyCoin>();
		Build.Button(root, "CloseBtn", root, "buttonClose");
		ui.commondityIcon = new UISprite[4];
		ui.commodityName = new UILabel[4];
		ui.needDiamond = new UILabel[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject pack = Build.Button(root, "Pack" + (i + 1), root, "button" + (i + 1) + "Buy");
			ui.commondityIcon[i] = Build.Add<UISprite>(pack, "Icon");
			ui.commodityName[i] = Build.Label(pack, "Name", string.Empty);
			ui.needDiamond[i] = Build.Label(pack, "Diamond", string.Empty);
		}
		return root;
	}
}
