using UnityEngine;
using Xunit;

// W. Shop: ShopMgr and the shop windows' own code, through Shop_SendMessageHandler, the stand-in and
// Shop_ResMessageHandler (and the bag's 702/703/707 for what was paid and bought).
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

    // ShopMgr keeps the Server it was first made with, and an account change does not drop it: in
    // the game that Server lives for the whole run, here each game has its own. So the manager is
    // made again in this game, with today's record emptied as MsgGenerate's daily reset does.
    public static void EnterWithFreshShop(string name)
    {
        GameHarness.EnterMainCity(name);
        typeof(ShopMgr).GetField("mInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        ShopMgr.Instance().ClearPurchaseRecord();
    }

    public static int Count(int itemId)
    {
        Item item = Item_Mgr.Instance().GetItemByID(itemId) as Item;
        return item == null ? 0 : item.count;
    }

    [Fact]
    public void ShopListsTodaysGoods()
    {
        EnterWithFreshShop("逛店人");
        ShopMgr.Instance().clearAllShopItems();
        new Shop_SendMessageHandler().GetShopItem();
        Assert.True(GameHarness.RunUntil(delegate { return ShopMgr.Instance().getAllShopItems().Count > 0; }, 300));
        Assert.Contains(1, ShopMgr.Instance().getAllShopItems());
        Assert.Contains(9001, ShopMgr.Instance().getAllShopItems());
    }

    [Fact]
    public void BuyingPaysTheTieredPriceAndCountsTowardTheDailyLimit()
    {
        EnterWithFreshShop("买药人");
        int gold = Person_RoleInfo.Instance().gold;
        int potions = Count(101);

        // commodity 9001: the first 2 at 10 silver, the next at 15
        Assert.Equal(35, ShopMgr.Instance().GetCurCommodityPrice(9001, 3));
        ShopMgr.Instance().PurchaseCommodity(9001, 3);
        Assert.True(GameHarness.RunUntil(delegate { return Prompted("成功购买"); }, 300));
        Assert.Equal(gold - 35, Person_RoleInfo.Instance().gold);
        Assert.Equal(potions + 3, Count(101));

        // the reply itself updates the record: 2 of 5 left today, and the next one costs 15
        Assert.Equal(2, ShopMgr.Instance().GetCommodityPurchaseLeftCount(9001));
        Assert.Equal(15, ShopMgr.Instance().GetCurCommodityPrice(9001, 1));

        // over the limit: refused before anything is sent
        ShopMgr.Instance().PurchaseCommodity(9001, 3);
        GameHarness.Wait(20);
        Assert.Equal(gold - 35, Person_RoleInfo.Instance().gold);
        Assert.Equal(2, ShopMgr.Instance().GetCommodityPurchaseLeftCount(9001));
    }

    [Fact]
    public void NotEnoughDiamondsOffersARechargeInstead()
    {
        EnterWithFreshShop("囊中羞涩");
        int diamond = Person_RoleInfo.Instance().diamond;
        ShopMgr.Instance().PurchaseCommodity(9014, 1);
        GameHarness.Wait(20);
        Assert.Equal(diamond, Person_RoleInfo.Instance().diamond);
        Assert.NotNull(Object.FindObjectOfType(typeof(CommonDialog)));
    }

    [Fact]
    public void GoldPacksAreBoughtWithDiamonds()
    {
        EnterWithFreshShop("换元宝");
        GameObject go = new GameObject("BuyCoin");
        go.SetActive(false);
        Show_BuyCoin window = go.AddComponent<Show_BuyCoin>();
        window.commondityIcon = new UISprite[4];
        window.commodityName = new UILabel[4];
        window.needDiamond = new UILabel[4];
        for (int i = 0; i < 4; i++)
        {
            window.commondityIcon[i] = new GameObject("Icon" + i).AddComponent<UISprite>();
            window.commodityName[i] = new GameObject("Name" + i).AddComponent<UILabel>();
            window.needDiamond[i] = new GameObject("Diamond" + i).AddComponent<UILabel>();
        }
        go.SetActive(true);
        Assert.Equal("一千元宝", window.commodityName[0].text);
        Assert.Equal("10", window.needDiamond[0].text);

        int gold = Person_RoleInfo.Instance().gold;
        int diamond = Person_RoleInfo.Instance().diamond;
        go.SendMessage("buy1");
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

    [Fact]
    public void AFullBagRefusesTheGoods()
    {
        EnterWithFreshShop("满包人");
        RoleState role = BagTests.Role();
        int free = 0;
        for (int pos = 1; pos <= role.BagSlots; pos++)
        {
            if (role.ItemAt(pos) == null)
            {
                free++;
            }
        }
        BagTests.Give(2002, free);
        int diamond = Person_RoleInfo.Instance().diamond;
        // commodity 2: a horn, which has no stack in the bag yet
        ShopMgr.Instance().PurchaseCommodity(2, 1);
        GameHarness.Wait(30);
        Assert.Equal(diamond, Person_RoleInfo.Instance().diamond);
        Assert.Equal(0, Count(47));
    }
}
