/*
 * Runs the rune inlay panel: an equipment item is placed from a bag slot, its inlaid runes fill
 * fixed positions, and runes from the bag can go into the other positions. Inlaid positions are
 * flagged isEquiped and show a remove button, while newly placed runes are not flagged. Rune sends
 * the new placements to the server, and clickDivideFuwen asks for a gold-cost confirmation before
 * requesting a removal. updateXianQianTab rebuilds the panel afterwards, and each change reports
 * per-bag-slot usage counts to EquipChangeManage.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuneMosaic : MonoBehaviour
{
	private static RuneMosaic r_mosaic;
	/// <summary>
	/// Built once from Time.time and shared by all instances, it is the key for the canClick
	/// throttle in Rune.
	/// </summary>
	private static string mosaicClickKey = string.Empty;
	public Bag_EquipAch equipAch;
	public UILabel equipAchName;
	public Bag_EquipAch[] runePos;
	public Bag_AimControl[] aimControls;
	public GameObject[] divideBtns;
	/// <summary>
	/// Position picked in clickDivideFuwen and read by _doDivideFuwen after the dialog is
	/// confirmed.
	/// </summary>
	private byte divideFuwenIndex;
	public GameObject mainAnim;
	void OnEnable()
	{
		r_mosaic = this;
		setEquip(null);
		setFuwens(null);
	}

	void OnDisable()
	{
		r_mosaic = null;
	}

	void OnDestroy()
	{
		r_mosaic = null;
	}

	public static RuneMosaic Instance()
	{
		return r_mosaic;
	}

	void setEquip(Item_Equip equip)
	{
		if (equip == null)
		{
			equipAch.SetSlot(CGlobal.QJ_NONE);
			equipAch.SetImage(null, null);
			equipAch.isEquiped = false;
			equipAchName.text = "[00ff00]拖动装备至此";
		}
		else
		{
			equipAch.SetSlot(equip.Slot);
			equipAch.SetImage(equip.iconAtlas, equip.iconName);
			// A negative slot marks equipment that is being worn.
			equipAch.isEquiped = equip.Slot < 0;
			equipAchName.text =GlobalFunc.GetItemGradeColorStr(equip.EquipLevel) + equip.Name;
		}
	}

	/// <summary>
	/// Clears all positions and remove buttons, then uses each inlaid rune's slot field as its
	/// position index. The icon comes from the equipment's atlas and the rune's IconId. The bag
	/// slot stays QJ_NONE for inlaid runes.
	/// </summary>
	void setFuwens(Item_Equip equip)
	{
		for (int i = 0; i < runePos.Length; i++)
		{
			runePos[i].SetSlot(CGlobal.QJ_NONE);
			runePos[i].SetImage(null, null);
			runePos[i].isEquiped = false;
            divideBtns[i].SetActive(false);
		}

		if (equip != null)
		{
			Fuwen[] fuwens = equip.fuwens.ToArray();
			FItem file = null;
			Bag_EquipAch fuwenSlot = null;
			QJFile f = QJFile.Instance();
			for (int i = 0; i < fuwens.Length; i++)
			{
				fuwenSlot = runePos[fuwens[i].slot];
				divideBtns[fuwens[i].slot].SetActive(true);
				file = f.GetFItem(fuwens[i].id);
				if (file != null)
				{
					fuwenSlot.SetImage(equip.iconAtlas, file.IconId.ToString());
					fuwenSlot.isEquiped = true;
                    fuwenSlot.SetItemId(fuwens[i].id);
				}
			}
		}
	}

	/// <summary>
	/// Requires placed equipment and a position without an inlaid rune. A bag slot with no rune
	/// clears the position. Returns whether the position changed.
	/// </summary>
	bool updateFuwen(int index, int slot)
	{
		Bag_EquipAch fuwenSlot = runePos[index];
		if (equipAch.Slot == CGlobal.QJ_NONE)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "请放入要镶嵌的装备");
			return false;
		}
		if (runePos[index].isEquiped)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "请先拆除此处的符文");
			return false;
		}
		Item_Fuwen fuwen = Item_Mgr.Instance().GetItem(slot) as Item_Fuwen;
		if (fuwen == null)
		{
			fuwenSlot.SetSlot(CGlobal.QJ_NONE);
			fuwenSlot.SetImage(null, null);
			fuwenSlot.isEquiped = false;
			return true;
		}
		fuwenSlot.SetSlot(fuwen.Slot);
		fuwenSlot.SetImage(fuwen.iconAtlas, fuwen.iconName);
		fuwenSlot.isEquiped = false;
		return true;
	}

	public void setEquipBySlot(int slot)
	{
		Item item = Item_Mgr.Instance().GetItem(slot) as Item;
		if (item == null)
		{
			setEquip(null);
			setFuwens(null);
		}
		else
		{
			if (item.Type == (byte)ItemType.equip)
			{
				setEquip(item as Item_Equip);
				setFuwens(item as Item_Equip);
			}
		}
		refrushCount();
	}

	public void setFuwenBySlot(int index, int slot)
	{
		Item item = Item_Mgr.Instance().GetItem(slot) as Item;
		if (item == null)
		{
			updateFuwen(index, CGlobal.QJ_NONE);
		}
		else
		{
			if (item.Type == (byte)ItemType.fuwen)
			{
				updateFuwen(index, slot);
			}
		}
		refrushCount();
	}

	public void switchFuwen(int fromIndex, int toIndex)
	{
		int fromSlot = runePos[fromIndex].Slot;

		// The source is cleared only if placing at the target succeeded.
		if (updateFuwen(toIndex, fromSlot))
		{
			updateFuwen(fromIndex, CGlobal.QJ_NONE);
		}
	}
	private void clickDivideFuwen(GameObject obj)
	{
		for (int i = 0; i < divideBtns.Length; i++)
		{
			if (obj == divideBtns[i])
			{
				divideFuwenIndex = (byte)i;
				FItem file = QJFile.Instance().GetFItem(runePos[i].GetItemId());
				if (file != null)
				{
                    // Cost is LevelReq * 100 * (1 + Quality * 0.2), truncated. Example: level 30,
                    // quality 2 gives 30 * 100 * 1.4 = 4200.
                    int needGold = (int)(file.LevelReq * 100 * (1 + file.Quality * 0.2f));
					if (Person_RoleInfo.Instance().gold < needGold)
					{
						MyUI_SceneMgr.Instance().openRechargeCoinDialog(); return;
					}
					string color = GlobalFunc.GetItemGradeColorStr(file.Quality);
                    // The dialog calls _doDivideFuwen on this gameObject by name when confirmed.
                    MyUI_SceneMgr.Instance().OpenDialog("是否要花费" + needGold + "元宝拆除" + color + file.name + "[-]符文", gameObject, "_doDivideFuwen","","确定","取消",false,false);
				}
				break;
			}
		}
	}

	private void _doDivideFuwen()
	{
		Bag_RequestServer.fuWenDivide((short)equipAch.Slot, divideFuwenIndex);
	}
	private void Rune()
	{
		if (mosaicClickKey == string.Empty)
		{
			mosaicClickKey = "mosaicClickKey" + Time.time;
		}
		// Clicks closer than 2 seconds apart are dropped.
		bool isClick = GlobalFunc.canClick(mosaicClickKey, 2f);
		if (!isClick)
		{
			return;
		}
		if (equipAch.Slot == CGlobal.QJ_NONE)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "请先放入要镶嵌的装备");
			return;
		}
		// Maps each position holding a rune that is not yet inlaid to its GetItemId value. Nothing
		// is sent if there are none.
		Dictionary<byte, int> fuwenInfo = new Dictionary<byte, int>();
		Bag_EquipAch fuwenPos = null;
		for (int i = 0; i < runePos.Length; i++)
		{
			fuwenPos = runePos[i];
			if (!fuwenPos.isEquiped && fuwenPos.Slot != CGlobal.QJ_NONE)
			{
				fuwenInfo.Add((byte)i, fuwenPos.GetItemId());
			}
		}
		if (fuwenInfo.Count == 0)
		{
			return;
		}
		Bag_RequestServer.SignLanguage((short)equipAch.GetSlot(), fuwenInfo);
		if (StrengthShow.Instance().GetMGuide() != null)
		{
			StrengthShow.Instance().GetMGuide().ShowNextGuide();
		}
	}

	public void updateXianQianTab(bool isFuwenDivide)
	{
		EquipChangeManage manage = EquipChangeManage.getInstance();
		manage.refrushUI();
		// Re-reads the equipment from the same bag slot. Only after an inlay, not a removal, does
		// it also open the tooltip and play mainAnim.
		Item_Equip equip = Item_Mgr.Instance().GetItem(equipAch.Slot) as Item_Equip;
		setEquip(equip);
		setFuwens(equip);
		refrushCount();
		if(!isFuwenDivide)
		{
			EquipStrengthToolTip.getInstance().openEquipToolTip();
			EquipmentAttribute.Instance().reSetEquipMessage(equipAch.GetSlot());
			mainAnim.SetActive(true);
		}
	}

	public void GoTreasureHunt()
	{
        MyUI_SceneMgr.Instance().OpenDialog("功能暂未开放，敬请期待");
	}
	public void refrushCount()
	{
		// Rebuilt from scratch on each call. The equipment counts 1 and each filled position adds
		// 1 to its bag slot, so one stack used twice counts 2.
		Dictionary<int, int> itemInfo = new Dictionary<int, int>();
		if (equipAch.Slot != CGlobal.QJ_NONE)
		{
			itemInfo.Add(equipAch.Slot, 1);
		}
		Bag_EquipAch fuwenPos = null;
		for (int i = 0; i < runePos.Length; i++)
		{
			fuwenPos = runePos[i];
			if (fuwenPos.Slot != CGlobal.QJ_NONE)
			{
				if (itemInfo.ContainsKey(fuwenPos.Slot))
				{
					itemInfo[fuwenPos.Slot]++;
				}
				else
				{
					itemInfo.Add(fuwenPos.Slot, 1);
				}
			}
		}
		EquipChangeManage.getInstance().refurshConfirmCount(itemInfo);
	}
}
