using UnityEngine;
using Xunit;

// Dragon-boat war (夺龙舟), played in host's war scene (scene 2, 龙舟渡): its fighting area, where touching
// another player starts the fight (423), the war's screen, and its NPCs' exchange, ranking and rules.
[Collection("Game")]
public class DragonBoatTests
{
    // The war mode is on in the war scene; walking into the fighting area folds the open menu (its
    // icon, as if tapped) and adds the fight trigger; walking out takes it off and sends the player to
    // the zero spot, which the others are told.
    [Fact]
    public void WalkingIntoTheFightingAreaFoldsTheMenuAndOutOfItSendsTheZeroSpot()
    {
        GameObject me = EnterTheWar("划桨手");
        Assert.True(Pve_Mgr.Instance().IsDldscene());
        // the main screen's right-hand panels give way to the war's screen
        Assert.False(CreateSecondaryUI.Instance().transform.Find("AnchorTopRight").gameObject.activeSelf);
        Assert.False(CreateSecondaryUI.Instance().transform.Find("AnchorRight").gameObject.activeSelf);
        GameHarness.Tap(CreateSecondaryUI.Instance(), "AnchorBottom/BlinkIcon");
        Assert.True(GameHarness.RunUntil(delegate { return ZhuJieMianGuide.Instance().menu.localRotation.z == 0; }, 100));
        Assert.True(MainCityUIShow.Instance().isMenuOpen);
        using (OtherPlayer watcher = Rival("观战者"))
        {
            // short of the area nothing changes
            Walk(me, new Vector3(13f, 0f, 13f));
            Assert.Null(me.GetComponent<Battle_FightBuff>());
            Walk(me, new Vector3(20f, 0f, 20f));
            Assert.NotNull(me.GetComponent<Battle_FightBuff>());
            Assert.False(MainCityUIShow.Instance().isMenuOpen);

            GameHarness.TapFloor(new Vector3(10f, 0f, 20f));
            Assert.True(GameHarness.RunUntil(delegate { return me.GetComponent<DLDAreaCtr>() != null; }, 300));
            Assert.Null(me.GetComponent<Battle_FightBuff>());
            // the watcher is told of each walk: the taps', then the zero spot
            float x, z;
            do
            {
                PacketReader walk = watcher.WaitFor(306);
                Assert.Equal(Person_RoleInfo.Instance().Id, walk.ReadLong());
                x = walk.ReadFloat();
                z = walk.ReadFloat();
            }
            while (x != 0f || z != 0f);
        }
    }

    // Walking into a rival in the area starts the fight (battle type 5); the win shows its
    // screen (UI 104), the war's screen the score, the win and the time left, and a notice (318);
    // its record button opens the scene's record (UI 106), the winner first.
    [Fact]
    public void AWinInTheWarShowsOnTheWarScreenAndInTheRecord()
    {
        EnterTheWar("夺舟者");
        using (OtherPlayer rival = Rival("对手乙"))
        {
            Transform other = Pve_Mgr.Instance().GetPlayerById(rival.Id).transform;
            rival.Send(305, new PacketWriter().Float(22f).Float(22f).Int(GameServer.DragonBoatSceneId));
            Assert.True(GameHarness.RunUntil(delegate { return Vector3.Distance(other.position, new Vector3(22f, 0f, 22f)) < 0.5f; }, 300));
            GameHarness.TapFloor(other.position);

            DLDSuccessUI win = Window<DLDSuccessUI>(104);
            Assert.Equal(5, Battle_Ctr.Instance().battleType);
            Assert.True(GameHarness.RunUntil(delegate { return win.winLabel.text == "今日胜利次数：1"; }, 10));
            Assert.Equal("本轮获得积分：10", win.scoreLabel.text);
            GameHarness.Tap(win, "CloseBtn");
            Assert.False(MyUI_SceneMgr.Instance().HasOpened(104));
        }
        DLDUIManager screen = DLDUIManager.Instance();
        Assert.True(GameHarness.RunUntil(delegate { return screen.curScoreLabel.text == "10"; }, 300));
        Assert.Equal("1", screen.winLabel.text);
        Assert.Equal("0", screen.failLabel.text);
        Assert.Matches("^[0-9]{2}:[0-9]{2}:[0-9]{2}$", screen.timeLabel.text);

        GameHarness.server.SceneNotice(GameServer.DragonBoatSceneId, "[1]夺舟者夺得一舟");
        Assert.True(GameHarness.RunUntil(delegate { return screen.parentPanel.activeSelf; }, 300));
        Assert.Equal("夺舟者夺得一舟", screen.des.text);
        Assert.Equal("01", screen.roleSprite.spriteName);

        GameHarness.Tap(screen, "Record");
        DLDRecordUIManager record = Window<DLDRecordUIManager>(106);
        GameHarness.Wait(1);
        Assert.Equal("夺舟者", record.parentGrid.transform.GetChild(0).GetComponent<DLDRankItemUI>().roleNameLabel.text);
    }

