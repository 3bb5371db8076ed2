/*
 * Client-side shop state in a lazily created singleton: per-commodity purchase counts filled from
 * server records, the list of shop item ids, and tiered price calculation. PurchaseCommodity
 * checks the remaining daily count and the player's gold or diamond against the computed price,
 * and only then sends the request through Shop_SendMessageHandler; it does not update the local
 * record. ClearPurchaseRecord must run before any method that reads purchaseRecord, because the
 * dictionary is null until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopMgr
{
    private Dictionary<int, int> purchaseRecord;
    private List<int> shopItems		= new List<int>();
    private static ShopMgr mInstance;
    private Shop_SendMessageHandler sendHandler		= new Shop_SendMessageHandler();

    public static ShopMgr Instance()
    {
        if (mInstance == null)
            mInstance = new ShopMgr();

        return mInstance;
    }

    public void ClearPurchaseRecord()
    {
        purchaseRecord = new Dictionary<int, int>();
    }

    public void AddPurchaseRecord(int commodityId, int commodityCount)
    {
        if (purchaseRecord.ContainsKey(commodityId))
            purchaseRecord[commodityId] += commodityCount;
        else
            purchaseRecord.Add(commodityId, commodityCount);
    }

    /// <summary>
    /// Expects priceList[0] to hold ascending purchase-count thresholds and priceList[1] a unit
    /// price per tier, with at least as many prices as thresholds. Unit n costs prices[k] for the
    /// first k whose threshold n does not exceed, and units past the last threshold cost the last
    /// price. Example: thresholds {5,10}, prices {10,20}, 3 already bought, buying 4: two units at
    /// 10 reach 5, two more at 20, total 60; a discount of 0.9 gives 54.
    /// </summary>
    public int GetCurCommodityPrice(int commodityId, int commodityCount , float discount = 1.0f)
    {
        int purchaseCount = 0;
        if (purchaseRecord.ContainsKey(commodityId))
            purchaseCount = purchaseRecord[commodityId];

        int[][] priceList = QJFile.Instance().GetCommodityPriceListById(commodityId);
        if (priceList[0].Length == 0 || priceList[1].Length == 0)
            return 0;

        int tmpCommodityCount = 0;
        int priceTierLevel = -1;
        int nowCommodityPrice = 0;
        // priceTierLevel stays -1 while purchases are at or below the first threshold; otherwise
        // it becomes the i with thresholds[i] < purchaseCount <= thresholds[i+1], or the last
        // index.
        if (purchaseCount > priceList[0][0])
            for (int i = 0; i < priceList[0].Length; ++i)
                if (purchaseCount > priceList[0][i])
                    if (i + 1 >= priceList[0].Length || purchaseCount <= priceList[0][i + 1])
                    {
                        priceTierLevel = i;
                        break;
                    }

        // Each pass fills the next tier up to its threshold at that tier's price; starting from
        // the last index, the loop is skipped.
        for (int i = priceTierLevel; i < priceList[0].Length - 1; ++i)
        {
            tmpCommodityCount = priceList[0][i + 1] - purchaseCount;

            if (tmpCommodityCount < commodityCount)
            {
                commodityCount -= tmpCommodityCount;
                purchaseCount += tmpCommodityCount;

                nowCommodityPrice += tmpCommodityCount * priceList[1][i + 1];
            }
            else {
                tmpCommodityCount = (commodityCount);
                commodityCount = 0;
                purchaseCount += tmpCommodityCount;

                nowCommodityPrice += tmpCommodityCount * priceList[1][i + 1];
                break;
            }
        }

        // Whatever is left beyond the last threshold is charged at the last price.
        if (commodityCount != 0)
            nowCommodityPrice += commodityCount * priceList[1][priceList[1].Length - 1];

        return Mathf.CeilToInt(nowCommodityPrice * discount);
    }

    public void PurchaseCommodity(int commodityId, int commodityCount, float discount = 1.0f)
    {
        if (GetCommodityPurchaseLeftCount(commodityId) < commodityCount)
        {
            MyUI_SceneMgr.Instance().OpenDialog("购买数量已达今日上限");
            return;
        }

        Commodity commodity = QJFile.Instance().GetCommodityById(commodityId);
        byte commodityType = commodity.type;
        // The price is computed undiscounted and the discount is applied here, so rounding up
        // happens once.
        int commodityPrice = Mathf.CeilToInt(GetCurCommodityPrice(commodityId, commodityCount, 1.0f) * discount);

        switch (commodityType)
        {
            case 1 :
                if (Person_RoleInfo.Instance().gold < commodityPrice)
                {
                    MyUI_SceneMgr.Instance().openRechargeCoinDialog();
                    return;
                }
                break;
            case 2 :
                if (Person_RoleInfo.Instance().diamond < commodityPrice)
                {
                    MyUI_SceneMgr.Instance().openRechargeDialog();
                    return;
                }
                break;
            // Commodity types other than 1 and 2 return without sending anything.
            default :
                return;
        }

        sendHandler.PurchaseCommodity(commodityId, commodityCount);
    }

    public int GetCommodityPurchaseLeftCount(int commodityId)
    {
        int purchaseCount = 0;
        if (purchaseRecord.ContainsKey(commodityId))
            purchaseCount = purchaseRecord[commodityId];

        int limitPurchaseCount = QJFile.Instance().GetCommodityDailyMaxCount(commodityId, -1);

        return limitPurchaseCount - purchaseCount;
    }
    
    
    public void addShopItem(int itemId)
    {
        shopItems.Add(itemId);
    }
    
    /// <summary>
    /// Returns the live list, so callers see later changes and can modify it.
    /// </summary>
    public List<int> getAllShopItems()
    {
        return shopItems;
    }
    
    public void clearAllShopItems()
    {
        shopItems.Clear();
    }

}
