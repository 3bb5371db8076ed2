/*
 * Xunit tests in the "Game" collection drive the running game through GameHarness: each one enters
 * the main city with a new role name, taps buttons in the windows, and then polls with RunUntil
 * until the client singletons (Daily_DataManage, Daily_SignInTime, Person_RoleInfo, Item_Mgr) show
 * the server's reply. Because those singletons hold state from one test to the next, every test
 * starts by entering the city, through GameHarness.EnterMainCity or SkillHome.Enter. Where a test
 * changes the server's RoleState through SkillHome.Update, it then checks that the client and
 * server values agree. GameHarness.Window(n) is read right after the tap that opens window n, so
 * the order of taps matters.
 */
using System;
using UnityEngine;
using Xunit;

// Daily activities and ring/bounty quests: Daily_SendMessageHandler → Server → the stand-in →
// Daily_ResMessageHandler → Daily_DataManage, Daily_SignInTime, Person_RoleInfo.
[Collection("Game")]
public class DailyTests
{
    /// <summary>
    /// Gives the task store that the daily replies fill. Tests read it again after each wait, so
    /// each read sees the latest lists.
    /// </summary>
    static Daily_DataManage Data()
    {
        return Daily_DataManage.getInstance();
    }

    /// <summary>
    /// Looks a task up in the prototype list by id. Callers run this inside a polling condition, so
    /// a task that has not arrived yet only delays the wait rather than failing the test at once.
    /// </summary>
    static DailyTaskPrototype Daily(int id)
    {
        return Data().getDailyTaskPrototypeById(id);
    }

    /// <summary>
    /// Builds a new handler for each request, so no sender object is shared between calls.
    /// </summary>
    static Daily_SendMessageHandler Send()
    {
        return new Daily_SendMessageHandler();
    }

    /// <summary>
    /// Wraps the condition for RunUntil with a budget of 500 ticks and returns RunUntil's result.
    /// Each test asserts that result is true, so a reply that is too late fails the test instead of
    /// hanging it.
    /// </summary>
    static bool Until(Func<bool> condition)
    {
        return GameHarness.RunUntil(delegate { return condition(); }, 500);
    }

    // The activity hub (UI 48) from the main screen's button.
    static DailyActivity_Activity Hub()
    {
        // Opening the hub is a main-menu tap; window 48 has to exist when the next line reads it,
        // or GetComponent would run on a missing window.
        GameHarness.TapMenu("ActivityPanel");
        return GameHarness.Window(48).GetComponent<DailyActivity_Activity>();
    }

