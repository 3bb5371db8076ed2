using com.bratedex.uaa.duoku;
using UnityEngine;
using Xunit;

// Recharge, VIP, welfare and activities: the windows from the main screen (UI 37, 76, 78, 90, 94) and the
// welfare hub (UI 151), through the game's senders, the stand-in, the Duoku pay stand-in (unpaid unless the
// test says otherwise) and the handlers they fill.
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

    // UI 37 from the main screen (its first row: 60 diamonds for 6 yuan)
    static RechargeUI OpenRecharge()
    {
        GameHarness.TapMenu("OpenRecharge");
        return GameHarness.Window(37).GetComponent<RechargeUI>();
    }

    // A tap that the Duoku SDK answers as paid (only this call sets it), then the platform's notice to
    // the game server; the SDK's answer.
    static string Paid(GameObject button)
    {
        PayAnswers pay = Listen();
        try
        {
            DuokuAPIs.PayAsPaid = true;
            GameHarness.Tap(button);
            Assert.True(GameHarness.RunUntil(delegate { return pay.last != null; }, 300));
        }
        finally
        {
            DuokuAPIs.PayAsPaid = false;
        }
        GameHarness.server.PaymentPaid(long.Parse(pay.last.Split('#')[1]));
        return pay.last;
    }

    // A paid recharge of 6 yuan from UI 37: the role reaches VIP 1.
    internal static string PaidRecharge()
    {
        RechargeUI ui = OpenRecharge();
        string answer = Paid(ui.rechargeBtns[0].gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return VIP_DataManage.getInstance().getPlayerVIPLevel() == 1; }, 300));
        GameHarness.Tap(ui, "CloseBtn");
        return answer;
    }

    static string Icon(UIGrid grid, int child)
    {
        return grid.transform.GetChild(child).GetComponent<AwardItem>().sprite.spriteName;
    }

    [Fact]
    public void RechargeGoesToThePlatformAndGrantsNothingUnpaid()
    {
        GameHarness.EnterMainCity("充值人");
        PayAnswers pay = Listen();
        int diamond = Person_RoleInfo.Instance().diamond;

        // The rows of the recharge table; row 0, 60 diamonds for 6 yuan
        RechargeUI ui = OpenRecharge();
        Assert.Equal("60", ui.diamondCounts[0].text);
        Assert.Equal("￥:6元", ui.prices[0].text);
        Assert.Equal("送30", ui.donateDiamonds[1].text);
        GameHarness.Tap(ui.rechargeBtns[0].gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return pay.last != null; }, 300));
        Assert.StartsWith("pay_cancel#", pay.last);
        GameHarness.Wait(20);
        Assert.Equal(diamond, Person_RoleInfo.Instance().diamond);
        Assert.Equal(0, VIP_DataManage.getInstance().getPlayerVIPLevel());
    }

    [Fact]
    public void PaidRechargeRaisesDiamondsAndVip()
    {
        GameHarness.EnterMainCity("阔少");
        int diamond = Person_RoleInfo.Instance().diamond;
        // paid, then the platform tells the game server the order is paid
        Assert.StartsWith("pay_success#", PaidRecharge());
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().diamond == diamond + 60; }, 300));
        Assert.Equal(60, VIP_DataManage.getInstance().getPlayerVIPMonkey());
        Assert.Equal("VIP1", CreateSecondaryUI.Instance().VIPlevel.text);
    }

    [Fact]
    public void TheTenthTapOnEmptySpaceAsksTheTestRecharge()
    {
        GameHarness.EnterMainCity("测试员");
        int diamond = Person_RoleInfo.Instance().diamond;
        // Nine taps ask nothing; the tenth asks the 1-yuan recharge of 10 diamonds
        RechargeUI ui = OpenRecharge();
        PayAnswers pay = Listen();
        for (int i = 0; i < 9; i++)
        {
            GameHarness.Tap(ui, "Space");
        }
        GameHarness.Wait(20);
        Assert.Null(pay.last);
        Paid(ui.transform.Find("Space").gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().diamond == diamond + 10; }, 300));
    }

    [Fact]
    public void AChargeAwardIsTakenOnceTheRechargeIsReached()
    {
        GameHarness.EnterMainCity("领奖人");
        // the activities shown on entry (UI 78) closed first, as a player does
        if (GameHarness.Window(78) != null)
        {
            GameHarness.Tap(GameHarness.Window(78).transform, "CloseBtn");
        }
        // Page 2 of the activities, on its accumulated-recharge awards: not reached, not to be taken
        GameHarness.TapMenu("buttonOpenAwardActivity");
        ItemPur_UIShow awards = GameHarness.Window(90).GetComponentInChildren<ItemPur_UIShow>();
        ItemLine_UIShow line = awards.parentGrid.GetComponentInChildren<ItemLine_UIShow>();
        Assert.Equal("47", Icon(line.parentGrid, 0));
        Assert.False(line.btnGet.collider.enabled);
        GameHarness.Tap(GameHarness.Window(90).transform, "CloseBtn");

        // charge award 1 (10 recharged: horn ×1, potions ×5), once
        int horns = ShopTests.Count(47);
        PaidRecharge();
        GameHarness.TapMenu("buttonOpenAwardActivity");
        awards = GameHarness.Window(90).GetComponentInChildren<ItemPur_UIShow>();
        line = awards.parentGrid.GetComponentInChildren<ItemLine_UIShow>();
        GameHarness.Tap(line, "GetBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("领取道具奖励成功"); }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(47) == horns + 1; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return !awards.parentGrid.GetComponentInChildren<ItemLine_UIShow>().btnGet.collider.enabled; }, 300));
    }

    [Fact]
    public void DailyLoginRewardIsOfferedOnArrivalAndTakenOnce()
    {
        // a new process: no offer seen yet (the flag is static and outlives an account change)
        Activity_Reward.canGetReward = false;
        GameHarness.EnterMainCity("签到人");
        // 1602 comes with the entry, before the city loads: the window it filled then is the one the load shows
        GameObject window = GameHarness.Window(77);
        Assert.True(window.activeSelf);
        Assert.Equal(QJFile.Instance().GetFItem(101).name, window.GetComponent<Activity_Reward>().itemName.text);
        Assert.Equal("每日登录奖励", window.GetComponent<Activity_Reward>().desLabel.text);

        int potions = ShopTests.Count(101);
        GameHarness.Tap(window.transform, "GetBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("领奖成功"); }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == potions + 1; }, 300));
        Assert.False(Activity_Reward.canGetReward);

        // a second claim the same day gives nothing
        new Activity_SendMessageHandler().GetLoginReward();
        GameHarness.Wait(30);
        Assert.Equal(potions + 1, ShopTests.Count(101));
    }

    [Fact]
    public void TheActivitiesShowWithTheirTabs()
    {
        GameHarness.EnterMainCity("看公告");
        // The main screen's button opens page 1 on its first activity (the first scene load opens
        // it only when no login reward is offered)
        GameHarness.TapMenu("buttonOpenActivity");
        Activity_UIShow ui = Activity_UIShow.getInstance();
        Assert.NotNull(ui);
        Assert.True(GameHarness.RunUntil(delegate { return ui.activityTitle.text == "欢迎来到清河镇"; }, 10));
        Assert.False(ui.duiHuanObj.activeSelf);

        // the second tab is the gift-code box; an empty code is not sent
        GameHarness.Tap(ui.activityGrid.transform.GetChild(1).gameObject);
        Assert.True(ui.duiHuanObj.activeSelf);
        GameHarness.Tap(ui.duiHuanObj.transform, "GetAwardBtn");
        Assert.True(ShopTests.Prompted("请输入兑换码"));
        ui.RedemptionCodeLabel.text = "QJ9002";
        GameHarness.Tap(ui.duiHuanObj.transform, "GetAwardBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("兑换成功"); }, 300));
        ui.RedemptionCodeLabel.text = "QJ9002";
        GameHarness.Tap(ui.duiHuanObj.transform, "GetAwardBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("兑换码已被使用"); }, 300));

        // "don't show again" keeps today's time for this role when the window closes
        GameHarness.Tap(ui, "DontShowBtn");
        GameHarness.Tap(ui, "CloseBtn");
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
        GameHarness.TapMenu("buttonOpenVIP");
        VIP_UIShow ui = GameHarness.Window(76).GetComponent<VIP_UIShow>();

        // VIP 0 sees level 1: 60 to recharge, its privilege, its welfare (金疮药 ×5), nothing to take
        Assert.Equal("0", ui.curVipLevelLabel.text);
        Assert.Equal("1", ui.selectVipLevelLabels[0].text);
        Assert.Equal("60", ui.costLabel.text);
        Assert.Equal("1、每日领取VIP福利  [30ff3f]VIP1礼包[-]", ui.tequanLabel.text);
        Assert.Equal("101", Icon(ui.itemGrid, 0));
        Assert.False(ui.fuliButton.collider.enabled);

        // level 2: 300, the shop discount too, and its own welfare in place of level 1's
        GameHarness.Tap(ui, "2");
        Assert.Equal("2", ui.selectVipLevelLabels[0].text);
        Assert.Equal("300", ui.costLabel.text);
        Assert.Equal("1、每日领取VIP福利  [30ff3f]VIP2礼包[-]\n2、商城购买折扣  [30ff3f]九折[-]", ui.tequanLabel.text);
        Assert.Equal(1, ui.itemGrid.transform.childCount);
        Assert.Equal("10", ui.itemGrid.transform.GetChild(0).GetComponent<AwardItem>().labelcount.text);
        Assert.False(ui.vipBtns[1].collider.enabled);
        Assert.True(ui.vipBtns[0].collider.enabled);

        // the recharge button goes to UI 37
        GameHarness.Tap(ui, "RechargeBtn");
        Assert.NotNull(GameHarness.Window(37));
        Assert.Null(GameHarness.Window(76));
    }

    [Fact]
    public void AVipTakesTheWelfareOfItsLevelOncePerDay()
    {
        GameHarness.EnterMainCity("领福利");
        Assert.True(GameHarness.RunUntil(delegate { return VIP_DataManage.getInstance().getVIPEncourageTask(1) != null; }, 500));
        PaidRecharge();
        GameHarness.TapMenu("buttonOpenVIP");
        VIP_UIShow ui = GameHarness.Window(76).GetComponent<VIP_UIShow>();

        // VIP 1's welfare, 金疮药 ×5; the button goes grey
        int potions = ShopTests.Count(101);
        GameHarness.Tap(ui, "FuliBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == potions + 5; }, 300));
        Assert.False(ui.fuliButton.collider.enabled);
    }

    // UI 151 from the main screen's online-reward icon
    static FuliUI OpenFuli()
    {
        GameHarness.Tap(CreateSecondaryUI.Instance(), "AnchorTopRight/SceneName/OnlineReward");
        return GameHarness.Window(151).GetComponent<FuliUI>();
    }

    [Fact]
    public void TheWelfareHubShowsWhatCanBeTaken()
    {
        GameHarness.EnterMainCity("福利厅");
        Assert.True(GameHarness.RunUntil(delegate { return VIP_DataManage.getInstance().getVIPEncourageTask(1) != null; }, 500));

        // Before any recharge every panel invites
        FuliUI ui = OpenFuli();
        Assert.Equal("感恩大回馈，VIP玩家每日可领取稀有道具!", ui.vipPanel.isVip.text);
        Assert.True(ui.vipPanel.openDetailBtn.gameObject.activeSelf);
        Assert.Equal("小投入、大产出，每月可领3000钻！", ui.monthPanel.tipLabel.text);
        Assert.Equal("神兵利器、绝世佣兵祝您畅游炎龙Q传！", ui.rechargePanel.tipLabel.text);
        Assert.False(ui.rechargePanel.getRewardBtn.collider.enabled);

        // the accumulated recharge's details: UI 94 on its tab
        GameHarness.Tap(ui, "Recharge/Detail4");
        Assert.Null(GameHarness.Window(151));
        Assert.Equal(1, GameHarness.Window(94).GetComponent<RechargeJsUI>().index);
        GameHarness.Tap(GameHarness.Window(94).transform, "CloseBtn");

        // after a recharge of 60: VIP 1's welfare and the first recharge award (horn, potions) wait
        PaidRecharge();
        Assert.True(FuliUI.isHaveFuli());
        ui = OpenFuli();
        Assert.False(ui.vipPanel.openDetailBtn.gameObject.activeSelf);
        Assert.Equal("101", Icon(ui.vipPanel.parentGrid, 0));
        Assert.True(ui.vipPanel.getRewardBtn.collider.enabled);
        Assert.Equal("47", Icon(ui.rechargePanel.parentGrid, 0));
        Assert.True(ui.rechargePanel.getRewardBtn.collider.enabled);

        // the VIP welfare taken from here greys its button
        int potions = ShopTests.Count(101);
        GameHarness.Tap(ui, "Vip/2");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == potions + 5; }, 300));
        Assert.False(ui.vipPanel.getRewardBtn.collider.enabled);
    }

    // UI 94 from the main screen (no recharge yet: the bonus window, not UI 37)
    static RechargeJsUI OpenBonus()
    {
        GameHarness.TapMenu("OpenRechargeSpecial");
        return GameHarness.Window(94).GetComponent<RechargeJsUI>();
    }

    [Fact]
    public void TheLimitedTimeRechargeTierIsTakenOnceReached()
    {
        GameHarness.EnterMainCity("限时充");
        RechargeJsUI bonus = OpenBonus();
        GameHarness.Tap(bonus.btnHost.transform.parent.GetChild(3).gameObject);
        LimitTimeActivityUI ui = bonus.conn.GetComponentInChildren<LimitTimeActivityUI>();

        // The tier of 6 yuan (金疮药 ×10), nothing recharged: not to be taken
        Assert.Equal("0元", ui.chargelabel.text);
        Assert.StartsWith("活动时间还剩：", ui.timelabel.text);
        LimitTimeItemLine shown = ui.parentGrid.GetComponentInChildren<LimitTimeItemLine>();
        Assert.Equal("限时充值6元即送金疮药", shown.desLabel.text);
        Assert.Equal("101", Icon(shown.parentGrid, 0));
        Assert.False(shown.getRewardBtn.collider.enabled);

        // 6 yuan paid: the tier opens, is taken once, and closes
        int potions = ShopTests.Count(101);
        PaidRecharge();
        Assert.True(GameHarness.RunUntil(delegate { return ui.chargelabel.text == "6元"; }, 300));
        shown = ui.parentGrid.GetComponentInChildren<LimitTimeItemLine>();
        GameHarness.Tap(shown, "GetBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == potions + 10; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return !ui.parentGrid.GetComponentInChildren<LimitTimeItemLine>().getRewardBtn.collider.enabled; }, 300));
    }

    [Fact]
    public void TheRechargeBonusWindowHasATabPerRechargeActivity()
    {
        GameHarness.EnterMainCity("首充");
        RechargeJsUI ui = OpenBonus();

        // 首充, 累充, 月卡, 限时充值; no recharge yet, so it opens on the first
        Transform tabs = ui.btnHost.transform.parent;
        Assert.Equal(4, tabs.childCount);
        Assert.Equal("首次充值", ui.btnHost.GetComponentInChildren<UILabel>().text);
        Assert.False(ui.btnHost.GetComponent<UIImageButton>().isEnabled);
        RJShouchong first = ui.conn.GetComponentInChildren<RJShouchong>();
        Assert.Equal(6, first.price1.num);
        Assert.Equal(30, first.price2.num);
        Assert.Equal("新手神兵", first.labEquipsName.text);
        Assert.Equal("101", first.itemHost.GetComponent<AwardItem>().sprite.spriteName);
        Assert.Equal(2, first.itemHost.transform.parent.childCount);
        int camp = Person_RoleInfo.Instance().camp;
        Assert.Equal((2000 + camp).ToString(), first.equipHost.GetComponent<AwardItem>().sprite.spriteName);
        // The camp's model wearing the pack, turning in the window at the UI's scale
        ObjId model = first.playerConn.GetComponentInChildren<ObjId>();
        Assert.Equal(camp, model.Id);
        Assert.Equal(320f, model.Scale.x);
        Assert.NotNull(model.GetComponent<SpinWithMouse>());
        Assert.NotNull(model.GetComponent<DressInfor>());

        // the second tab, in place of the first page: the accumulated recharge's tiers, a tab each
        GameHarness.Tap(tabs.GetChild(1).gameObject);
        Assert.True(ui.btnHost.GetComponent<UIImageButton>().isEnabled);
        Assert.Equal(1, ui.index);
        GameHarness.Wait(1);
        Assert.Null(ui.conn.GetComponentInChildren<RJShouchong>());
        RJLeiji tiers = ui.conn.GetComponentInChildren<RJLeiji>();
        Assert.Equal("累计充值60钻石", tiers.titles[0].text);
        Assert.False(tiers.vipLevels[1].enabled);
        GameHarness.Tap(tiers.indexHost.transform.parent.GetChild(1).gameObject);
        Assert.Equal("成为VIP2，商城购买九折", tiers.contents[0].text);
        Assert.Equal("2", tiers.vipLevels[0].text);

        // the month card's (none bought: nothing to take today)
        GameHarness.Tap(tabs.GetChild(2).gameObject);
        GameHarness.Wait(1);
        MonthCardUI card = ui.conn.GetComponentInChildren<MonthCardUI>();
        Assert.Equal("3000", card.totalLabel.text);
        Assert.Equal("x0", card.todayLabel.text);
        Assert.False(card.getRewardBtn.collider.enabled);
    }
}
