/*
 * Runs the rune composition panel, which takes a main rune, several secondary rune slots and an
 * optional bonus item, each placed from a bag slot. The panel keeps a running success percentage
 * from the runes' experience values. Every placement or removal updates itemInfo, a per-bag-slot
 * count of items held by the panel, and passes it to EquipChangeManage.refurshConfirmCount.
 * Secondary runes go through a quantity dialog that previews the probability before the choice is
 * committed. DoCompose sends the request, and RecordResult then starts tweens on each secondary
 * slot and the item slot. When the last tween finishes, the slots are cleared and the result is
 * shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuneHechengUI : MonoBehaviour
{
	/// <summary>
	/// Set in OnEnable and cleared in OnDisable and OnDestroy, so getInstance returns null while
	/// the panel is inactive.
	/// </summary>
	private static RuneHechengUI instance;

	public Bag_RuneHecheng[] childRuneSlot;
	public Bag_RuneHecheng mainRuneSlot;
	public Bag_RuneHecheng targetRuneSlot;
	public Bag_RuneHecheng compositeItemSlot;
	public UILabel probabilityLabel;
	public UISlider progressBar;
	public UILabel compositeItemLabel;
	public GameObject amountDialog;
	public AwardItem amountInfo;
	/// <summary>
	/// Number of tweens still running. While it is above zero, every public ...BySlot setter
	/// ignores input.
	/// </summary>
	private int animCount;
	/// <summary>
	/// Cap, in percent, on the base chance, taken from the main rune's composite entry.
	/// </summary>
	private int maxBaseProperity;
	/// <summary>
	/// Experience the main rune needs. It is the divisor of the base chance, and zero means no main
	/// rune is set.
	/// </summary>
	private int mainFuwenProperity;
	/// <summary>
	/// Sum of runeExp * amount over the filled secondary slots.
	/// </summary>
	private int _baseProperity;
	private int _extProperity;
	/// <summary>
	/// The caculateAddFuwen_* fields hold the pending quantity-dialog choice between
	/// caculateAddFuwenCount and SetAmountOK.
	/// </summary>
	private int caculateAddFuwen_index;
	private Item_Fuwen caculateAddFuwen_fuwen;
	private int caculateAddFuwen_maxCount;
	private int _caculateAddFuwen_count;
    /// <summary>
    /// Maps a bag slot to the number of its items placed in this panel. Entries are dropped when
    /// they reach zero.
    /// </summary>
    private Dictionary<int, int> itemInfo = new Dictionary<int, int>();
	/// <summary>
	/// Set by RecordResult and read by EndComposeAnim. QJ_NONE is treated as a failed composition.
	/// </summary>
	private int resultFitemId;

	public static RuneHechengUI getInstance()
	{
		return instance;
	}

	/// <summary>
	/// Resets every slot so the panel opens empty. Each reset also releases that slot's counts from
	/// itemInfo.
	/// </summary>
	void OnEnable()
	{
		instance = this;
		setMainFuwen(null);
		setExtItem(null, null);
		for (int i = 0; i < childRuneSlot.Length; i++)
		{
			setAddFuwen(i, null, 0);
		}
	}

	void OnDisable()
	{
		instance = null;
	}

	void OnDestroy()
	{
		instance = null;
	}
	/// <summary>
	/// Adds count to the slot's entry and removes the entry at zero or below. A slot not yet
	/// present is only added for a positive count, so releasing an absent slot does nothing and
	/// sends no refresh. Example: slot 12 holds 3 and count is -3, so the entry is removed and the
	/// refresh is sent.
	/// </summary>
	private void addItemInfo(int slot, int count)
	{
		if (itemInfo.ContainsKey(slot))
		{
			itemInfo[slot] += count;
			if (itemInfo[slot] <= 0)
			{
				itemInfo.Remove(slot);
			}
			EquipChangeManage.getInstance().refurshConfirmCount(itemInfo);
		}
		else if(count>0)
		{
			itemInfo.Add(slot, count);
			EquipChangeManage.getInstance().refurshConfirmCount(itemInfo);
		}
	}
	private int getItemInfoCount(int slot)
	{
		if (itemInfo.ContainsKey(slot))
		{
			return itemInfo[slot];
		}
		return 0;
	}
	public int baseProperity
	{
		get { return _baseProperity; }
		set
		{
			_baseProperity = value;
			caculateTotalProperity();
		}
	}

	public int extProperity
	{
		get { return _extProperity; }
		set
		{
			_extProperity = value;
			caculateTotalProperity();
			// A positive bonus is shown in green markup, and otherwise a hint to add an item is
			// shown.
			if (_extProperity > 0)
			{
				compositeItemLabel.text = "[0b8d52]增加成功概率" + _extProperity + "%";
			}
			else
			{
				compositeItemLabel.text = "放入道具可增加成功率!";
			}
		}
	}

	/// <summary>
	/// baseTempIncrease lets the quantity dialog preview extra experience without changing
	/// baseProperity. Base chance is exp / required * 100, capped at maxBaseProperity, and the
	/// total adds the item bonus and caps at 100. Example: exp 150, required 400, cap 60, bonus 10
	/// gives 37.5, then total 47.5, label "47.5%", slider 0.475.
	/// </summary>
	private void caculateTotalProperity(int baseTempIncrease = 0)
	{
		float baseProperity = 0;
		// With no main rune the base part stays zero, which also avoids dividing by zero.
		if (mainFuwenProperity != 0)
		{
			baseProperity = Mathf.Min(((float)this.baseProperity + baseTempIncrease) / mainFuwenProperity * 100, maxBaseProperity);
		}

		float totalProperity = Mathf.Min(this.extProperity + baseProperity, 100);
		// Keeps one decimal digit by splitting the number's text on '.' and taking the first
		// character after it, so 33.333 shows "33.3%".
		string[] properity = totalProperity.ToString().Split(new char[] { '.' });
		if (properity.Length != 1)
		{
			probabilityLabel.text = properity[0] + "." + properity[1][0] + "%";
		}
		else
		{
			probabilityLabel.text = totalProperity + "%";
		}
		progressBar.sliderValue = totalProperity * 0.01f;
	}

	/// <summary>
	/// Null clears the main and target slots and zeroes both limits. Otherwise it looks up the
	/// composite entry and its product. If either is missing, it shows the max-level message and
	/// leaves the panel unchanged.
	/// </summary>
	private void setMainFuwen(Item_Fuwen fuwen)
	{
		if (fuwen == null)
		{
			addItemInfo(mainRuneSlot.Slot, -1);
			maxBaseProperity = 0;
			mainFuwenProperity = 0;
			caculateTotalProperity();
			mainRuneSlot.SetItemId(CGlobal.QJ_NONE);
			mainRuneSlot.SetSlot(CGlobal.QJ_NONE);
			mainRuneSlot.SetImage(null, null);
			targetRuneSlot.SetItemId(CGlobal.QJ_NONE);
			targetRuneSlot.SetSlot(CGlobal.QJ_NONE);
			targetRuneSlot.SetImage(null, null);
		}
		else
		{
			QJFile file = QJFile.Instance();
			RuneComposite composite = file.GetRuneComposite(fuwen.Id);
			FItem targetItem = null;
			if (composite == null || (targetItem = file.GetFItem(composite.composedId)) == null)
			{
				MyUI_SceneMgr.Instance().OpenUI(10, "该符文等级已经达到最大");
				return;
			}
			// Releases the previous main rune's count before the new one is recorded.
			addItemInfo(mainRuneSlot.Slot, -1);
			mainRuneSlot.SetItemId(fuwen.Id);
			mainRuneSlot.SetSlot(fuwen.Slot);
			mainRuneSlot.SetImage(fuwen.iconAtlas, fuwen.iconName);

			targetRuneSlot.SetItemId(composite.composedId);
			// The product is not in the bag yet, so the target shows only its id and icon, drawn
			// from the main rune's atlas.
			targetRuneSlot.SetSlot(CGlobal.QJ_NONE);
			targetRuneSlot.SetImage(fuwen.iconAtlas, targetItem.IconId.ToString());

			addItemInfo(mainRuneSlot.Slot, 1);
			maxBaseProperity = composite.maxProbability;
			mainFuwenProperity = composite.exp;
			caculateTotalProperity();
		}
	}

	/// <summary>
	/// First removes whatever slot index held, including its itemInfo count and its experience
	/// contribution. It then either clears the slot or fills it with count of fuwen, adding count *
	/// runeExp. Each change to baseProperity goes through its setter and recalculates the total.
	/// </summary>
	private void setAddFuwen(int index, Item_Fuwen fuwen, int count = 0)
	{
		Bag_RuneHecheng slot = childRuneSlot[index];
		FItem file = null;
		if (slot.Slot != CGlobal.QJ_NONE)
		{
			addItemInfo(slot.Slot, -slot.GetAmount());
			file = QJFile.Instance().GetFItem(slot.GetItemId());
			baseProperity -= file.runeExp * slot.GetAmount();
		}
		if (fuwen == null)
		{
			slot.SetItemId(CGlobal.QJ_NONE);
			slot.SetSlot(CGlobal.QJ_NONE);
			slot.SetImage(null, null);
			slot.SetAmount(0);
		}
		else
		{
			slot.SetItemId(fuwen.Id);
			slot.SetSlot(fuwen.Slot);
			slot.SetImage(fuwen.iconAtlas, fuwen.iconName);
			slot.SetAmount(count);
			addItemInfo(slot.Slot, slot.GetAmount());
			file = QJFile.Instance().GetFItem(fuwen.Id);
			baseProperity += file.runeExp * count;
		}
	}

	/// <summary>
	/// Both item and runeItem are needed to fill the slot, and the bonus comes from runeItem.
	/// Otherwise the slot is cleared with a zero bonus. Assigning extProperity last refreshes both
	/// labels.
	/// </summary>
	private void setExtItem(Item item, RuneCompositeItem runeItem = null)
	{
		int probability = 0;
		if (item != null && runeItem != null)
		{
			addItemInfo(compositeItemSlot.Slot, -1);
			compositeItemSlot.SetItemId(item.Id);
			compositeItemSlot.SetSlot(item.Slot);
			compositeItemSlot.SetImage(item.iconAtlas, item.iconName);
			addItemInfo(compositeItemSlot.Slot, 1);
			probability = runeItem.probability;
		}
		else
		{
			addItemInfo(compositeItemSlot.Slot, -1);
			compositeItemSlot.SetItemId(CGlobal.QJ_NONE);
			compositeItemSlot.SetSlot(CGlobal.QJ_NONE);
			compositeItemSlot.SetImage(null, null);
		}
		extProperity = probability;
	}

	public void setMainFuwenBySlot(int slot)
	{
		// Input is ignored while the result animation runs. An empty bag slot clears the main
		// rune, and non-rune items are ignored.
		if (animCount > 0)
		{
			return;
		}
		Item item = Item_Mgr.Instance().GetItem(slot) as Item;
		if (item == null)
		{
			setMainFuwen(null);
		}
		else
		{
			if (item.Type == (byte)ItemType.fuwen)
			{
				setMainFuwen(item as Item_Fuwen);
			}
		}
	}

	public void setExtItemBySlot(int slot)
	{
		if (animCount > 0)
		{
			return;
		}
		Item item = Item_Mgr.Instance().GetItem(slot) as Item;
		RuneCompositeItem runeItem = null;
		if (item == null)
		{
			setExtItem(null, null);
		}
		else
		{
			// Only items with a composite-item entry of type 2 are accepted, and only after a main
			// rune and at least one secondary rune are placed.
			if ((runeItem = QJFile.Instance().GetRuneCompositeItem(item.Id, 2)) != null)
			{
				if (isMainEmpty())
				{
					MyUI_SceneMgr.Instance().OpenUI(10, "请放入主符文");
				}
				else if (isAddEmpty())
				{
					MyUI_SceneMgr.Instance().OpenUI(10, "请放入副符文");
				}
				else
				{
					setExtItem(item, runeItem);
				}
			}
		}
	}

	private bool isMainEmpty()
	{
		return mainRuneSlot.Slot == CGlobal.QJ_NONE;
	}
	private bool isAddEmpty()
	{
		for (int i = 0; i < childRuneSlot.Length; i++)
		{
			if (childRuneSlot[i].Slot != CGlobal.QJ_NONE)
			{
				return false;
			}
		}
		return true;
	}
	public void setAddFuwenBySlot(int index, int slot)
	{
		if (animCount > 0)
		{
			return;
		}
		Item item = Item_Mgr.Instance().GetItem(slot) as Item;
		if (item == null)
		{
			setAddFuwen(index, null, 0);
		}
		else
		{
			if (item.Type == (byte)ItemType.fuwen)
			{
				if (isMainEmpty())
				{
					MyUI_SceneMgr.Instance().OpenUI(10, "请放入主符文");
					return;
				}
				// The available amount is the bag count minus what the panel already holds from
				// that bag slot, so one stack split across several slots cannot exceed the bag.
				// Example: stack 10 with 4 already placed allows 6.
				int itemCount = item.count;
				int haveCount = getItemInfoCount(item.Slot);
				int count = itemCount - haveCount;
				caculateAddFuwenCount(index, item as Item_Fuwen, count);
			}
		}
	}

	/// <summary>
	/// Stores the pending choice and opens the dialog. Assigning the count starts it at the maximum
	/// and triggers the first preview.
	/// </summary>
	private void caculateAddFuwenCount(int index, Item_Fuwen fuwen, int maxCount)
	{
		caculateAddFuwen_index = index;
		caculateAddFuwen_fuwen = fuwen;
		caculateAddFuwen_maxCount = maxCount;
		amountDialog.SetActive(true);
		amountInfo.sprite.atlas = fuwen.iconAtlas;
		amountInfo.sprite.spriteName = fuwen.iconName;
		amountInfo.levelSprite.color = GlobalFunc.GetItemGradeColor(fuwen.quality);
		amountInfo.labelName.text = fuwen.Name;
		caculateAddFuwen_count = maxCount;
	}
	private int caculateAddFuwen_count
	{
		get { return _caculateAddFuwen_count; }
		// Clamps in this order: below 1 becomes 1, above the available amount becomes that amount,
		// and above 100 becomes 100, each with a message. Example: 150 available and 130 requested
		// gives 100. It then updates the label and previews count * runeExp as a temporary
		// increase.
		set {
			int maxCount = 100;
			if (value < 1)
			{
				_caculateAddFuwen_count = 1;
				MyUI_SceneMgr.Instance().OpenUI(10, "至少需要拖入1个");
			}
			else if (value > caculateAddFuwen_maxCount)
			{
				_caculateAddFuwen_count = caculateAddFuwen_maxCount;
				MyUI_SceneMgr.Instance().OpenUI(10, "符文不足");
			}
			else if (value > maxCount)
			{
				_caculateAddFuwen_count = maxCount;
				MyUI_SceneMgr.Instance().OpenUI(10, "最多可以拖入" + maxCount + "个");
			}
			else
			{
				_caculateAddFuwen_count = value;
			}
			amountInfo.labelcount.text = _caculateAddFuwen_count.ToString();
			FItem file = QJFile.Instance().GetFItem(caculateAddFuwen_fuwen.Id);
			if (file != null)
			{
				caculateTotalProperity(_caculateAddFuwen_count * file.runeExp);
			}
		}
	}
	
	private void AmountReduce()
	{
		caculateAddFuwen_count--;
	}

	private void AmountAdd()
	{
		caculateAddFuwen_count++;
	}

	/// <summary>
	/// Re-reads the label text through the setter so typed values are clamped too. Non-numeric text
	/// resets the count to 1 and returns false, which keeps the dialog open.
	/// </summary>
	private bool AmountSubmit()
	{
		try
		{
			caculateAddFuwen_count = int.Parse(amountInfo.labelcount.text);
			return true;
		}
		catch (System.Exception)
		{
			caculateAddFuwen_count = 1;
			MyUI_SceneMgr.Instance().OpenUI(10, "请输入数字");
			return false;
		}
	}

	private void SetAmountCancel()
	{
		amountDialog.SetActive(false);
		// Recalculating without a temporary increase drops the preview.
		caculateTotalProperity();
	}

	/// <summary>
	/// Commits only on a valid number, then advances the guide if one is active.
	/// </summary>
	private void SetAmountOK()
	{
		if (AmountSubmit())
		{
			amountDialog.SetActive(false);
			setAddFuwen(caculateAddFuwen_index, caculateAddFuwen_fuwen, caculateAddFuwen_count);
			if (StrengthShow.Instance().GetFGuide() != null)
			{
				StrengthShow.Instance().GetFGuide().ShowNextGuide(BaseUIGuide.ArrowDirection.None);
			}
		}
	}

	/// <summary>
	/// Sends filled secondary slots as parallel id and amount lists in slot order, with 0 as the
	/// item id when no bonus item is placed.
	/// </summary>
	private void DoCompose()
	{
		if (isMainEmpty() || isAddEmpty())
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "请放入主符文和副符文");
			return;
		}

		int mainId = mainRuneSlot.GetItemId();
		int extId = compositeItemSlot.GetItemId();
		List<int> runeIds = new List<int>();
		List<int> runeCounts = new List<int>();
		for (int i = 0; i < childRuneSlot.Length; i++)
		{
			if (childRuneSlot[i].Slot != CGlobal.QJ_NONE)
			{
				runeIds.Add(childRuneSlot[i].GetItemId());
				runeCounts.Add(childRuneSlot[i].GetAmount());
			}
		}
		Bag_RequestServer.RunesCompose(mainId,runeIds,runeCounts,extId == CGlobal.QJ_NONE ? 0 : extId);
	}

	/// <summary>
	/// Tweens every secondary slot (filled or not) and the item slot. animCount counts them so
	/// AnimFinished can tell when all are done. Amount labels are hidden during the flight.
	/// </summary>
	public void StartComposeAnim()
	{
		animCount = 0;
		float time = 0.75f;
		TweenPosition tPos = null;
		for (int i = 0; i < childRuneSlot.Length; i++)
		{
			childRuneSlot[i].m_amount.enabled = false;
			tPos = childRuneSlot[i].sprit.GetComponent<TweenPosition>();
			tPos.duration = time;
			tPos.Reset();
			tPos.enabled = true;
			tPos.onFinished = AnimFinished;
			animCount++;
		}
		tPos = compositeItemSlot.sprit.GetComponent<TweenPosition>();
		tPos.duration = time;
		tPos.Reset();
		tPos.enabled = true;
		tPos.onFinished = AnimFinished;
		animCount++;
	}

	/// <summary>
	/// Returns the sprite to its start position. The call that brings the counter to zero runs
	/// EndComposeAnim.
	/// </summary>
	private void AnimFinished(UITweener uiTweener)
	{
		TweenPosition tween = uiTweener as TweenPosition;
		tween.enabled = false;
		tween.transform.localPosition = tween.from;
		if (--animCount <= 0)
		{
			EndComposeAnim();
		}
	}

	/// <summary>
	/// Clears the secondary slots and the item slot. On success it also clears the main rune and
	/// shows the resulting rune, found by id in the bag, in the target slot. On failure the main
	/// rune stays.
	/// </summary>
	private void EndComposeAnim()
	{
		for (int i = 0; i < childRuneSlot.Length; i++)
		{
			childRuneSlot[i].m_amount.enabled = true;
			setAddFuwen(i, null, 0);
		}
		setExtItem(null, null);
		if (resultFitemId == CGlobal.QJ_NONE)
		{
			SuccessAim.getInstance().StartComposeAnim(false);
		}
		else
		{
			SuccessAim.getInstance().StartComposeAnim(true);
			setMainFuwen(null);
			Item_Fuwen fuwen = Item_Mgr.Instance().GetItemByID(resultFitemId) as Item_Fuwen;
			if (fuwen != null)
			{
				targetRuneSlot.SetItemId(fuwen.Id);
				targetRuneSlot.SetSlot(fuwen.Slot);
				targetRuneSlot.SetImage(fuwen.iconAtlas, fuwen.iconName);
			}
		}
		if (StrengthShow.Instance().GetFGuide() != null)
		{
			StrengthShow.Instance().GetFGuide().ShowNextGuide(BaseUIGuide.ArrowDirection.Right);
		}
	}

	/// <summary>
	/// The outcome is taken from id, not from success.
	/// </summary>
	public void RecordResult(bool success, int id)
	{
		EquipChangeManage.getInstance().refrushUI();
		resultFitemId = id;
		StartComposeAnim();
	}
}
