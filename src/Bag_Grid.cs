/*
 * Drives one NGUI bag or equipment slot. It shows the item's count, opens the matching tooltip on
 * click, and turns a long press into a drag that equips, unequips or moves items. Slots below zero
 * are worn-equipment slots and 1 to Bag_Ui.largeNumber are the main bag. Grids above that include
 * Bag_Grid_Linshi grids and grids that Bag_Mgr.DisabledAllGrid can mark with the expansion sprite.
 * Each grid registers with Bag_Mgr in Awake, and Bag_Mgr later finds grids by slot and reports the
 * selected one. A drag runs through OnPress, LongPress, OnDrag and then OnDrop on the target grid,
 * with MyUI_Cursor carrying the dragged data between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bag_Grid : MyUI_Slot
{

	/// <summary>
	/// Key into Item_Mgr and into every Bag_Mgr lookup by slot.
	/// </summary>
	public int slot;

	public Transform LevelShow;
	/// <summary>
	/// Static, so one size and one position serve every grid; OnClick passes them with this
	/// transform to Bag_Ui.enableAnim.
	/// </summary>
	public static Vector3 Size = Vector3.zero;
	public static Vector3 Position = Vector3.zero;
	public GameObject sale;

	/// <summary>
	/// Bag_Mgr.GetSelectedSlot returns the first registered grid with this set, so OnClick
	/// unselects every grid before selecting its own.
	/// </summary>
	private bool bSelect = false;

	bool mIsDragging = false;
	/// <summary>
	/// LongPress checks this after its delay, so a release within LongPressDelay (0.1 s) never
	/// starts a drag.
	/// </summary>
	public bool isPress = false;
	private float LongPressDelay = 0.1F;
	/// <summary>
	/// Set by LongPress and reset on release; OnDrag moves the item only while it is true.
	/// </summary>
	public bool isLongPress = false;

	// Use this for initialization
	void Awake()
	{
		// Instance() builds the manager on first use, so registration always runs; the transform
		// stays listed until Bag_Mgr.Clear or DestroyLinShi removes it.
		if (null != Bag_Mgr.Instance())
		{
			Bag_Mgr.Instance().Register(transform);
		}
		
		// A worn-equipment grid that holds an item hides its first child label, so worn slots show
		// no count.
		if (slot < 0)
		{
			if (null != Item_Mgr.Instance())
			{
				if (null != Item_Mgr.Instance().GetItem(slot))
                {
                    UILabel label = GetComponentInChildren<UILabel>();
					if (null != label)
                    {
						label.enabled = false;
                    }
				}
			}
		}

		if (null != sale)
		{
			sale.SetActive(false);
		}

		if (null == label)
		{
			return;
		}

        // Counts are written only for grids up to largeNumber (worn slots included) and for
        // Bag_Grid_Linshi grids; other grids above largeNumber keep their label text.
        bool bshow = false;
        if (slot <= Bag_Ui.largeNumber)        // 非临时背包
        {
            bshow = true;
        }
        else
        {
            Bag_Grid_Linshi gl = this as Bag_Grid_Linshi;
            if (null != gl)
            {
                bshow = true;
            }
        }

        if (bshow && null != Item_Mgr.Instance() && null != Item_Mgr.Instance().GetItem(slot))
		{
			Item item = Item_Mgr.Instance().GetItem(slot) as Item;
			if (null == item)
			{
				return;
			}

			int amount = item.count;

			if (amount > 0)
			{
				label.text = amount.ToString();
			}
			else
			{
				label.text = string.Empty;
			}
		}

	}

	/// <summary>
	/// Runs each time the grid becomes active: the sale marker shows only in sale mode, on a slot
	/// up to largeNumber that holds an item.
	/// </summary>
	void OnEnable()
	{
		if (null != Bag_Ui.Instance() && sale != null)
		{
			if (Bag_Ui.Instance().saleingState())
			{
                if (slot <= Bag_Ui.largeNumber)
                {
                    Item item = Item_Mgr.Instance().GetItem(slot) as Item;
                    if (null != item)
                    {
                        sale.SetActive(true);
                    }
                    else
                    {
                        sale.SetActive(false);
                    }
                }
                else
                {
                    sale.SetActive(false);
                }
			}
			else
			{
				if (null != sale)
				{
					sale.SetActive(false);
				}
			}
		}
	}


	public void Clear()
	{

	}

	protected override MyUI_SlotData GetSlotData()
	{
		return Item_Mgr.Instance().GetItem(slot);
	}

	protected override int GetSlotId()
	{
		return slot;
	}

	void OnDrag(Vector2 delta)
	{
		// Stopping by name matches StartCoroutine("LongPress") in OnPress, so a drag begun before
		// the delay cancels the long press; after a long press the drag goes to the base slot
		// logic and the single open UI closes.
		StopCoroutine("LongPress");

		if (isLongPress)
		{
			base.OnDrag(delta);
			if (null != MyUI_SceneMgr.Instance())
			{
				MyUI_SceneMgr.Instance().CloseSingleUI();
			}
		}

	}

	/// <summary>
	/// Runs on the grid that receives the drop, with source as the dragged object. A Bag_Grid
	/// source is checked and sent on as an equip or unequip. A Bag_Generic source is equipped and
	/// swapped locally before its request is sent.
	/// </summary>
	void OnDrop(GameObject source)
	{
        // A cursor sprite without an atlas means nothing is being carried, so the drop is ignored.
        if (null == MyUI_Cursor.Instance().mSprite.atlas)
            return;

		Bag_Grid grid = source.GetComponent<Bag_Grid>();
		if (null != grid)
		{
            if (slot < 0 && grid.slot < 0)        // 背包格子移动到格子
            {
                MyUI_Cursor.Clear();
                return;
			}
			else if(slot > 0 && grid.slot < 0)
			{
				// Taking an item off into the bag is refused while getBagState reports 1 or 2, the
				// states this message treats as a full bag.
				int bagState = Item_Mgr.Instance().getBagState();
				if(bagState == 1 || bagState == 2)
				{
					MyUI_SceneMgr.Instance().OpenUI(10,"背包已满无法卸下");
					MyUI_Cursor.Clear();
					return;
				}
			}

            if (null != Item_Mgr.Instance())
            {
                // An empty source slot ends the drop without clearing the cursor or calling
                // base.OnDrop.
                Item item = Item_Mgr.Instance().GetItem(grid.slot) as Item;
                if (null == item)
                {
                    return;
                }

                if (null != QJFile.Instance())
                {
                    FItem fitem = QJFile.Instance().GetFItem(item.Id);

                    Person_RoleInfo player = Person_RoleInfo.Instance();

                    // Equipping checks run in order. The item type must be 3. The level
                    // requirement applies only when the item comes from a bag slot. The camp test
                    // is a substring match on the camp number's text, so camp 2 passes for a Clamp
                    // of "2" or "1,2".
                    if (slot < 0)
                    {
                        if (fitem.type != 3)
                        {
                            MyUI_SceneMgr.Instance().OpenUI(10, "物品不是装备，无法进行装备");
                            MyUI_Cursor.Clear();
                            return;
                        }


                        if (fitem.LevelReq > player.level && grid.slot > 0)
                        {
                            MyUI_SceneMgr.Instance().OpenUI(10, "装备等级高于人物等级，无法进行装备");
                            MyUI_Cursor.Clear();
                            return;
                        }

						if (!fitem.Clamp.Contains(player.camp.ToString()))
						{
							MyUI_SceneMgr.Instance().OpenUI(10, "门派不符，无法进行装备");
							MyUI_Cursor.Clear();
							return;
						}
                    }
                }

            }

			// Dropping a grid onto itself only runs the base drop, and no request is sent.
			if (grid.slot == slot)
			{
				base.OnDrop(source);
				return;
			}

            // Any drag out of a bag slot goes through equipTool with source slot then target slot,
            // whether it lands on a worn slot or on another bag slot.
            if (grid.slot > 0)
            {
                Bag_Ui.equipTool(grid.slot, slot);      // 发送穿装备的消息
            }
            else
            {
                // From a worn slot onto a bag slot, UnEquipTool is sent only when that bag slot is
                // empty; an occupied target sends nothing, but the animation reset and base drop
                // below still run.
                Item item = Item_Mgr.Instance().GetItem(slot) as Item;
                if (null == item)
                {
                    Bag_Ui.UnEquipTool(grid.slot, slot);
                }
            }
		}

		if (null != Bag_Ui.Instance())
		{
			Bag_Ui.Instance().disableAnim();
		}

		base.OnDrop(source);

		Bag_Generic star = source.GetComponent<Bag_Generic>();
		int originalSlot = CGlobal.QJ_NONE;
		// A Bag_Generic source is equipped only onto a real worn slot, one that is negative and
		// not CGlobal.QJ_NONE.
		if (null != star && slot < 0 && slot != CGlobal.QJ_NONE)
		{
			if (null != Item_Mgr.Instance())
			{
				// The item's own EquipSlot decides where it goes, not this grid's slot.
				Item_Equip itemeq = Item_Mgr.Instance().GetItem(star.GetSlot()) as Item_Equip;

				if (null != itemeq)
				{
					if (itemeq.EquipLevel_Re > Person_RoleInfo.Instance().level)
					{
						MyUI_SceneMgr.Instance().OpenUI(10, "装备等级高于人物等级，无法进行装备");
						MyUI_Cursor.Clear();
						return;
					}


					if (!itemeq.clamp.Contains(Person_RoleInfo.Instance().camp.ToString()))
					{
						MyUI_SceneMgr.Instance().OpenUI(10, "门派不符，无法进行装备");
						MyUI_Cursor.Clear();
						return;
					}

					Item_Equip equip = Item_Mgr.Instance().GetItem(itemeq.EquipSlot) as Item_Equip;

					// Swap case: the source grid shows the displaced item's icon and quality
					// colour, and the two Slot values trade places. With itemeq.Slot 5 and
					// equip.Slot -3, itemeq becomes -3, equip becomes 5 and originalSlot is 5.
					if (null != equip)
					{
						if (null != star.sprit)
						{
							star.sprit.atlas = equip.iconAtlas;
							star.sprit.spriteName = equip.iconName;
							
							FItem fitem = QJFile.Instance().GetFItem(equip.Id);
							star.setGridBackColor(fitem.Quality);
							star.SetBackNormal();
						}

						originalSlot = itemeq.Slot;

						int newEquipSlot = itemeq.Slot;

						itemeq.Slot = equip.Slot;
						equip.Slot = newEquipSlot;
					}
					else
					{
						// When nothing is worn, the source slot is saved into originalSlot before
						// the grid is emptied and set to QJ_NONE, and the item takes its
						// EquipSlot.
						if (null != star.sprit)
						{
							star.sprit.atlas = null;
							star.setGridBackColor(0);
                            star.SetBackNormal();
						}

                        originalSlot = star.GetSlot();
						
						star.SetSlot(CGlobal.QJ_NONE);
						itemeq.Slot = itemeq.EquipSlot;
					}

					if (null != Bag_Mgr.Instance())
					{
						Transform tra = Bag_Mgr.Instance().GetGrid(itemeq.EquipSlot);
						if (null != tra)
						{
							UILabel la = tra.GetComponentInChildren<UILabel>();
							if (null != la)
							{
								la.enabled = false;
							}
						}
					}

					if (null != star.m_amount)
					{
						// The source grid shows one fewer than itemeq.count: a count of 3 shows
						// "2", and a count of 1 leaves the label empty and resets the grid
						// background.
						int amount = itemeq.count - 1;

						if (amount > 0)
						{
							star.m_amount.text = amount.ToString();
						}
						else
						{
							star.m_amount.text = string.Empty;
							if (null != Bag_Mgr.Instance())
							{
								Bag_Mgr.Instance().SetAllGridNomal();
							}
						}
					}

                    // Only the bag slot the item left is sent, narrowed to short.
                    Bag_RequestServer.PutOnEquipment((short)originalSlot);
					
				}
			}
		}
	}

	void OnPress(bool pressed)
	{
		if (null != Bag_Ui.Instance())
		{
			// Sale mode ignores presses, so no long press, drag or cursor clearing happens.
			if (Bag_Ui.Instance().saleingState())
			{
				return;
			}
		}

		if (pressed)
		{
			isPress = true;
			StartCoroutine("LongPress");
		}
		else
		{
			isPress = false;
			isLongPress = false;

			// On release the cursor is kept only when the pointer ends over a different Bag_Grid
			// or Bag_Generic, whose OnDrop returns early without a cursor atlas; anywhere else
			// MyUI_Cursor.Clear runs.
			bool dropOnGrid = false;
			if (null != UICamera.currentTouch)
			{
				if (null != UICamera.currentTouch.current && UICamera.currentTouch.current != UICamera.currentTouch.pressed)
				{
					if (null != UICamera.currentTouch.current.GetComponent<Bag_Grid>() || null != UICamera.currentTouch.current.GetComponent<Bag_Generic>())
					{
						dropOnGrid = true;
					}
				}
			}

			if (!dropOnGrid)
			{
				MyUI_Cursor.Clear();
			}

			if (null != transform.GetComponent<UIDragPanelContents>())
			{
				transform.GetComponent<UIDragPanelContents>().enabled = true;
			}
		}
	}

	IEnumerator LongPress()
	{
		// The grid is selected after the delay even if already released. It becomes a drag source
		// only if it is still pressed and has no SpinWithMouse, and panel scrolling is then
		// switched off so the pointer moves the item.
		yield return new WaitForSeconds(LongPressDelay);

		if (TabSelect.select == 1)
		{
            if (slot <= Bag_Ui.largeNumber)
            {
                SetSelect(true);
                if (isPress && null == transform.GetComponent<SpinWithMouse>())
                {
                    if (null != transform.GetComponent<UIDragPanelContents>())
                    {
                        transform.GetComponent<UIDragPanelContents>().enabled = false;
                    }
                    isLongPress = true;
                    if (GetSlotData() != null)
                    {
                        MyUI_Cursor.Set(GetSlotData(), icon.transform.localScale);
                    }
                }
            }
		}
	}

	void OnClick()
	{
        if (null == icon || null == icon.atlas)
            return;

		Bag_Mgr.Instance().clearSelecedState();

		Bag_Ui bagScene = Bag_Ui.Instance();
		// In sale mode only slots 1 to largeNumber select and open the sale tooltip, and the click
		// always ends here without an item tooltip.
		if (null != bagScene && bagScene.saleingState())        // 处于出售状态
		{
            if (slot <= Bag_Ui.largeNumber && slot >= 1)      // 非临时背包的物品才有出售等功能
            {
                Item item = Item_Mgr.Instance().GetItem(slot) as Item;

                SetSelect(true);

                if (null != item && null != bagScene.Tooltip_sale)
                {
                    SaleTool tool = bagScene.Tooltip_sale.GetComponent<SaleTool>();
                    bagScene.Tooltip_sale.SetActive(true);
                    tool.resetValue(slot);
                    tool.setSaleSlot(slot);
                }

                if (GetSlotData() is Item && null != Bag_Ui.Instance())
                {
                    Bag_Ui.Instance().enableAnim(transform, Position, Size);
                }
            }

            return;
		}

		if (GetSlotData() is Item && slot <= Bag_Ui.largeNumber)        // 非临时背包的物品显示功能
		{
            // Clearing every selection and the animation first leaves this grid as the only
            // selected one.
            Bag_Mgr.Instance().ClearSelectState();
            Bag_Mgr.Instance().SetAllGridNomal();

            SetSelect(true);

			if (null != Bag_Ui.Instance())
			{
				Bag_Ui.Instance().enableAnim(transform, Position, Size);
			}

			Item item = GetSlotData() as Item;

            switch (item.Type)
            {
                case 3:
                    {
                        // With only this grid selected, GetSelectedSlot returns its own slot. A
                        // negative value means a worn item, which is shown alone; a bag item opens
                        // the compare tooltip.
                        if (Bag_Mgr.Instance().GetSelectedSlot() < 0)       // 没有选中的格子
                        {
                            if (null != Bag_Ui.Instance())
                            {
                                GameObject obj = Bag_Ui.Instance().Tooltip_zhuanbei;
                                if (null != obj)
                                {
                                    // A hidden tooltip is only activated; an open one is refreshed
                                    // for the selected slot, because SetActive(true) on an active
                                    // object does nothing.
                                    if (!obj.activeInHierarchy)
                                    {
                                        obj.SetActive(true);
                                    }
                                    else
                                    {
                                        int slot = Bag_Mgr.Instance().GetSelectedSlot();
                                        EquipmentAttribute atbu = obj.GetComponent<EquipmentAttribute>();
                                        if (null != atbu)
                                        {
                                            atbu.reSetEquipMessage(slot);
                                        }
                                    }
                                }
                            }
                        }
                        else        // 有选中的格子
                        {
                            if (null != Bag_Ui.Instance())
                            {
                                GameObject obj = Bag_Ui.Instance().Tooltip_zhuanbeiCompare;

                                // 比较左侧装备显示
                                    bool showLeftEquip = false;
                                    // The left compare panel shows only when something is worn at
                                    // this item's EquipPos.
                                    Item_Equip equipThis = Item_Mgr.Instance().GetItem(slot) as Item_Equip;
                                    if (null != equipThis)
                                    {
                                        FItem fEquipThis = QJFile.Instance().GetFItem(equipThis.Id);
                                        if (null != fEquipThis)
                                        {
                                            Item_Equip equipOriginal = Item_Mgr.Instance().GetItem(fEquipThis.EquipPos) as Item_Equip;
                                            if (null != equipOriginal)
                                            {
                                                showLeftEquip = true;
                                            }
                                        }

                                    }

                                    Transform leftTransform = obj.transform.FindChild("equipCompare_left");
                                    if (null != leftTransform)
                                    {
                                        leftTransform.gameObject.SetActive(showLeftEquip);
                                    }

                                if (null != obj)
                                {
                                    if (!obj.activeInHierarchy)
                                    {
                                        obj.SetActive(true);
                                    }
                                    else
                                    {
                                        int slot = Bag_Mgr.Instance().GetSelectedSlot();
                                        EquipmentAttribute atbu = obj.GetComponent<EquipmentAttribute>();
                                        if (null != atbu)
                                        {
                                            atbu.reSetEquipMessage(slot);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;

                case 1:
                    {
                        if (null != Bag_Ui.Instance())
                        {
                            GameObject obj = Bag_Ui.Instance().Tooltip_Daoju;
                            if (null != obj)
                            {
                                if (!obj.activeInHierarchy)
                                {
                                    obj.SetActive(true);
                                }
                                else
                                {
                                    int slot = Bag_Mgr.Instance().GetSelectedSlot();
                                    PropUseSale atbu = obj.GetComponent<PropUseSale>();
                                    if (null != atbu)
                                    {
                                        atbu.reSetShowMessage(slot);
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    {
                        if (null != Bag_Ui.Instance())
                        {
                            GameObject obj = Bag_Ui.Instance().Tooltip_Daoju;
                            if (null != obj)
                            {
                                if (!obj.activeInHierarchy)
                                {
                                    obj.SetActive(true);
                                }
                                else
                                {
                                    int slot = Bag_Mgr.Instance().GetSelectedSlot();
                                    PropUseSale atbu = obj.GetComponent<PropUseSale>();
                                    if (null != atbu)
                                    {
                                        atbu.reSetShowMessage(slot);
                                    }
                                }
                            }

                        }
                    }
                    break;
            }
		}
		else if(null != icon && icon.spriteName == "suozhu01")
		{
			MyUI_SceneMgr.Instance().CloseSingleUI();
			BagExpend bg = QJFile.Instance().getBagExpendByCurrentCount(Bag_Ui.largeNumber);
            if (null != bg)
            {
                int needDiamond = bg.needDiamond;
                string str = "扩充背包需要消耗 " + needDiamond + " 个钻石";



                MyUI_SceneMgr.Instance().OpenDialog(str, gameObject, "largeBag", string.Empty, "确定", "取消", false, false);
            }
		}
	}

	/// <summary>
	/// Looks the cost up again instead of reusing the dialog text. With diamonds at or above the
	/// cost the request is sent, otherwise a not-enough-diamonds dialog opens; with no BagExpend
	/// entry nothing happens.
	/// </summary>
	void largeBag()
	{
		BagExpend bg = QJFile.Instance().getBagExpendByCurrentCount(Bag_Ui.largeNumber);

        if (null != bg)
        {
            int needDiamond = bg.needDiamond;
            if (needDiamond <= Person_RoleInfo.Instance().diamond)
            {
                Bag_RequestServer.LargeBag();
            }
            else
            {
                MyUI_SceneMgr.Instance().OpenDialog("钻石数不足");
            }
        }
	}
    public void SetSelect(bool bselect)
    {
        bSelect = bselect;
    }

    public bool IsSelect()
    {
        return bSelect;
    }
	/// <summary>
	/// Only clears Bag_Ui's selection animation and changes no state on this grid, so calling it on
	/// any grid has the same effect.
	/// </summary>
	public void SetBackGroundToNormal()
	{
		if (null != Bag_Ui.Instance())
		{
			Bag_Ui.Instance().disableAnim();
		}
	}
}
