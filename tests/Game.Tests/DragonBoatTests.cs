using UnityEngine;
using Xunit;

// P. Dragon-boat war (夺龙舟): touching another player in the fighting area starts the fight (423);
// the server stand-in answers with the battle (401, type 5) and the score, fight and win/fail pushes.
[Collection("Game")]
public class DragonBoatTests
{
    [Fact]
    public void TouchingARivalFightsAndScores()
    {
        GameHarness.EnterMainCity("龙舟手");
        using (OtherPlayer rival = new OtherPlayer("对手"))
        {
            // the rival as the scene shows another player: tagged OtherPlayer, with its id
            GameObject rivalObj = new GameObject("Rival");
            rivalObj.tag = "OtherPlayer";
            BoxCollider rivalCollider = rivalObj.AddComponent<BoxCollider>();
            rivalObj.AddComponent<Player>().SetId(rival.Id);
            // a frame for the rival's Player.Start (idle; until then it counts as attacking)
            GameHarness.Wait(1);
            GameObject me = GameObject.FindWithTag("Player");
            me.AddComponent<Battle_FightBuff>().SendMessage("OnTriggerEnter", rivalCollider);

            Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().dldTotalScore == 10; }, 500));
            Assert.Equal(5, Battle_Ctr.Instance().battleType);
            Assert.Equal(10, Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id).curRoundScore);
            PacketReader counts = rival.WaitFor(424);
            Assert.Equal(2, counts.ReadByte());
            Assert.Equal(Person_RoleInfo.Instance().Id, counts.ReadLong());
            counts.ReadString();
            counts.ReadShort();
            Assert.Equal(1, counts.ReadInt());
        }
    }

    static RoleState ServerRole()
    {
        return GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id);
    }

    // a war NPC comes into the main city; talking to it answers with its function (1801 JSON)
    static void Talk(int npcId)
    {
        GameHarness.server.ShowNpc(1, npcId, 12f, 10f, "NPC" + npcId);
        Assert.True(GameHarness.RunUntil(delegate { return Pve_Mgr.Instance().GetNpcById(npcId) != null; }, 500));
        Task_RequestServer.MutualTask(npcId);
    }

    static T Window<T>(int id) where T : Component
    {
        T found = null;
        Assert.True(GameHarness.RunUntil(delegate
        {
            GameObject go = MyUI_SceneMgr.Instance().GetSceneObj(id);
            found = go != null ? go.GetComponent<T>() : null;
            return found != null;
        }, 3000));
        return found;
    }

    [Fact]
    public void TheFightingAreaFoldsTheMenuAndLeavingItSendsTheZeroSpot()
    {
        GameHarness.EnterMainCity("划桨手");
        GameObject area = new GameObject("FightArea");
        area.AddComponent<Battle_FightAll>();
        GameHarness.Wait(1);
        Assert.True(Pve_Mgr.Instance().IsDldscene());
        GameObject me = GameObject.FindWithTag("Player");
        Collider body = me.GetComponent<Collider>();

        area.SendMessage("OnTriggerEnter", body);
        Assert.NotNull(me.GetComponent<Battle_FightBuff>());
        area.SendMessage("OnTriggerExit", body);
        GameHarness.Wait(1);
        Assert.Null(me.GetComponent<Battle_FightBuff>());
        Assert.NotNull(me.GetComponent<DLDAreaCtr>());
        Assert.True(GameHarness.RunUntil(delegate { return ServerRole().X == 0f && ServerRole().Y == 0f; }, 500));
    }

    [Fact]
    public void ScoreBuysGoodsAtTheExchange()
    {
        GameHarness.EnterMainCity("兑换者");
        Talk(GameServer.DldShopNpc);
        DLDBuyUIManager shop = Window<DLDBuyUIManager>(102);
        DLDBuyItemUI first = shop.GetComponentsInChildren<DLDBuyItemUI>()[0];
        Assert.Equal("10 x 积分", first.costDes.text);
        Assert.Equal("金疮药", first.awardItem.labelName.text);

        // no score yet: the window refuses
        first.SendMessage("Buy");
        GameHarness.Wait(20);
        Assert.Equal(5, ServerRole().CountOf(101));

        ServerRole().DldScore = 10;
        Person_RoleInfo.Instance().dldTotalScore = 10;
        first.SendMessage("Buy");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().dldTotalScore == 0; }, 500));
        Assert.Equal(6, ServerRole().CountOf(101));
    }

    [Fact]
    public void TheRankingAndTheRulesAreShownAtTheirNpcs()
    {
        GameHarness.EnterMainCity("观榜人");
        ServerRole().DldWins = 2;
        GameHarness.server.AddOtherRole("龙舟王", 1, 20).DldWins = 5;
        Talk(GameServer.DldRankNpc);
        DLDRankUIManager rank = Window<DLDRankUIManager>(103);
        Assert.Equal(2, rank.rankGrid.transform.childCount);
        Assert.Equal("龙舟王", rank.rankGrid.transform.GetChild(0).GetComponent<DLDRankItemUI>().roleNameLabel.text);
        rank.SendMessage("CloseUI");
        Assert.False(MyUI_SceneMgr.Instance().HasOpened(103));

        Talk(GameServer.DldRuleNpc);
        DLDDesUIManager rules = Window<DLDDesUIManager>(101);
        Assert.StartsWith("夺龙舟", rules.desLabel.text);
    }

    [Fact]
    public void ABeatenRoleRevivesAfterTheCountdown()
    {
        GameHarness.EnterMainCity("落水者");
        Player player = Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id);
        using (OtherPlayer rival = new OtherPlayer("强敌"))
        {
            // the rival, far stronger, strikes first and wins
            GameHarness.server.ArenaRole(rival.Id).Level = 30;
            rival.Send(423, new PacketWriter().Long(Person_RoleInfo.Instance().Id));
            DLDFailUI fail = Window<DLDFailUI>(91);
            Assert.Equal(1, player.dLDIsDie);
            GameHarness.Wait(1);
            Assert.False(fail.reLiveBtn.collider.enabled);
            Assert.True(GameHarness.RunUntil(delegate { return fail.reLiveBtn.collider.enabled; }, 1000));
            fail.SendMessage("Relive");
            Assert.True(GameHarness.RunUntil(delegate { return player.dLDIsDie == 0; }, 500));
            Assert.False(ServerRole().DldDead);
        }
    }

    [Fact]
    public void AWinInTheWarShowsTheWinScreenAndTheRecord()
    {
        GameHarness.EnterMainCity("夺舟者");
        new GameObject("FightArea").AddComponent<Battle_FightAll>();
        using (OtherPlayer rival = new OtherPlayer("对手乙"))
        {
            GameObject rivalObj = new GameObject("Rival");
            rivalObj.tag = "OtherPlayer";
            BoxCollider rivalCollider = rivalObj.AddComponent<BoxCollider>();
            rivalObj.AddComponent<Player>().SetId(rival.Id);
            GameHarness.Wait(1);
            GameObject.FindWithTag("Player").AddComponent<Battle_FightBuff>().SendMessage("OnTriggerEnter", rivalCollider);

            DLDSuccessUI win = Window<DLDSuccessUI>(104);
            Assert.True(GameHarness.RunUntil(delegate { return win.winLabel.text == "今日胜利次数：1"; }, 10));
            Assert.Equal("本轮获得积分：10", win.scoreLabel.text);
            win.SendMessage("CloseUI");
            Assert.False(MyUI_SceneMgr.Instance().HasOpened(104));
        }
        // as DLDUIManager.ShowRecord opens it
        MyUI_SceneMgr.Instance().OpenUI(106, true);
        DLDRecordUIManager record = Window<DLDRecordUIManager>(106);
        GameHarness.Wait(1);
        Assert.Equal("夺舟者", record.parentGrid.transform.GetChild(0).GetComponent<DLDRankItemUI>().roleNameLabel.text);
    }
}
