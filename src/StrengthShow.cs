using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The forge window (UI 5), on its root beside EquipChangeManage and the forge guides, and its
/// strengthen tab: an equipment in the main slot is strengthened with a stone in the ext slot
/// (a compose_probability_prototype item of type 1) or, with no stone, with diamonds. The other
/// tabs reach the forge guides through the Get*Guide methods.
/// </summary>
public class StrengthShow : MonoBehaviour {
	private const int MAX_STRENGTH = 9;
	private const int STRENGTH_ITEM_TYPE = 1;
	private const int DIAMOND_ITEM_ID = 82;

	public Bag_EquipStrength mainSlot;
	public Bag_EquipStrength extSlot;
	public UISprite[] strengthStars = new UISprite[MAX_STRENGTH];
	public UILabel probabilityLabel;

	private string solidStarName = "32_QJ_Area01_01";
	private string emptyStarName = "32_QJ_Area01_02";
	private static string strengthClickKey = "strengthClickKey";

	private static StrengthShow mInstance = null;

	public static StrengthShow Instance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	void OnEnable()
	{
		setInfoBySlot(CGlobal.QJ_NONE);
	}

	void Start()
	{
		// The forge guide left by the main task begins with the helper's chat.
		BaseUIGuide guide = BaseUIGuide.GetExistGuide(gameObject);
		if (guide != null)
		{
			guide.ShowKidChat();
		}
	}

	public StrengthenUIGuide GetSGuide()
	{
		return BaseUIGuide.GetExistGuide(gameObject) as StrengthenUIGuide;
	}

	public MosaicUIGuide GetMGuide()
	{
		return BaseUIGuide.GetExistGuide(gameObject) as MosaicUIGuide;
	}

	public MosaicUIGuide2 GetMGuide2()
	{
		return BaseUIGuide.GetExistGuide(gameObject) as MosaicUIGuide2;
	}

	public FuwenComposeUIGuide GetFGuide()
	{
		return BaseUIGuide.GetExistGuide(gameObject) as FuwenComposeUIGuide;
	}

	public RecastUIGuide GetRGuide()
	{
		return BaseUIGuide.GetExistGuide(gameObject) as RecastUIGuide;
	}

	public DecomposeUIGuide GetDGuide()
	{
		return BaseUIGuide.GetExistGuide(gameObject) as DecomposeUIGuide;
	}

	/// <summary>
	/// Puts the equipment of a bag or body slot in the main slot; CGlobal.QJ_NONE, or a slot that
	/// holds no equipment, empties it together with the stone.
	/// </summary>
	public void setInfoBySlot(int slot)
	{
		Item_Equip equip = Item_Mgr.Instance().GetItem(slot) as Item_Equip;
		if (null == mainSlot)
		{
			return;
		}
		if (equip == null)
		{
			mainSlot.Clear();
			SetStrengthCount(0);
			setExtBySlot(CGlobal.QJ_NONE);
		}
		else
		{
			mainSlot.SetSlot(equip.Slot);
			mainSlot.SetImage(equip.iconAtlas, equip.iconName);
			mainSlot.setGridBackColor(equip.EquipLevel);
			SetStrengthCount(equip.equipStrengthTimes);
		}
		if (null != mainSlot.equipedObj)
		{
			// Negative slots are worn equipment.
			mainSlot.equipedObj.SetActive(mainSlot.Slot != CGlobal.QJ_NONE && mainSlot.Slot < 0);
		}
		RefreshConfirmCount();
	}

	/// <summary>
	/// Puts a strengthen stone in the ext slot; CGlobal.QJ_NONE empties it, so diamonds are used.
	/// </summary>
	public void setExtBySlot(int slot)
	{
		if (null == extSlot)
		{
			return;
		}
		Item item = Item_Mgr.Instance().GetItem(slot) as Item;
		RuneCompositeItem stone = null;
		if (item == null)
		{
			extSlot.Clear();
			SetProbability(0);
		}
		else
		{
			stone = QJFile.Instance().GetRuneCompositeItem(item.Id, STRENGTH_ITEM_TYPE);
			if (stone == null)
			{
				MyUI_SceneMgr.Instance().OpenUI(10, "请放入强化石");
				return;
			}
			if (mainSlot.Slot == CGlobal.QJ_NONE)
			{
				MyUI_SceneMgr.Instance().OpenUI(10, "请放入要强化的装备");
				return;
			}
			extSlot.SetSlot(item.Slot);
			extSlot.SetImage(item.iconAtlas, item.iconName);
			SetProbability(stone.probability);
		}
		RefreshConfirmCount();
	}

