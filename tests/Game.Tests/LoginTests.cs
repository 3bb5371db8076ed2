using UnityEngine;
using Xunit;

// Login, account and role; scene and movement: through the game's own screens, server and stand-ins.
[Collection("Game")]
public class LoginTests
{
    [Fact]
    public void NewUserCreatesARoleAndReachesTheMainCity()
    {
        GameHarness.EnterMainCity("李逍遥");
        Person_RoleInfo role = Person_RoleInfo.Instance();
        Assert.Equal("李逍遥", role.name);
        Assert.Equal(1, role.sceneID);
        Assert.Equal("MainCity02", Application.loadedLevelName);
        Assert.Empty(CGlobal.changeSceneList);
        // The list's two servers; the hidden one stays out of the choice
        Assert.Equal(2, LoginControl.ipNameList.Count);
        Assert.Equal("本地服", LoginControl.selectedServer.name);
    }

    // The screen refuses a name with a space or over six characters, the server one another
    // account holds; back signs out of the SDK and goes to the server choice.
    [Fact]
    public void TheCreationScreenRefusesBadAndTakenNames()
    {
        GameHarness.StartGame();
        GameHarness.server.AddRole("8:1", 1, "张三");
        TapStart();
        CreateRoleUI ui = RoleScreen();
        Assert.True(ui.rightCreateObj.activeSelf);
        Assert.Equal("角色名不能包含空格或者换行符", Confirm(ui, "李 逍遥"));
        Assert.Equal("角色名不能超过6个字符", Confirm(ui, "欧阳李逍遥大侠"));
        Assert.Equal("角色名已经存在", Confirm(ui, "张三"));

        string session = PlateformConnect.duokuSessionStr;
        HomeTests.Click(ui.rightCreateObj.transform.Find("BackBtn").gameObject);
        GameHarness.Wait(30);
        Assert.True(ui == null);
        Assert.True(GameObject.Find("LoginControl/ChooseServerUI").activeSelf);
        // the next start signs in to the SDK anew
        TapStart();
        RoleScreen();
        Assert.NotEqual(session, PlateformConnect.duokuSessionStr);
    }

    // The SDK's logout reloads the sign-in; signing in again enters the one role at once.
    [Fact]
    public void AfterLogoutTheRoleLogsInAgain()
    {
        GameHarness.EnterMainCity("甲");
        long id = Person_RoleInfo.Instance().Id;
        Logout();
        Assert.Equal("Login", Application.loadedLevelName);
        Assert.Null(LoginControl.ipNameList);
        TapStart();
        Assert.True(GameHarness.RunUntil(InCity, 1500));
        Assert.Equal(id, Person_RoleInfo.Instance().Id);
        Assert.Equal("甲", Person_RoleInfo.Instance().name);
    }

    // Two roles are offered; the one tapped enters the city.
    [Fact]
    public void WithTwoRolesTheChosenOneEntersTheCity()
    {
        GameHarness.EnterMainCity("甲");
        long second = GameHarness.server.AddRole(GameHarness.server.AccountOf(Person_RoleInfo.Instance().Id), 2, "乙");
        Logout();
        TapStart();
        CreateRoleUI ui = RoleScreen();
        Assert.True(ui.rightSelectObj.activeSelf);
        Assert.Equal(2, ui.itemGrid.transform.childCount);
        Assert.Equal("乙", ui.itemGrid.transform.Find("1/Name").GetComponent<UILabel>().text);

        HomeTests.Click(ui.itemGrid.transform.Find("1").gameObject);
        HomeTests.Click(ui.rightSelectObj.transform.Find("EnsureBtn").gameObject);
        Assert.True(GameHarness.RunUntil(InCity, 1500));
        Assert.Equal(second, Person_RoleInfo.Instance().Id);
        Assert.Equal(2, Person_RoleInfo.Instance().camp);
    }

