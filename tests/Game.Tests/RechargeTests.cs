using com.bratedex.uaa.duoku;
using UnityEngine;
using Xunit;

// X. Recharge, VIP, welfare and activities: the game's senders, the stand-in, the Duoku pay stand-in
// (unpaid unless the test says otherwise) and the handlers they fill.
[Collection("Game")]
public class RechargeTests
{
    // Hears what the Duoku SDK tells the game (it answers the "Server" object's OnDuokuCallback).
    public class PayAnswers : MonoBehaviour
    {
        public string last;

        void OnDuokuCallback(string text)
        {
            last = text;
        }
    }

    static PayAnswers Listen()
    {
        return GameObject.Find("Server").AddComponent<PayAnswers>();
    }

    // A paid recharge of row 1 (60 diamonds for 6 yuan): the role reaches VIP 1. The pay stand-in's answer.
    internal static string PaidRecharge()
    {
        PayAnswers pay = Listen();
        try
        {
            DuokuAPIs.PayAsPaid = true;
            new Recharge_SendMessageHandler().RechargeDiamond(6f, 1);
            Assert.True(GameHarness.RunUntil(delegate { return pay.last != null; }, 300));
        }
        finally
        {
            DuokuAPIs.PayAsPaid = false;
        }
        GameHarness.server.PaymentPaid(long.Parse(pay.last.Split('#')[1]));
        Assert.True(GameHarness.RunUntil(delegate { return VIP_DataManage.getInstance().getPlayerVIPLevel() == 1; }, 300));
        return pay.last;
    }

    static T Widget<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static UIImageButton ImageButton(GameObject parent, string name)
    {
        UIImageButton button = Widget<UIImageButton>(parent, name);
        button.gameObject.AddComponent<BoxCollider>();
        button.target = Widget<UISprite>(button.gameObject, "Sprite");
        button.normalSprite = "normal";
        button.disabledSprite = "disabled";
        return button;
    }

    // a reward cell as the windows clone it (icon, count, tooltip), hidden as a template
    static GameObject AwardCell(GameObject parent, string name)
    {
        AwardItem item = Widget<AwardItem>(parent, name);
        item.sprite = Widget<UISprite>(item.gameObject, "Icon");
        item.labelcount = Widget<UILabel>(item.gameObject, "Count");
        item.gameObject.AddComponent<ClickShowToolTips>();
        item.gameObject.SetActive(false);
        return item.gameObject;
    }

    static UIDraggablePanel Panel(GameObject parent, string name)
    {
        UIPanel panel = Widget<UIPanel>(parent, name);
        return panel.gameObject.AddComponent<UIDraggablePanel>();
    }

    static string Icon(UIGrid grid, int child)
    {
        return grid.transform.GetChild(child).GetComponent<AwardItem>().sprite.spriteName;
    }

