using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// TS. Test scripts, formulas and the chat masking preferences. (TS3's callback targets run in
// QlInterpreterTests through QlInterpreterTest.Main.)
[Collection("Game")]
public class FormulaTests
{
    [Fact]
    public void RuneComposeGoldAndRecastSilver()
    {
        Assert.Equal(1849, Formula.ComposeComsume(2, 3));
        Assert.Equal(400, Formula.ComposeComsume(1, 0));
        Assert.Equal(44, Formula.EquipRecast(2, 3));
        Assert.Equal(7, Formula.EquipRecast(1, 0));
    }

    [Fact]
    public void FunctionKeyDropsTheTrackedPlayers()
    {
        Frames.Reset();
        HzTest test = new GameObject("HzTest").AddComponent<HzTest>();
        GameObject shown = new GameObject("Shown");
        List<GameObject> players = (List<GameObject>)typeof(HzTest).GetField("players", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(test);
        players.Add(shown);
        Frames.Step();
        foreach (KeyCode key in new[] { KeyCode.F1, KeyCode.F4 })
        {
            Input.keysDown.Add(key);
            Frames.Step();
            Frames.Step();
        }
        Assert.True(shown == null);
        Assert.True(test != null);
    }

    [Fact]
    public void SampleNpcMessagesParse()
    {
        Frames.Reset();
        new GameObject("JsonTest").AddComponent<JsonTest>();
        Frames.Step();
        JsonBuyItems shop = (JsonBuyItems)NpcJsonManager.CovertJsonToPrototype("{\"type\": 3,\"msg\": \"XXX\",\"entry\": {\"1\" : {\"costType\":\"1\", \"costId\":\"-1\",\"costAmount\":\"1\",\"itemAmount\":\"1\"},\"2\" : {\"costType\":\"2\", \"costId\":\"-2\",\"costAmount\":\"2\",\"itemAmount\":\"2\"}}}");
        Assert.Equal(2, shop.buyItemDic.Count);
        Assert.Equal(-2, shop.buyItemDic[2].costId);
    }

    [Fact]
    public void FloorClickWalksThePlayer()
    {
        Frames.Reset();
        GameObject input = new GameObject("Input");
        input.tag = "Input";
        Input_Click click = input.AddComponent<Input_Click>();
        click.PointPrefab = new GameObject("Point").transform;
        GameObject player = new GameObject("Player");
        player.AddComponent<Animation>();
        Player_test test = player.AddComponent<Player_test>();
        test.move = player.AddComponent<Path_Move>();
        Frames.Step();

        // what Click_Floor raises on a floor hit; a hit on anything else is ignored
        Input_Click.MouseClick raise = (Input_Click.MouseClick)typeof(Input_Click).GetField("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(click);
        raise(new Vector3(3f, 0f, 4f), CGlobal.HIT_FLOOR + 1);
        Frames.Step();
        Assert.Equal(Vector3.zero, player.transform.position);
        raise(new Vector3(3f, 0f, 4f), CGlobal.HIT_FLOOR);
        Assert.True(Frames.RunUntil(delegate { return Vector3.Distance(player.transform.position, new Vector3(3f, 0f, 4f)) < 0.4f; }, 300));
    }

    // TS5 (L7): the replay scene reads its units (PeopleInfo) and rounds (RoundInfo), logs them and plays them.
    [Fact]
    public void ReplaySceneLogsAndPlaysTheRoundsOfItsTables()
    {
        BattleTests.EnterDungeon("试刀人");
        BattleSceneControl replay = new GameObject("BattleScene").AddComponent<BattleSceneControl>();
        replay.b_ctr = Battle_Ctr.Instance();
        GameHarness.Wait(2);
        Assert.Equal("少侠", Battle_Ctr.Instance().Group_self[0].m_name);
        Assert.Equal("山贼", Battle_Ctr.Instance().Group_enmy[0].m_name);
        string log = File.ReadAllText(Application.dataPath + "\\BattleLog.txt");
        Assert.Contains("Friend: 5  Use Skill: 1000", log);
        Assert.Contains("Target Damage:-300\nCurrent Blood:0", log);

        // a second later the fight plays to its end panel
        Assert.True(GameHarness.RunUntil(delegate { return MyUI_SceneMgr.Instance().HasOpened(12); }, 3000));
    }

    [Fact]
    public void TestBundleLoadsOnlyFromASetPath()
    {
        Frames.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "hng-bundle-" + System.Environment.ProcessId);
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, "test.assetbundle"), new byte[] { 1, 2, 3 });
        LoadAssert loader = new GameObject("LoadAssert").AddComponent<LoadAssert>();
        List<WWW> loaded = new List<WWW>();

        loader.StartCoroutine(loader.LoadTestAsset("/test.assetbundle", delegate(WWW www) { loaded.Add(www); }));
        GameHarness.Wait(50);
        Assert.Empty(loaded);

        loader.assertFilePath = dir;
        loader.StartCoroutine(loader.LoadTestAsset("/test.assetbundle", delegate(WWW www) { loaded.Add(www); }));
        Assert.True(GameHarness.RunUntil(delegate { return loaded.Count == 1; }, 1000));
        Assert.Null(loaded[0].error);
        Assert.Equal(new byte[] { 1, 2, 3 }, loaded[0].bytes);
    }

    [Fact]
    public void ChatChannelMaskingIsKeptInPreferences()
    {
        Frames.Reset();
        PlayerPrefs.SetInt("MaskingWorld", 0);
        PlayerPrefs.SetInt("MaskingCurrent", 0);
        PlayerPrefs.SetInt("MaskingTeam", 1);
        GameObject window = new GameObject("ChatMasking");
        Chat_MessageMasking masking = window.AddComponent<Chat_MessageMasking>();
        masking.worldBox = Box(window, "MaskingWorldMessage");
        masking.currentBox = Box(window, "MaskingCurrentMessage");
        masking.teamBox = Box(window, "MaskingTeamMessage");
        Frames.Step();
        Assert.True(masking.teamBox.Is_Checked);
        Assert.False(masking.worldBox.Is_Checked);

        masking.worldBox.SendMessage("OnClick");
        masking.teamBox.SendMessage("OnClick");
        Assert.Equal(1, PlayerPrefs.GetInt("MaskingWorld"));
        Assert.Equal(0, PlayerPrefs.GetInt("MaskingTeam"));
        masking.worldBox.SendMessage("OnClick");
        Assert.Equal(0, PlayerPrefs.GetInt("MaskingWorld"));
    }

    static CheckButton Box(GameObject window, string functionName)
    {
        GameObject go = new GameObject(functionName);
        go.transform.parent = window.transform;
        CheckButton box = go.AddComponent<CheckButton>();
        box.checkSprite = go.AddComponent<UISprite>();
        box.eventReceiver = window;
        box.functionName = functionName;
        return box;
    }
}