    // A role goes only once "删除" is typed; without roles the screen returns to the server choice.
    [Fact]
    public void DeletingRolesNeedsTheWordAndEndsAtTheServerChoice()
    {
        GameHarness.EnterMainCity("甲");
        long first = Person_RoleInfo.Instance().Id;
        string account = GameHarness.server.AccountOf(first);
        long second = GameHarness.server.AddRole(account, 3, "乙");
        Logout();
        TapStart();
        CreateRoleUI ui = RoleScreen();

        HomeTests.Click(ui.itemGrid.transform.Find("0/DeleteBtn").gameObject);
        Assert.True(ui.deleteDialog.activeSelf);
        ui.doDeleteInput.label.text = "删";
        HomeTests.Click(ui.deleteDialog.transform.Find("OkBtn").gameObject);
        GameHarness.Wait(30);
        Assert.Equal("输入“删除”", ui.doDeleteInput.label.text);
        Assert.Equal(account, GameHarness.server.AccountOf(first));

        ui.doDeleteInput.label.text = "删除";
        HomeTests.Click(ui.deleteDialog.transform.Find("OkBtn").gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.server.AccountOf(first) == null && !ui.deleteDialog.activeSelf; }, 300));
        GameHarness.Wait(2);
        Assert.Equal(1, ui.itemGrid.transform.childCount);
        Assert.Equal("乙", ui.itemGrid.transform.Find("0/Name").GetComponent<UILabel>().text);

        HomeTests.Click(ui.itemGrid.transform.Find("0/DeleteBtn").gameObject);
        ui.doDeleteInput.label.text = "删除";
        HomeTests.Click(ui.deleteDialog.transform.Find("OkBtn").gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return ui == null; }, 300));
        Assert.Null(GameHarness.server.AccountOf(second));
        GameHarness.Wait(30);
        Assert.True(GameObject.Find("LoginControl/ChooseServerUI").activeSelf);
    }

    // The queue window counts down with each renewed login (every 10 s) until the role list
    // comes; cancelling closes the connection and goes back to the server choice.
    [Fact]
    public void TheLoginQueueCountsDownOrIsCancelled()
    {
        GameHarness.StartGame();
        GameHarness.server.LoginQueue = 2;
        TapStart();
        Assert.True(GameHarness.RunUntil(delegate { return Person_Message.queueObj != null; }, 300));
        ErrorTip tip = Person_Message.queueObj.GetComponent<ErrorTip>();
        Assert.Equal("排队人数:2", tip.des.text);
        Assert.True(GameHarness.RunUntil(delegate { return tip.des.text == "排队人数:1"; }, 400));
        CreateRoleUI ui = RoleScreen();
        Assert.True(Person_Message.queueObj == null);

        GameHarness.StartGame();
        GameHarness.server.LoginQueue = 5;
        TapStart();
        Assert.True(GameHarness.RunUntil(delegate { return Person_Message.queueObj != null; }, 300));
        Assert.Equal("取消", Person_Message.queueObj.GetComponentInChildren<UIButtonMessage>().GetComponentInChildren<UILabel>().text);
        HomeTests.Click(Person_Message.queueObj.GetComponentInChildren<UIButtonMessage>().gameObject);
        GameHarness.Wait(400);
        Assert.True(Person_Message.queueObj == null);
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(CreateRoleUI)));
        Assert.True(GameObject.Find("LoginControl/ChooseServerUI").activeSelf);
    }

    // A list naming a higher version offers the download; a forced update (push 3) too.
    [Fact]
    public void ATooOldClientIsSentToTheDownload()
    {
        GameHarness.StartGame();
        LoginControl.ipNameList = null;
        GameHarness.server.MinClientVersion = "1.0.1";
        GameHarness.server.UpdateUrl = "http://127.0.0.1/game.apk";
        Assert.True(GameHarness.RunUntil(delegate { return TipText() != null; }, 300));
        Assert.Equal("游戏版本过低，请下载最新版本", TipText());
        Assert.Equal("http://127.0.0.1/game.apk", Person_Message.Instance().downLoadAddress);

        GameHarness.StartGame();
        LoginControl.ipNameList = null;
        GameHarness.server.UpdateUrl = "http://127.0.0.1/new.apk";
        TapStart();
        Assert.True(GameHarness.RunUntil(delegate { return TipText() != null; }, 600));
        Assert.Equal("游戏版本过低，请下载最新版本", TipText());
        Assert.Equal("http://127.0.0.1/new.apk", Person_Message.Instance().downLoadAddress);
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(CreateRoleUI)));
    }

    // Ten taps show the hidden server, which can then be chosen.
    [Fact]
    public void TenTapsShowTheHiddenServer()
    {
        GameHarness.StartGame();
        LoginControl.ipNameList = null;
        StartButton();
        LoginControl login = LoginControl.ShareInstance();
        Transform grid = login.canLoginGrid.transform;
        Assert.True(GameHarness.RunUntil(delegate { return grid.childCount == 2; }, 300));
        GameObject hidden = grid.GetChild(1).gameObject;
        Assert.False(hidden.activeSelf);
        for (int i = 0; i < 10; i++)
        {
            GameHarness.Tap(login, "ChooseServerUI/HiddenBtn");
        }
        Assert.True(hidden.activeSelf);
        HomeTests.Click(hidden);
        Assert.Equal("内部测试服", LoginControl.selectedServer.name);
        Assert.Equal("当前服务器：内部测试服", login.chooseServerUIServerName.text);
    }

    // The account signing in on another phone puts this one out (104).
    [Fact]
    public void SigningInElsewhereIsTold()
    {
        GameHarness.EnterMainCity("甲");
        OtherPlayer other = new OtherPlayer();
        other.SignIn(PlateformConnect.duokuUid);
        Assert.True(GameHarness.RunUntil(delegate { return TipText() != null; }, 300));
        Assert.Equal("该帐号在其他地方登录", TipText());
        other.Dispose();
    }

    // A frozen account's role is not let in.
    [Fact]
    public void AFrozenAccountIsTold()
    {
        GameHarness.EnterMainCity("甲");
        GameHarness.server.FreezeAccount(GameHarness.server.AccountOf(Person_RoleInfo.Instance().Id));
        Logout();
        TapStart();
        CommonDialog dialog = null;
        Assert.True(GameHarness.RunUntil(delegate { dialog = (CommonDialog)UnityEngine.Object.FindObjectOfType(typeof(CommonDialog)); return dialog != null; }, 600));
        Assert.Equal("您的帐号已被冻结，请及时联系GM。", dialog.message.text);
        GameHarness.Wait(60);
        Assert.Equal("Login", Application.loadedLevelName);
    }

    // A request the server cannot read is answered with error 1, which drops what waits on replies.
    [Fact]
    public void AServerErrorClearsThePendingSceneChange()
    {
        GameHarness.EnterMainCity("甲");
        CGlobal.changeSceneList.Add(100001);
        Server.Instance().SendMessages(new MsgContent(124, 0, new byte[0]));
        Assert.True(GameHarness.RunUntil(delegate { return CGlobal.changeSceneList.Count == 0; }, 300));
    }

    // A player already in the city is there on arrival (302) and walks (306); a tap on the
    // floor walks us there and reaches them (305 -> 306), not during a scene change; they leave (304)
    // and come back (303).
    [Fact]
    public void OtherPlayersInTheSceneWalkLeaveAndEnter()
    {
        GameHarness.StartGame();
        OtherPlayer other = new OtherPlayer();
        long otherId = other.Enter(42, "路人", 1);
        User user = new User("甲");
        Assert.True(GameHarness.RunUntil(delegate { user.Frame(); return InCity(); }, 3000));
        Player seen = Pve_Mgr.Instance().GetPlayerById(otherId);
        Assert.Equal("OtherPlayer", seen.gameObject.tag);
        Assert.Equal("路人", seen.Name);

        // Tapping them opens the menu on them (once the main screen is up)
        Assert.True(GameHarness.RunUntil(delegate { return CreateSecondaryUI.Instance() != null; }, 300));
        GameHarness.Tap(seen.gameObject);
        Player_ClientRoleInit menu = CreateSecondaryUI.Instance().GetComponent<Player_ClientOtherRole>().clientRole.GetComponent<Player_ClientRoleInit>();
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal("4", menu.sprite.spriteName);
        Assert.Equal(new string[] { "邀请组队", "私聊", "进入家园", "加为好友", "加入黑名单" }, menu.propList.items.ToArray());
        GameHarness.Tap(menu, "CancelBtn");
        Assert.False(menu.gameObject.activeSelf);

        other.Send(305, new PacketWriter().Float(12f).Float(14f).Int(1));
        Assert.True(GameHarness.RunUntil(delegate { return Vector2.Distance(new Vector2(seen.transform.position.x, seen.transform.position.z), new Vector2(12f, 14f)) < 0.5f; }, 300));

        // A tap on the floor walks there and tells the others (305 -> 306), but not during a scene change
        GameObject me = GameObject.FindWithTag("Player");
        Vector3 spot = new Vector3(8f, 0f, 9f);
        CGlobal.changeSceneList.Add(1);
        GameHarness.TapFloor(new Vector3(5f, 0f, 6f));
        CGlobal.changeSceneList.Clear();
        GameHarness.TapFloor(spot);
        PacketReader walk = other.Next(306);
        Assert.Equal(Person_RoleInfo.Instance().Id, walk.ReadLong());
        Assert.Equal(8f, walk.ReadFloat(), 2);
        Assert.Equal(9f, walk.ReadFloat(), 2);
        Assert.Null(other.Next(306));
        Assert.True(GameHarness.RunUntil(delegate { return Vector3.Distance(me.transform.position, spot) < 0.5f; }, 300));

        // They leave (304) and come back (303), seen as they enter
        other.Dispose();
        Assert.True(GameHarness.RunUntil(delegate { return Pve_Mgr.Instance().GetPlayerById(otherId) == null; }, 300));
        OtherPlayer again = new OtherPlayer();
        again.SignIn(42);
        again.Send(101, new PacketWriter().Long(otherId));
        again.Send(302, new PacketWriter().Int(1));
        Assert.True(GameHarness.RunUntil(delegate { return Pve_Mgr.Instance().GetPlayerById(otherId) != null; }, 300));
        Assert.Equal("路人", Pve_Mgr.Instance().GetPlayerById(otherId).Name);
        again.Dispose();
    }

    // A monster the server brings into the scene (310) is made there, as a treasure hunt's guardian.
    [Fact]
    public void AMonsterTheServerBringsInAppearsInTheScene()
    {
        GameHarness.EnterMainCity("甲");
        GameHarness.server.ShowMonster(1, 201, 7, 12f, 14f);
        Assert.True(GameHarness.RunUntil(delegate { return Pve_Mgr.Instance().GetMonsterByIndex(7) != null; }, 300));
        Assert.True(Battle_Ctr.TreasureHuntMonster);
    }

    // Versions compare by their numbers, so 1.10 is above the lowest 1.9 and no download is asked.
    [Fact]
    public void ATwoDigitVersionIsNotTakenForAnOldOne()
    {
        GameHarness.StartGame();
        LoginControl.ipNameList = null;
        GameHarness.server.MinClientVersion = "1.9.0";
        Assert.True(GameHarness.RunUntil(delegate { return Server.Instance() != null; }, 100));
        Server.Instance().clientVersion = "1.10.0";
        StartButton();
        Assert.Null(TipText());
    }

    // Experience adds up (105); a new level (106, 107, then the record) sets level and
    // experience and fills the energy spent.
    [Fact]
    public void ExperienceRaisesTheLevelAndRefillsEnergy()
    {
        GameHarness.EnterMainCity("甲");
        RoleState role = GameHarness.server.FindRoleByName("甲");
        role.Energy = 80;
        GameHarness.server.PushRoleRecord(role);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().ernergy == 80; }, 300));

        GameHarness.server.GiveExp(role, 60);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().experience == 60; }, 300));
        GameHarness.server.GiveExp(role, 90);
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().level == 2; }, 300));
        Assert.Equal(50, Person_RoleInfo.Instance().experience);
        Assert.Equal(200, Person_RoleInfo.Instance().maxExperience);
        Assert.Equal(100, Person_RoleInfo.Instance().ernergy);
    }

    // A new role starts at the server's start level (its --level) with that level's experience
    // need, and what that level opens (the hero kill, from 13) opens from the main screen.
    [Fact]
    public void ANewRoleStartsAtTheServersStartLevel()
    {
        GameHarness.EnterMainCity("宿将", 13);
        Assert.Equal(13, Person_RoleInfo.Instance().level);
        Assert.Equal(1300, Person_RoleInfo.Instance().maxExperience);
        GameHarness.TapMenu("OpenHeroKill");
        Assert.NotNull(GameHarness.Window(57));
    }

    // A paid recharge raises the VIP level (115), shown on the main screen.
    [Fact]
    public void TheVipLevelShowsOnTheMainScreen()
    {
        GameHarness.EnterMainCity("甲");
        RechargeTests.PaidRecharge();
        Assert.True(GameHarness.RunUntil(delegate { return CreateSecondaryUI.Instance().VIPlevel.text == "VIP1"; }, 300));
    }

    // The arrival title (UI 47, sceneTitle) shows the town's picture, fades and closes itself; a
    // scene change shows the loading screen with a tip of the tips table and its progress, gone with
    // the old scene.
    [Fact]
    public void TheLoadingScreenAndTheArrivalTitle()
    {
        GameHarness.EnterMainCity("丙");
        // as Pve_Server.changeTitle opens it (only after a login in a scene that is no town)
        Transform window = MyUI_SceneMgr.Instance().OpenUI(47, false);
        sceneTitle title = window.GetComponent<sceneTitle>();
        GameHarness.Wait(2);
        Assert.Equal("qinghezhen", title.pic.spriteName);
        Assert.True(GameHarness.RunUntil(delegate { return title.pic.color.a < 1f; }, 60));
        Assert.True(GameHarness.RunUntil(delegate { return window == null; }, 120));

        Sence_RequestServer.Instance().SenceChange(100001);
        Loading loading = Sence_RequestServer.Instance().LoadingObj.GetComponent<Loading>();
        string tips = ((TextAsset)Resources.Load("tips")).text.Replace("\r", string.Empty) + "\n";
        Assert.Contains("\t" + loading.loadingTip.text + "\n", tips);
        GameHarness.Wait(1);
        Assert.Matches("^[0-9]+%$", loading.progress.text);
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01"; }, 600));
        GameHarness.Wait(2);
        Assert.True(loading == null);
    }

    // Each scene starts its music (music table) on the main camera, looping at the volume kept.
    [Fact]
    public void EachSceneStartsItsMusic()
    {
        GameHarness.EnterMainCity("听音乐");
        GameHarness.Wait(1);
        AudioSource music = Camera.main.GetComponent<AudioSource>();
        Assert.True(music.loop);
        AudioPlayerManager.setBackGroundVolume(0.25f);
        try
        {
            Sence_RequestServer.Instance().SenceChange(100001);
            Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == DungeonScene.Name; }, 600));
            GameHarness.Wait(1);
            music = Camera.main.GetComponent<AudioSource>();
            Assert.True(music.loop);
            Assert.Equal(0.25f, music.volume);
        }
        finally
        {
            AudioPlayerManager.openBackGroundAudio();
        }
    }

    // ---- helpers ----

    internal static bool InCity()
    {
        return Application.loadedLevelName == CGlobal.SCENE_NAME && GameObject.FindWithTag("Player") != null;
    }

    static GameObject StartButton()
    {
        GameObject start = null;
        Assert.True(GameHarness.RunUntil(delegate
        {
            start = GameObject.Find("LoginControl/ChooseServerUI/StartBtn");
            return start != null && start.activeInHierarchy && start.collider.enabled;
        }, 600));
        return start;
    }

    // The start button of the server choice (signs in with the Duoku stand-in).
    internal static void TapStart()
    {
        GameHarness.Wait(61);
        HomeTests.Click(StartButton());
    }

    // The role screen once it has set itself up (creation or choice).
    static CreateRoleUI RoleScreen()
    {
        CreateRoleUI ui = null;
        Assert.True(GameHarness.RunUntil(delegate
        {
            ui = (CreateRoleUI)UnityEngine.Object.FindObjectOfType(typeof(CreateRoleUI));
            return ui != null && ui.rightCreateObj.activeSelf != ui.rightSelectObj.activeSelf;
        }, 1500));
        return ui;
    }

    // Types a name and confirms (the button takes one tap in two seconds); the message shown.
    static string Confirm(CreateRoleUI ui, string name)
    {
        GameHarness.Wait(61);
        ui.rightCreateObj.transform.Find("NameInput").GetComponent<UIInput>().text = name;
        HomeTests.Click(ui.rightCreateObj.transform.Find("EnsureBtn").gameObject);
        GameHarness.RunUntil(delegate { return TipText() != null; }, 300);
        string text = TipText();
        foreach (UnityEngine.Object tip in UnityEngine.Object.FindObjectsOfType(typeof(ErrorTip)))
        {
            UnityEngine.Object.DestroyImmediate(((ErrorTip)tip).gameObject);
        }
        return text;
    }

    static string TipText()
    {
        ErrorTip tip = (ErrorTip)UnityEngine.Object.FindObjectOfType(typeof(ErrorTip));
        return tip != null ? tip.des.text : null;
    }

    // The Duoku SDK tells the game its user logged out: back to the sign-in, everything cleared.
    internal static void Logout()
    {
        GameObject.Find("Server").SendMessage("OnDuokuCallback", "logout");
        Assert.True(GameHarness.RunUntil(delegate { return GameObject.Find("LoginControl/ChooseServerUI") != null; }, 300));
    }
}
