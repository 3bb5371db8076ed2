using System;
using UnityEngine;
using Xunit;

// Y. Character display, main screen and settings: the screens' own code with the widgets their
// prefabs would give them, over the role the server stand-in sent.
[Collection("Game")]
public class CharacterTests
{
    static UILabel Label(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<UILabel>();
    }

    // one attribute row (a "name" and a "value" label) in a grid, hidden until filled
    static GameObject Row(string grid)
    {
        GameObject row = new GameObject("Row");
        row.transform.parent = new GameObject(grid).AddComponent<UIGrid>().transform;
        Label(row, "name");
        Label(row, "value");
        row.SetActive(false);
        return row;
    }

    static string Value(GameObject row)
    {
        return row.transform.Find("value").GetComponent<UILabel>().text;
    }

    [Fact]
    public void AttributesShowTheRoleAndUnfoldTheDetail()
    {
        GameHarness.EnterMainCity("看属性");
        GameObject go = new GameObject("AttributePanel");
        go.SetActive(false);
        AttributePanel panel = go.AddComponent<AttributePanel>();
        panel.bg = new GameObject("Bg");
        panel.content = new GameObject("Content");
        panel.itemHost = Row("Base");
        panel.itemHostDetail = Row("Detail");
        panel.l_desc = Label(go, "Desc");
        go.SetActive(true);

        // Y1: six basic rows, the first being energy, and the detail rows beside them
        panel.refrushUI();
        Person_RoleInfo role = Person_RoleInfo.Instance();
        Assert.Equal(role.ernergy.ToString(), Value(panel.itemHost));
        Assert.Equal(6, panel.itemHost.transform.parent.childCount);
        Assert.Equal((role.force + role.forceAddition).ToString(), Value(panel.itemHostDetail));

        // the detail slides open to its full height
        go.SendMessage("switchPanel");
        Assert.Equal("[009900]-----------------------------", panel.l_desc.text);
        Assert.True(GameHarness.RunUntil(delegate { return panel.bg.transform.localScale.y == 530; }, 300));
    }

    [Fact]
    public void TheHeadShowsEnergyLevelAndExperience()
    {
        GameHarness.EnterMainCity("看头像");
        GameObject go = new GameObject("HeadValue");
        go.SetActive(false);
        Person_HeadValue head = go.AddComponent<Person_HeadValue>();
        head.popList = go.AddComponent<MyUIPopupList>();
        head.headSprite = go.AddComponent<UISprite>();
        head.slider = new UISlider[] { new GameObject("Energy").AddComponent<UISlider>(), new GameObject("Exp").AddComponent<UISlider>() };
        head.labels = new UILabel[] { Label(go, "Energy"), Label(go, "Level"), Label(go, "Exp") };
        go.SetActive(true);
        GameHarness.Wait(1);

        // Y3: as the role record gave them, and again when they change
        Person_RoleInfo role = Person_RoleInfo.Instance();
        Assert.Equal(role.ernergy.ToString(), head.labels[0].text);
        Assert.Equal(role.level.ToString(), head.labels[1].text);
        Assert.Equal(role.camp.ToString(), head.headSprite.spriteName);
        head.SetEnergy(600);
        Assert.Equal(0.5f, head.slider[0].sliderValue);
        head.SetExperience(50, 100);
        Assert.Equal("50/100", head.labels[2].text);
        Assert.True(GameHarness.RunUntil(delegate { return head.slider[1].sliderValue == 0.5f; }, 300));
        head.SetExperience(-1, -1);
        Assert.Equal("MAX", head.labels[2].text);

        // the blinking menu icon folds and unfolds the main menu
        GameObject icon = new GameObject("BlinkIcon");
        icon.SetActive(false);
        BlinkIcon blink = icon.AddComponent<BlinkIcon>();
        blink.iconTween = icon.AddComponent<TweenColor>();
        icon.AddComponent<UISprite>();
        blink.selfRotation = icon.AddComponent<TweenRotation>();
        icon.SetActive(true);
        GameHarness.Wait(1);
        bool open = MainCityUIShow.Instance().isMenuOpen;
        icon.SendMessage("OnClick");
        Assert.Equal(!open, MainCityUIShow.Instance().isMenuOpen);
        icon.SendMessage("OnClick");
        Assert.Equal(open, MainCityUIShow.Instance().isMenuOpen);
    }

    [Fact]
    public void TheSceneMusicPlaysAtTheKeptVolume()
    {
        GameHarness.EnterMainCity("听音乐");
        // Y5: the scene's music (music table, scene 1) loops on the main camera at the volume kept
        AudioPlayerManager.setBackGroundVolume(0.25f);
        try
        {
            new GameObject("SceneAudio").AddComponent<SceneAudio>();
            GameHarness.Wait(1);
            AudioSource music = Camera.main.GetComponent<AudioSource>();
            Assert.True(music.loop);
            Assert.Equal(0.25f, music.volume);
        }
        finally
        {
            AudioPlayerManager.openBackGroundAudio();
        }
    }

