using System.Collections.Generic;
using UnityEngine;
using Xunit;

// NG. Guides: the task locks, the accept/awake guide controllers and their pieces, the step guides of the
// screens, the main-screen guide, the teleport offer and the guide visuals. Guide row 1 ties task 1002 to
// FubenFirstGuide; row 11000 locks UI 11001 until task 1003 is accepted.
[Collection("Game")]
public class GuideTests
{
    // The main task as the 801 push leaves it when that task is accepted and not done.
    static TaskData Accepted(int taskId)
    {
        TaskData task = TaskMgr.Instance().GetTaskByTaskID(taskId);
        task.hasAccept = true;
        task.IsComplete = false;
        task.IsHandOver = false;
        return task;
    }

    static GameObject Prefab(string path, System.Func<GameObject> build)
    {
        Frames.RegisterPrefab(path, build);
        return Resources.Load(path) as GameObject;
    }

    // The guide prefabs the UI root holds: 0 the button mark, 1 the kid, 2-5 the arrows up/down/left/right;
    // and the guide layer (UI 109).
    static void GuidePrefabs()
    {
        GameObject[] prefabs = new GameObject[6];
        prefabs[0] = Prefab("GuideTests/Mark", delegate { return new GameObject("GuideMark"); });
        prefabs[1] = Prefab("GuideTests/Kid", Kid);
        for (int i = 2; i < 6; i++)
        {
            prefabs[i] = Prefab("GuideTests/Arrow" + i, delegate { GameObject arrow = new GameObject("GuideArrow"); arrow.AddComponent<UISprite>(); return arrow; });
        }
        MyUI_SceneMgr.Instance().guidePrefabs = prefabs;
        Frames.RegisterPrefab("A_NewUIPerfabs/GuideOverUI", delegate
        {
            GameObject over = new GameObject("GuideOverUI");
            over.AddComponent<MyUI_Id>().Id = 89;
            GuideOverUI ui = over.AddComponent<GuideOverUI>();
            ui.soundName = "GuideOver";
            ui.destroyTime = 0.5f;
            return over;
        });
        Frames.RegisterPrefab("A_NewUIPerfabs/GuideLayer", delegate
        {
            GameObject layer = new GameObject("GuideLayer");
            layer.AddComponent<MyUI_Id>().Id = 109;
            return layer;
        });
    }

    static GameObject Kid()
    {
        GameObject kid = new GameObject("Kid");
        RalmeviaGuideKidShow show = kid.AddComponent<RalmeviaGuideKidShow>();
        show.chatBg = Build.Child(kid, "Bg").AddComponent<UISprite>();
        show.chatLabel = Build.Child(kid, "Label").AddComponent<UILabel>();
        show.transMask = Build.Child(kid, "Mask").AddComponent<UITexture>();
        show.transMask.gameObject.SetActive(false);
        return kid;
    }


    static GameObject Button(GameObject parent, string name)
    {
        GameObject go = Build.Child(parent, name);
        go.AddComponent<BoxCollider>();
        return go;
    }

    static string PromptText()
    {
        GameObject prompt = GameObject.Find("PromptMessage(Clone)");
        return prompt == null ? null : prompt.GetComponent<PromptMessage>().messageLabel.text;
    }

    [Fact]
    public void FunctionsStayLockedUntilTheirTaskIsAccepted()
    {
        GameHarness.EnterMainCity("引路人");
        GameGuideManager guides = GameGuideManager.instance();
        Assert.False(guides.isTaskLockedButton(RalmeviaGuideButtonID.FubenFirstGuide, false));
        Assert.Null(MyUI_SceneMgr.Instance().OpenUI(11001));
        Assert.Equal("亲，您需要完成主线任务才可激活此功能！", PromptText());
        Assert.True(guides.isTaskLockedUI(11001, false));

        Accepted(1002);
        Accepted(1003);
        Assert.True(guides.isTaskLockedButton(RalmeviaGuideButtonID.FubenFirstGuide));
        Assert.False(guides.isTaskLockedUI(11001));
        // buttons and screens no guide row names are never locked
        Assert.True(guides.isTaskLockedButton(RalmeviaGuideButtonID.LeiTaiGuide));
        Assert.False(guides.isTaskLockedUI(78, false));
    }