    // UI 76 with the buttons of VIP levels 1-3 (named by their level)
    static VIP_UIShow VipWindow()
    {
        GameObject go = new GameObject("VipUI");
        go.SetActive(false);
        VIP_UIShow ui = go.AddComponent<VIP_UIShow>();
        ui.fgSprites = new UISprite[3];
        ui.vipBtns = new UIImageButton[3];
        ui.normalBtnLabels = new UILabel[3];
        ui.clickBtnLabels = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            ui.fgSprites[i] = Widget<UISprite>(go, "Fg" + (i + 1));
            ui.vipBtns[i] = ImageButton(go, (i + 1).ToString());
            ui.normalBtnLabels[i] = Widget<UILabel>(ui.vipBtns[i].gameObject, "Normal");
            ui.clickBtnLabels[i] = Widget<UILabel>(ui.vipBtns[i].gameObject, "Clicked");
        }
        ui.curVipLevelLabel = Widget<UILabel>(go, "CurLevel");
        ui.selectVipLevelLabels = new UILabel[] { Widget<UILabel>(go, "SelectLevel") };
        ui.costLabel = Widget<UILabel>(go, "Cost");
        ui.hideLabels = new UILabel[] { Widget<UILabel>(go, "CostText") };
        ui.tequanPanel = Panel(go, "Privileges");
        ui.tequanLabel = Widget<UILabel>(ui.tequanPanel.gameObject, "Text");
        ui.fuliPanel = Panel(go, "Welfare");
        ui.itemGrid = Widget<UIGrid>(ui.fuliPanel.gameObject, "Items");
        ui.itemPrefab = AwardCell(go, "ItemTemplate");
        ui.fuliButton = ImageButton(go, "FuliBtn");
        go.SetActive(true);
        GameHarness.Wait(1);
        return ui;
    }

    [Fact]
    public void RechargeGoesToThePlatformAndGrantsNothingUnpaid()
    {
        GameHarness.EnterMainCity("充值人");
        PayAnswers pay = Listen();
        int diamond = Person_RoleInfo.Instance().diamond;

        // row 1: 60 diamonds for 6 yuan
        new Recharge_SendMessageHandler().RechargeDiamond(6f, 1);
        Assert.True(GameHarness.RunUntil(delegate { return pay.last != null; }, 300));
        Assert.StartsWith("pay_cancel#", pay.last);
        GameHarness.Wait(20);
        Assert.Equal(diamond, Person_RoleInfo.Instance().diamond);
        Assert.Equal(0, VIP_DataManage.getInstance().getPlayerVIPLevel());
    }

    [Fact]
    public void PaidRechargeRaisesDiamondsVipAndUnlocksTheChargeAward()
    {
        GameHarness.EnterMainCity("阔少");
        int diamond = Person_RoleInfo.Instance().diamond;
        int horns = ShopTests.Count(47);
        // paid, then the platform tells the game server the order is paid
        Assert.StartsWith("pay_success#", PaidRecharge());
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().diamond == diamond + 60; }, 300));
        Assert.Equal(60, VIP_DataManage.getInstance().getPlayerVIPMonkey());

        // X8: charge award 1 (10 recharged: horn ×1, potions ×5), once
        Person_Message.SendMessage(new MsgContent((int)MSG.MSG_CHARGE_ACHIEVE, 4, TypeConvert.getBytes(1, true)));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("领取道具奖励成功"); }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(47) == horns + 1; }, 300));
        Person_Message.SendMessage(new MsgContent((int)MSG.MSG_CHARGE_ACHIEVE, 4, TypeConvert.getBytes(1, true)));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("领取道具奖励失败"); }, 300));
    }

    [Fact]
    public void HiddenTestRechargeAsksOneYuan()
    {
        GameHarness.EnterMainCity("测试员");
        PayAnswers pay = Listen();
        new Recharge_SendMessageHandler().RechargeDiamond(1, -1);
        Assert.True(GameHarness.RunUntil(delegate { return pay.last != null; }, 300));
        // unpaid, so the ten diamonds never come
        Assert.StartsWith("pay_cancel#", pay.last);
    }

    [Fact]
    public void ChargeAwardNeedsTheRechargeFirst()
    {
        GameHarness.EnterMainCity("空手人");
        Person_Message.SendMessage(new MsgContent((int)MSG.MSG_CHARGE_ACHIEVE, 4, TypeConvert.getBytes(1, true)));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("领取道具奖励失败"); }, 300));
        // X6/X7: no staging award was ever granted, so a claim is refused
        Person_Message.SendMessage(new MsgContent((int)CommandID.GET_STAGING_DIAMOND_REQUEST, 8, TypeConvert.getBytes(1L, true)));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("领取分期奖励失败"); }, 300));
    }

    [Fact]
    public void GiftCodesAreRedeemedOncePerCodeAndType()
    {
        GameHarness.EnterMainCity("兑换人");
        int potions = ShopTests.Count(101);
        Award_SendMessageHandler sender = new Award_SendMessageHandler();
        sender.getRedemptionCodeAward("QJ9001");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("兑换成功"); }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == potions + 5; }, 300));
        sender.getRedemptionCodeAward("QJ9002");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("该兑换码类型已经领过"); }, 300));
        sender.getRedemptionCodeAward("QJ9001");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("兑换码已被使用"); }, 300));
        sender.getRedemptionCodeAward("NOPE");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("无效兑换码"); }, 300));
    }

    [Fact]
    public void DailyLoginRewardIsOfferedInTheCityAndTakenOnce()
    {
        // a new process: no offer seen yet (the flag is static and outlives an account change)
        Activity_Reward.canGetReward = false;
        GameHarness.EnterMainCity("签到人");
        // 1602 comes once the city has loaded: the window waits hidden with the offer
        Assert.True(GameHarness.RunUntil(delegate { return Activity_Reward.canGetReward; }, 3000));
        Transform window = MyUI_SceneMgr.Instance().OpenUI(77, true);
        Assert.False(window.gameObject.activeSelf);
        window.gameObject.SetActive(true);
        Assert.Equal("金疮药", window.GetComponent<Activity_Reward>().itemName.text);

        int potions = ShopTests.Count(101);
        window.Find("GetBtn").gameObject.SendMessage("OnClick");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("领奖成功"); }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == potions + 1; }, 300));
        Assert.False(Activity_Reward.canGetReward);

        // a second claim the same day gives nothing
        new Activity_SendMessageHandler().GetLoginReward();
        GameHarness.Wait(30);
        Assert.Equal(potions + 1, ShopTests.Count(101));
    }

    [Fact]
    public void FirstEntryShowsTheActivitiesWithTheirTabs()
    {
        Activity_Reward.canGetReward = false;
        GameHarness.EnterMainCity("看公告");
        // X9: the first scene load opens page 1 on its first activity
        Activity_UIShow ui = Activity_UIShow.getInstance();
        Assert.NotNull(ui);
        Assert.True(GameHarness.RunUntil(delegate { return ui.activityTitle.text == "欢迎来到清河镇"; }, 10));
        Assert.False(ui.duiHuanObj.activeSelf);

        // the second tab is the gift-code box; an empty code is not sent
        ui.activityGrid.transform.GetChild(1).gameObject.SendMessage("OnClick");
        Assert.True(ui.duiHuanObj.activeSelf);
        ui.duiHuanObj.transform.Find("GetAwardBtn").gameObject.SendMessage("OnClick");
        Assert.True(ShopTests.Prompted("请输入兑换码"));
        ui.RedemptionCodeLabel.text = "QJ9002";
        ui.duiHuanObj.transform.Find("GetAwardBtn").gameObject.SendMessage("OnClick");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("兑换成功"); }, 300));

        // "don't show again" keeps today's time for this role when the window closes
        ui.transform.Find("DontShowBtn").gameObject.SendMessage("OnClick");
        ui.transform.Find("CloseBtn").gameObject.SendMessage("OnClick");
        GameHarness.Wait(2);
        Assert.Null(Activity_UIShow.getInstance());
        long kept = long.Parse(SystemSetting_EntityMgr.Instance().GetActiveTime(Person_RoleInfo.Instance().Id.ToString()));
        Assert.InRange(kept, CGlobal.SystemTime - 5000, CGlobal.SystemTime);
    }

    [Fact]
    public void TheVipWindowShowsEachLevelsCostPrivilegesAndWelfare()
    {
        GameHarness.EnterMainCity("看VIP");
        Assert.True(GameHarness.RunUntil(delegate { return VIP_DataManage.getInstance().getVIPEncourageTask(1) != null; }, 500));
        VIP_UIShow ui = VipWindow();

        // X3: VIP 0 sees level 1: 60 to recharge, its privilege, its welfare (金疮药 ×5), nothing to take
        Assert.Equal("0", ui.curVipLevelLabel.text);
        Assert.Equal("1", ui.selectVipLevelLabels[0].text);
        Assert.Equal("60", ui.costLabel.text);
        Assert.Equal("1、每日领取VIP福利  [30ff3f]VIP1礼包[-]", ui.tequanLabel.text);
        Assert.Equal("101", Icon(ui.itemGrid, 0));
        Assert.False(ui.fuliButton.collider.enabled);

        // level 2: 300, the shop discount too, and its own welfare in place of level 1's
        ui.gameObject.SendMessage("ClickVipLevel", ui.vipBtns[1].gameObject);
        Assert.Equal("2", ui.selectVipLevelLabels[0].text);
        Assert.Equal("300", ui.costLabel.text);
        Assert.Equal("1、每日领取VIP福利  [30ff3f]VIP2礼包[-]\n2、商城购买折扣  [30ff3f]九折[-]", ui.tequanLabel.text);
        Assert.Equal(1, ui.itemGrid.transform.childCount);
        Assert.Equal("10", ui.itemGrid.transform.GetChild(0).GetComponent<AwardItem>().labelcount.text);
        Assert.False(ui.vipBtns[1].collider.enabled);
        Assert.True(ui.vipBtns[0].collider.enabled);
    }

    [Fact]
    public void AVipTakesTheWelfareOfItsLevelOncePerDay()
    {
        GameHarness.EnterMainCity("领福利");
        PaidRecharge();
        VIP_UIShow ui = VipWindow();
        Assert.True(ui.fuliButton.collider.enabled);

        // X4: VIP 1's welfare, 金疮药 ×5; the button goes grey
        int potions = ShopTests.Count(101);
        ui.gameObject.SendMessage("GetFuli");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == potions + 5; }, 300));
        Assert.False(ui.fuliButton.collider.enabled);

        // another level's welfare is refused
        new Daily_SendMessageHandler().dailyTaskEncourage(9102);
        GameHarness.Wait(30);
        Assert.Equal(potions + 5, ShopTests.Count(101));
    }

    // the welfare hub with its four panels (online, VIP, month card, accumulated recharge)
    static FuliUI FuliWindow()
    {
        GameObject go = new GameObject("FuliUI");
        go.SetActive(false);
        FuliUI ui = go.AddComponent<FuliUI>();
        ui.onlinePanel = new FuliUI.OnlinePanel();
        ui.onlinePanel.parentGrid = Widget<UIGrid>(go, "OnlineItems");
        ui.onlinePanel.lastTimeLabel = Widget<UILabel>(go, "OnlineTime");
        ui.onlinePanel.getRewardBtn = ImageButton(go, "1");
        ui.onlinePanel.itemPrefab = AwardCell(go, "OnlineItem");
        ui.vipPanel = new FuliUI.VipPanel();
        ui.vipPanel.parentGrid = Widget<UIGrid>(go, "VipItems");
        ui.vipPanel.isVip = Widget<UILabel>(go, "VipText");
        ui.vipPanel.getRewardBtn = ImageButton(go, "2");
        ui.vipPanel.itemPrefab = AwardCell(go, "VipItem");
        ui.vipPanel.openDetailBtn = ImageButton(go, "Detail2");
        ui.monthPanel = new FuliUI.MonthCardPanel();
        ui.monthPanel.diamondItem = AwardCell(go, "MonthDiamond").GetComponent<AwardItem>();
        ui.monthPanel.tipLabel = Widget<UILabel>(go, "MonthText");
        ui.monthPanel.getRewardBtn = ImageButton(go, "3");
        ui.monthPanel.openDetailBtn = ImageButton(go, "Detail3");
        ui.rechargePanel = new FuliUI.RechargePanel();
        ui.rechargePanel.parentGrid = Widget<UIGrid>(go, "RechargeItems");
        ui.rechargePanel.tipLabel = Widget<UILabel>(go, "RechargeText");
        ui.rechargePanel.getRewardBtn = ImageButton(go, "4");
        ui.rechargePanel.itemPrefab = AwardCell(go, "RechargeItem");
        ui.rechargePanel.openDetailBtn = ImageButton(go, "Detail4");
        go.SetActive(true);
        GameHarness.Wait(1);
        return ui;
    }

    [Fact]
    public void TheWelfareHubShowsWhatCanBeTaken()
    {
        GameHarness.EnterMainCity("福利厅");
        Assert.True(GameHarness.RunUntil(delegate { return VIP_DataManage.getInstance().getVIPEncourageTask(1) != null; }, 500));

        // X5: before any recharge every panel invites, and the badge is off
        FuliUI ui = FuliWindow();
        Assert.Equal("感恩大回馈，VIP玩家每日可领取稀有道具!", ui.vipPanel.isVip.text);
        Assert.True(ui.vipPanel.openDetailBtn.gameObject.activeSelf);
        Assert.Equal("小投入、大产出，每月可领3000钻！", ui.monthPanel.tipLabel.text);
        Assert.Equal("神兵利器、绝世佣兵祝您畅游炎龙Q传！", ui.rechargePanel.tipLabel.text);
        Assert.False(ui.rechargePanel.getRewardBtn.collider.enabled);
        Assert.False(FuliUI.isHaveFuli());
        Object.Destroy(ui.gameObject);

        // after a recharge of 60: VIP 1's welfare and the first recharge award (horn, potions) wait
        PaidRecharge();
        Assert.True(FuliUI.isHaveFuli());
        ui = FuliWindow();
        Assert.False(ui.vipPanel.openDetailBtn.gameObject.activeSelf);
        Assert.Equal("101", Icon(ui.vipPanel.parentGrid, 0));
        Assert.True(ui.vipPanel.getRewardBtn.collider.enabled);
        Assert.Equal("47", Icon(ui.rechargePanel.parentGrid, 0));
        Assert.True(ui.rechargePanel.getRewardBtn.collider.enabled);

        // the VIP welfare taken from here greys its button
        int potions = ShopTests.Count(101);
        ui.gameObject.SendMessage("GetReward", ui.vipPanel.getRewardBtn.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == potions + 5; }, 300));
        Assert.False(ui.vipPanel.getRewardBtn.collider.enabled);
    }

    [Fact]
    public void TheLimitedTimeRechargeTierIsTakenOnceReached()
    {
        GameHarness.EnterMainCity("限时充");
        GameObject go = new GameObject("LimitTime");
        go.SetActive(false);
        LimitTimeActivityUI ui = go.AddComponent<LimitTimeActivityUI>();
        ui.timelabel = Widget<UILabel>(go, "Time");
        ui.chargelabel = Widget<UILabel>(go, "Charged");
        ui.parentGrid = Widget<UIGrid>(go, "Lines");
        LimitTimeItemLine line = Widget<LimitTimeItemLine>(go, "LineTemplate");
        line.desLabel = Widget<UILabel>(line.gameObject, "Des");
        line.parentGrid = Widget<UIGrid>(line.gameObject, "Items");
        line.itemPrefeb = AwardCell(line.gameObject, "Item");
        line.getRewardBtn = ImageButton(line.gameObject, "GetBtn");
        line.gameObject.SetActive(false);
        ui.activityPrefeb = line.gameObject;
        go.SetActive(true);
        GameHarness.Wait(1);

        // X12: the tier of 6 yuan (金疮药 ×10), nothing recharged: not to be taken, and nothing is sent
        Assert.Equal("0元", ui.chargelabel.text);
        Assert.StartsWith("活动时间还剩：", ui.timelabel.text);
        LimitTimeItemLine shown = ui.parentGrid.GetComponentInChildren<LimitTimeItemLine>();
        Assert.Equal("限时充值6元即送金疮药", shown.desLabel.text);
        Assert.Equal("101", Icon(shown.parentGrid, 0));
        Assert.False(shown.getRewardBtn.collider.enabled);
        int potions = ShopTests.Count(101);
        shown.SendMessage("GetReward");
        GameHarness.Wait(20);
        Assert.Equal(potions, ShopTests.Count(101));

        // 6 yuan paid: the tier opens, is taken once, and closes
        PaidRecharge();
        Assert.True(GameHarness.RunUntil(delegate { return ui.chargelabel.text == "6元"; }, 300));
        shown = ui.parentGrid.GetComponentInChildren<LimitTimeItemLine>();
        Assert.True(shown.getRewardBtn.collider.enabled);
        shown.SendMessage("GetReward");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == potions + 10; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return !ui.parentGrid.GetComponentInChildren<LimitTimeItemLine>().getRewardBtn.collider.enabled; }, 300));
    }

    static RJUint Digits(GameObject parent, string name)
    {
        RJUint digits = Widget<RJUint>(parent, name);
        digits.numberHost = new string[] { "n0", "n1", "n2", "n3", "n4", "n5", "n6", "n7", "n8", "n9" };
        return digits;
    }

    // the first-recharge page: the model, the two packs' prices, the item pack and the equipment pack
    static GameObject FirstRechargePage(GameObject shelf)
    {
        GameObject page = new GameObject("Shouchong");
        page.transform.parent = shelf.transform;
        RJShouchong first = page.AddComponent<RJShouchong>();
        first.playerConn = new GameObject("Player");
        first.playerConn.transform.parent = page.transform;
        first.price1 = Digits(page, "Price1");
        first.price2 = Digits(page, "Price2");
        first.itemHost = AwardCell(Widget<UIGrid>(page, "Items").gameObject, "Item");
        first.itemHost.SetActive(true);
        first.equipHost = AwardCell(Widget<UIGrid>(page, "Equips").gameObject, "Equip");
        first.equipHost.SetActive(true);
        first.labEquipsName = Widget<UILabel>(page, "EquipsName");
        return page;
    }

    [Fact]
    public void TheRechargeBonusWindowHasATabPerRechargeActivity()
    {
        GameHarness.EnterMainCity("首充");
        // the pages as prefabs: kept on an inactive shelf, each copy wakes under the window
        GameObject shelf = new GameObject("Prefabs");
        shelf.SetActive(false);
        GameObject go = new GameObject("RechargeJsUI");
        go.SetActive(false);
        RechargeJsUI ui = go.AddComponent<RechargeJsUI>();
        UIImageButton tab = ImageButton(Widget<UITable>(go, "Tabs").gameObject, "Tab");
        Widget<UILabel>(tab.gameObject, "Label");
        ui.btnHost = tab.gameObject;
        ui.conn = new GameObject("Content");
        ui.conn.transform.parent = go.transform;
        ui.contents = new GameObject[] { FirstRechargePage(shelf), Widget<Transform>(shelf, "Leiji").gameObject, Widget<Transform>(shelf, "Yueka").gameObject, Widget<Transform>(shelf, "Xianshi").gameObject };
        go.SetActive(true);
        GameHarness.Wait(1);

        // X13: 首充, 累充, 月卡, 限时充值; no recharge yet, so it opens on the first
        Assert.Equal(4, tab.transform.parent.childCount);
        Assert.Equal("首次充值", tab.GetComponentInChildren<UILabel>().text);
        Assert.False(tab.isEnabled);
        RJShouchong first = ui.conn.GetComponentInChildren<RJShouchong>();
        Assert.Equal(6, first.price1.num);
        Assert.Equal(30, first.price2.num);
        Assert.Equal("新手神兵", first.labEquipsName.text);
        Assert.Equal("101", first.itemHost.GetComponent<AwardItem>().sprite.spriteName);
        Assert.Equal(2, first.itemHost.transform.parent.childCount);
        int camp = Person_RoleInfo.Instance().camp;
        Assert.Equal((2000 + camp).ToString(), first.equipHost.GetComponent<AwardItem>().sprite.spriteName);
        // Y2: the camp's model wearing the pack, turning in the window at the UI's scale
        ObjId model = first.playerConn.GetComponentInChildren<ObjId>();
        Assert.Equal(camp, model.Id);
        Assert.Equal(320f, model.Scale.x);
        Assert.NotNull(model.GetComponent<SpinWithMouse>());
        Assert.NotNull(model.GetComponent<DressInfor>());

        // the welfare hub's "accumulated recharge" detail opens the second tab
        ui.OpenLeichongIndex();
        GameHarness.Wait(1);
        Assert.True(tab.isEnabled);
        Assert.Equal(1, ui.index);
        Assert.Null(ui.conn.GetComponentInChildren<RJShouchong>());
        Assert.Equal("Leiji(Clone)", ui.conn.transform.GetChild(0).name);
    }
}
