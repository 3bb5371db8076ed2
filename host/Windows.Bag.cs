// The bag's assets the game loads itself: the common tooltip (A_NewUIPerfabs/ToolTips_Common) that
// ClickShowToolTips puts under its createPos: its item half in full, of its equipment half the name and icon.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterBag()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/ToolTips_Common", ToolTips);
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
}
