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

    [Fact]
    public void SigningInMarksTodayCountsTheDailyTaskAndEarnsTheFirstMilestone()
    {
        GameHarness.EnterMainCity("签到");
        Daily_SignInTime sign = Daily_SignInTime.getIntance();
        // the month's sign-ins, as the sign-in window asks for them when it starts
        Send().getSignInsOfMonth();
        Assert.True(Until(delegate { return sign.hadGetSignData; }));
        Assert.False(sign.todaySing());

        Send().signIn();
        Assert.True(Until(delegate { return sign.signInCounts == 1 && Daily(7101).taskState == 1; }));
        Assert.Equal(2, sign.getSignInAwardList()[0]);
        // today counts as done once its reward is taken too
        Assert.False(sign.todaySing());

        // a second sign-in the same day is refused
        Send().signIn();
        GameHarness.Wait(100);
        Assert.Equal(1, sign.signInCounts);

        int gold = Person_RoleInfo.Instance().gold;
        Send().getAllSignInEncourage();
        Assert.True(Until(delegate { return sign.getSignInAwardList()[0] == 1; }));
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().gold == gold + 100; }));
        Assert.True(sign.todaySing());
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

    [Fact]
    public void RingQuestIsTalkedThroughStarredFinishedAtOnceAndRewarded()
    {
        GameHarness.EnterMainCity("环形");
        Assert.True(Until(delegate { return Data().getCurrentXingHuanTianShuTask() != null; }));

        // ring 1: see 赵铁匠, then take its reward; ring 2 follows
        Task_RequestServer.MutualTask(102, 0, string.Empty);
        Assert.True(Until(delegate { return Daily(7201).taskState == 1; }));
        Send().dailyTaskEncourage(7201);
        Assert.True(Until(delegate { return Daily(7201).taskState == 2; }));
        Assert.Equal(7202, Data().getCurrentXingHuanTianShuTask().taskId);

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

    [Fact]
    public void TreasureDiggingAndHeroKillResets()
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
        BagTests.Role().Diamond = 0;
        Send().kaiXinXunBaoExcavation(3, 1);
        Assert.True(Until(delegate { return TaskTests.Prompted("钻石不足"); }));
    }

    [Fact]
    public void AHandedInTaskWithACardLotteryBreaksOneGoldenEggWithoutVip()
    {
        GameHarness.EnterMainCity("砸蛋");
        Task_RequestServer.AcceptTask(7002);
        Assert.True(Until(delegate { return TaskMgr.Instance().GetTaskByTaskID(7002).IsComplete; }));
        Task_RequestServer.CompleteTask(7002);
        Assert.True(Until(delegate { return Daily_HeroKillReward.Instance() != null; }));
        Daily_HeroKillReward eggs = Daily_HeroKillReward.Instance();

        Click(eggs.egg[0].transform.Find("Button").gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return eggs.taskRewardMsg.text.Contains("金蛋奖励"); }, 200));
        Assert.Equal("egg_broken", eggs.egg[0].spriteName);
        // a second egg needs VIP
        GameHarness.Wait(40);
        Click(eggs.egg[1].transform.Find("Button").gameObject);
        GameHarness.Wait(100);
        Assert.Equal("egg", eggs.egg[1].spriteName);
    }

    static void Click(GameObject button)
    {
        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    [Fact]
    public void TheOnlineRewardIsClaimedAndTheNextOneCountsDownASecondASecond()
    {
        GameHarness.EnterMainCity("在线");
        // the timer tasks come with the list the client asks for (as at the daily refresh)
        Send().getDailyTaskInfo();
        Assert.True(Until(delegate { return Data().GetCurTimerRewardDailyTask() != null; }));
        Assert.Equal(7501, Data().GetCurTimerRewardDailyTask().taskId);
        // its 0 minutes are up: the main screen's icon lights once the countdown passes zero
        Assert.True(Until(delegate { return FuliUI.isHaveFuli(); }));

        // taken as the welfare window's (UI 151) online panel takes it
        int diamond = Person_RoleInfo.Instance().diamond;
        Send().dailyTaskEncourage(7501);
        TimerReward.Instance().ClearData();
        Assert.True(Until(delegate { return Person_RoleInfo.Instance().diamond == diamond + 5; }));

        // the ten-minute one follows: after its first tick, five seconds of game time take five seconds off
        Assert.True(Until(delegate { return Data().GetCurTimerRewardDailyTask() != null && Data().GetCurTimerRewardDailyTask().taskId == 7502; }));
        Assert.Equal("00:10:00", TimerReward.Instance().GetLeftSecondsStr());
        Assert.True(GameHarness.RunUntil(delegate { return TimerReward.Instance().GetLeftSecondsStr() == "00:09:59"; }, 40));
        GameHarness.Wait(5 * 30 + 15);
        Assert.Equal("00:09:54", TimerReward.Instance().GetLeftSecondsStr());
        Assert.False(FuliUI.isHaveFuli());
    }

    [Fact]
    public void AnActivityReminderBlinksUntilClosedAndAPromptGoesOnSure()
    {
        GameHarness.EnterMainCity("提醒");
        DailyActivity_Remind remind = new GameObject("Remind").AddComponent<DailyActivity_Remind>();
        remind.sprite = remind.gameObject.AddComponent<UISprite>();
        GameHarness.Wait(17);
        Assert.False(remind.sprite.enabled);
        GameHarness.Wait(16);
        Assert.True(remind.sprite.enabled);
        remind.CloseFick();
        GameHarness.Wait(40);
        Assert.True(remind.sprite.enabled);

        Daily_Prompt prompt = new GameObject("Prompt").AddComponent<Daily_Prompt>();
        prompt.promptLabel = prompt.gameObject.AddComponent<UILabel>();
        prompt.SetInfo("寻宝活动开始了");
        Assert.Equal("寻宝活动开始了", prompt.promptLabel.text);
        prompt.SendMessage("Sure");
        GameHarness.Wait(1);
        Assert.Null(GameObject.Find("Prompt"));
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

    static GameObject Prefab(string path, System.Func<GameObject> build)
    {
        Frames.RegisterPrefab(path, build);
        return Resources.Load(path) as GameObject;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static UILabel Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<UILabel>();
    }

    static UIImageButton ImageButton(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<BoxCollider>();
        UIImageButton button = go.AddComponent<UIImageButton>();
        button.target = Child(go, "Sprite").AddComponent<UISprite>();
        button.disabledSprite = "Button_Disabled";
        return button;
    }

    // An entry of the activity hub: its collider (off until opened) and its lock mark.
    static GameObject Entry(GameObject hub, string name)
    {
        GameObject entry = Child(hub, name);
        entry.AddComponent<BoxCollider>().enabled = false;
        Child(entry, "renwuzhuangtai").AddComponent<UISprite>();
        return entry;
    }

    // The tag on an entry that opens the window of the given id.
    static DailyActivity_Tag Tag(GameObject entry, int windowId)
    {
        DailyActivity_Tag tag = entry.AddComponent<DailyActivity_Tag>();
        tag.tagPrefab = new GameObject("Window" + windowId);
        tag.tagPrefab.AddComponent<MyUI_Id>().Id = windowId;
        tag.isOpened = entry.transform.Find("renwuzhuangtai").gameObject;
        return tag;
    }

    [Fact]
    public void TheActivityHubOpensWhatTheLevelAllowsAndATagOpensItsWindow()
    {
        RoleState role = SkillHome.Enter("活动");
        SkillHome.Update(role, delegate { role.Level = 18; });
        // UI 48 as its entries stand
        GameObject hub = new GameObject("ActivityUI");
        hub.AddComponent<MyUI_Id>().Id = 48;
        DailyActivity_Activity activity = hub.AddComponent<DailyActivity_Activity>();
        activity.signIn = Entry(hub, "SignIn");
        activity.tiandibaoku = Entry(hub, "Treasury");
        activity.today = Entry(hub, "Today");
        activity.huanleyao = Entry(hub, "Huanleyao");
        activity.leitai = Entry(hub, "Arena");
        activity.xinhuan = Entry(hub, "Ring");
        activity.LCSL = Entry(hub, "Tower");
        activity.shangjin = Entry(hub, "Bounty");
        activity.jiudao = Entry(hub, "Jiudao");
        activity.herokill = Entry(hub, "HeroKill");
        GameHarness.Wait(1);
        Assert.True(activity.xinhuan.collider.enabled);
        Assert.True(activity.leitai.collider.enabled);
        Assert.False(activity.shangjin.collider.enabled);
        Assert.True(activity.shangjin.transform.Find("renwuzhuangtai").gameObject.activeSelf);

        // the bounty (level 22) is still locked; the ring quest opens its window
        Tag(activity.shangjin, 87).SendMessage("OnClick");
        Assert.True(GameHarness.RunUntil(delegate { return TaskTests.Prompted("等级不足,尚未开启"); }, 100));
        Assert.Null(ShangjinShow.Instance());
        Tag(activity.xinhuan, 58).SendMessage("OnClick");
        GameHarness.Wait(1);
        Assert.NotNull(xinhuanShow.Instance());
    }

    [Fact]
    public void TheTreasureHuntListsItsMapsAndTravelsToOne()
    {
        GameHarness.EnterMainCity("寻宝");
        // UI 60: the map strip with its arrows, the first map's entry, and the extra reward
        GameObject root = new GameObject("TreasureHunt");
        Daily_TreasureHunt hunt = root.AddComponent<Daily_TreasureHunt>();
        hunt.leftArrow = Child(root, "Left");
        hunt.leftArrow.AddComponent<BoxCollider>();
        hunt.rightArrow = Child(root, "Right");
        hunt.rightArrow.AddComponent<BoxCollider>();
        hunt.mapGrid = Child(root, "Maps").AddComponent<UIGrid>();
        GameObject map = Child(hunt.mapGrid.gameObject, "Map");
        hunt.sceneMap = map.AddComponent<Daily_SceneMap>();
        hunt.sceneMap.level = Label(map, "Level");
        hunt.sceneMap.mapName = Label(map, "Name");
        hunt.sceneMap.mapMsg = Label(map, "Message");
        hunt.sceneMap.buttonMsg = Label(map, "ButtonText");
        hunt.sceneMap.button = ImageButton(map, "GoBtn");
        hunt.sceneMap.mapTex = Child(map, "Card").AddComponent<UITexture>();
        hunt.sceneMap.mapTex.material = new Material((Material)null);
        hunt.itemGrid = Child(root, "Rewards").AddComponent<UIGrid>();
        GameObject reward = Child(hunt.itemGrid.gameObject, "Reward");
        reward.AddComponent<ClickShowToolTips>();
        Child(reward, "Item").AddComponent<UISprite>();
        Label(reward, "Label");
        Child(reward, "Back_bian").AddComponent<UISlicedSprite>();
        hunt.rewardItem = reward.transform;
        hunt.rewardButton = ImageButton(root, "RewardBtn");
        hunt.rewardButtonLabel = Label(root, "RewardText");
        Assert.True(Until(delegate { return Data().getTreasureMapExtraTaskPrototype() != null; }));
        GameHarness.Wait(1);

        // 竹林小径 is open, 断崖古道 needs level 40; the extra reward waits for a hunt
        Assert.Equal("竹林小径", hunt.sceneMap.mapName.text);
        Assert.Equal("开始寻宝", hunt.sceneMap.buttonMsg.text);
        Daily_SceneMap cliff = hunt.mapGrid.GetComponentsInChildren<Daily_SceneMap>()[1];
        Assert.Equal("等级不足", cliff.buttonMsg.text);
        Assert.False(cliff.button.collider.enabled);
        Assert.Equal("300", reward.transform.Find("Label").GetComponent<UILabel>().text);
        Assert.Equal("尚未\n寻宝", hunt.rewardButtonLabel.text);
        Assert.False(hunt.leftArrow.activeSelf);

        hunt.sceneMap.SendMessage("GoTreasureHunt");
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Person_RoleInfo.Instance().sceneID == 100001; }, 600));

        // the map's treasure (4 east of the way in): the arrow rides on the player's shadow, "near"
        Assert.True(GameHarness.RunUntil(delegate { return Daily_TreasureHuntArrow.Instance() != null; }, 100));
        Daily_TreasureHuntArrow arrow = Daily_TreasureHuntArrow.Instance();
        Assert.Equal("pian(Clone)", arrow.transform.parent.name);
        Assert.Equal(GameObject.FindWithTag("Player").transform, arrow.transform.parent.parent);
        GameHarness.Wait(2);
        Assert.Equal("arrow_near", arrow.sprite.spriteName);
    }

    [Fact]
    public void TimeLimitedMissionsShowTodaysWindowsAndOneWalksToItsNpc()
    {
        GameHarness.EnterMainCity("限时");
        // UI 88: the first row (the template the others are cloned from) and the grid
        GameObject root = new GameObject("TimeLimitMission");
        TimeLimitMission window = root.AddComponent<TimeLimitMission>();
        window.grid = Child(root, "Grid").AddComponent<UIGrid>();
        GameObject row = Child(window.grid.gameObject, "Row");
        TimeLimitMission_Item item = row.AddComponent<TimeLimitMission_Item>();
        item.btnStart = ImageButton(row, "StartBtn");
        item.s_icon = Child(row, "Icon").AddComponent<UISprite>();
        item.s_frame = Child(row, "Frame").AddComponent<UISprite>();
        item.l_name = Label(row, "Name");
        item.l_level = Label(row, "Level");
        item.l_desc = Label(row, "Desc");
        window.itemHost = item;
        GameHarness.Wait(1);

        TimeLimitMission_Item[] rows = window.grid.GetComponentsInChildren<TimeLimitMission_Item>();
        Assert.Equal(2, rows.Length);
        Assert.Equal("拜见铁匠", rows[0].l_name.text);
        Assert.Equal("赵铁匠今日收徒，剩余[00ff00]00:00:00[-]", rows[0].l_desc.text);
        Assert.True(rows[0].btnStart.isEnabled);
        // the ring quest's level is not reached
        Assert.Equal("[ff0000]LV.18[-]", rows[1].l_level.text);
        Assert.False(rows[1].btnStart.isEnabled);

        // the main screen's tip: a window is open today, the list is redrawn and the icon flashes
        TimeLimitMissionController tip = new GameObject("TimeLimitTip").AddComponent<TimeLimitMissionController>();
        rows[0].l_name.text = string.Empty;
        tip.resetTimes();
        tip.refrushUI();
        Assert.Equal("拜见铁匠", rows[0].l_name.text);
        Assert.NotNull(tip.GetComponent<UIAnimCtr>());

        rows[0].SendMessage("btnStartClick");
        Assert.True(TaskListen.Instance().IsAutoPath());
        Assert.True(TaskTests.WalkedTo(102));
    }

    [Fact]
    public void TheQuickFunctionListWalksToAFeatureOrOpensItsWindow()
    {
        GameHarness.EnterMainCity("快捷");
        // UI 84: the experience and item tabs (a grid each), their buttons and the entry prefab
        GameObject root = new GameObject("FastFunctionUI");
        FastFunctionUI list = root.AddComponent<FastFunctionUI>();
        list.expPanel = Child(root, "ExpPanel");
        list.expPanel.AddComponent<UIDraggablePanel>();
        Child(list.expPanel, "Grid").AddComponent<UIGrid>();
        list.itemPanel = Child(root, "ItemPanel");
        list.itemPanel.AddComponent<UIDraggablePanel>();
        Child(list.itemPanel, "Grid").AddComponent<UIGrid>();
        list.expButton = ImageButton(root, "ExpBtn");
        list.expButton.pressedSprite = "Tab_Pressed";
        list.expButton.normalSprite = "Tab_Normal";
        list.itemButton = ImageButton(root, "ItemBtn");
        list.prefab = Prefab("DailyTests/FastFunctionItem", delegate
        {
            GameObject entry = new GameObject("FastFunctionItem");
            FastFunctionItem fast = entry.AddComponent<FastFunctionItem>();
            fast.namelabel = Label(entry, "Name");
            fast.levelLabel = Label(entry, "Level");
            fast.levelStaticLabel = Label(entry, "LevelText");
            fast.desLabel = Label(entry, "Desc");
            fast.recommendStars = new GameObject[] { Child(entry, "Star1"), Child(entry, "Star2"), Child(entry, "Star3") };
            fast.button = ImageButton(entry, "GoBtn");
            return entry;
        });
        GameHarness.Wait(1);

        FastFunctionItem walk = list.expPanel.GetComponentInChildren<FastFunctionItem>();
        Assert.Equal("拜见赵铁匠", walk.namelabel.text);
        Assert.False(walk.recommendStars[2].activeSelf);
        Assert.False(list.itemPanel.activeSelf);
        list.SendMessage("SelectItemPanel");
        Assert.True(list.itemPanel.activeSelf);
        // the ring quest opens at level 18
        FastFunctionItem ring = list.itemPanel.GetComponentInChildren<FastFunctionItem>();
        Assert.False(ring.button.collider.enabled);
        Assert.Equal(Color.red, ring.levelLabel.color);

        list.SendMessage("GoFunction", walk.button.gameObject);
        Assert.True(TaskListen.Instance().IsAutoPath());
        Assert.True(TaskTests.WalkedTo(102));
    }
}