    [Fact]
    public void AcceptedTaskRunsTheSkillArrowAfterTheMenuOpens()
    {
        GameHarness.EnterMainCity("引路人");
        GameObject screen = new GameObject("SkillScreen");
        screen.SetActive(false);
        GameObject skillBtn = Button(screen, "SkillBtn");
        GGBMenu menu = skillBtn.AddComponent<GGBMenu>();
        GGBArrow arrow = skillBtn.AddComponent<GGBArrow>();
        arrow.buttonId = RalmeviaGuideButtonID.SkillFirstGuide;
        arrow.type = GameGuideBase.TYPE.Accept;
        arrow.preGuide = menu;
        arrow.arrowHost = Prefab("GuideTests/ArrowHost", delegate { return new GameObject("ArrowHost"); });
        screen.AddComponent<GameGuideAcceptController>();
        screen.SetActive(true);
        // the main screen takes its instance when it starts
        Assert.True(GameHarness.RunUntil(delegate { return MainCityUIShow.Instance() != null; }, 10));
        MainCityUIShow.Instance().isMenuOpen = false;

        GameGuideManager.instance().checkGuideByAcceptTask(1002);
        GameHarness.Wait(2);
        Assert.True(MainCityUIShow.Instance().isMenuOpen);
        Assert.Null(GameObject.Find("ArrowHost(Clone)"));
        Assert.True(GameHarness.RunUntil(delegate { return GameObject.Find("ArrowHost(Clone)") != null; }, 200));
        Assert.Equal(-10000f, skillBtn.transform.localPosition.z);

        skillBtn.SendMessage("OnClick");
        GameHarness.Wait(3);
        Assert.Null(GameObject.Find("ArrowHost(Clone)"));
        Assert.Equal(0f, skillBtn.transform.localPosition.z);

        // a disabled screen no longer hears accepted tasks
        screen.SetActive(false);
        GameGuideManager.instance().checkGuideByAcceptTask(1002);
        GameHarness.Wait(60);
        Assert.Null(GameObject.Find("ArrowHost(Clone)"));
    }

    [Fact]
    public void ScreenGuideOfTheAcceptedTaskTellsItsLinesWhenEnabled()
    {
        GameHarness.EnterMainCity("引路人");
        GuidePrefabs();
        Accepted(1002);
        GameObject screen = new GameObject("DungeonScreen");
        screen.SetActive(false);
        GGBKid kid = Build.Child(screen, "Npc").AddComponent<GGBKid>();
        kid.buttonId = RalmeviaGuideButtonID.FubenFirstGuide;
        kid.type = GameGuideBase.TYPE.Awake;
        kid.kidHost = MyUI_SceneMgr.Instance().guidePrefabs[1].GetComponent<RalmeviaGuideKidShow>();
        kid.kidPositions = new[] { Vector3.zero, new Vector3(50f, 0f, 0f) };
        kid.stayDelaySeconds = 0.2f;
        kid.wordDelaySeconds = 0.01f;
        kid.moveDelaySeconds = 0.1f;
        screen.AddComponent<GameGuideAwakeController>();
        screen.SetActive(true);

        Assert.True(GameHarness.RunUntil(delegate { return GameObject.Find("Kid(Clone)") != null; }, 50));
        RalmeviaGuideKidShow shown = GameObject.Find("Kid(Clone)").GetComponent<RalmeviaGuideKidShow>();
        Assert.Equal("GuideLayer(Clone)", shown.transform.parent.name);
        Assert.True(GameHarness.RunUntil(delegate { return shown.text == "击败山贼后回来复命"; }, 300));
        Assert.Equal(new Vector3(50f, 0f, 0f), shown.transform.localPosition);
        Assert.True(GameHarness.RunUntil(delegate { return shown == null; }, 300));
        Assert.Null(GameObject.Find("GuideLayer(Clone)"));

        // the task done: enabling the screen drops the guide instead
        TaskMgr.Instance().GetTaskByTaskID(1002).IsComplete = true;
        screen.SetActive(false);
        screen.SetActive(true);
        GameHarness.Wait(2);
        Assert.True(kid == null);
    }

