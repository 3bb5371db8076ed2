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
        PayAnswers pay = Listen();
        int diamond = Person_RoleInfo.Instance().diamond;
        int horns = ShopTests.Count(47);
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
        Assert.StartsWith("pay_success#", pay.last);
        // the platform tells the game server the order is paid
        GameHarness.server.PaymentPaid(long.Parse(pay.last.Split('#')[1]));
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().diamond == diamond + 60; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return VIP_DataManage.getInstance().getPlayerVIPLevel() == 1; }, 300));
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
}
