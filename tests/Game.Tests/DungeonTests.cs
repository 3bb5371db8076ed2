using System;
using UnityEngine;
using Xunit;

// K. Dungeons: entering and leaving the first dungeon, clearing it (307), resetting (315) and sweeping
// (316) it, through the game's senders and handlers; the dungeon chooser (UI 64), the dragon-city trial
// and the nine-path samsara screens, each with the widgets its code reads.
[Collection("Game")]
public class DungeonTests
{
    // Beats the monster that stands first in the scene's list; true once its award shows.
    static void BeatOneMonster()
    {
        BattleTests.Touch(Pve_Mgr.Instance().GetAllMonsters()[0]);
        Assert.True(GameHarness.RunUntil(delegate { return BattleTests.AwardText() != string.Empty; }, 3000));
        MyUI_SceneMgr.Instance().CloseUI(12);
        GameHarness.Wait(5);
    }

    [Fact]
    public void EnteringAndLeavingTheDungeon()
    {
        BattleTests.EnterDungeon("行者");
        Assert.Equal(BattleTests.Dungeon, Person_RoleInfo.Instance().sceneID);
        Assert.Equal(1, Person_RoleInfo.Instance().lastSceneID);
        // what the exit's confirmation (CreateSecondaryUI.ExitFubenCallBack) sends
        Sence_RequestServer.Instance().SenceChange(Person_RoleInfo.Instance().lastSceneID);
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "MainCity02" && GameObject.FindWithTag("Player") != null; }, 600));
        Assert.Equal(1, Person_RoleInfo.Instance().sceneID);
    }

    [Fact]
    public void ClearingResettingAndSweepingTheDungeon()
    {
        BattleTests.EnterDungeon("猎户");
        Pve_Mgr pve = Pve_Mgr.Instance();
        // sweeping a dungeon never cleared is not answered
        new Daily_SendMessageHandler().fubenClear(BattleTests.Dungeon);
        GameHarness.Wait(20);
        Assert.False(pve.isBeforeCompleteFb(BattleTests.Dungeon));

        for (int i = 0; i < 3; i++)
        {
            BeatOneMonster();
        }
        Assert.Empty(pve.GetAllMonsters());
        Assert.NotNull(GameObject.Find("mainCityGate(Clone)"));
        Assert.True(GameHarness.RunUntil(delegate { return pve.isTodayCompleteFb(BattleTests.Dungeon); }, 100));

        // sweeping it gives its monsters' rewards at once
        int gold = Person_RoleInfo.Instance().gold;
        new Daily_SendMessageHandler().fubenClear(BattleTests.Dungeon);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().gold == gold + 60; }, 100));

        // a reset (20 diamonds of 100) lets it be fought again today
        int diamonds = Person_RoleInfo.Instance().diamond;
        new Daily_SendMessageHandler().powerFBRest(1001);
        Assert.True(GameHarness.RunUntil(delegate { return !pve.isTodayCompleteFb(BattleTests.Dungeon); }, 100));
        Assert.Equal(1, pve.GetFbTodayResetCountById(BattleTests.Dungeon));
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().diamond == diamonds - 20; }, 100));

        // four more resets cost 80: the fifth finds too few diamonds
        for (int i = 0; i < 4; i++)
        {
            new Daily_SendMessageHandler().powerFBRest(1001);
        }
        Assert.True(GameHarness.RunUntil(delegate { return pve.GetFbTodayResetCountById(BattleTests.Dungeon) == 5; }, 100));
        new Daily_SendMessageHandler().powerFBRest(1001);
        GameHarness.Wait(20);
        Assert.Equal(5, pve.GetFbTodayResetCountById(BattleTests.Dungeon));
        Assert.Equal(0, Person_RoleInfo.Instance().diamond);
    }

    [Fact]
    public void TheOldModelChooserSwitchesBetweenSingleAndTeam()
    {
        GameObject screen = new GameObject("DupModelSelect");
        screen.SetActive(false);
        PVE_DupModelSelect select = screen.AddComponent<PVE_DupModelSelect>();
        select.parentObj = new GameObject("Parent");
        select.prefabObjs = new GameObject[] { new GameObject("Single"), new GameObject("Team") };
        PVE_DupModelSelect.sceneID = 0;
        screen.SetActive(true);
        GameHarness.Wait(1);
        Assert.Equal("Single(Clone)", select.parentObj.transform.GetChild(0).name);
        screen.SendMessage("TeamModel");
        GameHarness.Wait(1);
        Assert.Equal(1, select.parentObj.transform.childCount);
        Assert.Equal("Team(Clone)", select.parentObj.transform.GetChild(0).name);
        // the chosen model again changes nothing
        screen.SendMessage("TeamModel");
        screen.SendMessage("SingleModel");
        GameHarness.Wait(1);
        Assert.Equal("Single(Clone)", select.parentObj.transform.GetChild(0).name);
    }

    static UIImageButton ImageButton(GameObject screen, string name, string handler)
    {
        GameObject go = Build.Button(screen, name, screen, handler);
        UIImageButton button = go.AddComponent<UIImageButton>();
        button.target = Build.Add<UISprite>(go, "Sprite");
        button.normalSprite = "normal";
        button.disabledSprite = "disabled";
        return button;
    }

    static T[] Many<T>(GameObject parent, string name, int n) where T : Component
    {
        T[] all = new T[n];
        for (int i = 0; i < n; i++)
        {
            all[i] = Build.Add<T>(parent, name + i);
        }
        return all;
    }

    // UI 64: the dungeon cards (a template the chooser copies), the chosen one's picture, title and
    // story, the drops, the buttons and the two party slots; it starts on the next frame.
    static DungeonSelect Chooser()
    {
        GameObject root = new GameObject("DungeonSelect");
        DungeonSelect select = root.AddComponent<DungeonSelect>();
        select.curShowTex = Build.Add<UITexture>(root, "Picture");
        select.curTitle = Build.Label(root, "Title", string.Empty);
        select.curDescription = Build.Label(root, "Description", string.Empty);
        select.dungeonChoosePanel = Build.Add<UIPanel>(root, "ChoosePanel");
        select.dungeonChoosePanel.gameObject.AddComponent<UIDraggablePanel>();
        select.dungeonChooseGrid = Build.Add<UIGrid>(select.dungeonChoosePanel.gameObject, "Grid");
        GameObject card = Build.Child(select.dungeonChooseGrid.gameObject, "Item");
        card.AddComponent<DungeonMapItem>();
        Build.Add<UITexture>(card, "UITexture").material = new Material((Material)null);
        Build.Add<UITexture>(card, "UITexture_Gray");
        Build.Add<UISprite>(card, "Background");
        Build.Label(card, "Name", string.Empty);
        select.dungeonChooseItem = card;
        select.dungeonDropPanel = Build.Add<UIPanel>(root, "DropPanel");
        select.dungeonDropPanel.gameObject.AddComponent<UIDraggablePanel>();
        select.dungeonDropGrid = Build.Add<UIGrid>(select.dungeonDropPanel.gameObject, "Grid");
        select.dungeonDropItem = Build.Child(root, "Drop");
        select.dungeonDropItem.AddComponent<ClickShowToolTips>();
        Build.Add<UISprite>(select.dungeonDropItem, "UISprite");
        Build.Add<UISprite>(select.dungeonDropItem, "BG_di");
        select.toolTipsPos = Build.Child(root, "ToolTips").transform;
        select.singleBtn = ImageButton(root, "SingleBtn", "SinglePvESelect");
        select.partyBtn = ImageButton(root, "PartyBtn", "PartyPvESelect");
        select.easyBtn = ImageButton(root, "EasyBtn", "SelectEasyMode");
        select.hardBtn = ImageButton(root, "HardBtn", "SelectHardMode");
        select.startBtn = ImageButton(root, "StartBtn", "StartBtnClick");
        select.clearBtn = ImageButton(root, "ClearBtn", "ClearBtnClick");
        select.joinBtn = ImageButton(root, "JoinBtn", "StartBtnClick");
        select.btnAddEnergy = Build.Button(root, "AddEnergyBtn", root, "AddJingli");
        Build.Button(root, "ShoutBtn", root, "InviteSpeak");
        Build.Button(root, "QuitBtn", root, "QuitPaytyBtnClick");
        select.labJoinDelay = Build.Label(root, "JoinDelay", string.Empty);
        select.needEnergy = Build.Label(root, "NeedEnergy", string.Empty);
        select.leftTimes = Build.Label(root, "LeftTimes", string.Empty);
        select.descriptionArea = Build.Child(root, "Description");
        select.pipeiArea = Build.Child(root, "Match");
        select.pipeiItem = new GameObject[] { Build.Child(select.pipeiArea, "Slot0"), Build.Child(select.pipeiArea, "Slot1") };
        select.userInfo = new GameObject[] { Build.Child(select.pipeiArea, "User0"), Build.Child(select.pipeiArea, "User1") };
        select.noPipei = Many<UILabel>(select.pipeiArea, "Empty", 2);
        select.headSprite = Many<UISprite>(select.pipeiArea, "Head", 2);
        select.name = Many<UILabel>(select.pipeiArea, "Name", 2);
        select.level = Many<UILabel>(select.pipeiArea, "Level", 2);
        GameObject sweep = Build.Child(root, "Sweep");
        select.fbClearState = sweep.AddComponent<FbClearState>();
        sweep.SetActive(false);
        return select;
    }

    static void Click(Component screen, string button)
    {
        screen.transform.FindChild(button).gameObject.SendMessage("OnClick");
        GameHarness.Wait(2);
    }

    [Fact]
    public void TheChooserShowsTheDungeonsDifficultiesAndEntersOne()
    {
        GameHarness.EnterMainCity("选路人");
        DungeonSelect select = Chooser();
        GameHarness.Wait(3);
        // the first chapter, easy: its story, its energy and the camp's drop
        Assert.Equal("第一章·竹林", select.curTitle.text);
        Assert.Equal("城外竹林中的小路，近来常有山贼出没。", select.curDescription.text);
        Assert.Equal("所需精力5/100", select.needEnergy.text);
        Assert.Equal(1, select.dungeonDropGrid.transform.childCount);
        Assert.Equal("第一章·竹林\n[00ff00]等级1", select.dungeonChooseItem.transform.FindChild("Name").GetComponent<UILabel>().text);
        Click(select, "HardBtn");
        Assert.Equal("竹林深处山贼的老巢，更为凶险。", select.curDescription.text);
        Assert.Equal("所需精力10/100", select.needEnergy.text);
        // the party dungeons: only the second chapter, hard
        Click(select, "PartyBtn");
        Assert.Equal("第二章·山寨", select.curTitle.text);
        Assert.Equal("山寨的深处，须两人同往。", select.curDescription.text);
        Assert.True(select.joinBtn.gameObject.activeSelf);
        Assert.False(select.startBtn.gameObject.activeSelf);

        // alone, the first chapter's easy way is entered
        Click(select, "SingleBtn");
        Click(select, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Person_RoleInfo.Instance().sceneID == BattleTests.Dungeon; }, 600));
        // from a dungeon no other dungeon is entered
        select = Chooser();
        GameHarness.Wait(3);
        Click(select, "StartBtn");
        Assert.Equal("当前场景无法进入单人地下城", TeamTests.Tip());
    }

    [Fact]
    public void AWaitingPartyShoutsForTheMissingMember()
    {
        ShopTests.EnterWithFreshShop("喊人者");
        Chat_State.Instance().lastSendChatMessageTime = DateTime.Now.AddSeconds(-10);
        // a horn for the world channel
        ShopMgr.Instance().PurchaseCommodity(2, 1);
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().GetItemByID(47) != null; }, 300));
        DungeonSelect select = Chooser();
        GameHarness.Wait(3);
        Click(select, "PartyBtn");
        Click(select, "JoinBtn");
        Assert.True(GameHarness.RunUntil(delegate { return PlayerPrototypeManage.getInstance().getAllDungeonPartyRole().Count == 1; }, 300));
        Assert.True(select.pipeiArea.activeSelf);
        Assert.Equal("喊人者", select.name[0].text);

        Click(select, "ShoutBtn");
        Chat_Message[] world = Chat_MessageRecord.getInstance().getChatWorldRecord();
        Assert.True(GameHarness.RunUntil(delegate { return world[0] != null; }, 300));
        Assert.Equal("山寨[困难]缺少1人", world[0].content);
        // a second shout within 2 seconds is refused
        Click(select, "ShoutBtn");
        Assert.Equal("你喊话太频繁了，请2秒后再喊", TeamTests.Tip());
        Click(select, "QuitBtn");
        Assert.True(GameHarness.RunUntil(delegate { return !PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont(); }, 300));
    }

    [Fact]
    public void AddingEnergyOpensTheShopAtTheEnergyCommodity()
    {
        GameHarness.EnterMainCity("买精力");
        Frames.RegisterPrefab("A_NewUIPerfabs/Shop_UI_Show", delegate
        {
            GameObject root = new GameObject("Shop_UI_Show");
            root.AddComponent<MyUI_Id>().Id = 74;
            Shop_UI_Show shop = root.AddComponent<Shop_UI_Show>();
            shop.buyItemName = Build.Label(root, "Name", string.Empty);
            shop.buyItemIcon = Build.Add<AwardItem>(root, "Icon");
            shop.buyItemIcon.sprite = Build.Add<UISprite>(shop.buyItemIcon.gameObject, "Sprite");
            shop.buyItemAllCount = Build.Label(root, "AllCount", string.Empty);
            shop.buyItemCount = Build.Label(root, "Count", string.Empty);
            shop.buyItemNeedDiamond = Build.Label(root, "Price", string.Empty);
            shop.roleDiamondLabel = Build.Label(root, "Diamonds", string.Empty);
            shop.unitImg = Build.Add<UISprite>(root, "Unit");
            return root;
        });
        DungeonSelect select = Chooser();
        GameHarness.Wait(3);
        Click(select, "AddEnergyBtn");
        Shop_UI_Show shown = MyUI_SceneMgr.Instance().GetSceneObj(74).GetComponent<Shop_UI_Show>();
        Assert.Equal("二十点精力", shown.buyItemName.text);
        Assert.Equal("20", shown.buyItemAllCount.text);
        Assert.Equal("10", shown.buyItemNeedDiamond.text);
        Assert.Equal("剩余钻石:100", shown.roleDiamondLabel.text);
    }

    // the stage buttons, named 1.. as their handlers read, each with its state sprite
    static UISprite[] Stages(GameObject screen, string handler)
    {
        UISprite[] sprites = new UISprite[2];
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = Build.Add<UISprite>(Build.Button(screen, (i + 1).ToString(), screen, handler), "Sprite");
        }
        return sprites;
    }

    [Fact]
    public void TheDragonCityTrialOpensFloorByFloor()
    {
        GameHarness.EnterMainCity("登塔人");
        GameObject root = new GameObject("TowerTrial");
        TowerTrial trial = root.AddComponent<TowerTrial>();
        trial.cannotBatSprite = "locked";
        trial.hasnotBatSprite = "open";
        trial.hasBatSprite = "cleared";
        trial.selectedSprite = "selected";
        trial.fbListSprites = Stages(root, "ChangeFb");
        trial.levelTipLabel = Build.Label(root, "Level", string.Empty);
        trial.fbNameLabel = Build.Label(root, "FbName", string.Empty);
        GameObject drops = Build.Child(root, "Drops");
        drops.AddComponent<UIDraggablePanel>();
        trial.dropItemLabel = Build.Label(drops, "Label", string.Empty);
        trial.normalBtn = ImageButton(root, "NormalBtn", "ChangeDifficulty");
        trial.hardBtn = ImageButton(root, "HardBtn", "ChangeDifficulty");
        trial.startBtn = ImageButton(root, "StartBtn", "StartBattle");
        trial.resetBtn = ImageButton(root, "ResetBtn", "Reset");
        GameHarness.Wait(2);

        // the first floor is open and chosen, the second locked; nothing cleared, nothing to reset
        Assert.Equal("（LV.1-99）", trial.levelTipLabel.text);
        Assert.Equal("龙城一层", trial.fbNameLabel.text);
        Assert.Equal("selected", trial.fbListSprites[0].spriteName);
        Assert.Equal("locked", trial.fbListSprites[1].spriteName);
        Assert.NotEqual(string.Empty, trial.dropItemLabel.text);
        Assert.False(trial.resetBtn.collider.enabled);
        Click(trial, "2");
        Assert.Equal("龙城二层", trial.fbNameLabel.text);
        Assert.False(trial.startBtn.collider.enabled);
        Click(trial, "HardBtn");
        Assert.Equal("龙城一层·难", trial.fbNameLabel.text);
        Click(trial, "NormalBtn");
        Assert.True(trial.startBtn.collider.enabled);
        Click(trial, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Person_RoleInfo.Instance().sceneID == 5101; }, 600));
    }

    [Fact]
    public void TheSamsaraQueuesForItsPathAndLeavesTheQueue()
    {
        GameHarness.EnterMainCity("轮回客");
        GameObject root = new GameObject("SamsaraUI");
        SamsaraUI ui = root.AddComponent<SamsaraUI>();
        ui.easyBtn = ImageButton(root, "EasyBtn", "ChangeEasyDifficulty");
        ui.hardBtn = ImageButton(root, "HardBtn", "ChangeHardDifficulty");
        ui.startBtn = ImageButton(root, "StartBtn", "StartBattle");
        ui.quitBtn = ImageButton(root, "QuitBtn", "QuitPaytyBtnClick");
        ui.resetBtn = ImageButton(root, "ResetBtn", "Reset");
        ui.fbBtns = new UIImageButton[] { ImageButton(root, "1", "ChangeFB"), ImageButton(root, "2", "ChangeFB") };
        ui.smallFbBtns = new UIImageButton[0];
        ui.selfName = Build.Label(root, "SelfName", string.Empty);
        ui.selfLevel = Build.Label(root, "SelfLevel", string.Empty);
        ui.selfHead = Build.Add<UISprite>(root, "SelfHead");
        ui.otherName = Build.Label(root, "OtherName", string.Empty);
        ui.otherLevel = Build.Label(root, "OtherLevel", string.Empty);
        ui.otherHead = Build.Add<UISprite>(root, "OtherHead");
        ui.successFlag = Build.Child(root, "Success");
        ui.leftTimes = Build.Label(root, "LeftTimes", string.Empty);
        GameHarness.Wait(3);

        // the first path is the next to beat; the second is not open yet
        Assert.Equal("轮回客", ui.selfName.text);
        Assert.False(ui.fbBtns[0].isEnabled);
        Assert.Equal("[00ff00]今日本道可挑战次数 1/1", ui.leftTimes.text);
        Click(ui, "2");
        Assert.False(ui.startBtn.isEnabled);
        Click(ui, "1");
        Assert.True(ui.startBtn.isEnabled);

        Click(ui, "StartBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ui.quitBtn.gameObject.activeSelf; }, 300));
        Assert.False(ui.startBtn.gameObject.activeSelf);
        Assert.True(GameHarness.RunUntil(delegate { return ui.otherLevel.text == "匹配中..."; }, 300));
        // while queued the path cannot change
        Click(ui, "HardBtn");
        Assert.Equal("正在匹配中，不能变更副本选项!请先退出匹配。", TeamTests.Tip());
        Click(ui, "QuitBtn");
        Assert.True(GameHarness.RunUntil(delegate { return ui.startBtn.gameObject.activeSelf; }, 300));
        Assert.False(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont());
    }
}
