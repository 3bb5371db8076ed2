/*
 * Displays one purchasable item offered by an NPC and requests the purchase. UpdateUIWithItemPro
 * stores the item entry and NPC id, then fills the cost label and the item icon. Buy checks the
 * player's balance for the stored cost type and sends a BUY_ITEM task request keyed by the entry's
 * key. Buy reads the stored entry, so UpdateUIWithItemPro must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DLDBuyItemUI : MonoBehaviour
{

    public AwardItem awardItem;
    public ClickShowToolTips showToolTips;
    public UILabel costDes;
    
    private KeyValuePair<int, JsonBuyItems.BuyItemPrototype>  itemPro;
    private int npcId;

    void Start()
    {
    }

    public void UpdateUIWithItemPro(int tempNpcId,KeyValuePair<int, JsonBuyItems.BuyItemPrototype> keyP)
    {
        JsonBuyItems.BuyItemPrototype p = keyP.Value;
        itemPro = keyP;
        npcId = tempNpcId;
        // Cost type 1 and any type outside 1 to 4 show the same default currency name.
        string costStr = "钻石";
        if (p.costType == 1)
        {
            costStr = "钻石";
        }
        else if (p.costType == 2)
        {
            costStr = "元宝";
        }
        else if (p.costType == 3)
        {
            costStr = "积分";
        }
        else if (p.costType == 4)
        {
            // Type 4 pays with an item whose name is looked up here. A missing item opens an error
            // dialog and returns before the cost label and icon are set.
            FItem item = QJFile.Instance().GetFItem(p.costId);
            if (null == item )
            {
                MyUI_SceneMgr.Instance().OpenDialog("花费道具id为：" + p.costId + "道具不存在");
                return;
            }
            costStr = item.name;
        }
        // The label reads the amount, then " x ", then the currency name, for example 30 x
        // followed by the name.
        costDes.text = string.Empty + p.costAmount + " x " + costStr;
        FItem fitem = QJFile.Instance().GetFItem(p.itemId);
        if (null == fitem)
        {
            MyUI_SceneMgr.Instance().OpenDialog("物品id为：" + p.itemId.ToString()+ "道具不存在");
            return;
        }
        awardItem.SetText(fitem.IconId.ToString(), p.itemAmount, fitem.name, fitem.Quality);
        // The item name takes the colour that the quality sprite was given.
        awardItem.labelName.color = awardItem.levelSprite.color;
        if(null != showToolTips)
        {
            showToolTips.SetItemId(p.itemId);
        }
    }

    void Buy()
    {
        JsonBuyItems.BuyItemPrototype p = itemPro.Value;
        if (p.costType == 1)
        {
            // Not having enough of the first or second currency opens the matching recharge dialog
            // instead of buying.
            if (Person_RoleInfo.Instance().diamond < itemPro.Value.costAmount)
            {
                MyUI_SceneMgr.Instance().openRechargeDialog();
                return;
            }
        }
        else if (p.costType == 2)
        {
            if (Person_RoleInfo.Instance().gold < itemPro.Value.costAmount)
            {
                MyUI_SceneMgr.Instance().openRechargeCoinDialog();
                return;
            }
        }
        else if (p.costType == 3)
        {
            if (itemPro.Value.costAmount > Person_RoleInfo.Instance().dldTotalScore)
            {
                //需要提示玩家，兑换积分不足
                MyUI_SceneMgr.Instance().OpenUI(10,"您的积分不足，无法兑换");
                return;
            }
        }
        else if (p.costType == 4)
        {
            // Type 4 counts the cost item in the bag; holding 3 against a cost of 5 refuses the
            // exchange.
            int count = Item_Mgr.Instance().getItemCountByID(p.costId);
            if (itemPro.Value.costAmount > count)
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "所需道具不足，无法兑换");
                return;
            }
        }


        // Cost types outside 1 to 4 skip every check and go straight to the request; the server
        // receives the entry key as text.
        Task_RequestServer.MutualTask(npcId, Task_ServerType.BUY_ITEM, string.Empty + itemPro.Key);
    }
}
