/*
 * Plays the ring-quest and bounty windows end to end with simulated taps, then waits for the
 * daily-task records and the role's money to change. Each test enters a fresh role through Enter,
 * which sets its level and blocks until a current bounty task exists, so the daily data is in
 * place before any window opens. Ring and Bounty open the windows from the main screen's task
 * trace, Press and Confirm work their buttons and the spend dialog, and Until advances the game
 * loop until a condition holds. The tests read taskState 1 once a target has been talked to and 2
 * once the task is finished.
 */
using UnityEngine;
using Xunit;

// Ring quests (UI 58, xinhuanShow) and bounty quests (UI 87, ShangjinShow): the windows the game opens,
// their buttons → Daily_SendMessageHandler / TaskListen → the stand-in → Daily_ResMessageHandler →
// Daily_DataManage and back into the window.
[Collection("Game")]
public class RingQuestTests
{
    /// <summary>
    /// Every test goes through the same singleton, so the daily records it holds are the ones the
    /// window code updates.
    /// </summary>
    static Daily_DataManage Data()
    {
        return Daily_DataManage.getInstance();
    }

    /// <summary>
    /// Looks the record up afresh on each call, so conditions polled inside Until see the latest
    /// state the manager holds.
    /// </summary>
    static DailyTaskPrototype Daily(int id)
    {
        return Data().getDailyTaskPrototypeById(id);
    }

    /// <summary>
    /// Gives up after 500 steps and returns false, which is why every use sits inside Assert.True.
    /// </summary>
    static bool Until(System.Func<bool> condition)
    {
        return GameHarness.RunUntil(delegate { return condition(); }, 500);
    }

    // A new role at the level given, its home and daily tasks loaded.
    static RoleState Enter(string name, short level)
    {
        RoleState role = SkillHome.Enter(name);
        // The level is changed after entry, through the harness's role update, rather than given
        // at creation.
        SkillHome.Update(role, delegate { role.Level = level; });
        // The role's level does not change this wait, so it also holds for the level 1 and level
        // 10 roles that the tests below create.
        Assert.True(Until(delegate { return Data().GetCurrentShangjinTask() != null; }));
        return role;
    }

    // UI 58 / 87 from the main screen's task trace.
    static xinhuanShow Ring()
    {
        // Returns whatever instance exists after the tap, which is null when the level check
        // refuses to open the window.
        GameHarness.Tap(Task_Main.Instance(), "RingBtn");
        return xinhuanShow.Instance();
    }

    static ShangjinShow Bounty()
    {
        GameHarness.Tap(Task_Main.Instance(), "BountyBtn");
        return ShangjinShow.Instance();
    }

    static void Press(Component window, string button)
    {
        HomeTests.Click(window.transform.Find(button).gameObject);
    }