    [Fact]
    public void ASlowReplyShowsTheDelayNotice()
    {
        Activity_Reward.canGetReward = false;
        GameHarness.EnterMainCity("等回复");
        // the pushes that follow the entry have come (the last is the login reward's offer)
        GameHarness.RunUntil(delegate { return Activity_Reward.canGetReward; }, 3000);
        // Y7: an awaited message within 4 s of its request shows nothing
        Msg_Delay.getInstance().addMsgTime(902, DateTime.Now);
        GameHarness.server.ChatBroadcast(2, "一");
        GameHarness.Wait(30);
        Assert.False(ShopTests.Prompted("网络延迟请等待"));
        // one awaited since 5 s ago does
        Msg_Delay.getInstance().addMsgTime(902, DateTime.Now.AddSeconds(-5));
        GameHarness.server.ChatBroadcast(2, "二");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("网络延迟请等待"); }, 300));
    }

    // a bag cell as the bag screen holds it (it registers with Bag_Mgr)
    static Bag_Grid Grid(int slot)
    {
        GameObject go = new GameObject("Grid" + slot);
        Bag_Grid grid = go.AddComponent<Bag_Grid>();
        grid.slot = slot;
        grid.icon = go.AddComponent<UISprite>();
        grid.label = Label(go, "Label");
        grid.sale = new GameObject("Sale");
        return grid;
    }

    // the bag screen puts on the selected item (its equipment cell beside it)
    static void PutOn(int itemId, int equipSlot)
    {
        Grid(BagTests.Give(itemId, 1)).SetSelect(true);
        Grid(equipSlot);
        Bag_RequestServer.PutOnEquipment((short)Item_Mgr.Instance().GetItemByID(itemId).Slot);
        BagTests.Until(delegate { return !Home_PlayerDataManage.getInstance().idContains(-700L); });
        GameHarness.Wait(2);
        Assert.Equal(itemId, Item_Mgr.Instance().GetItem(equipSlot).Id);
    }

    [Fact]
    public void PuttingOnEquipmentRebuildsTheSceneModelWhenItsLookChanges()
    {
        BagTests.Enter("换装");
        GameObject bare = GameObject.FindWithTag("Player");
        Assert.NotNull(bare.transform.FindChild("pian(Clone)"));

        // Y2: armour with no model of its own leaves the look as it was: nothing rebuilt
        PutOn(3101, -3);
        Assert.Same(bare, GameObject.FindWithTag("Player"));

        // the camp's weapon dresses the body in the worn defaults: a new model, with its shadow
        PutOn(2000 + Person_RoleInfo.Instance().camp, -5);
        GameObject dressed = GameObject.FindWithTag("Player");
        Assert.True(bare == null);
        Assert.NotNull(dressed.GetComponent<DressInfor>());
        Assert.NotNull(dressed.transform.FindChild("pian(Clone)"));
    }

    [Fact]
    public void TheDebugHelpersDumpAChosenMessageAndHideTheCameras()
    {
        GameHarness.EnterMainCity("调试");
        // Y6: the next chat line (902) is kept as its bytes, in decimal
        MyUI_Windows.getInstance().setOpenMsgPrint(902);
        GameHarness.server.ChatBroadcast(2, "调");
        System.Reflection.FieldInfo dump = typeof(MyUI_Windows).GetField("msgContent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.True(GameHarness.RunUntil(delegate { return ((string)dump.GetValue(MyUI_Windows.getInstance())).Length > 0; }, 300));
        Assert.Matches("^([0-9]+ )+$", (string)dump.GetValue(MyUI_Windows.getInstance()));

        // the update text: 200 characters taken from TextUpdate
        MyUI_TextUpdate update = new GameObject("TextUpdate").AddComponent<MyUI_TextUpdate>();
        update.UpdateLabel = Label(update.gameObject, "Label");
        update.TextUpdate();
        Assert.Equal(200, update.UpdateLabel.text.Length);
        Assert.Contains(update.UpdateLabel.text, QJFile.GetUpdateText());

        // the debug view turns the scene's and the UI's cameras off until it goes
        Camera main = Camera.main;
        GameObject debug = new GameObject("Input_Debug");
        debug.AddComponent<Input_Debug>();
        GameHarness.Wait(1);
        Assert.False(main.enabled);
        Assert.False(MyUI_SceneMgr.Instance().myCamera.enabled);
        UnityEngine.Object.Destroy(debug);
        GameHarness.Wait(1);
        Assert.True(main.enabled);
        Assert.True(MyUI_SceneMgr.Instance().myCamera.enabled);
    }

    // Y4: the main screen's settings button opens the settings window (UI 100) and closes it again.
    [Fact]
    public void TheSettingsButtonOpensAndClosesTheSettingsWindow()
    {
        GameHarness.EnterMainCity("设置者");
        Frames.RegisterPrefab("A_NewUIPerfabs/SystemSetting", delegate
        {
            GameObject window = new GameObject("SystemSetting");
            window.AddComponent<MyUI_Id>().Id = 100;
            return window;
        });
        CreateSecondaryUI.Instance().SendMessage("SystemSettingUI");
        Assert.NotNull(GameObject.Find("SystemSetting(Clone)"));
        CreateSecondaryUI.Instance().SendMessage("OpenSystemSetting");
        GameHarness.Wait(1);
        Assert.Null(GameObject.Find("SystemSetting(Clone)"));
    }
}
