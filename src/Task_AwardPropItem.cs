/*
 * Shows one reward item: its bag icon when the item id is known, and the amount only when it is
 * above one.
 */
using UnityEngine;

public class Task_AwardPropItem : MonoBehaviour
{
	public UISlicedSprite icon;
	public UILabel amountLabel;

	public void SetInfo(int id, int amount)
	{
		Item item = Item_Mgr.Instance().GetItemByID(id) as Item;
		if (item != null)
		{
			icon.atlas = MyUI_SceneMgr.Instance().GetBagAtlas();
			icon.spriteName = item.iconName;
		}
		if (amount > 1)
		{
			amountLabel.text = amount.ToString();
		}
	}
}