    // The spend dialog's OK.
    static void Confirm()
    {
        // Waits at most 100 steps for the dialog, then presses its yes button, so a missing dialog
        // fails here rather than at the click.
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null; }, 100));
        HomeTests.Click(GameHarness.Dialog().yesButton.gameObject);
    }

    [Fact]
    public void TheTaskTraceOpensTheRingQuestFromLevel18()
    {
        RoleState role = Enter("星环", 1);
        Task_Main trace = Task_Main.Instance();
        // Below level 18 the trace's ring line shows the inactive label instead of the quest.
        Assert.Equal("[ff0000]功能未激活[-]", trace.XHLabel.text);
        GameHarness.Tap(trace, "RingBtn");
        Assert.True(GameHarness.RunUntil(delegate { return TaskTests.Prompted("您等级不足，功能未激活"); }, 100));
        Assert.Null(xinhuanShow.Instance());

        SkillHome.Update(role, delegate { role.Level = 18; });
        GameHarness.Tap(trace, "RingBtn");
        xinhuanShow ring = xinhuanShow.Instance();
        // At level 18 the first ring, 7201, points at its target with 0 of 1 done. The window
        // shows 200 for the current ring's first reward and 500 for the five-ring reward.
        Assert.Equal("[37ff10]赵铁匠[-]  [ff960d][0/1][-]", ring.destination.text);
        Assert.Equal("[00660e]清河镇[-]", ring.map.text);
        Assert.Equal("星环环数 : 0/5", ring.myProgressText.text);
        Assert.Equal("200", ring.nowCircle[0].labelcount.text);
        Assert.Equal("500", ring.afterFiveCircle[0].labelcount.text);
    }

    [Fact]
    public void FollowingTheRingQuestWalksToItsTargetAndTalks()
    {
        Enter("随环", 18);
        xinhuanShow ring = Ring();
        Press(ring, "FollowBtn");
        GameHarness.Wait(1);
        Assert.Null(xinhuanShow.Instance());
        // Following closes the window and walks the role to NPC 102, and arriving there moves 7201
        // to state 1.
        Assert.True(Until(delegate { return Daily(7201).taskState == 1; }));
        Assert.True(TaskTests.WalkedTo(102));
    }

    [Fact]
    public void TheRingStarIsRaisedAndTheRingFinishedAtOnceForDiamonds()
    {
        RoleState role = Enter("星升", 18);
        SkillHome.Update(role, delegate { role.VipLevel = 4; });
        // Waits until the VIP data reports level 4 before the window is opened, because instant
        // finishing is refused below VIP 4.
        Assert.True(Until(delegate { return VIP_DataManage.getInstance().getPlayerVIPLevel() == 4; }));
        xinhuanShow ring = Ring();
        int diamond = Person_RoleInfo.Instance().diamond;
        Press(ring, "RefreshBtn");
        Confirm();
        Assert.True(Until(delegate { return Daily(7201).startLevel == 1; }));
        Press(ring, "FinishBtn");
        Confirm();
        Assert.True(Until(delegate { return Daily(7201).taskState == 2; }));
        // Worked numbers: 10 diamonds to raise the star plus 20 to finish at once, so the balance
        // ends at diamond - 30.
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().diamond == diamond - 10 - 20; }));
    }

    // each ring pays its row scaled by its stars, as the window shows it
    [Fact]
    public void EachRingPaysAsItsStarsShow()
    {
        Enter("星赏", 18);
        xinhuanShow ring = Ring();
        // Two raises take startLevel from 0 to 2, and each raise waits for its own star before the
        // next press.
        for (byte star = 1; star <= 2; star++)
        {
            Press(ring, "RefreshBtn");
            Confirm();
            Assert.True(Until(delegate { return Daily(7201).startLevel == star; }));
        }
        // At two stars the window shows 239 and 119, against 200 at no stars. These exact figures
        // are then expected in gold and experience.
        Assert.Equal("239", ring.nowCircle[0].labelcount.text);
        Assert.Equal("119", ring.nowCircle[1].labelcount.text);
        Person_RoleInfo me = Person_RoleInfo.Instance();
        int gold = me.gold;
        int exp = me.experience;
        // 赵铁匠 seen: the reward from the task trace's ring line
        Task_RequestServer.MutualTask(102, 0, string.Empty);
        Assert.True(Until(delegate { return Daily(7201).taskState == 1; }));
        // With the ring's target talked to, tapping the trace's ring button hands out the reward.
        GameHarness.Tap(Task_Main.Instance(), "RingBtn");
        Assert.True(Until(delegate { return me.gold == gold + 239 && me.experience == exp + 119; }));
    }

    // the window counts the chain's five rings; the chain's reward is refused before the last is done and
    // follows it, claimable as the window opens
    [Fact]
    public void TheRingWindowCountsFiveRingsAndTheChainRewardFollowsTheLast()
    {
        RoleState role = Enter("五环", 18);
        SkillHome.Update(role, delegate { role.VipLevel = 4; });
        Assert.True(Until(delegate { return VIP_DataManage.getInstance().getPlayerVIPLevel() == 4; }));
        // The chain's ids skip 7203, which is the chain's extra-reward record checked at the end.
        int[] rings = new int[] { 7201, 7202, 7204, 7205, 7206 };
        xinhuanShow ring;
        for (int i = 0; i < rings.Length; i++)
        {
            int id = rings[i];
            ring = Ring();
            Assert.Equal("星环环数 : " + i + "/5", ring.myProgressText.text);
            // The claim button's parent collider stays disabled for as long as fewer than five
            // rings are done.
            Assert.False(ring.lingqu_btn.transform.parent.collider.enabled);
            Press(ring, "FinishBtn");
            Confirm();
            Assert.True(Until(delegate { return Daily(id).taskState == 2; }));
            // Index 3 is the fourth ring, finished while the fifth is still open, so the claim is
            // refused and 7203 stays at 0.
            if (i == 3)
            {
                // the chain's reward pressed with the last ring still open
                Press(ring, "ClaimBtn");
                Assert.True(TaskTests.Shows("未完成所有任务 不能领取奖励"));
                Assert.Equal(0, Daily(7203).taskState);
            }
        }
        ring = Ring();
        Assert.Equal("星环环数 : 5/5", ring.myProgressText.text);
        Assert.True(ring.lingqu_btn.transform.parent.collider.enabled);
        Assert.True(TaskTests.Shows("恭喜完成星环天书，请领取额外奖励"));
        int gold = Person_RoleInfo.Instance().gold;
        Press(ring, "ClaimBtn");
        // The chain's extra reward is 500 gold and sets 7203 to 2.
        Assert.True(Until(delegate { return Daily(7203).taskState == 2 && Person_RoleInfo.Instance().gold == gold + 500; }));
    }

    [Fact]
    public void TheTaskTraceOpensTheBountyFromLevel22()
    {
        // Level 18 opens the ring quest, but the bounty still refuses until level 22.
        RoleState role = Enter("赏金", 18);
        Task_Main trace = Task_Main.Instance();
        GameHarness.Tap(trace, "BountyBtn");
        Assert.True(GameHarness.RunUntil(delegate { return TaskTests.Prompted("您等级不足，功能未激活"); }, 100));
        Assert.Null(ShangjinShow.Instance());

        SkillHome.Update(role, delegate { role.Level = 22; });
        GameHarness.Tap(trace, "BountyBtn");
        ShangjinShow bounty = ShangjinShow.Instance();
        Assert.Equal("[37ff10]林长老[-]  [ff960d][0/1][-]", bounty.destination.text);
        Assert.Equal("0/5", bounty.myProgressText.text);
        Assert.Equal("300", bounty.nowCircle[0].labelcount.text);
        // The claim button starts disabled at 0 of 5.
        Assert.False(bounty.lingqu_btn.collider.enabled);
    }

    [Fact]
    public void TheBountyStarIsRaisedForDiamonds()
    {
        RoleState role = Enter("揭令", 22);
        ShangjinShow bounty = Bounty();
        int diamond = Person_RoleInfo.Instance().diamond;
        Press(bounty, "RefreshBtn");
        Confirm();
        // The first star border turning active is the window's sign that the raise landed.
        Assert.True(Until(delegate { return bounty.selectedBorders[0].gameObject.activeSelf; }));
        Assert.Equal(1, Daily(7601).startLevel);
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().diamond == diamond - 10; }));

        // with no diamonds the recharge offer comes instead
        SkillHome.Update(role, delegate { role.Diamond = 0; });
        Press(bounty, "RefreshBtn");
        Confirm();
        Assert.True(GameHarness.RunUntil(delegate { return TaskTests.Shows("您的钻石不足，请前往充值"); }, 100));
        Assert.Equal(1, Daily(7601).startLevel);
    }

    [Fact]
    public void TheBountyIsFinishedAtOnceFromVip4()
    {
        RoleState role = Enter("速成", 22);
        ShangjinShow bounty = Bounty();
        Press(bounty, "FinishBtn");
        Assert.True(GameHarness.RunUntil(delegate { return TaskTests.Shows("对不起，您还未成为VIP4级用户,赶紧去充值体验吧!"); }, 100));
        // Cancels the VIP prompt, and the one-step wait after it lets the dialog close before the
        // role is changed.
        GameHarness.Dialog().SendMessage("Cancel");
        GameHarness.Wait(1);

        SkillHome.Update(role, delegate { role.VipLevel = 4; });
        Assert.True(Until(delegate { return VIP_DataManage.getInstance().getPlayerVIPLevel() == 4; }));
        int diamond = Person_RoleInfo.Instance().diamond;
        int gold = Person_RoleInfo.Instance().gold;
        Press(bounty, "FinishBtn");
        Confirm();
        Assert.True(Until(delegate { return Daily(7601).taskState == 2; }));
        // An instant finish costs 20 diamonds and pays the bounty's 300 gold, after which the
        // current bounty moves on to 7602.
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().diamond == diamond - 20 && Person_RoleInfo.Instance().gold == gold + 300; }));
        Assert.Equal(7602, Data().GetCurrentShangjinTask().taskId);
    }

    [Fact]
    public void TheBountyRewardsAreClaimedAndTheExtraPrizeAtTheEnd()
    {
        RoleState role = Enter("领赏", 22);
        // 林长老 seen: the reward of the bounty done, as the activity list's tag claims it
        Task_RequestServer.MutualTask(101, 0, string.Empty);
        Assert.True(Until(delegate { return Daily(7601).taskState == 1; }));
        // Claims the finished bounty's reward through the static call, without opening the window.
        ShangjinShow.GetReward();
        Assert.True(Until(delegate { return Daily(7601).taskState == 2; }));
        // the four bounties left to VIP 4's finish at once
        SkillHome.Update(role, delegate { role.VipLevel = 4; });
        // These ids skip 7603, which is the bounty chain's extra-prize record.
        foreach (int id in new int[] { 7602, 7604, 7605, 7606 })
        {
            // Sends the instant-finish request straight through the send handler, with no window
            // or dialog involved.
            new Daily_SendMessageHandler().xingHuanTianShuComplete(id);
            Assert.True(Until(delegate { return Daily(id).taskState == 2; }));
        }

        // the list follows the last bounty's reward: the extra prize is due as the window opens
        ShangjinShow bounty = Bounty();
        Assert.True(bounty.lingqu_btn.collider.enabled);
        Assert.True(TaskTests.Shows("恭喜完成赏金任务，请领取额外奖励"));
        int gold = Person_RoleInfo.Instance().gold;
        Press(bounty, "ClaimBtn");
        // The claim button disables itself at once, before any reply arrives.
        Assert.False(bounty.lingqu_btn.collider.enabled);
        // The extra prize pays 600 gold and sets 7603 to 2.
        Assert.True(Until(delegate { return Daily(7603).taskState == 2 && Person_RoleInfo.Instance().gold == gold + 600; }));
    }

    [Fact]
    public void FollowingTheBountyWalksToItsTargetAndTalks()
    {
        Enter("随赏", 22);
        ShangjinShow bounty = Bounty();
        Press(bounty, "FollowBtn");
        GameHarness.Wait(1);
        Assert.Null(ShangjinShow.Instance());
        Assert.True(Until(delegate { return Daily(7601).taskState == 1; }));
        Assert.True(TaskTests.WalkedTo(101));
    }

    [Fact]
    public void ABountyMonsterBeatenPopsUpItsCountAfterTheBattle()
    {
        Enter("讨伐", 10);
        Task_RequestServer.MutualTask(101, 0, string.Empty);
        Assert.True(Until(delegate { return Daily(7601).taskState == 1; }));
        ShangjinShow.GetReward();
        Assert.True(Until(delegate { return Daily(7601).taskState == 2; }));
        Assert.Equal(7602, Data().GetCurrentShangjinTask().taskId);

        Sence_RequestServer.Instance().SenceChange(BattleTests.Dungeon);
        // Allows up to 600 steps for the dungeon scene to load with its three monsters.
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Pve_Mgr.Instance().GetAllMonsters().Count == 3; }, 600));
        BattleTests.Touch(Pve_Mgr.Instance().GetAllMonsters()[0]);
        Assert.True(GameHarness.RunUntil(delegate { return BattleTests.AwardText() != string.Empty; }, 3000));
        Assert.True(Data().shangjinTaskComplete);

        // Closing the battle's award window, UI 12, is what brings up the completion pop-up, UI
        // 75.
        HomeTests.Click(MyUI_SceneMgr.Instance().GetSceneObj(12).transform.Find("CloseBtn").gameObject);
        GameObject popUp = MyUI_SceneMgr.Instance().GetSceneObj(75);
        GameHarness.Wait(1);
        // The pop-up carries the bounty's completion component, not the ring's, and shows 2 of 5.
        Assert.True(popUp.GetComponent<xinhuanComplete>() == null);
        ShangjinComplete done = popUp.GetComponent<ShangjinComplete>();
        Assert.Equal("2", done.number_2.spriteName);
        Assert.Equal("5", done.total_2.spriteName);

        // on: the reward of the task done, and the bounty window
        HomeTests.Click(popUp.transform.Find("ContinueBtn").gameObject);
        Assert.True(Until(delegate { return Daily(7602).taskState == 2; }));
        Assert.NotNull(ShangjinShow.Instance());
        Assert.Null(MyUI_SceneMgr.Instance().GetSceneObj(75));
    }
}