    [Fact]
    public void ScoreBuysGoodsAtTheExchange()
    {
        EnterTheWar("兑换者");
        Talk(GameServer.DldShopNpc);
        DLDBuyUIManager shop = Window<DLDBuyUIManager>(102);
        DLDBuyItemUI first = shop.GetComponentsInChildren<DLDBuyItemUI>()[0];
        Assert.Equal("10 x 积分", first.costDes.text);
        Assert.Equal("金疮药", first.awardItem.labelName.text);
        int potions = ShopTests.Count(101);

        // no score yet: the window refuses
        GameHarness.Tap(first, "BuyBtn");
        GameHarness.Wait(20);
        Assert.Equal(potions, ShopTests.Count(101));

        ServerRole().DldScore = 10;
        Person_RoleInfo.Instance().dldTotalScore = 10;
        GameHarness.Tap(first, "BuyBtn");
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().dldTotalScore == 0; }, 500));
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Count(101) == potions + 1; }, 300));
    }

    [Fact]
    public void TheRankingAndTheRulesAreShownAtTheirNpcs()
    {
        EnterTheWar("观榜人");
        ServerRole().DldWins = 2;
        GameHarness.server.AddOtherRole("龙舟王", 1, 20).DldWins = 5;
        Talk(GameServer.DldRankNpc);
        DLDRankUIManager rank = Window<DLDRankUIManager>(103);
        Assert.Equal(2, rank.rankGrid.transform.childCount);
        Assert.Equal("龙舟王", rank.rankGrid.transform.GetChild(0).GetComponent<DLDRankItemUI>().roleNameLabel.text);
        GameHarness.Tap(rank, "CloseBtn");
        Assert.False(MyUI_SceneMgr.Instance().HasOpened(103));

        Talk(GameServer.DldRuleNpc);
        DLDDesUIManager rules = Window<DLDDesUIManager>(101);
        Assert.StartsWith("夺龙舟", rules.desLabel.text);
    }

    // A beaten role revives after the countdown; walking into the winner while the winner's fight has
    // not ended (its 120 end) starts no second fight: the winner is not beaten with its win screen on
    [Fact]
    public void ABeatenRoleRevivesAfterTheCountdownAndCannotFightAWinnerStillInItsFight()
    {
        GameObject me = EnterTheWar("落水者");
        Walk(me, new Vector3(20f, 0f, 20f));
        Player player = Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id);
        using (OtherPlayer rival = Rival("强敌"))
        {
            // the rival, far stronger, strikes first and wins
            GameHarness.server.ArenaRole(rival.Id).Level = 30;
            Transform other = Pve_Mgr.Instance().GetPlayerById(rival.Id).transform;
            rival.Send(305, new PacketWriter().Float(22f).Float(22f).Int(GameServer.DragonBoatSceneId));
            Assert.True(GameHarness.RunUntil(delegate { return Vector3.Distance(other.position, new Vector3(22f, 0f, 22f)) < 0.5f; }, 300));
            rival.Send(423, new PacketWriter().Long(Person_RoleInfo.Instance().Id));
            DLDFailUI fail = Window<DLDFailUI>(91);
            Assert.Equal(1, player.dLDIsDie);
            GameHarness.Wait(1);
            Assert.False(fail.reLiveBtn.collider.enabled);
            Assert.True(GameHarness.RunUntil(delegate { return fail.reLiveBtn.collider.enabled; }, 1000));
            GameHarness.Tap(fail.reLiveBtn.gameObject);
            Assert.True(GameHarness.RunUntil(delegate { return player.dLDIsDie == 0; }, 500));

            GameHarness.TapFloor(other.position);
            Assert.True(GameHarness.RunUntil(delegate { return Vector3.Distance(me.transform.position, other.position) < 1f; }, 600));
            GameHarness.Wait(30);
            Assert.Equal(1, ServerRole().DldFails);
            Assert.False(GameHarness.server.ArenaRole(rival.Id).DldDead);
        }
    }

    // ---- helpers ----

    // A new user's role in the city goes to the war from the world map; its character there.
    static GameObject EnterTheWar(string name)
    {
        GameHarness.EnterMainCity(name);
        GameHarness.TapMenu("CityMap");
        GameHarness.Tap(GameHarness.Window(36).transform, "Map2");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        GameObject me = null;
        Assert.True(GameHarness.RunUntil(delegate
        {
            me = GameObject.FindWithTag("Player");
            return Application.loadedLevelName == DragonBoatScene.Name && me != null && DLDUIManager.Instance() != null;
        }, 600));
        return me;
    }

    // A floor tap there, and the walk.
    static void Walk(GameObject me, Vector3 spot)
    {
        GameHarness.TapFloor(spot);
        Assert.True(GameHarness.RunUntil(delegate { return Vector3.Distance(me.transform.position, spot) < 0.5f; }, 600));
        GameHarness.Wait(1);
    }

    // Another player's phone whose role comes into the war; the game shows it there.
    static OtherPlayer Rival(string name)
    {
        OtherPlayer rival = new OtherPlayer(name);
        rival.EnterScene(GameServer.DragonBoatSceneId);
        Assert.True(GameHarness.RunUntil(delegate { return Pve_Mgr.Instance().GetPlayerById(rival.Id) != null; }, 300));
        // a frame for its Player.Start (idle; until then it counts as attacking)
        GameHarness.Wait(1);
        return rival;
    }

    static RoleState ServerRole()
    {
        return GameHarness.server.ArenaRole(Person_RoleInfo.Instance().Id);
    }

    // the player walks up to one of the war's NPCs and taps it (one NPC in 2 seconds); it answers with its
    // function (1801 JSON)
    static void Talk(int npcId)
    {
        Assert.True(GameHarness.RunUntil(delegate { return Pve_Mgr.Instance().GetNpcById(npcId) != null; }, 500));
        Transform npc = Pve_Mgr.Instance().GetNpcById(npcId);
        GameObject.FindWithTag("Player").transform.position = npc.position + new Vector3(1f, 0f, 0f);
        GameHarness.Wait(60);
        GameHarness.Tap(npc.gameObject);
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
}