	/// <summary>
	/// After the 721 reply, success or not: the equipment is shown again with its new count and
	/// the stone stays only while the bag still holds one. A success also flashes the hero on the
	/// main screen.
	/// </summary>
	public void Reset(bool success)
	{
		int equipSlot = (null != mainSlot) ? mainSlot.Slot : CGlobal.QJ_NONE;
		int stoneSlot = (null != extSlot) ? extSlot.Slot : CGlobal.QJ_NONE;
		if (null != EquipChangeManage.getInstance())
		{
			EquipChangeManage.getInstance().refrushUI();
		}
		setInfoBySlot(equipSlot);
		setExtBySlot(stoneSlot);
		if (success && null != CreateSecondaryUI.Instance())
		{
			CreateSecondaryUI.Instance().showStrength();
		}
	}

	/// <summary>
	/// Strengthen button.
	/// </summary>
	private void Strength()
	{
		if (!GlobalFunc.canClick(strengthClickKey, 1f))
		{
			return;
		}
		if (null == mainSlot || mainSlot.Slot == CGlobal.QJ_NONE)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "请放入要强化的装备");
			return;
		}
		Item_Equip equip = Item_Mgr.Instance().GetItem(mainSlot.Slot) as Item_Equip;
		if (equip != null && equip.equipStrengthTimes >= MAX_STRENGTH)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "装备强化次数已满");
			return;
		}
		if (null != extSlot && extSlot.Slot != CGlobal.QJ_NONE)
		{
			Bag_RequestServer.equipStrength((short)mainSlot.Slot, extSlot.GetItemId(), false);
			ShowNextStrengthGuide();
		}
		else
		{
			// Without a stone the server takes diamonds; the player may turn this prompt off.
			MyUI_SceneMgr.Instance().OpenSpendDialog("没有放入强化石，是否使用钻石强化？", gameObject, "sureDiamond", "qianghuaSpend");
		}
	}

	private void sureDiamond()
	{
		if (null == mainSlot || mainSlot.Slot == CGlobal.QJ_NONE)
		{
			return;
		}
		Bag_RequestServer.equipStrength((short)mainSlot.Slot, DIAMOND_ITEM_ID, true);
		ShowNextStrengthGuide();
	}

	private void ShowNextStrengthGuide()
	{
		if (GetSGuide() != null)
		{
			GetSGuide().ShowNextGuide();
		}
	}

	private void SetStrengthCount(int count)
	{
		for (int i = 0; i < strengthStars.Length; i++)
		{
			if (null != strengthStars[i])
			{
				strengthStars[i].spriteName = (i < count) ? solidStarName : emptyStarName;
			}
		}
	}

	private void SetProbability(int probability)
	{
		if (null == probabilityLabel)
		{
			return;
		}
		if (probability > 0)
		{
			probabilityLabel.text = "成功率" + probability + "%";
		}
		else
		{
			probabilityLabel.text = "未放入强化石时使用钻石强化";
		}
	}

	/// <summary>
	/// The bag list of the tab shows one less of the equipment and of the stone.
	/// </summary>
	private void RefreshConfirmCount()
	{
		if (null == EquipChangeManage.getInstance())
		{
			return;
		}
		Dictionary<int, int> slotDict = new Dictionary<int, int>();
		if (null != mainSlot && mainSlot.Slot != CGlobal.QJ_NONE)
		{
			slotDict.Add(mainSlot.Slot, 1);
		}
		if (null != extSlot && extSlot.Slot != CGlobal.QJ_NONE && !slotDict.ContainsKey(extSlot.Slot))
		{
			slotDict.Add(extSlot.Slot, 1);
		}
		EquipChangeManage.getInstance().refurshConfirmCount(slotDict);
	}
}