    [Fact]
    public void StepGuideTalksThenUnlocksOneButtonPerStep()
    {
        GameHarness.EnterMainCity("引路人");
        GuidePrefabs();
        Accepted(1002);
        GameObject screen = new GameObject("FubenScreen");
        screen.SetActive(false);
        DungeonUIGuide guide = screen.AddComponent<DungeonUIGuide>();
        TaskUIGuide other = screen.AddComponent<TaskUIGuide>();
        guide.guideId = RalmeviaGuideButtonID.FubenFirstGuide;
        other.guideId = RalmeviaGuideButtonID.SkillFirstGuide;
        GameObject spots = Build.Child(screen, "KidSpots");
        guide.kidGuideParents = new[] { Build.Child(spots, "Spot0"), Build.Child(spots, "Spot1") };
        guide.kidGuideParents[1].transform.localPosition = new Vector3(80f, 0f, 0f);
        GameObject[] buttons = { Button(screen, "MapBtn"), Button(screen, "EnterBtn"), Button(screen, "CloseBtn") };
        guide.allBtns = buttons;
        guide.stepEnableBtns = new[] { buttons[0], buttons[1] };
        guide.buttonGuideParents = new[] { Build.Child(buttons[0], "Mark"), Build.Child(buttons[1], "Mark") };
        guide.arrowGuideParents = new[] { Build.Child(buttons[0], "Arrow"), null };
        guide.showGuideOver = true;
        screen.SetActive(true);
        GameHarness.Wait(2);
        Assert.True(other == null);
        Assert.Same(guide, BaseUIGuide.GetExistGuide(screen));

        guide.ShowKidChat();
        RalmeviaGuideKidShow kid = spots.GetComponentInChildren<RalmeviaGuideKidShow>();
        Assert.True(GameHarness.RunUntil(delegate { return kid.chatLabel.text == "击败山贼后回来复命"; }, 400));
        Assert.Equal(new Vector3(80f, 0f, 0f), kid.transform.localPosition);
        Assert.True(GameHarness.RunUntil(delegate { return guide.buttonGuideParents[0].transform.childCount == 1; }, 400));
        Assert.Equal(1, guide.arrowGuideParents[0].transform.childCount);
        Assert.True(buttons[0].collider.enabled);
        Assert.False(buttons[1].collider.enabled);
        Assert.False(buttons[2].collider.enabled);

        guide.ShowNextGuide();
        GameHarness.Wait(2);
        Assert.True(buttons[1].collider.enabled);
        Assert.False(buttons[0].collider.enabled);
        Assert.Equal(0, guide.buttonGuideParents[0].transform.childCount);
        Assert.Equal(1, guide.buttonGuideParents[1].transform.childCount);

        guide.ShowNextGuide();
        GameHarness.Wait(2);
        Assert.True(buttons[2].collider.enabled);
        Assert.True(guide == null);
        // the "guide over" panel (UI 89) closes itself
        GameObject over = GameObject.Find("GuideOverUI(Clone)");
        Assert.NotNull(over);
        Assert.True(GameHarness.RunUntil(delegate { return over == null; }, 300));
    }

    // A screen holding guide T for the given button, enabled after setup; null when the guide dropped itself.
    static T Screen<T>(RalmeviaGuideButtonID id, System.Action<T> setup) where T : BaseUIGuide
    {
        GameObject screen = new GameObject(typeof(T).Name);
        screen.SetActive(false);
        T guide = screen.AddComponent<T>();
        guide.guideId = id;
        if (setup != null)
        {
            setup(guide);
        }
        screen.SetActive(true);
        GameHarness.Wait(1);
        return guide == null ? null : guide;
    }

