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
}
