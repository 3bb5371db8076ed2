/*
 * Fills a group of Bag_Generic child cells from Item_Mgr according to Type, and keeps their counts
 * and sale markers current. updateData rebuilds the Items list from the children, picks and
 * usually sorts an item set for the Type, and SetIcon puts item i into cell i. The other methods
 * then walk the cached list by Slot, so updateData must run first, or Items stays empty.
 */
using UnityEngine;
using System.Collections.Generic;


/**
 * 背包格子类，负责分类显示道具，装备
 * 
 * */
public class Bag_Generic_Data : MonoBehaviour
{
    /// <summary>
    /// A TYPE enum value. Each filled cell also reads it through bagdata to pick its click
    /// behaviour.
    /// </summary>
    public int Type;
    private List<Bag_Generic> Items = new List<Bag_Generic>();

    /*
     * 更新背包格子显示
     * *********************
     */
    public void updateData()
    {
        // Children are collected again on every call, so added or removed cells are picked up. The
        // order GetComponentsInChildren returns decides which item lands in which cell.
        Items.Clear();
        Items.AddRange(this.GetComponentsInChildren<Bag_Generic>());
        switch (Type)
        {
            case (int)TYPE.BAG_EQUIP:
                Item_Equip[] all_Equipitem = Item_Mgr.Instance().getAllEquipsExceptTempBag();
                // Most types pass their arrays through GlobalFunc.getItemsSort. BAG_EQUIP_DOWN,
                // BAG_TASK and BAG_TEMP keep Item_Mgr's order.
                SetIcon(GlobalFunc.getItemsSort(new Item[][] { all_Equipitem }));
                break;
            case (int)TYPE.BAG_FASHION:
				Item_Equip[] Equipitem = Item_Mgr.Instance().GetEquips();
				Item_Fuwen[] Fuwenitem = Item_Mgr.Instance().GetFuwens();
				//type1 显示装备与符文，type0只显示符文，tyep2显示背包内所有装备和符文，额外需要合并符文和装备，然后根据开放等级，品质，等级，战力进行排序

				SetIcon(GlobalFunc.getItemsSort(new Item[][] { Equipitem, Fuwenitem }));
				break;
            case (int)TYPE.BAG_EQUIP_DOWN:

				//装备卸下

				Item_Equip[] Equip_equipitem = Item_Mgr.Instance().GetEquips();

				SetIcon(Equip_equipitem);

				break;
            case (int)TYPE.BAG_GEM:
				
				Item_Equip[] temp_Equipitem = Item_Mgr.Instance().getAllEquipsExceptTempBag();
				Item_Fuwen[] temp_Fuwenitem = Item_Mgr.Instance().GetFuwensExceptTempBag();
				
				SetIcon(GlobalFunc.getItemsSort(new Item[][] { temp_Equipitem, temp_Fuwenitem }));
				break;
            case (int)TYPE.BAG_STRENGTH:
                Item[] strengthItems = Item_Mgr.Instance().getStrengthItems();
                SetIcon(GlobalFunc.getItemsSort(new Item[][] { strengthItems }));
                break;
            case (int)TYPE.BAG_COMPOSITE:
                Item[] compositeItems = Item_Mgr.Instance().GetCompositeItems();
                SetIcon(GlobalFunc.getItemsSort(new Item[][] { compositeItems }));
                break;
            case (int)TYPE.BAG_EQUIP_COMPOSE:
				
				SetIcon(GlobalFunc.getItemsSort(new Item[][] { Item_Mgr.Instance().getAllEquipsExceptTempBag() }));
				
				break;
            case (int)TYPE.BAG_REFINE:

				SetIcon(GlobalFunc.getItemsSort(new Item[][] { Item_Mgr.Instance().getAllEquipsExceptTempBag() }));
				
				break;
            case (int)TYPE.BAG_TASK:
                //从数据中取背包数据
				      Item[] s_items = Item_Mgr.Instance().getItems();
				       SetIcon(s_items);
                break;
            case (int)TYPE.BAG_TEMP:
                Item[] temp = Item_Mgr.Instance().getBagTempItem();
                SetIcon(temp);
                // Temporary-bag cells are disabled, so OnPress ignores them and their items cannot
                // be dragged out.
                for (int i = 0; i < Items.Count; i++)
                {
                    Items[i].isEnabled = false;
                }
                break;
        }
    }