    static GameObject[] Steps(BaseUIGuide guide, int count)
    {
        GameObject[] buttons = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            buttons[i] = Button(guide.gameObject, "Btn" + i);
        }
        guide.allBtns = buttons;
        guide.stepEnableBtns = buttons;
        guide.buttonGuideParents = new GameObject[count];
        guide.arrowGuideParents = new GameObject[count];
        guide.kidGuideParents = new GameObject[0];
        return buttons;
    }

    [Fact]
    public void ScreenGuidesKeepTheirOwnRules()
    {
        GameHarness.EnterMainCity("引路人");
        GuidePrefabs();
        Accepted(1002);
        RalmeviaGuideButtonID id = RalmeviaGuideButtonID.FubenFirstGuide;

        // the ranking and arena screens guide once a session; the arena's lists stop scrolling meanwhile
        Assert.NotNull(Screen<BattleTopUIGuide>(id, null));
        Assert.Null(Screen<BattleTopUIGuide>(id, null));
        UIDraggablePanel list = new GameObject("List").AddComponent<UIDraggablePanel>();
        Assert.NotNull(Screen<PVPUIGuide>(id, delegate(PVPUIGuide g) { g.dragPanels = new[] { list }; }));
        Assert.False(list.enabled);
        Assert.Null(Screen<PVPUIGuide>(id, delegate(PVPUIGuide g) { g.dragPanels = new UIDraggablePanel[0]; }));
        // another button's guide drops itself
        Assert.Null(Screen<StrengthenUIGuide>(RalmeviaGuideButtonID.QiangHuaGuide, null));

        // the mercenary upgrade guide locks the mercenary list at its first step
        UpgradeMerGuide upgrade = Screen<UpgradeMerGuide>(id, delegate(UpgradeMerGuide g) { g.leftMerGrid = Build.Child(g.gameObject, "Mers").AddComponent<UIGrid>(); });
        GameObject mer = Button(upgrade.leftMerGrid.gameObject, "Mer1");
        GameObject[] buttons = Steps(upgrade, 2);
        upgrade.ShowNextGuide();
        Assert.False(mer.collider.enabled);
        Assert.True(buttons[0].collider.enabled);
        Assert.False(buttons[1].collider.enabled);

        // the decompose guide says its line at step 1 and goes on by itself when the line is over
        DecomposeUIGuide decompose = Screen<DecomposeUIGuide>(id, null);
        buttons = Steps(decompose, 3);
        GameObject spots = Build.Child(decompose.gameObject, "Spots");
        decompose.kidGuideParents = new[] { Build.Child(spots, "Spot0"), Build.Child(spots, "Spot1") };
        decompose.ShowNextGuide();
        decompose.ShowNextGuide();
        RalmeviaGuideKidShow kid = spots.GetComponentInChildren<RalmeviaGuideKidShow>();
        Assert.True(buttons[1].collider.enabled);
        Assert.True(GameHarness.RunUntil(delegate { return kid.chatLabel.text == "点击赵铁匠进入竹林小径"; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return kid == null; }, 300));
        Assert.True(buttons[2].collider.enabled);
        Assert.False(buttons[1].collider.enabled);
    }

    static ZhuJieMianGuide MainScreenGuide()
    {
        GameObject root = new GameObject("MainGuide");
        root.SetActive(false);
        ZhuJieMianGuide guide = root.AddComponent<ZhuJieMianGuide>();
        guide.icons = new GameObject[20];
        guide.kidGuideParents = new GameObject[20];
        guide.arrowGuideParents = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            guide.icons[i] = Button(root, "Icon" + i);
            guide.icons[i].SetActive(false);
            guide.kidGuideParents[i] = Build.Child(root, "Kid" + i);
            guide.arrowGuideParents[i] = Build.Child(root, "Arrow" + i);
        }
        guide.taskDragPanel = Build.Child(root, "TaskPanel").AddComponent<UIDraggablePanel>();
        guide.DuanjiKidParent = Build.Child(root, "DuanjiKid").transform;
        guide.xunbaoKidParent = Build.Child(root, "XunbaoKid").transform;
        root.SetActive(true);
        return guide;
    }

    [Fact]
    public void MainScreenRevealsTheDungeonIconAndPointsAtIt()
    {
        GameHarness.EnterMainCity("引路人");
        GuidePrefabs();
        ZhuJieMianGuide guide = MainScreenGuide();
        GameObject icon = guide.icons[10];

        // no guide row for task 1001: nothing changes
        guide.ShowGuideWithTaskId(1001, true, true);
        Assert.False(icon.activeSelf);

        guide.ShowGuideWithTaskId(1002, false, true);
        GameHarness.Wait(2);
        Assert.True(icon.activeSelf);
        Assert.False(guide.icons[2].collider.enabled);
        RalmeviaGuideKidShow kid = guide.kidGuideParents[10].GetComponentInChildren<RalmeviaGuideKidShow>();
        Assert.True(GameHarness.RunUntil(delegate { return kid.chatLabel.text == "恭喜激活了【副本】"; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return guide.arrowGuideParents[10].transform.childCount == 1; }, 300));
        Assert.True(icon.collider.enabled);
        Assert.False(guide.canMove);

        guide.ClickedGuideBtn();
        GameHarness.Wait(2);
        Assert.Equal(0, guide.arrowGuideParents[10].transform.childCount);
        Assert.True(guide.icons[2].collider.enabled);
        Assert.True(guide.canMove);

        // a done task only shows its icon again when the screen is rebuilt
        icon.SetActive(false);
        TaskData task = Accepted(1002);
        task.IsComplete = true;
        task.IsHandOver = true;
        guide.InitMainUI();
        Assert.True(icon.activeSelf);
        Assert.Equal(0, guide.kidGuideParents[10].transform.childCount);
    }

    [Fact]
    public void MainScreenTipsComeOneAtATime()
    {
        GameHarness.EnterMainCity("引路人");
        GuidePrefabs();
        ZhuJieMianGuide guide = MainScreenGuide();
        guide.XunBaoSpecailGuide(21, false);
        guide.XunBaoSpecailGuide(19, false);
        Assert.Equal(1, guide.xunbaoKidParent.childCount);
        RalmeviaGuideKidShow kid = guide.xunbaoKidParent.GetComponentInChildren<RalmeviaGuideKidShow>();
        Assert.True(GameHarness.RunUntil(delegate { return kid == null; }, 2000));

        guide.ShowMerLoyaltyTip(30, 33, true);
        RalmeviaGuideKidShow loyalty = guide.kidGuideParents[5].GetComponentInChildren<RalmeviaGuideKidShow>();
        Assert.True(loyalty.transMask.gameObject.activeSelf);
        Assert.True(GameHarness.RunUntil(delegate { return loyalty.chatLabel.text == "佣兵忠诚度已小于30"; }, 300));
    }

    [Fact]
    public void TeleportOfferTakesThePlayerToTheTaskScene()
    {
        GameHarness.EnterMainCity("引路人");
        GameObject window = new GameObject("GuideChuansong");
        window.AddComponent<MyUI_Id>().Id = 42;
        Guide_Chuansong offer = window.AddComponent<Guide_Chuansong>();
        offer.handParent = Build.Child(window, "Hand");
        offer.Title = Build.Child(window, "Title").AddComponent<UILabel>();
        GameHarness.Wait(2);
        Assert.True(offer.handParent.activeSelf);

        offer.Init(100001);
        Assert.Equal("进入竹林小径", offer.Title.text);
        offer.Init(11999);
        Assert.Equal("进入竹林小径", offer.Title.text);
        offer.Init(100001);
        window.SendMessage("BtnYes");
        Assert.Contains(100001, CGlobal.changeSceneList);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().sceneID == 100001; }, 1000));
        Assert.Equal(1, Person_RoleInfo.Instance().lastSceneID);
    }

    [Fact]
    public void NpcOffersTheTeleportForItsAcceptedTask()
    {
        GameHarness.EnterMainCity("引路人");
        GameHarness.Wait(2);
        // 赵铁匠 as Pve_Mgr places him from his prefab (NPC/npc_102)
        Npc_Npc npc = new GameObject("npc_102").AddComponent<Npc_Npc>();
        typeof(Npc_Npc).GetField("id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(npc, 102);
        Accepted(1002);
        // not offered until the player has walked in this scene
        Assert.False(npc.GuideCsShow());
        GameObject.FindWithTag("Player").GetComponent<Player>().MoveSend(new Vector3(12f, 0f, 12f));
        Assert.True(npc.GuideCsShow());
        CommonDialog dialog = GameObject.Find("CommonDialog(Clone)").GetComponent<CommonDialog>();
        Assert.Equal("进入竹林小径", dialog.message.text);
        dialog.yesButton.SendMessage("OnClick");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().sceneID == 100001; }, 1000));
    }

    [Fact]
    public void KidTypesItsLineAndTheHandLoopsUntilStopped()
    {
        GameHarness.EnterMainCity("引路人");
        GuidePrefabs();
        RalmeviaGuideKidShow kid = ((GameObject)Object.Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[1])).GetComponent<RalmeviaGuideKidShow>();
        kid.ShowChatInfor("恭喜激活了【副本】");
        Assert.Equal("恭", kid.chatLabel.text);
        Assert.Equal(0.3f * 9 + 1, kid.GetChatTime(), 3);
        Assert.True(GameHarness.RunUntil(delegate { return kid.chatLabel.text == "恭喜激活了【副本】"; }, 300));
        kid.ShowTotalChatInfor("全文");
        Assert.Equal("全文", kid.chatLabel.text);
        kid.ClearChatInfor();
        Assert.Equal(string.Empty, kid.chatLabel.text);

        GameObject bag = new GameObject("Bag");
        UISprite item = Build.Child(bag, "Item").AddComponent<UISprite>();
        item.atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        item.spriteName = "2001";
        Transform slot = Build.Child(bag, "WeaponSlot").transform;
        slot.position = new Vector3(10f, 0f, 0f);
        HandAnimGuide hand = Build.Child(bag, "Hand").AddComponent<HandAnimGuide>();
        hand.handSprite = Build.Child(hand.gameObject, "HandSprite").AddComponent<UISprite>();
        hand.itemSprite = Build.Child(hand.gameObject, "ItemSprite").AddComponent<UISprite>();
        hand.SetSourceTarget(item.transform, slot, 0.2f);
        GameHarness.Wait(1);
        Assert.Equal("2001", hand.itemSprite.spriteName);
        Assert.True(GameHarness.RunUntil(delegate { return hand.transform.position.x > 9f; }, 300));
        hand.StopGuide();
        Assert.Null(hand.itemSprite.atlas);

    }

    // Guide row 11001 ties task 11001 to AddZhenfaPosGuide1.
    [Fact]
    public void FormationHintDragsTheFirstSoldierLeftOutToAFreeCell()
    {
        RoleState role = SkillHome.Enter("引路人");
        Home_PlayerDataManage home = Home_PlayerDataManage.getInstance();
        new Home_SendMessageHandler().addSoldier(1, 1);
        Assert.True(SkillHome.Until(delegate { return home.getAllSoldierInfos().Count == 1; }));
        new Home_SendMessageHandler().addSoldier(1, 0);
        Assert.True(SkillHome.Until(delegate { return home.getAllSoldierInfos().Count == 2; }));
        List<Home_SoldierInfo> soldiers = home.getAllSoldierInfos();
        // the first one dragged to cell 8, as the formation screen sends and records it
        Team_SendMessage.soldierEquipUp(soldiers[0].id, 8);
        home.updateFormationIndex(soldiers[0].id, 8);
        Assert.True(SkillHome.Until(delegate { return role.Formation.ContainsKey(8); }));
        Accepted(11001);

        GameObject screen = new GameObject("ZhenfaScreen");
        screen.SetActive(false);
        AddZhenfaPosUIGuide hint = screen.AddComponent<AddZhenfaPosUIGuide>();
        hint.guideId = RalmeviaGuideButtonID.AddZhenfaPosGuide1;
        hint.dragPanel = Build.Child(screen, "Panel").AddComponent<UIDraggablePanel>();
        hint.closeBtn = Button(screen, "CloseBtn").AddComponent<UIImageButton>();
        hint.effectObj = Build.Child(screen, "Effect");
        hint.effectObj.AddComponent<TweenScale>().duration = 0.1f;
        hint.effectObj.SetActive(false);
        HandMove hand = Build.Child(screen, "Hand").AddComponent<HandMove>();
        hand.hand = Build.Child(hand.gameObject, "HandSprite").AddComponent<UISprite>();
        hand.soldier = Build.Child(hand.gameObject, "Soldier").AddComponent<UISlicedSprite>();
        hand.footer = Build.Child(hand.gameObject, "Footer").AddComponent<UISprite>();
        hand.moveTime = 0.2f;
        hint.moveGuide = hand;
        screen.SetActive(true);
        GameHarness.Wait(2);
        Assert.True(hint.effectObj.activeSelf);
        Assert.False(hint.closeBtn.collider.enabled);
        Assert.False(hint.dragPanel.enabled);

        // after the effect the hand drags the second soldier (one row down) towards cell 4, as 8 is taken
        Assert.True(GameHarness.RunUntil(delegate { return hand.hand.enabled; }, 100));
        Assert.False(hint.effectObj.activeSelf);
        Assert.Equal(soldiers[1].model.ToLower(), hand.soldier.spriteName);
        Assert.Equal("MerType" + soldiers[1].GetMerType(), hand.footer.spriteName);
        Assert.Equal(-90f, hand.transform.localPosition.y);
        Assert.True(GameHarness.RunUntil(delegate { return Vector3.Distance(hand.transform.localPosition, new Vector3(538.4258f, 89f, 0f)) < 0.01f; }, 100));
        hint.StopGuide();
        Assert.False(hand.hand.enabled);
        Assert.True(hint.closeBtn.collider.enabled);
        Assert.True(hint.dragPanel.enabled);

        // shown once a session
        GameObject again = new GameObject("ZhenfaScreen2");
        AddZhenfaPosUIGuide second = again.AddComponent<AddZhenfaPosUIGuide>();
        second.guideId = RalmeviaGuideButtonID.AddZhenfaPosGuide1;
        second.effectObj = Build.Child(again, "Effect");
        second.effectObj.SetActive(false);
        GameHarness.Wait(2);
        Assert.False(second.effectObj.activeSelf);
    }

    [Fact]
    public void WelcomeScreenAsksForTheFirstTask()
    {
        GameHarness.EnterMainCity("引路人");
        GameObject welcome = new GameObject("Huanying");
        welcome.AddComponent<Guide>();
        GameHarness.Wait(2);
        Camera ui = MyUI_SceneMgr.Instance().myCamera;
        Assert.Equal(1 << LayerMask.NameToLayer("Default"), ui.cullingMask);

        TaskData first = TaskMgr.Instance().GetTaskByTaskID(1000);
        Assert.False(first.hasAccept);
        welcome.SendMessage("CloseHuanying");
        // the 802 reply marks the welcome task accepted; having no objective, it is done at once
        Assert.True(GameHarness.RunUntil(delegate { return first.hasAccept; }, 300));
        Assert.True(first.IsComplete);
        Object.Destroy(welcome);
        GameHarness.Wait(2);
        Assert.NotEqual(1 << LayerMask.NameToLayer("Default"), ui.cullingMask);
    }

    [Fact]
    public void ReconnectForgetsWhichGuidesRan()
    {
        BaseUIGuide.hasGuideBattleTop = true;
        BaseUIGuide.hasGuideFb1 = true;
        WineUIGuide.showReturnGuide = true;
        BaseUIGuide.ClearUIGuideData();
        Assert.False(BaseUIGuide.hasGuideBattleTop);
        Assert.False(BaseUIGuide.hasGuideFb1);
        Assert.False(WineUIGuide.showReturnGuide);
    }
}
