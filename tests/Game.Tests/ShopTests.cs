using UnityEngine;
using Xunit;

// Shop: the shop (UI 83) from the main screen and its purchase window (UI 74), the gold packs (UI 80),
// through ShopMgr, Shop_SendMessageHandler, the stand-in and Shop_ResMessageHandler (and the bag's
// 702/703/707 for what was paid and bought).
[Collection("Game")]
public class ShopTests
{
    public static bool Prompted(string text)
    {
        foreach (Object found in Object.FindObjectsOfType(typeof(PromptMessage)))
        {
            if (((PromptMessage)found).messageLabel.text == text)
            {
                return true;
            }
        }
        return false;
    }

    public static int Count(int itemId)
    {
        Item item = Item_Mgr.Instance().GetItemByID(itemId) as Item;
        return item == null ? 0 : item.count;
    }

    // What a player buys with the role's own money: the main screen's shop, the commodity's row, the
    // count typed in its purchase window; the shop closed again. The bag slot of the item.
    public static int Buy(int commodityId, int count)
    {
        int left = ShopMgr.Instance().GetCommodityPurchaseLeftCount(commodityId);
        TaobaoShop shop = OpenShop();
        GameHarness.Tap(Row(shop, commodityId), "BuyBtn");
        Transform buy = GameHarness.Window(74).transform;
        buy.Find("Count").GetComponent<UIInput>().text = count.ToString();
        GameHarness.Tap(buy, "BuyBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ShopMgr.Instance().GetCommodityPurchaseLeftCount(commodityId) == left - count; }, 300));
        GameHarness.Tap(shop, "CloseBtn");
        return Item_Mgr.Instance().GetItemByID(QJFile.Instance().GetCommodityById(commodityId).itemId).Slot;
    }

    // UI 83 from the main screen's shop button, once today's goods have come
    static TaobaoShop OpenShop()
    {
        GameHarness.TapMenu("buttonTaobao");
        TaobaoShop shop = GameHarness.Window(83).GetComponent<TaobaoShop>();
        Assert.True(GameHarness.RunUntil(delegate
        {
            int goods = ShopMgr.Instance().getAllShopItems().Count;
            return goods > 0 && shop.GetComponentsInChildren<TaobaoShop_Item>().Length == goods;
        }, 300));
        return shop;
    }

    // the row of a commodity (rows follow the shop list)
    static TaobaoShop_Item Row(TaobaoShop shop, int commodityId)
    {
        return shop.GetComponentsInChildren<TaobaoShop_Item>()[ShopMgr.Instance().getAllShopItems().IndexOf(commodityId)];
    }

    [Fact]
    public void ShopListsTodaysGoods()
    {
        GameHarness.EnterMainCity("逛店人");
        ShopMgr.Instance().clearAllShopItems();
        TaobaoShop shop = OpenShop();
        // A row per commodity of the day, with its name, what is left today and its price
        Assert.Contains(9001, ShopMgr.Instance().getAllShopItems());
        TaobaoShop_Item row = Row(shop, 9001);
        Assert.EndsWith("金疮药礼包[-]", row.iconName.text);
        Assert.Equal("剩余个数 5/5", row.descLabel.text);
        Assert.Equal("10", row.normalState_nCost.text);
    }

    [Fact]
    public void BuyingPaysTheTieredPriceAndCountsTowardTheDailyLimit()
    {
        GameHarness.EnterMainCity("买药人");
        int gold = Person_RoleInfo.Instance().gold;
        int potions = Count(101);
        TaobaoShop shop = OpenShop();

        // Commodity 9001, the first 2 at 10 silver, the next at 15
        GameHarness.Tap(Row(shop, 9001), "BuyBtn");
        Shop_UI_Show buy = GameHarness.Window(74).GetComponent<Shop_UI_Show>();
        Assert.Equal("金疮药礼包", buy.buyItemName.text);
        GameHarness.Tap(buy, "AddBtn");
        GameHarness.Tap(buy, "AddBtn");
        Assert.Equal("3", buy.buyItemCount.text);
        Assert.Equal("35", buy.buyItemNeedDiamond.text);
        GameHarness.Tap(buy, "BuyBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Prompted("成功购买"); }, 300));
        Assert.Null(GameHarness.Window(74));
        Assert.Equal(gold - 35, Person_RoleInfo.Instance().gold);
        Assert.Equal(potions + 3, Count(101));

        // the day's record: 2 of 5 left, and the next one costs 15
        Assert.True(GameHarness.RunUntil(delegate { return Row(shop, 9001).descLabel.text == "剩余个数 2/5"; }, 300));
        Assert.Equal(15, ShopMgr.Instance().GetCurCommodityPrice(9001, 1));

        // a count typed below one is refused with the tip, and the count shown before it is bought
        GameHarness.Tap(Row(shop, 9001), "BuyBtn");
        Transform again = GameHarness.Window(74).transform;
        again.Find("Count").GetComponent<UIInput>().text = "-2";
        GameHarness.Tap(again, "BuyBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Prompted("购买数量不能为0"); }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return Row(shop, 9001).descLabel.text == "剩余个数 1/5"; }, 300));
        Assert.Equal(gold - 50, Person_RoleInfo.Instance().gold);
    }

    // The record after each purchase is the day's whole one: bought up to the limit in two goes, the
    // shop offers no more.
    [Fact]
    public void TheDailyLimitCountsEveryPurchaseOfTheDay()
    {
        GameHarness.EnterMainCity("常客");
        TaobaoShop shop = OpenShop();
        GameHarness.Tap(Row(shop, 9001), "BuyBtn");
        Shop_UI_Show buy = GameHarness.Window(74).GetComponent<Shop_UI_Show>();
        GameHarness.Tap(buy, "AddBtn");
        GameHarness.Tap(buy, "AddBtn");
        GameHarness.Tap(buy, "BuyBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Row(shop, 9001).descLabel.text == "剩余个数 2/5"; }, 300));
        GameHarness.Tap(Row(shop, 9001), "BuyBtn");
        GameHarness.Tap(GameHarness.Window(74).GetComponent<Shop_UI_Show>(), "AddBtn");
        GameHarness.Tap(GameHarness.Window(74).transform, "BuyBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Row(shop, 9001).descLabel.text == "剩余个数 0/5"; }, 300));
        Assert.False(Row(shop, 9001).transform.Find("BuyBtn").collider.enabled);
    }

    [Fact]
    public void NotEnoughDiamondsOffersARechargeInstead()
    {
        GameHarness.EnterMainCity("囊中羞涩");
        int diamond = Person_RoleInfo.Instance().diamond;
        TaobaoShop shop = OpenShop();
        GameHarness.Tap(Row(shop, 9014), "BuyBtn");
        GameHarness.Tap(GameHarness.Window(74).transform, "BuyBtn");
        GameHarness.Wait(20);
        Assert.Equal(diamond, Person_RoleInfo.Instance().diamond);
        Assert.NotNull(GameHarness.Window(51));
    }

    [Fact]
    public void GoldPacksAreBoughtWithDiamonds()
    {
        GameHarness.EnterMainCity("换元宝");
        // UI 80 from the bag's gold button
        GameHarness.Tap(BagTests.OpenBag(), "buttonBuyCoin");
        Show_BuyCoin window = GameHarness.Window(80).GetComponent<Show_BuyCoin>();
        Assert.Equal("一千元宝", window.commodityName[0].text);
        Assert.Equal("10", window.needDiamond[0].text);

        // A pack, confirmed
        int gold = Person_RoleInfo.Instance().gold;
        int diamond = Person_RoleInfo.Instance().diamond;
        GameHarness.Tap(window, "Pack1");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Prompted("成功购买元宝"); }, 300));
        Assert.Equal(gold + 1000, Person_RoleInfo.Instance().gold);
        Assert.Equal(diamond - 10, Person_RoleInfo.Instance().diamond);
    }

    [Fact]
    public void TodaysPurchaseRecordComesOnEntry()
    {
        GameHarness.EnterMainCity("老主顾");
        // bought earlier today (on the server), then the role's data as a login sends it (1301 among it)
        RoleState role = BagTests.Role();
        role.TodayPurchases()[9001] = 3;
        GameHarness.server.PushLoginData(role);
        Assert.True(GameHarness.RunUntil(delegate { return ShopMgr.Instance().GetCommodityPurchaseLeftCount(9001) == 2; }, 300));
        Assert.Equal(15, ShopMgr.Instance().GetCurCommodityPrice(9001, 1));
    }
}
