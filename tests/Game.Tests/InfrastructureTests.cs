/*
 * Tests of the services the rest of the client leans on, each driving the game in process through
 * GameHarness and then checking static or singleton state. Several tests change process-wide
 * statics (CGlobal.SystemTime, the AutoUpdate paths, Input.touchList, Spend_Tips_Dic) and set them
 * back in finally blocks or at the end, so later tests in the shared "Game" collection start from
 * the usual values. The table test writes an encoded table to a temp folder and points AutoUpdate
 * at it. The camera tests feed in synthetic touches one frame at a time.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The services every job rests on: held battle messages, the server clock, duplicate requests,
// downloaded tables, the shared dialogs, the reset on reconnect and the NPC JSON messages.
// (Framing and sending are in NetworkTests; the table encoding in EncodeAndDecodeTests.)
[Collection("Game")]
public class InfrastructureTests
{
    [Fact]
    public void MessagesHeldInBattleRunWhenItEnds()
    {
        GameHarness.EnterMainCity("守夜人");
        Person_RoleInfo role = Person_RoleInfo.Instance();
        int exp = role.experience;
        Msg msg = new Msg();
        // The payload is 30 as bytes, wrapped in a content entry of type 105; the test expects
        // running it to add exactly 30 experience.
        byte[] gain = TypeConvert.getBytes(30, true);
        msg.msg_content.Add(new MsgContent(105, gain.Length, gain));
        // With the battling flag set, addBattlingMsg stores the message instead of applying it, so
        // experience stays at exp until runBattlingMsg applies it and clears the flag.
        role.setSelfBattling(true);
        role.addBattlingMsg(msg);
        Assert.Equal(exp, role.experience);
        role.runBattlingMsg();
        Assert.False(role.getSelfBattling());
        int after = role.experience;
        Assert.Equal(exp + 30, after);
        // the held list is emptied: running again adds nothing
        role.runBattlingMsg();
        Assert.Equal(after, role.experience);
    }

    [Fact]
    public void ServerClockArrivesAfterLoginAndTicks()
    {
        // Zeroing the clock first means the wait can only pass once a value arrives after login;
        // the clock is left at the server's value afterwards.
        CGlobal.SystemTime = 0;
        GameHarness.EnterMainCity("守夜人");
        Assert.True(GameHarness.RunUntil(delegate { return CGlobal.SystemTime > 0; }, 300));
        // Milliseconds since the Unix epoch, the unit SystemTime is compared in; the ten-second
        // window allows for clock skew and the frames spent waiting.
        long now = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds;
        Assert.InRange(CGlobal.SystemTime, now - 10000, now + 10000);
    }

    [Fact]
    public void PendingRequestsBlockTheirRepeats()
    {
        // Cleared first so an id left registered by an earlier test cannot make 709 or 1206 read
        // as pending.
        CGlobal.clearSendedMsgId();
        CGlobal.RegisterMsgId(709);
        Assert.True(CGlobal.isHaveSameMsgId(709));
        Assert.False(CGlobal.isHaveSameMsgId(1206));
        CGlobal.removeMsgId(709);
        Assert.False(CGlobal.isHaveSameMsgId(709));

        // The home keeps a separate record keyed by building id and message id together, so 1203
        // on the same building is not pending.
        Home_PlayerDataManage home = Home_PlayerDataManage.getInstance();
        home.addBuildingMsgRecord(11001L, 1202);
        Assert.True(home.buildingMsgContains(11001L, 1202));
        Assert.False(home.buildingMsgContains(11001L, 1203));
        home.removeBuildingMsgId(11001L, 1202);
        Assert.False(home.buildingMsgContains(11001L, 1202));
    }

    [Fact]
    public void DownloadedTableIsReadDecodedBeforeTheBundledOne()
    {
        // The process id keeps concurrent runs apart; the trailing slash matters because file
        // names are appended directly to tableFilePath.
        string dir = Path.Combine(Path.GetTempPath(), "hng-tables-" + System.Environment.ProcessId) + "/";
        Directory.CreateDirectory(dir);
        // Each version line is a name, a tab and a version; ParseFileToVersionPrototype later
        // reads this one back as version 2.
        File.WriteAllText(dir + "version.txt", "ralmeviaGuide.txt\t2\n");
        // The row is stored encoded, as downloaded tables are, so the lookups below only succeed
        // if QJFile decodes it; as the only row, it leaves task 1002 without a guide.
        File.WriteAllText(dir + "ralmeviaGuide.txt", EncodeAndDecode.EncodeString("11002\t1001\t3\t-1\t下载的指引"));
        // Saved so the finally block can restore them, because other tests read tables through
        // these static paths.
        string version = AutoUpdate.versionFilePath;
        string tables = AutoUpdate.tableFilePath;
        try
        {
            AutoUpdate.versionFilePath = dir + "version.txt";
            AutoUpdate.tableFilePath = dir;
            QJFile downloaded = new QJFile();
            Assert.Equal(RalmeviaGuideButtonID.SkillFirstGuide, downloaded.GetGuideByTaskId(1001).buttonId);
            Assert.Null(downloaded.GetGuideByTaskId(1002));
            // No teleport table is written to the folder, yet this lookup succeeds, so a table
            // missing from the download folder is read from the bundled copy.
            Assert.Equal("竹林小径", downloaded.GetTeleport(100001).sceneRealName);
            List<VersionPrototype> versions = UpdateUtils.ParseFileToVersionPrototype(dir + "version.txt");
            Assert.Equal("ralmeviaGuide.txt", versions[0].fileName);
            Assert.Equal(2, versions[0].version);
        }
        finally
        {
            AutoUpdate.versionFilePath = version;
            AutoUpdate.tableFilePath = tables;
        }
    }

    [Fact]
    public void LoginDownloadsOnlyTheBundlesWhoseVersionChanged()
    {
        GameHarness.StartGame();
        string dir = Application.temporaryCachePath + "/127_0_0_1/";
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
        // Deleting and recreating the host's cache folder gives every run the same starting files.
        Directory.CreateDirectory(dir + "Hz");
        // an earlier run fetched every bundle the server lists (version 1), the first one at version 0
        string[] camps = { "shaolin", "baihua", "penglai", "zhongnan" };
        string versions = "AllElementDatabase.assetbundle\t0\n";
        foreach (string camp in camps)
        {
            // The "kept" contents show whether a bundle was fetched again, since a download would
            // overwrite them.
            File.WriteAllText(dir + "Hz/" + camp + "_modelbase.assetbundle", "kept");
            versions += camp + "_modelbase.assetbundle\t1\n";
        }
        File.WriteAllText(dir + "version.txt", versions);
        User user = new User("守夜人");
        // user.Frame advances the login on each step; the player appearing marks the end of the
        // download pass.
        Assert.True(GameHarness.RunUntil(delegate { user.Frame(); return GameObject.FindWithTag("Player") != null; }, 3000));

        Assert.True(File.Exists(dir + "Hz/AllElementDatabase.assetbundle"));
        foreach (string camp in camps)
        {
            Assert.Equal("kept", File.ReadAllText(dir + "Hz/" + camp + "_modelbase.assetbundle"));
        }
        // The first bundle is now recorded at version 1 and the next keeps its line and order,
        // while its file still reads "kept".
        Assert.StartsWith("AllElementDatabase.assetbundle\t1\nshaolin_modelbase.assetbundle\t1\n", File.ReadAllText(dir + "version.txt"));
        // After login, tables are read from the host's cache folder.
        Assert.Equal(dir + "Table/", AutoUpdate.tableFilePath);
    }

    [Fact]
    public void MailIsKeptOnTheDeviceUntilItExpires()
    {
        MailTests.EnterWithEmptyMailBox("守夜人");
        Assert.True(GameHarness.RunUntil(delegate { return Mail_DataManager.GetInstance().GetAllMails().Count == 1; }, 300));
        long id = new List<long>(Mail_DataManager.GetInstance().GetAllMails().Keys)[0];
        // Marking the mail read writes the box to mail.dat under the role's id, where the title
        // appears as plain text.
        Mail_DataManager.GetInstance().UpdateMailAccess(id);
        string file = Application.temporaryCachePath + "/127_0_0_1/mail/" + Person_RoleInfo.Instance().Id + "/mail.dat";
        Assert.Contains("江湖来信", File.ReadAllText(file));

        // read back as the next login of this role reads it
        Mail_DataManager.GetInstance().ClearAllData();
        // Because memory was emptied, this lookup loads from the file, so the access flag and the
        // item count of 2 come from disk.
        MailPrototype kept = Mail_DataManager.GetInstance().GetMailPrototypeById(id);
        Assert.Equal(1, kept.access);
        Assert.Equal("江湖来信", kept.mailList[0].mailTitle);
        Assert.Equal(2, kept.mailList[0].items[101]);

        // a system mail is kept five days
        long now = CGlobal.SystemTime;
        // Six days is 518,400,000 ms, past the five-day limit, so the reload drops the mail; the
        // clock is put back afterwards.
        CGlobal.SystemTime = now + 6L * 24 * 3600 * 1000;
        Mail_DataManager.GetInstance().ClearAllData();
        Assert.Empty(Mail_DataManager.GetInstance().GetAllMails());
        CGlobal.SystemTime = now;
    }

    /// <summary>
    /// Each call is one frame of input: set the touches, then step once.
    /// </summary>
    static void Touches(params Touch[] touches)
    {
        Input.touchList = touches;
        Frames.Step();
    }

    [Fact]
    public void SceneCameraTrailsThePlayerAndTurnsAndZoomsByTouch()
    {
        GameHarness.EnterMainCity("守夜人");
        SceneCameraControl cam = Camera.main.GetComponent<SceneCameraControl>();
        Transform player = GameObject.FindWithTag("Player").transform;
        // (no floor is hit here, so heights are left out: the player stands at the "none" height)
        GameHarness.Wait(60);
        Vector3 offset = cam.transform.position - cam.target.position;
        Assert.Equal(cam.distance, new Vector2(offset.x, offset.z).magnitude, 1);
        try
        {
            // one finger sliding a quarter of the screen turns the view a quarter round the player
            float yaw = cam.getRotateTarget().eulerAngles.y;
            Touches(new Touch(new Vector2(100, 100), Vector2.zero, TouchPhase.Began));
            Touches(new Touch(new Vector2(100 + Screen.width / 4f, 100), Vector2.zero, TouchPhase.Moved));
            Assert.True(SceneCameraControl.CamRoting);
            // The modulo wraps the expected angle, so a start at 300 expects 30 rather than 390.
            Assert.Equal((yaw + 90f) % 360f, cam.getRotateTarget().eulerAngles.y, 1);

            // two fingers spread by a quarter: a quarter nearer, the height kept in proportion
            float distance = cam.distance;
            float rate = cam.height / cam.distance;
            Touch first = new Touch(new Vector2(100, 100), Vector2.zero, TouchPhase.Stationary);
            // The second finger begins 200 px from the first; moving to 350 widens the gap to 250,
            // a quarter more, which should leave three quarters of the old distance.
            Touches(first, new Touch(new Vector2(300, 100), Vector2.zero, TouchPhase.Began));
            Touches(first, new Touch(new Vector2(350, 100), Vector2.zero, TouchPhase.Moved));
            Assert.Equal(distance * 0.75f, cam.distance, 3);
            Assert.Equal(rate, cam.height / cam.distance, 3);
        }
        finally
        {
            // Run in finally so a failed assert does not leave fingers down for later tests;
            // lifting them also ends the turn, as the next assert checks.
            Touches();
        }
        Assert.False(SceneCameraControl.CamRoting);
        // the camera eases to the new view behind the player
        GameHarness.Wait(90);
        offset = cam.transform.position - player.position;
        Assert.Equal(cam.distance, new Vector2(offset.x, offset.z).magnitude, 1);
    }

    // The name over the player's head faces the way the camera looks; in a fight each fighter's bar follows
    // it, each further back than the last, and the camera keeps its place behind its target.
    [Fact]
    public void FollowersKeepTheirPlace()
    {
        BattleTests.EnterDungeon("守夜人");
        Transform name = GameObject.FindWithTag("Player").GetComponent<Player>().GetSelfName();
        // Two frames let the name turn to face the camera.
        GameHarness.Wait(2);
        Assert.Equal(Camera.main.transform.rotation, name.rotation);

        BattleTests.Touch(Pve_Mgr.Instance().GetMonsterByIndex(0));
        List<Transform> bars = new List<Transform>();
        // Only bars with a UIPosConvert that has a target count as fighters' bars; the list is
        // rebuilt on each frame until exactly two are found.
        Assert.True(GameHarness.RunUntil(delegate
        {
            bars.Clear();
            if (UIFollow.Instance() != null)
            {
                foreach (Transform bar in UIFollow.Instance().transform)
                {
                    UIPosConvert convert = bar.GetComponent<UIPosConvert>();
                    if (convert != null && convert.target != null)
                    {
                        bars.Add(bar);
                    }
                }
            }
            return bars.Count == 2;
        }, 300));
        Assert.NotNull(bars[0].GetComponent<UIPosConvert>().target.GetComponent<Battle_Obj>());
        // The second bar sits 2 units further back in z than the first.
        Assert.Equal(bars[0].localPosition.z - 2f, bars[1].localPosition.z);

        MySmoothFollow follow = Camera.main.GetComponent<MySmoothFollow>();
        // 120 frames let the smooth follow reach its distance and height.
        GameHarness.Wait(120);
        Vector3 behind = follow.transform.position - follow.target.position;
        Assert.Equal(follow.distance, new Vector2(behind.x, behind.z).magnitude, 1);
        Assert.Equal(follow.height, behind.y, 1);
    }

    /// <summary>
    /// Records, in order, the names of the methods a dialog calls on it through SendMessage.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public List<string> calls = new List<string>();
        void Buy() { calls.Add("Buy"); }
        void NotNow() { calls.Add("NotNow"); }
    }

    [Fact]
    public void DialogsCallBackTheirCallerAndSpendTipsCanBeSkipped()
    {
        GameHarness.EnterMainCity("守夜人");
        MyUI_SceneMgr ui = MyUI_SceneMgr.Instance();
        Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();

        CommonDialog dialog = ui.OpenDialog("买吗", receiver.gameObject, "Buy", "NotNow").GetComponent<CommonDialog>();
        Assert.Equal("买吗", dialog.message.text);
        dialog.cancelButton.SendMessage("OnClick");
        GameHarness.Wait(2);
        Assert.Equal(new[] { "NotNow" }, receiver.calls.ToArray());
        // Compared with == because a destroyed Unity object equals null only through Unity's own
        // operator.
        Assert.True(dialog == null);

        // a spend tip with "don't remind me" ticked runs the action at once
        CommonDialog spend = ui.OpenSpendDialog("花费10钻石", receiver.gameObject, "Buy", "xhSpend").GetComponent<CommonDialog>();
        Assert.True(spend.tips.activeSelf);
        // After this tick the yes button calls Buy, and the next spend dialog under the same key
        // opens nothing and calls Buy at once, hence the two Buy entries.
        spend.SetNotShowSpendTip();
        spend.yesButton.SendMessage("OnClick");
        Assert.Null(ui.OpenSpendDialog("花费10钻石", receiver.gameObject, "Buy", "xhSpend"));
        Assert.Equal(new[] { "NotNow", "Buy", "Buy" }, receiver.calls.ToArray());
        // Set back to true, the value a reset gives (see the reconnect test), so the tip shows
        // again for later tests.
        CGlobal.Spend_Tips_Dic["xhSpend"] = true;

        // The one-argument dialog has a single button, and tapping it destroys the dialog.
        GameObject prompt = ui.OpenDialog("收到");
        prompt.GetComponentInChildren<UIButtonMessage>().SendMessage("OnClick");
        GameHarness.Wait(2);
        Assert.True(prompt == null);
    }

    [Fact]
    public void NpcMessagesOfEveryTypeParse()
    {
        // The type field picks the prototype class; an unknown type such as 9 returns null.
        Assert.Equal("你好", NpcJsonManager.CovertJsonToPrototype("{\"type\":1,\"msg\":\"你好\"}").msg);
        JsonSelectOptions options = (JsonSelectOptions)NpcJsonManager.CovertJsonToPrototype("{\"type\":2,\"msg\":\"选\",\"entry\":{\"1\":\"甲\",\"2\":\"乙\"}}");
        Assert.Equal("乙", options.optionEntryDic[2]);
        JsonRankList rank = (JsonRankList)NpcJsonManager.CovertJsonToPrototype("{\"type\":4,\"msg\":\"榜\",\"entry\":{\"1\":{\"name\":\"张三\",\"level\":34,\"winCount\":\"1\"}}}");
        Assert.Equal("张三", rank.rankDic[1].name);
        Assert.Equal(34, rank.rankDic[1].level);
        Assert.IsType<JsonSeeRule>(NpcJsonManager.CovertJsonToPrototype("{\"type\":5,\"msg\":\"规则\"}"));
        JsonTimer timer = (JsonTimer)NpcJsonManager.CovertJsonToPrototype("{\"type\":6,\"msg\":\"等\",\"countdown\":30,\"entry\":{\"1\":\"走\"}}");
        Assert.Equal(30, timer.countdown);
        Assert.Equal("走", timer.optionEntryDic[1]);
        Assert.Single(((JsonTimerSpend)NpcJsonManager.CovertJsonToPrototype("{\"type\":7,\"msg\":\"花\",\"entry\":{\"1\":\"付\"}}")).optionEntryDic);
        Assert.Null(NpcJsonManager.CovertJsonToPrototype("{\"type\":9,\"msg\":\"?\"}"));
    }

    [Fact]
    public void ReconnectResetsTheSessionState()
    {
        // Each value is moved away from its reset state, so the asserts show that the two reset
        // calls restore 12, true and true.
        Bag_Ui.largeNumber = 30;
        Sence_RequestServer.firstEnter = false;
        CGlobal.Spend_Tips_Dic["other"] = false;
        PlateformConnect.ClearStaticVar();
        CGlobal.clearForReset();
        Assert.Equal(12, Bag_Ui.largeNumber);
        Assert.True(Sence_RequestServer.firstEnter);
        Assert.True(CGlobal.Spend_Tips_Dic["other"]);
    }
}
