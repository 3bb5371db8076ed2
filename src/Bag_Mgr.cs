/*
 * Keeps one shared list of grid transforms that each Bag_Grid adds in Awake, and answers questions
 * about it. It finds a grid by slot, reports the selected slot, places or clears the expansion
 * sprite and shows or hides sale markers. Instance() creates the singleton on first use and never
 * returns null. Each method scans the list in registration order and skips null entries, which
 * appear when a registered object is destroyed. Register does not check for duplicates, Clear
 * empties the list, and DestroyLinShi removes only temporary grids.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bag_Mgr
{
	static Bag_Mgr MyBag_Mgr = null;
	/// <summary>
	/// BagIsFull treats the bag as full only when the item count equals this exactly.
	/// </summary>
	public int GridCount;
	public static Bag_Mgr Instance()
	{
		if(MyBag_Mgr == null)
			MyBag_Mgr = new Bag_Mgr();

		return MyBag_Mgr;
	}

	List<Transform> Grids = new List<Transform>();

	void Start ()
	{
	}

	void Update ()
	{
	}

	public void Register(Transform grid)
	{
		Grids.Add(grid);
	}

	public void Clear()
	{
		Grids.Clear();
	}

	/// <summary>
	/// Returns the first registered grid whose slot equals index, or null.
	/// </summary>
	public Transform GetGrid(int index)
	{
		foreach(Transform tran in Grids)
		{
			if (tran != null)
			{
				Bag_Grid grid = tran.GetComponent<Bag_Grid>();
				if (grid != null && grid.slot == index)
				{
					return tran;
				}
			}
		}

		return null;
	}

    /// <summary>
    /// Returns the live list, so changes made by a caller change the manager's state.
    /// </summary>
    public List<Transform> GetAllGrid()
    {
        return Grids;
    }

    public void ClearSelectState()
    {
        foreach (Transform tran in Grids)
        {
            if (tran != null)
            {
                Bag_Grid grid = tran.GetComponent<Bag_Grid>();
                if (grid != null)
                {
                    grid.SetSelect(false);
                }
                else        // 临时背包
                {
                    Bag_Grid_Linshi gridLinshi = tran.GetComponent<Bag_Grid_Linshi>();
                    if (grid != null)
                    {
                        grid.SetSelect(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops after the first grid because SetBackGroundToNormal only resets Bag_Ui's animation, so
    /// one call is enough.
    /// </summary>
    public void SetAllGridNomal()
    {
        foreach (Transform tran in Grids)
        {
            if (tran != null)
            {
                Bag_Grid grid = tran.GetComponent<Bag_Grid>();
                if (grid != null)
                {
                    grid.SetBackGroundToNormal();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first selected grid's slot. With none selected it returns
    /// EquipmenStrength.SelectedSlot as it stands, which is QJ_NONE when that is unset too.
    /// </summary>
    public int GetSelectedSlot()
    {
        foreach(Transform tran in Grids)
        {
            if (tran != null)
            {
                Bag_Grid grid = tran.GetComponent<Bag_Grid>();
                if (grid != null && grid.IsSelect())
                {
                    return grid.slot;
                }
            }
        }

        if (EquipmenStrength.SelectedSlot != CGlobal.QJ_NONE)
        {
            return EquipmenStrength.SelectedSlot;
        }

        return CGlobal.QJ_NONE;
    }

    public void clearAllBagGridBackColoor()
    {
        foreach (Transform tran in Grids)
        {
            if (tran != null)
            {
                Bag_Grid grid = tran.GetComponent<Bag_Grid>();
                if (grid != null)
                {
                    grid.setGridBackColor(0);
                }
            }
        }
    }

	public void EnabedGrid()
	{
	}

	/// <summary>
	/// Clears the expansion sprite from slots 1 to count; a count of zero or less does nothing, and
	/// unregistered slots are skipped.
	/// </summary>
	public void EnabedConcreteGrid(int count)
	{
		for(int i = 1; i <= count; ++i)
		{
			Transform tran = GetGrid(i);
			if (tran != null)
			{
				Bag_Grid grid = tran.GetComponent<Bag_Grid>();
				if (null != grid && grid.icon != null && grid.icon.spriteName == "suozhu01")
				{
					grid.icon.atlas = null;
					grid.icon.spriteName = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// Only grids above largeNumber that have both a collider and an icon get the sprite.
	/// </summary>
	public void DisabledAllGrid()
	{
		foreach(Transform tran in Grids)
		{
			if (tran != null)
			{
				Bag_Grid grid = tran.GetComponent<Bag_Grid>();
				if (grid != null && grid.slot > Bag_Ui.largeNumber && null != tran.collider && null != grid.icon)
				{
					grid.icon.atlas = MyUI_SceneMgr.Instance().GetBagAtlas();
					grid.icon.spriteName = "suozhu01";
				}
			}
		}
	}

	public int GetLinshiPage()
	{
		int count = 0;
		foreach(Transform tran in Grids)
		{
			if (tran != null)
			{
				Bag_Grid_Linshi grid = tran.GetComponent<Bag_Grid_Linshi>();
				if (grid != null )
				{
					count++;
				}
			}
		}

		// Twelve temporary grids per page, with integer division: 24 and 25 grids both give 2
		// pages, and 11 gives 0.
		return count /12;
	}

	public Bag_Grid_Linshi GetGridLinshi(int slot)
	{
		foreach(Transform tran in Grids)
		{
			if (tran != null)
			{
                Bag_Grid_Linshi grid = tran.GetComponent<Bag_Grid_Linshi>();
				if (grid != null)
				{
                    // Slot 27 gives index 3, and the first temporary grid with index 3 is returned
                    // whatever its page. A negative slot gives a negative remainder in C#.
                    int index = slot % 12;
					if (grid.index == index)
					{
						return grid;
					}
				}
			}
		}

		return null;
	}

	public void ClearAllGridToNull()
	{
		foreach(Transform tran in Grids)
		{
			if (tran != null)
			{
                Bag_Grid grid = tran.GetComponent<Bag_Grid>();
				// Only positive slots are blanked, so worn-equipment grids keep their icons.
				if (grid != null && grid.slot > 0)
				{
					grid.icon.atlas = null;
					grid.icon.spriteName = null;

					if (null != grid.label)
					{
						grid.label.text = string.Empty;
					}
				}
			}
		}
	}

	public void DestroyLinShi()
	{
		// Runs backwards so that removing an entry does not shift entries not yet visited.
		for(int i = Grids.Count - 1; i >= 0; --i)
		{
            if (Grids[i] == null)
                continue;
            Bag_Grid_Linshi grid = Grids[i].GetComponent<Bag_Grid_Linshi>();
			if (null != grid)
			{
				Grids.Remove(Grids[i]);
			}
		}
	}

    public bool BagIsFull()
    {
        int count = Item_Mgr.Instance().GetItems().Length;
        if (count == GridCount)
        {
            return true;
        }

        return false;
    }

    // 显示所有出售特效
    public void saleingShowUpdate()
    {
        foreach (Transform tran in Grids)
        {
            if (null != tran)
            {
                Bag_Grid grid = tran.GetComponent<Bag_Grid>();
                if (null != grid && grid.slot > 0)
                {
                    Item item = Item_Mgr.Instance().GetItem(grid.slot) as Item;
                    if (null != item && item.Slot <= Bag_Ui.largeNumber)
                    {
                        grid.sale.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the marker on every positive-slot grid that holds an item.
    /// </summary>
    public void closeSalingShowUpdate()
    {
        foreach (Transform tran in Grids)
        {
            if (null != tran)
            {
                Bag_Grid grid = tran.GetComponent<Bag_Grid>();
                if (null != grid && grid.slot > 0)
                {
                    Item item = Item_Mgr.Instance().GetItem(grid.slot) as Item;
                    if (null != item)
                    {
                        grid.sale.SetActive(false);
                    }
                }
            }
        }
    }

    public void clearSelecedState()
    {
        foreach (Transform tran in Grids)
        {
            if (null != tran)
            {
                Bag_Grid grid = tran.GetComponent<Bag_Grid>();
                if (null != grid && grid.IsSelect())
                {
                    grid.SetSelect(false);
                }
            }
        }
    }
}