    private void SetIcon(Item[] s_items)
    {
        // Stops at the shorter of the two lists; surplus items are not shown and surplus cells
        // are cleared.
        for (int i = s_items.Length; i < Items.Count; i++)
        {
            Items[i].sprit.atlas = null;
            Items[i].m_amount.text = string.Empty;
            Items[i].Slot = CGlobal.QJ_NONE;
            AwardItem.setGridBackColor(-1, Items[i].itemBackColorObject);
            if (null != Items[i].sale)
            {
                Items[i].sale.gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < s_items.Length && i < Items.Count; i++)
        {
            // Stored so the cell's OnClick can read Type.
            Items[i].bagdata = this;
            Items[i].SetImage(s_items[i].iconAtlas, s_items[i].iconName);
            // Runs after SetImage, and quality is set last because SetImage resets the background
            // to grade 0.
            Items[i].SaveSlot(s_items[i].Slot);
            Items[i].SetAmount(s_items[i].count);
            FItem t = QJFile.Instance().GetFItem(s_items[i].Id);
            Items[i].setGridBackColor(t.Quality);
        }
    }

    /*
 * 获取背包grids
 * *********************
 */
    public Bag_Generic[] GetItems()
    {
        return Items.ToArray();
    }

	/// <summary>
	/// Shows the sale marker on occupied cells only and leaves empty cells untouched.
	/// </summary>
	public void salingShowUpdate()
	{
		for (int i = 0; i < Items.Count; i++)
		{
			Bag_Generic bagitem = Items[i];
			if (null != bagitem)
			{
				Item pItem = Item_Mgr.Instance().GetItem(bagitem.Slot) as Item;
				if (pItem != null)
				{
					bagitem.sale.SetActive(true);
				}
			}
		}
	}

	public void closeSalingShowUpdate()
	{
		for (int i = 0; i < Items.Count; i++)
		{
			Bag_Generic bagitem = Items[i];
			if (null != bagitem)
			{
				Item pItem = Item_Mgr.Instance().GetItem(bagitem.Slot) as Item;
				if (pItem != null)
				{
					bagitem.sale.SetActive(false);
				}
			}
		}
	}

    /// <summary>
    /// Only the first cell showing the slot is updated. If the item is gone, that cell is cleared
    /// the same way SetIcon clears surplus cells. If no cell shows the slot, nothing happens.
    /// </summary>
    public void updateTabItemShow( int slot, int count )
    {
       	int itemIndex = -1;
        for (int i = 0; i < Items.Count; ++i)
        {
            if ( Items[i].Slot == slot )
            {
                itemIndex = i;
                break;
            }
        }

        if(itemIndex != -1)
        {
			Bag_Generic bagitem = Items[itemIndex];
			int itemSlot = bagitem.Slot;
			if (itemSlot != CGlobal.QJ_NONE)
			{
                Item pItem = Item_Mgr.Instance().GetItem(itemSlot) as Item;
				if (pItem != null)
				{
					bagitem.m_amount.text = "" + pItem.count;
				}
				else
				{
					bagitem.sprit.atlas = null;
					bagitem.m_amount.text = string.Empty;
					bagitem.Slot = CGlobal.QJ_NONE;
					AwardItem.setGridBackColor(-1, bagitem.itemBackColorObject);
					bagitem.sale.gameObject.SetActive(false);
                }
			}
        }
    }

	/// <summary>
	/// slotAndCount maps a slot to an amount to subtract. With count 5 and entry 2 the cell shows 3
	/// and stays enabled, while entry 5 shows "0" and disables it. Cells are gathered afresh here
	/// rather than read from Items.
	/// </summary>
	public void confirmItemCount(Dictionary<int, int> slotAndCount)
	{
		Item_Mgr mgrBag = Item_Mgr.Instance();
		Bag_Generic grid = null;
		Item item = null;
		int count = 0;
		Bag_Generic[] grids = this.gameObject.GetComponentsInChildren<Bag_Generic>();
		for(int i = 0; i < grids.Length; i ++)
		{
			grid = grids[i];
			if(grid.Slot == CGlobal.QJ_NONE)
			{
				continue;
			}
			item = mgrBag.GetItem(grid.Slot) as Item;
			if(item == null)
			{
				continue;
			}
			if(slotAndCount != null && slotAndCount.ContainsKey(grid.Slot))
			{
				count = item.count - slotAndCount[grid.Slot];
			}
			else
			{
				count = item.count;
			}
			grid.m_amount.text = count.ToString();
			grid.m_amount.gameObject.SetActive(true);
			grid.isEnabled = count > 0;
		}
	}
}
