using System;
using UnityEngine;
using Xunit;

// S. Daily activities and R. ring/bounty quests: Daily_SendMessageHandler → Server → the stand-in →
// Daily_ResMessageHandler → Daily_DataManage, Daily_SignInTime, Person_RoleInfo.
[Collection("Game")]
public class DailyTests
{
    static Daily_DataManage Data()
    {
        return Daily_DataManage.getInstance();
    }

    static DailyTaskPrototype Daily(int id)
    {
        return Data().getDailyTaskPrototypeById(id);
    }

    static Daily_SendMessageHandler Send()
    {
        return new Daily_SendMessageHandler();
    }

    static bool Until(Func<bool> condition)
    {
        return GameHarness.RunUntil(delegate { return condition(); }, 500);
    }

    [Fact]
    public void DailyTasksArriveInTheCityAndARewardIsClaimedWhenDone()
    {
        GameHarness.EnterMainCity("日常");
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7101) != null; }));
        Assert.Equal(7201, Data().getCurrentXingHuanTianShuTask().taskId);
        Assert.Equal(7601, Data().GetCurrentShangjinTask().taskId);
        // not signed in yet: nothing to claim
        Send().dailyTaskEncourage(7101);
        GameHarness.Wait(100);
        Assert.Equal(0, Daily(7101).taskState);

        int gold = Person_RoleInfo.Instance().gold;
        Send().signIn();
        Assert.True(Until(delegate { return Daily(7101).taskState == 1; }));
        Send().dailyTaskEncourage(7101);
        Assert.True(Until(delegate { return Daily(7101).taskState == 2; }));
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().gold == gold + 119; }));
        Assert.True(TaskTests.Prompted("领奖成功"));
    }

    [Fact(Skip = "unfinished")]
    public void SigningInMarksTodayCountsTheDailyTaskAndEarnsTheFirstMilestone()
    {
        GameHarness.EnterMainCity("签到");
        Daily_SignInTime sign = Daily_SignInTime.getIntance();
        Assert.True(Until(delegate { return sign.hadGetSignData; }));
        Assert.False(sign.todaySing());

        Send().signIn();
        Assert.True(Until(delegate { return sign.todaySing() && Daily(7101).taskState == 1; }));
        Assert.Equal(1, sign.signInCounts);
        Assert.Equal(2, sign.getSignInAwardList()[0]);

        // a second sign-in the same day is refused
        Send().signIn();
        GameHarness.Wait(100);
        Assert.Equal(1, sign.signInCounts);

        int gold = Person_RoleInfo.Instance().gold;
        Send().getAllSignInEncourage();
        Assert.True(Until(delegate { return sign.getSignInAwardList()[0] == 1; }));
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().gold == gold + 100; }));
    }

    [Fact]
    public void TheFreeDrawIsOncePerDayAndCountsTheLotteryTask()
    {
        GameHarness.EnterMainCity("博库");
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7102) != null; }));
        Assert.True(Daily_SignInTime.getIntance().usedGembling());
        Send().startGambling(1);
        Assert.True(Until(delegate { return Daily(7102).taskState == 1; }));
        Assert.False(Daily_SignInTime.getIntance().usedGembling());

        long drawn = Person_RoleInfo.Instance().lastFreeGemblingTime;
        Send().startGambling(1);
        GameHarness.Wait(100);
        Assert.Equal(drawn, Person_RoleInfo.Instance().lastFreeGemblingTime);
    }

    [Fact(Skip = "unfinished")]
    public void RingQuestIsTalkedThroughStarredFinishedAtOnceAndRewarded()
    {
        GameHarness.EnterMainCity("环形");
        Assert.True(Until(delegate { return Data().getCurrentXingHuanTianShuTask() != null; }));

        // ring 1: see 赵铁匠, then take its reward; ring 2 follows
        Task_RequestServer.MutualTask(102, 0, string.Empty);
        Assert.True(Until(delegate { return Daily(7201).taskState == 1; }));
        Send().dailyTaskEncourage(7201);
        Assert.True(Until(delegate { return Data().getCurrentXingHuanTianShuTask().taskId == 7202; }));

        int diamond = Person_RoleInfo.Instance().diamond;
        Send().xingHuanTianShuStartUpata(7202);
        Assert.True(Until(delegate { return Daily(7202).startLevel == 1; }));
        Send().xingHuanTianShuComplete(7202);
        Assert.True(Until(delegate { return Daily(7202).taskState == 2; }));
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().diamond == diamond - 10 - 20; }));

        // the ring reward is due once the rings before it are done
        Send().getDailyTaskInfo();
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7101) != null && Daily(7203).taskState == 1; }));
        Send().dailyTaskEncourage(7203);
        Assert.True(Until(delegate { return Daily(7203).taskState == 2; }));
    }

    [Fact(Skip = "unfinished")]
    public void TreasureDiggingHeroKillResetAndEggs()
    {
        GameHarness.EnterMainCity("挖宝");
        Assert.True(Until(delegate { return Data().getTreasureMapExtraTaskPrototype() != null; }));
        Pve_Mgr.Instance().DisableAllMonsters();
        Send().kaiXinXunBaoExcavation(1, 1);
        Assert.True(Until(delegate { return Data().getTreasureMapExtraTaskPrototype().taskState == 1; }));

        // hero kill: two resets a day, each for diamonds
        for (int i = 1; i <= 3; i++)
        {
            Send().ResetHeroKillBySceneId(100001);
            GameHarness.Wait(60);
        }
        Assert.Equal(2, Pve_Mgr.Instance().getDumplicationById(100001).resetCount);

        // not enough diamonds for the gold dig
        Person_RoleInfo.Instance().diamond = 0;
        Send().kaiXinXunBaoExcavation(3, 1);
        Assert.True(Until(delegate { return TaskTests.Prompted("钻石不足"); }));
    }

    [Fact]
    public void TheDailyRefreshRunsAtMidnightAndIsSetForTheNextOne()
    {
        GameHarness.EnterMainCity("午夜");
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7101) != null; }));
        DateTime midnight = DateTime.Today.AddDays(1);
        long beforeMidnight = (long)(midnight.AddSeconds(-1).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        CGlobal.SystemTime = beforeMidnight;
        Daily_TimeRefresh refresh = Daily_TimeRefresh.getInstance();
        refresh.startTiming();
        refresh.startTiming();

        // one refresh a second later (game time), which empties and fetches the lists again
        Assert.True(GameHarness.RunUntil(delegate { return Data().getDailyTaskBytaskId(7101) == null; }, 60));
        Assert.True(Until(delegate { return Data().getDailyTaskBytaskId(7101) != null; }));
        Assert.True(refresh.IsInvoking("timeRefresh"));
    }

    [Fact]
    public void TheMidnightResetGivesBackTheFreeRecruits()
    {
        GameHarness.EnterMainCity("子时");
        Person_RoleInfo.Instance().generalRecruitCount = 0;
        DateTime midnight = DateTime.Today.AddDays(1);
        CGlobal.SystemTime = (long)(midnight.AddMilliseconds(-1500).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        // the server clock ticks on its own timer; the reset is applied on the main thread
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().generalRecruitCount == 5; }, 4000));
    }
}