    [Fact]
    public void SigningInMarksTodayAndItsTaskIsClaimedInTheDaysTasks()
    {
        GameHarness.EnterMainCity("签到");
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7101) != null; }));
        // Tap(component, path) taps the child at that path under the component; here that is the
        // hub's SignIn button, which opens window 59.
        GameHarness.Tap(Hub(), "SignIn");
        Daily_SignIn window = GameHarness.Window(59).GetComponent<Daily_SignIn>();
        Daily_SignInTime sign = Daily_SignInTime.getIntance();
        // The sign-in window's labels are only valid once the sign data has come back, so the
        // following asserts wait on hadGetSignData.
        Assert.True(Until(delegate { return sign.hadGetSignData; }));
        // DateTime.Now.Month is 1 to 12 with no leading zero, so in March the label must read
        // "3月".
        Assert.Equal(DateTime.Now.Month + "月", window.monthSprite.text);
        Assert.Equal("签到", window.buttonLabel.text);

        GameHarness.Tap(window, "SignBtn");
        // A single sign-in both adds one to the sign count and sets task 7101 to state 1 (done but
        // not claimed).
        Assert.True(Until(delegate { return sign.signInCounts == 1 && Daily(7101).taskState == 1; }));
        Assert.Equal("1", window.amountLabel.text);
        // the first day's milestone is due: the same button claims it, then is off
        Assert.True(Until(delegate { return window.buttonLabel.text == "领奖"; }));
        int gold = Person_RoleInfo.Instance().gold;
        int potions = Item_Mgr.Instance().getItemCountByID(101);
        // The second tap on the same button is the milestone claim, made while the label reads 领奖.
        GameHarness.Tap(window, "SignBtn");
        // the row the window shows (dateSign, level stage 5, day 1): 100 gold and a 金疮药
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().gold == gold + 100 && Item_Mgr.Instance().getItemCountByID(101) == potions + 1; }));
        Assert.True(sign.todaySing());
        // After the claim the button's collider is turned off, so a third tap cannot sign or claim
        // again.
        Assert.False(window.transform.Find("SignBtn").collider.enabled);

        // the day's tasks (UI 49): the sign-in task's reward is claimed there
        GameHarness.Tap(window, "CloseBtn");
        GameHarness.Tap(Hub(), "Today");
        // The day's rows are matched by the name of task 7101. If more than one row matched, the
        // last one would win.
        DailyActivity_Item row = null;
        foreach (DailyActivity_Item each in GameHarness.Window(49).GetComponentsInChildren<DailyActivity_Item>())
        {
            if (each.nameLabel.text == Daily(7101).taskName)
            {
                row = each;
            }
        }
        // 1/1 means the sign-in task is complete but its reward is still waiting in the day's
        // list.
        Assert.Equal("1/1", row.progressLabel.text);
        gold = Person_RoleInfo.Instance().gold;
        GameHarness.Tap(row, "AttendBtn");
        // Claiming moves 7101 from state 1 to state 2 and pays 119 gold, measured from the gold
        // read just before the tap.
        Assert.True(Until(delegate { return Daily(7101).taskState == 2 && Person_RoleInfo.Instance().gold == gold + 119; }));
        Assert.True(TaskTests.Prompted("领奖成功"));
    }

    [Fact]
    public void TheDaysTasksOpenFromTheirCategoryAndAnUndoneOneCannotBeClaimed()
    {
        GameHarness.EnterMainCity("今日");
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7102) != null; }));
        // The category button closes the hub: window 48 is gone and window 49 is open in its
        // place.
        GameHarness.Tap(Hub(), "TodayType");
        Assert.Null(GameHarness.Window(48));
        DailyActivity_Item row = GameHarness.Window(49).GetComponentInChildren<DailyActivity_Item>();
        Assert.Equal("0/1", row.progressLabel.text);
        // an undone task's button goes to it and claims nothing
        Assert.Equal("前去参与", row.buttonShowLabel.text);
        // For an undone task (0/1, 前去参与) the button closes the list and sends the player towards
        // the task. taskState stays 0, so no claim was made.
        GameHarness.Tap(row, "AttendBtn");
        Assert.Null(GameHarness.Window(49));
        Assert.Equal(0, Daily(7102).taskState);
    }

    [Fact]
    public void TheFreeCardDrawIsOncePerDayAndCountsTheLotteryTask()
    {
        GameHarness.EnterMainCity("博库");
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7102) != null; }));
        GameHarness.Tap(Hub(), "Treasury");
        Daily_Treasury treasury = GameHarness.Window(63).GetComponent<Daily_Treasury>();
        // The free-draw count is wrapped in NGUI colour markup ([ff0000]…[-] shows red), so only
        // the end of the text is compared.
        Assert.EndsWith("[ff0000]1[-]", treasury.lastFreeTimes.text);
        GameHarness.Tap(treasury, "DrawBtn");
        // a second draw at once is refused
        GameHarness.Tap(treasury, "DrawBtn");
        Assert.True(TaskTests.Prompted("你操作太频繁了，请2秒之后再操作"));
        // The single accepted draw counts towards the lottery task 7102 and sets it to state 1.
        Assert.True(Until(delegate { return Daily(7102).taskState == 1; }));
        Assert.False(Daily_SignInTime.getIntance().usedGembling());
        // the cards turn, the prize among them, and the free draw is used
        Assert.True(Until(delegate { return treasury.lastFreeTimes.text.EndsWith("[ff0000]0[-]"); }));
    }

    [Fact]
    public void RingQuestIsTalkedThroughStarredFinishedAtOnceAndRewarded()
    {
        GameHarness.EnterMainCity("环形");
        // The ring chain is only current after the daily list has arrived, so nothing is sent
        // until then.
        Assert.True(Until(delegate { return Data().getCurrentXingHuanTianShuTask() != null; }));

        // ring 1: see 赵铁匠, then take its reward; ring 2 follows
        Task_RequestServer.MutualTask(102, 0, string.Empty);
        Assert.True(Until(delegate { return Daily(7201).taskState == 1; }));
        Send().dailyTaskEncourage(7201);
        Assert.True(Until(delegate { return Daily(7201).taskState == 2; }));
        // Claiming 7201 moves the current ring to 7202.
        Assert.Equal(7202, Data().getCurrentXingHuanTianShuTask().taskId);

        int diamond = Person_RoleInfo.Instance().diamond;
        // Raising the star level and then finishing at once each cost diamonds: together 10 + 20 =
        // 30, checked against the diamonds read before the star-up.
        Send().xingHuanTianShuStartUpata(7202);
        Assert.True(Until(delegate { return Daily(7202).startLevel == 1; }));
        Send().xingHuanTianShuComplete(7202);
        Assert.True(Until(delegate { return Daily(7202).taskState == 2; }));
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().diamond == diamond - 10 - 20; }));
        foreach (int id in new int[] { 7204, 7205, 7206 })
        {
            // The delegate inside Until runs before the loop moves on, so each wait checks the id
            // of its own iteration.
            Send().xingHuanTianShuComplete(id);
            Assert.True(Until(delegate { return Daily(id).taskState == 2; }));
        }

        // the ring reward is due once the rings before it are done
        Send().getDailyTaskInfo();
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7101) != null && Daily(7203).taskState == 1; }));
        Send().dailyTaskEncourage(7203);
        Assert.True(Until(delegate { return Daily(7203).taskState == 2; }));
    }

    // above level 10 the sign-in window shows its stage's rewards (dateSign holds each stage up to level 100);
    // a VIP role's claim pays the VIP row, and a milestone claimed is not claimed again
    [Fact]
    public void TheSignInWindowShowsItsRewardsAtLevel19AndAVipIsPaidTheVipRow()
    {
        GameHarness.EnterMainCity("签到十九", 19);
        RoleState role = GameHarness.server.FindRoleByName("签到十九");
        // The VIP level is set on the server's RoleState before the window opens, so the sign data
        // it returns is for a VIP role.
        SkillHome.Update(role, delegate { role.VipLevel = 1; });
        GameHarness.Tap(Hub(), "SignIn");
        Daily_SignIn window = GameHarness.Window(59).GetComponent<Daily_SignIn>();
        Assert.True(Until(delegate { return Daily_SignInTime.getIntance().hadGetSignData && window.vipGrid.transform.childCount > 0; }));
        // The first VIP reward shows 200, twice the 100 gold a level-5-stage non-VIP claim pays in
        // the first test.
        Assert.Equal("200", window.vipGrid.transform.GetChild(0).GetComponent<DailyActivity_PropItem>().amountLabel.text);
        GameHarness.Tap(window, "SignBtn");
        Assert.True(Until(delegate { return window.buttonLabel.text == "领奖"; }));
        int gold = Person_RoleInfo.Instance().gold;
        int potions = Item_Mgr.Instance().getItemCountByID(101);
        GameHarness.Tap(window, "SignBtn");
        // The VIP claim pays 200 gold and two 金疮药 (item 101), against 100 and one in the first
        // test.
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().gold == gold + 200 && Item_Mgr.Instance().getItemCountByID(101) == potions + 2; }));

        GameHarness.Tap(window, "CloseBtn");
        GameHarness.Tap(Hub(), "SignIn");
        window = GameHarness.Window(59).GetComponent<Daily_SignIn>();
        // Reopening the window shows 已签到 with the button off, so a milestone that has been claimed
        // cannot be claimed again.
        Assert.True(Until(delegate { return window.buttonLabel.text == "已签到"; }));
        Assert.False(window.transform.Find("SignBtn").collider.enabled);
        // The server's stored gold matches the client's, so the claim was kept on the server and
        // not only shown.
        Assert.Equal(gold + 200, role.Gold);
    }

    [Fact]
    public void TheTreasureHuntTravelsToAMapWhereTheTreasureIsDugAndItsRewardClaimed()
    {
        GameHarness.EnterMainCity("寻宝");
        // The hunt window's reward box reads the extra-reward prototype, so the test waits for it
        // first.
        Assert.True(Until(delegate { return Data().getTreasureMapExtraTaskPrototype() != null; }));
        GameHarness.Tap(Hub(), "TreasureHunt");
        Daily_TreasureHunt hunt = UnityEngine.Object.FindObjectOfType<Daily_TreasureHunt>();
        // 竹林小径 is open, 断崖古道 needs level 40; the extra reward waits for a hunt
        Assert.Equal("竹林小径", hunt.sceneMap.mapName.text);
        Assert.Equal("开始寻宝", hunt.sceneMap.buttonMsg.text);
        // Index 1 of the map grid is the second map, 断崖古道; at this level its button is labelled
        // 等级不足 and its collider is off.
        Daily_SceneMap cliff = hunt.mapGrid.GetComponentsInChildren<Daily_SceneMap>()[1];
        Assert.Equal("等级不足", cliff.buttonMsg.text);
        Assert.False(cliff.button.collider.enabled);
        Assert.Equal("300", hunt.rewardItem.Find("Label").GetComponent<UILabel>().text);
        Assert.Equal("尚未\n寻宝", hunt.rewardButtonLabel.text);

        GameHarness.Tap(hunt.sceneMap, "GoBtn");
        // GoBtn changes scene; the wait ends only when both the loaded Unity level and the role's
        // scene id show the new map.
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Person_RoleInfo.Instance().sceneID == 100001; }, 600));
        // the arrow rides on the player's shadow and points at the treasure (6, 2)
        Assert.True(GameHarness.RunUntil(delegate { return Daily_TreasureHuntArrow.Instance() != null; }, 100));
        // With monsters turned off, nothing attacks the player while they walk to the dig spot.
        Pve_Mgr.Instance().DisableAllMonsters();
        GameObject player = GameObject.FindWithTag("Player");
        // The arrow's grandparent is the player, because the arrow is a child of the shadow, which
        // is a child of the player.
        Assert.Equal(player.transform, Daily_TreasureHuntArrow.Instance().transform.parent.parent);

        // a tap on the spot walks there and the dig opens (UI 61); the gold dig wants more diamonds than the role has
        GameHarness.TapFloor(new Vector3(6f, player.transform.position.y, 2f));
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Window(61) != null; }, 600));
        Daily_DigTreasure dig = GameHarness.Window(61).GetComponent<Daily_DigTreasure>();
        // The diamonds are set to zero on both the server role and the client, so the client's
        // check and the server's agree that Dig3 cannot be paid for.
        BagTests.Role().Diamond = 0;
        Person_RoleInfo.Instance().diamond = 0;
        GameHarness.Wait(1);
        GameHarness.Tap(dig, "Dig3");
        // Dig3 only brings up a dialog; the dig stays open, and its first label still reads 直接挖宝.
        Assert.True(Until(delegate { return GameHarness.Dialog() != null; }));
        Assert.Equal("直接挖宝", dig.labels[0].text);
        GameHarness.Tap(dig, "Dig1");
        // Dig1 digs for free. It closes window 61 and sets the hunt's extra task to state 1, which
        // makes the extra reward claimable.
        Assert.True(Until(delegate { return Data().getTreasureMapExtraTaskPrototype().taskState == 1; }));
        Assert.Null(GameHarness.Window(61));

        // the hunt's extra reward is claimed in its window
        GameHarness.Tap(Hub(), "TreasureHunt");
        hunt = UnityEngine.Object.FindObjectOfType<Daily_TreasureHunt>();
        int gold = Person_RoleInfo.Instance().gold;
        GameHarness.Tap(hunt, "RewardBtn");
        // The claim pays the 300 gold the reward box showed earlier and sets the extra task to
        // state 2, which turns the label to 已领取.
        Assert.True(Until(delegate { return Data().getTreasureMapExtraTaskPrototype().taskState == 2 && Person_RoleInfo.Instance().gold == gold + 300; }));
        Assert.Equal("已领取", hunt.rewardButtonLabel.text);
    }

    [Fact]
    public void AHandedInTaskWithACardLotteryBreaksOneGoldenEggWithoutVip()
    {
        GameHarness.EnterMainCity("砸蛋");
        // Task 7002 is accepted, polled until complete and handed in; the hand-in is what opens
        // the egg window.
        Task_RequestServer.AcceptTask(7002);
        Assert.True(Until(delegate { return TaskMgr.Instance().GetTaskByTaskID(7002).IsComplete; }));
        Task_RequestServer.CompleteTask(7002);
        Assert.True(Until(delegate { return Daily_HeroKillReward.Instance() != null; }));
        Daily_HeroKillReward eggs = Daily_HeroKillReward.Instance();

        HomeTests.Click(eggs.egg[0].transform.Find("Button").gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return eggs.taskRewardMsg.text.Contains("金蛋奖励"); }, 200));
        // The egg that was broken changes its sprite to egg_broken once its reward text arrives.
        Assert.Equal("egg_broken", eggs.egg[0].spriteName);
        // a second egg needs VIP
        GameHarness.Wait(40);
        HomeTests.Click(eggs.egg[1].transform.Find("Button").gameObject);
        GameHarness.Wait(100);
        Assert.Equal("egg", eggs.egg[1].spriteName);
    }

    [Fact]
    public void TheOnlineRewardIsClaimedAndTheNextOneCountsDownASecondASecond()
    {
        GameHarness.EnterMainCity("在线");
        // the timer tasks come with the list pushed on entering the city
        Assert.True(Until(delegate { return Data().GetCurTimerRewardDailyTask() != null; }));
        // 7501 is first in the timer list. It needs 0 minutes, so the icon lights as soon as the
        // countdown passes zero.
        Assert.Equal(7501, Data().GetCurTimerRewardDailyTask().taskId);
        // its 0 minutes are up: the main screen's icon lights once the countdown passes zero
        Assert.True(Until(delegate { return FuliUI.isHaveFuli(); }));

        // taken from the welfare window (UI 151, the icon opens it): its online panel's button
        int diamond = Person_RoleInfo.Instance().diamond;
        GameHarness.Tap(CreateSecondaryUI.Instance(), "AnchorTopRight/SceneName/OnlineReward");
        FuliUI fuli = GameHarness.Window(151).GetComponent<FuliUI>();
        GameHarness.Tap(fuli, "Online/1");
        // The online claim pays 5 diamonds, and its button's collider is then off until the next
        // timer is due.
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().diamond == diamond + 5; }));
        Assert.False(fuli.onlinePanel.getRewardBtn.collider.enabled);

        // the ten-minute one follows: after its first tick, five seconds of game time take five seconds off
        Assert.True(Until(delegate { return Data().GetCurTimerRewardDailyTask() != null && Data().GetCurTimerRewardDailyTask().taskId == 7502; }));
        // (the client's second may tick in the frame the list came in)
        Assert.Contains(TimerReward.Instance().GetLeftSecondsStr(), new string[] { "00:10:00", "00:09:59" });
        // The test waits up to 40 ticks for the first second to pass, so the next measurement
        // starts on a tick boundary.
        Assert.True(GameHarness.RunUntil(delegate { return TimerReward.Instance().GetLeftSecondsStr() == "00:09:59"; }, 40));
        // 5 * 30 + 15 = 165 ticks. The timer must go from 00:09:59 to exactly 00:09:54, so this
        // wait must cover five counted seconds and not a sixth. The reward is not due, so
        // isHaveFuli is false.
        GameHarness.Wait(5 * 30 + 15);
        Assert.Equal("00:09:54", TimerReward.Instance().GetLeftSecondsStr());
        Assert.False(FuliUI.isHaveFuli());
    }

    [Fact]
    public void TheDailyRefreshRunsAtMidnightAndIsSetForTheNextOne()
    {
        GameHarness.EnterMainCity("午夜");
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7101) != null; }));
        DateTime midnight = DateTime.Today.AddDays(1);
        // The milliseconds since the Unix epoch of 23:59:59 tonight in local time. ToUniversalTime
        // shifts it first, so in a UTC+8 zone this is 15:59:59 UTC.
        long beforeMidnight = (long)(midnight.AddSeconds(-1).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        CGlobal.SystemTime = beforeMidnight;
        Daily_TimeRefresh refresh = Daily_TimeRefresh.getInstance();
        // startTiming is called twice. The waits that follow look for the one empty-and-refill
        // cycle the comment below describes.
        refresh.startTiming();
        refresh.startTiming();

        // one refresh a second later (game time), which empties and fetches the lists again
        Assert.True(GameHarness.RunUntil(delegate { return Data().getDailyTaskBytaskId(7101) == null; }, 60));
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7101) != null; }));
        // IsInvoking shows that timeRefresh is scheduled again, for the next midnight.
        Assert.True(refresh.IsInvoking("timeRefresh"));
    }

    [Fact]
    public void TheMidnightResetGivesBackTheFreeRecruits()
    {
        GameHarness.EnterMainCity("子时");
        // With the free recruits at 0 and the clock 1.5 s before midnight, only the midnight reset
        // can bring the count back to 5. The count is polled for up to 4000 ticks.
        Person_RoleInfo.Instance().generalRecruitCount = 0;
        DateTime midnight = DateTime.Today.AddDays(1);
        CGlobal.SystemTime = (long)(midnight.AddMilliseconds(-1500).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        // the server clock ticks on its own timer; the reset is applied on the main thread
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().generalRecruitCount == 5; }, 4000));
    }

    [Fact]
    public void TheActivityHubOpensWhatTheLevelAllowsAndATagOpensItsWindow()
    {
        RoleState role = SkillHome.Enter("活动");
        // At level 18 the ring quest (xinhuan) is open, while hero kill (level 25) stays locked.
        SkillHome.Update(role, delegate { role.Level = 18; });
        DailyActivity_Activity hub = Hub();
        Assert.True(hub.xinhuan.collider.enabled);
        // The renwuzhuangtai child is hidden on xinhuan and shown on shangjin; both are read as
        // the hub sets them at level 18.
        Assert.False(hub.xinhuan.transform.Find("renwuzhuangtai").gameObject.activeSelf);
        Assert.True(hub.shangjin.transform.Find("renwuzhuangtai").gameObject.activeSelf);
        // the treasure hunt's reminder blinks
        UISprite remind = hub.transform.Find("TreasureHunt/Remind").GetComponent<UISprite>();
        // The blink is checked as two flips within 20 ticks each: first away from the starting
        // state, then back to it.
        bool shown = remind.enabled;
        Assert.True(GameHarness.RunUntil(delegate { return remind.enabled != shown; }, 20));
        Assert.True(GameHarness.RunUntil(delegate { return remind.enabled == shown; }, 20));

        // hero kill (level 25) is still locked; the ring quest opens its window
        GameHarness.Tap(hub, "HeroKill");
        Assert.True(GameHarness.RunUntil(delegate { return TaskTests.Prompted("等级不足,尚未开启"); }, 100));
        // A locked tag leaves the hub open; the Ring tag opens xinhuanShow and closes window 48.
        Assert.NotNull(GameHarness.Window(48));
        GameHarness.Tap(hub, "Ring");
        Assert.NotNull(xinhuanShow.Instance());
        Assert.Null(GameHarness.Window(48));
    }

    // And a VIP 7 resets a boss beaten for a diamond a level, once the diamonds reach
    [Fact]
    public void HeroKillsBossBeatenInItsOwnSceneOffersItsEggsAndIsReset()
    {
        RoleState role = SkillHome.Enter("英雄");
        GameHarness.TapMenu("OpenHeroKill");
        // At the starting level the menu button only gives the 13级 prompt, and window 57 stays
        // closed.
        Assert.True(TaskTests.Prompted("您还不够13级"));
        Assert.Null(GameHarness.Window(57));

        SkillHome.Update(role, delegate { role.Level = 13; role.VipLevel = 7; });
        GameHarness.TapMenu("OpenHeroKill");
        Daily_HeroKill kill = GameHarness.Window(57).GetComponent<Daily_HeroKill>();
        Assert.Equal("竹林篇", kill.curTitle.text);
        Assert.Equal("山贼头目", kill.curName[0].text);
        Assert.Equal("开放等级1", kill.curTips[0].text);
        GameHarness.Tap(kill, "Board1/Boss1/ChallengeBtn");
        Assert.True(kill.battlePanel.gameObject.activeSelf);
        Assert.Equal("山贼头目", kill.enemyName.text);
        // the second boss waits for level 15
        Assert.Equal("开放等级15", kill.curTips[1].text);
        // curBtns[1] stays disabled until level 15, even at VIP 7.
        Assert.False(kill.curBtns[1].isEnabled);
        GameHarness.Tap(kill, "BattlePanel/FightBtn");
        Assert.True(GameHarness.RunUntil(delegate
        {
            // The fight has started once the scene id is 200011, a player exists and exactly one
            // monster (the boss) is present.
            return Person_RoleInfo.Instance().sceneID == 200011 && GameObject.FindWithTag("Player") != null && Pve_Mgr.Instance().GetAllMonsters().Count == 1;
        }, 600));

        // The boss beaten offers its eggs (UI 62), which pay as its rule (break_egg_rule 1) says
        BattleTests.Touch(Pve_Mgr.Instance().GetAllMonsters()[0]);
        // A single touch beats the boss. The egg window opens within 3000 ticks, and window 12
        // stays closed.
        Assert.True(GameHarness.RunUntil(delegate { return Daily_HeroKillReward.Instance() != null; }, 3000));
        Assert.Null(GameHarness.Window(12));
        Daily_HeroKillReward eggs = Daily_HeroKillReward.Instance();
        HomeTests.Click(eggs.egg[0].transform.Find("Button").gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return eggs.rewardMsg.text.Contains("金蛋奖励"); }, 200));

        GameHarness.Tap(CreateSecondaryUI.Instance(), "AnchorTopRight/FubenExit");
        // Leaving the dungeon asks for confirmation, and the test waits until MainCity02 and the
        // player are both back.
        SkillHome.Yes();
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "MainCity02" && GameObject.FindWithTag("Player") != null; }, 600));
        SkillHome.Update(role, delegate { role.Diamond = 12; });
        GameHarness.TapMenu("OpenHeroKill");
        kill = GameHarness.Window(57).GetComponent<Daily_HeroKill>();
        GameHarness.Tap(kill, "Board1/Boss1/ChallengeBtn");
        // At level 13 the reset asks for 13 diamonds, one per level. With 12 the confirm is
        // refused and role.Diamond is unchanged.
        Assert.Equal("是否消费13钻石重置", GameHarness.Dialog().message.text);
        SkillHome.Yes();
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null && GameHarness.Dialog().message.text == "您的钻石不足，请前往充值"; }, 100));
        GameHarness.Tap(GameHarness.Dialog().cancelButton.gameObject);
        Assert.Equal(12, role.Diamond);

        SkillHome.Update(role, delegate { role.Diamond = 100; });
        GameHarness.Tap(kill, "Board1/Boss1/ChallengeBtn");
        SkillHome.Yes();
        // With 100 diamonds the reset goes through: scene 200011 is no longer marked done for
        // today, and 100 − 13 leaves 87.
        Assert.True(GameHarness.RunUntil(delegate { return !Pve_Mgr.Instance().isTodayCompleteFb(200011) && Person_RoleInfo.Instance().diamond == 87; }, 100));
    }

    [Fact]
    public void TimeLimitedMissionsShowTodaysWindowsAndOneWalksToItsNpc()
    {
        GameHarness.EnterMainCity("限时");
        GameHarness.TapMenu("buttonTimeLimitMission");
        TimeLimitMission window = GameHarness.Window(88).GetComponent<TimeLimitMission>();
        TimeLimitMission_Item[] rows = window.grid.GetComponentsInChildren<TimeLimitMission_Item>();
        // Two missions are listed for today: 拜见铁匠, whose start button is enabled, and the ring
        // quest.
        Assert.Equal(2, rows.Length);
        Assert.Equal("拜见铁匠", rows[0].l_name.text);
        Assert.Equal("赵铁匠今日收徒，剩余[00ff00]00:00:00[-]", rows[0].l_desc.text);
        Assert.True(rows[0].btnStart.isEnabled);
        // the ring quest's level is not reached
        Assert.Equal("[ff0000]LV.18[-]", rows[1].l_level.text);
        Assert.False(rows[1].btnStart.isEnabled);

        GameHarness.Tap(rows[0], "StartBtn");
        Assert.Null(GameHarness.Window(88));
        // Starting the first mission closes window 88 and walks the player to NPC 102.
        Assert.True(TaskTests.WalkedTo(102));
    }

    [Fact]
    public void TheQuickFunctionListWalksToAFeatureOrOpensItsWindow()
    {
        GameHarness.EnterMainCity("快捷");
        GameHarness.TapMenu("FastFunctionUI");
        FastFunctionUI list = GameHarness.Window(84).GetComponent<FastFunctionUI>();
        FastFunctionItem walk = list.expPanel.GetComponentInChildren<FastFunctionItem>();
        Assert.Equal("拜见赵铁匠", walk.namelabel.text);
        // The third recommend star is hidden on this entry; the item panel stays hidden until
        // ItemBtn is tapped.
        Assert.False(walk.recommendStars[2].activeSelf);
        Assert.False(list.itemPanel.activeSelf);
        GameHarness.Tap(list, "ItemBtn");
        Assert.True(list.itemPanel.activeSelf);
        // the ring quest opens at level 18
        FastFunctionItem ring = list.itemPanel.GetComponentInChildren<FastFunctionItem>();
        Assert.False(ring.button.collider.enabled);
        // The ring entry's button collider is off and its level label is red, because level 18 is
        // not reached.
        Assert.Equal(Color.red, ring.levelLabel.color);

        GameHarness.Tap(list, "ExpBtn");
        GameHarness.Tap(walk.button.gameObject);
        Assert.Null(GameHarness.Window(84));
        // The walk entry closes the list and walks the player to NPC 102, the same NPC as the
        // mission.
        Assert.True(TaskTests.WalkedTo(102));
    }

    [Fact]
    public void TheWorldMapTeleportsToAnotherMapButNotToTheOneThePlayerIsIn()
    {
        GameHarness.EnterMainCity("地图");
        GameHarness.TapMenu("CityMap");
        WorldMap map = GameHarness.Window(36).GetComponent<WorldMap>();
        GameHarness.Tap(map, "Map0");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        // Map0 is the scene the player is already in: the yes answer gives the 您已处于目标场景 prompt and
        // queues no scene change.
        Assert.True(TaskTests.Prompted("您已处于目标场景"));
        Assert.Empty(CGlobal.changeSceneList);

        GameHarness.Tap(map, "Map1");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        // Map1 loads Fuben01 with scene id 100001; the wait checks both the level name and the id.
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Person_RoleInfo.Instance().sceneID == 100001; }, 600));
        // out of town the map does not open
        GameHarness.TapMenu("CityMap");
        // Inside that dungeon the map button shows a prompt instead of opening window 36.
        Assert.True(TaskTests.Prompted("副本中无法打开世界地图"));
        Assert.Null(GameHarness.Window(36));
    }

    // UI 105 with the city well's options (a JSON type 2; no client code opens the window, so it
    // is opened here as the game would): a paid one asks first and its answer (317) is told; closing
    // sends the free one.
    [Fact]
    public void ASceneOptionCostsDiamondsAndClosingTakesTheFreeOne()
    {
        GameHarness.EnterMainCity("古井");
        SceneJHUI ui = MyUI_SceneMgr.Instance().OpenUI(105, true).GetComponent<SceneJHUI>();
        // The options are parsed from GameServer.WellOptions and given to the window as
        // JsonSelectOptions. The cast expects the converter to return that type for this JSON.
        ui.UpdateUIWithData((JsonSelectOptions)NpcJsonManager.CovertJsonToPrototype(GameServer.WellOptions));
        Assert.Equal("古井", ui.titleLabel.text);
        // Child 1 of the grid is 祈福, the paid option; which option sits at each index depends on
        // the order in WellOptions.
        SceneJHItem pray = ui.parentGrid.transform.GetChild(1).GetComponent<SceneJHItem>();
        Assert.Equal("祈福", pray.desLabel.text);

        int diamond = Person_RoleInfo.Instance().diamond;
        GameHarness.Tap(pray.gameObject);
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(Until(delegate { return TaskTests.Prompted("祈福成功"); }));
        // Confirming the paid option prompts 祈福成功 and takes 10 diamonds, measured from the
        // diamonds read before the tap.
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().diamond == diamond - 10; }));
        // Closing sends the free option: its prompt 你离开了古井 appears, and window 105 is closed.
        GameHarness.Tap(ui, "CloseBtn");
        Assert.True(Until(delegate { return TaskTests.Prompted("你离开了古井"); }));
        Assert.Null(GameHarness.Window(105));
    }
}
