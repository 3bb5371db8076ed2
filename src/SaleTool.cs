/*
 * A sale-quantity dialog for a bag slot. OnEnable and resetValue load the slot and preset the full
 * stack. Plus, Delet and OnSubmit keep saleCount between 1 and the stack size and recompute the
 * total coin. DoSale sends the request for saleSlot if set, otherwise for the selected slot, then
 * closes and clears the bag selection.
 */
using UnityEngine;

public class SaleTool : MonoBehaviour {

    /// <summary>
    /// 出售数量
    /// </summary>
    public UILabel SaleLabel;

    /// <summary>
    /// 0 对话框消息 1，出售价格
    /// </summary>
    public UILabel[] desLabel;
    /// <summary>
    /// 关联出售物品图片等信息
    /// </summary>
    public AwardItem now_item;
    /// <summary>
    /// 自身的物品信息
    /// </summary>
    private Item slotData;
    /// <summary>
    /// 最邮箱数量
    /// </summary>
    private int count;
    /// <summary>
    /// 卖出数量
    /// </summary>
    private int saleCount;
    /// <summary>
    /// 卖出金钱
    /// </summary>
    private int saleCoin;

    /// <summary>
    /// CGlobal.QJ_NONE means the bag's selected slot at sale time is used. Once set by setSaleSlot,
    /// the override stays for later sales.
    /// </summary>
    private int saleSlot=CGlobal.QJ_NONE;
	
	void OnEnable () {

        // The selected slot is narrowed to short, as the sale request takes it.
        short pos = (short)Bag_Mgr.Instance().GetSelectedSlot();
        slotData = Item_Mgr.Instance().GetItem(pos) as Item;
        if (slotData != null)
        {
            desLabel[0].text = slotData.Name;
            Maximum();
            FItem pItem = QJFile.Instance().GetFItem(slotData.Id);
            if (pItem != null)
            {
                now_item.SetText(slotData.iconName, slotData.count, pItem.Quality);
            }
        }
	}
    /// <summary>
    /// 执行出售
    /// </summary>
    private void DoSale()
    {
        if (Bag_Mgr.Instance() != null)
        {
            if (saleSlot == CGlobal.QJ_NONE)
            {
                short slot = (short)Bag_Mgr.Instance().GetSelectedSlot();
                if (slot != CGlobal.QJ_NONE)
                {
                    Bag_RequestServer.Sale(slot, saleCount);

                    Close();
                }
            }
            else
            {
                Bag_RequestServer.Sale((short)saleSlot, saleCount);
                Close();
            }
        }
        if (null != Bag_Ui.Instance())
        {
            Bag_Ui.Instance().openPersonMomel();
        }
    }
    /// <summary>
    /// 改变出售数量
    /// </summary>
    void OnSubmit()
    {
        string value = SaleLabel.text;
        int num=0;
        // A trailing "|" in the label text is removed before parsing.
        if(value.EndsWith("|")){
       		value=value.Substring(0,value.Length-1);
       	}
        // Any non-integer text restores the previous saleCount in the label.
        try
        {
            num = int.Parse(value);
        }
        catch (System.Exception)
        {
            MyUI_SceneMgr.Instance().OpenUI((int)SHOW_UI.SHOW_MESSAGE, "请输入数字");
            SaleLabel.text = saleCount.ToString();
            return;
        }
        // The checks run in order: above the stack, zero, negative. Each one restores the previous
        // count and leaves the coin total unchanged.
        if (num > count)
        {
            MyUI_SceneMgr.Instance().OpenUI((int)SHOW_UI.SHOW_MESSAGE, "出售数量不能大于道具数量");
            SaleLabel.text = saleCount.ToString();
            return;
        }
        if (num == 0)
        {
            MyUI_SceneMgr.Instance().OpenUI((int)SHOW_UI.SHOW_MESSAGE, "出售数量不能为0");
            SaleLabel.text = saleCount.ToString();
            return;
        }
        if (num < 0)
        {
            MyUI_SceneMgr.Instance().OpenUI((int)SHOW_UI.SHOW_MESSAGE, "出售数量不能为负数");
            SaleLabel.text = saleCount.ToString();
            return;
        }
        saleCount = num;
        // Type 3 items are priced per unit by equipSaleCoin; others use SalePrice, e.g. 20 × 3
        // gives 60.
        if (slotData.Type == 3)
        {
            saleCoin = GlobalFunc.equipSaleCoin(slotData as Item_Equip) * saleCount;
        }
        else
        {
            saleCoin = slotData.SalePrice * saleCount;
        }
        desLabel[1].text = saleCoin.ToString();
    }
    /// <summary>
    /// 运行方法
    /// </summary>
    private void Close()
    {
        this.gameObject.SetActive(false);
        Bag_Mgr.Instance().clearSelecedState();
        if (null != Bag_Ui.Instance())
        {
            Bag_Ui.Instance().openPersonMomel();
        }
    }

	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// True only for a string of digits, then parsed into result; otherwise result is -1.
	/// </summary>
	protected bool isNumberic(string message, out int result)
	{
		System.Text.RegularExpressions.Regex rex =
		    new System.Text.RegularExpressions.Regex(@"^\d+$");
	    result = -1;
	    if (rex.IsMatch(message))
	    {
	        result = int.Parse(message);
        	return true;
	    }
	    return false;
	}
    
    /// <summary>
    /// Resets the sale to the whole stack, e.g. a stack of 5 at 20 shows 5 and 100.
    /// </summary>
    private void Maximum()
    {
        count = slotData.count;
        saleCount = count;
        if (slotData.Type == 3)
        {
            saleCoin = GlobalFunc.equipSaleCoin(slotData as Item_Equip) * count;
        }
        else
        {
            saleCoin = slotData.SalePrice * count;
        }
        SaleLabel.text = count.ToString();
        desLabel[1].text = saleCoin.ToString();
    }

    private void Plus()
    {
        // Stops at the stack size and does nothing for a single item.
        if (count > 1 && saleCount < count)
        {
            saleCount++;
            if (slotData.Type == 3)
            {
                saleCoin = GlobalFunc.equipSaleCoin(slotData as Item_Equip) * saleCount;
            }
            else
            {
                saleCoin = slotData.SalePrice * saleCount;
            }
            SaleLabel.text = saleCount.ToString();
            desLabel[1].text = saleCoin.ToString();
        }
    }

    private void Delet()
    {
        // Never goes below 1.
        if (count > 1 && saleCount > 1)
        {
            saleCount--;
            if (slotData.Type == 3)
            {
                saleCoin = GlobalFunc.equipSaleCoin(slotData as Item_Equip) * saleCount;
            }
            else
            {
                saleCoin = slotData.SalePrice * saleCount;
            }
            SaleLabel.text = saleCount.ToString();
            desLabel[1].text = saleCoin.ToString();
        }
    }

    /// <summary>
    /// 310 （更改出售的物品）
    /// </summary>
    /// <param name="slot"></param>
    public void resetValue(int slot)
    {
        // Re-targets the dialog to another slot but leaves saleSlot unchanged.
        slotData = Item_Mgr.Instance().GetItem(slot) as Item;
        if (slotData != null)
        {
            desLabel[0].text = slotData.Name;
            Maximum();
            FItem pItem = QJFile.Instance().GetFItem(slotData.Id);
            if (pItem != null)
            {
                now_item.SetText(slotData.iconName, slotData.count, pItem.Quality);
            }
        }

    }
    /// <summary>
    /// 310（重设出售物品的位置）
    /// </summary>
    /// <param name="pos"></param>
    public void setSaleSlot(int pos)
    {
        saleSlot = pos;
    }
}
