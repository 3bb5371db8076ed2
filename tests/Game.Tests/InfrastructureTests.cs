using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// INF. The services every job rests on: held battle messages, the server clock, duplicate requests,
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
        byte[] gain = TypeConvert.getBytes(30, true);
        msg.msg_content.Add(new MsgContent(105, gain.Length, gain));
        role.setSelfBattling(true);
        role.addBattlingMsg(msg);
        Assert.Equal(exp, role.experience);
        role.runBattlingMsg();
        Assert.False(role.getSelfBattling());
        int after = role.experience;
        Assert.True(after > exp);
        Assert.Equal(0, (after - exp) % 30);
        // the held list is emptied: running again adds nothing
        role.runBattlingMsg();
        Assert.Equal(after, role.experience);
    }

    [Fact]
    public void ServerClockArrivesAfterLoginAndTicks()
    {
        CGlobal.SystemTime = 0;
        GameHarness.EnterMainCity("守夜人");
        Assert.True(GameHarness.RunUntil(delegate { return CGlobal.SystemTime > 0; }, 300));
        long now = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds;
        Assert.InRange(CGlobal.SystemTime, now - 10000, now + 10000);
    }

    [Fact]
    public void PendingRequestsBlockTheirRepeats()
    {
        CGlobal.clearSendedMsgId();
        CGlobal.RegisterMsgId(709);
        Assert.True(CGlobal.isHaveSameMsgId(709));
        Assert.False(CGlobal.isHaveSameMsgId(1206));
        CGlobal.removeMsgId(709);
        Assert.False(CGlobal.isHaveSameMsgId(709));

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
        string dir = Path.Combine(Path.GetTempPath(), "hng-tables-" + System.Environment.ProcessId) + "/";
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "version.txt", "ralmeviaGuide.txt\t2\n");
        File.WriteAllText(dir + "ralmeviaGuide.txt", EncodeAndDecode.EncodeString("11002\t1001\t3\t-1\t下载的指引"));
        string version = AutoUpdate.versionFilePath;
        string tables = AutoUpdate.tableFilePath;
        try
        {
            AutoUpdate.versionFilePath = dir + "version.txt";
            AutoUpdate.tableFilePath = dir;
            QJFile downloaded = new QJFile();
            Assert.Equal(RalmeviaGuideButtonID.SkillFirstGuide, downloaded.GetGuideByTaskId(1001).buttonId);
            Assert.Null(downloaded.GetGuideByTaskId(1002));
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
        Assert.True(dialog == null);

        // a spend tip with "don't remind me" ticked runs the action at once
        CommonDialog spend = ui.OpenSpendDialog("花费10钻石", receiver.gameObject, "Buy", "xhSpend").GetComponent<CommonDialog>();
        Assert.True(spend.tips.activeSelf);
        spend.SetNotShowSpendTip();
        spend.yesButton.SendMessage("OnClick");
        Assert.Null(ui.OpenSpendDialog("花费10钻石", receiver.gameObject, "Buy", "xhSpend"));
        Assert.Equal(new[] { "NotNow", "Buy", "Buy" }, receiver.calls.ToArray());
        CGlobal.Spend_Tips_Dic["xhSpend"] = true;

        GameObject prompt = ui.OpenDialog("收到");
        prompt.GetComponentInChildren<UIButtonMessage>().SendMessage("OnClick");
        GameHarness.Wait(2);
        Assert.True(prompt == null);
    }

    [Fact]
    public void NpcMessagesOfEveryTypeParse()
    {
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
