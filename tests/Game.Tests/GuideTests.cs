using UnityEngine;
using Xunit;

// Guides, as the main screen shows them: a menu window locked until its task is accepted, the task guides
// (an accepted task with no guide row points at the skill button; the dungeon task's kid tells its lines when the
// screen's side comes up) and the main-screen guide of the accepted main task; the guides of the windows its icons
// open. Guide row 1 ties task 1002 to FubenFirstGuide (the dungeon window's guide); row 11000 ties 1003 to the
// ranking's guide and locks UI 72 until 1003 is accepted; row 11001 ties 1000 to the formation window's hand.
[Collection("Game")]
public class GuideTests
{
    // The main tasks before it done on the server, then the task accepted as the NPC's dialog accepts it.
    static void Accept(string name, int taskId, params int[] done)
    {
        RoleState role = GameHarness.server.FindRoleByName(name);
        foreach (int id in done)
        {
            role.DoneTasks[id] = 1L;
        }
        Task_RequestServer.AcceptTask(taskId);
        Assert.True(GameHarness.RunUntil(delegate { return TaskMgr.Instance().GetTaskByTaskID(taskId).hasAccept; }, 300));
    }

    static string PromptText()
    {
        GameObject prompt = GameObject.Find("PromptMessage(Clone)");
        return prompt == null ? null : prompt.GetComponent<PromptMessage>().messageLabel.text;
    }

    static Transform MenuButton(string handler)
    {
        return CreateSecondaryUI.Instance().transform.Find("AnchorBottom/Menu/" + handler);
    }

    [Fact]
    public void AMenuWindowStaysLockedUntilItsTaskIsAccepted()
    {
        GameHarness.EnterMainCity("引路人");
        GameHarness.TapMenu("openStrength");
        Assert.Equal("亲，您需要完成主线任务才可激活此功能！", PromptText());

        Accept("引路人", 1003, 1001, 1002);
        Assert.True(GameHarness.RunUntil(delegate { return PromptText() == null; }, 1000));
        GameHarness.TapMenu("openStrength");
        Assert.Null(PromptText());
    }

    [Fact]
    public void AnAcceptedTaskOpensTheMenuAndPointsAtTheSkillButton()
    {
        GameHarness.EnterMainCity("引路人");
        Assert.False(MainCityUIShow.Instance().isMenuOpen);
        Accept("引路人", 1001);
        Assert.True(GameHarness.RunUntil(delegate { return GameObject.Find("GuideArrow(Clone)") != null; }, 200));
        Assert.True(MainCityUIShow.Instance().isMenuOpen);
        Assert.Equal("GuideLayer(Clone)", GameObject.Find("GuideArrow(Clone)").transform.parent.name);

        GameHarness.TapMenu("FightSkill");
        Assert.Null(GameObject.Find("GuideArrow(Clone)"));
        Assert.Null(GameHarness.Window(109));
    }

    // The main screen's side comes up again after a fight in the task's dungeon (the screen is the sign-in's).
    [Fact]
    public void TheMainScreenKidTellsTheDungeonTaskWhenTheScreenComesUp()
    {
        GameHarness.EnterMainCity("引路人");
        Accept("引路人", 1002, 1001);
        Sence_RequestServer.Instance().SenceChange(100001);
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && Pve_Mgr.Instance().GetAllMonsters().Count > 0; }, 600));
        Assert.Null(GameObject.Find("GuideLayer(Clone)/GuideKid(Clone)"));
        // a fight hides the screen's side; the player then stands back where he came in, away from the others
        Transform player = GameObject.FindWithTag("Player").transform;
        Vector3 entry = player.position;
        BattleTests.Touch(Pve_Mgr.Instance().GetAllMonsters()[0]);
        Assert.True(GameHarness.RunUntil(delegate { return !CreateSecondaryUI.Instance().transform.Find("AnchorRight").gameObject.activeSelf; }, 300));
        player.position = entry;
        Assert.True(GameHarness.RunUntil(delegate { return GameObject.Find("GuideLayer(Clone)/GuideKid(Clone)") != null; }, 3000));
        RalmeviaGuideKidShow kid = GameObject.Find("GuideLayer(Clone)/GuideKid(Clone)").GetComponent<RalmeviaGuideKidShow>();
        Assert.Equal("GuideLayer(Clone)", kid.transform.parent.name);
        Assert.True(GameHarness.RunUntil(delegate { return kid.text == "点击赵铁匠进入竹林小径"; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return kid.text == "击败山贼后回来复命"; }, 500));
        Assert.True(GameHarness.RunUntil(delegate { return kid == null; }, 300));
        Assert.Null(GameHarness.Window(109));
    }

    [Fact]
    public void TheMainTaskPointsAtItsIconAndLocksTheOthersUntilItIsTapped()
    {
        GameHarness.EnterMainCity("引路人");
        Accept("引路人", 1002, 1001);
        Transform dungeon = MenuButton("OpenDungeon");
        RalmeviaGuideKidShow kid = dungeon.Find("Kid").GetComponentInChildren<RalmeviaGuideKidShow>();
        Assert.True(GameHarness.RunUntil(delegate { return kid.chatLabel.text == "恭喜激活了【副本】"; }, 300));
        Assert.False(MenuButton("TeamUI").collider.enabled);
        Assert.True(GameHarness.RunUntil(delegate { return dungeon.Find("Arrow").childCount == 1; }, 300));
        // the task's own guide row names no accept guide, so the skill button gets no arrow
        Assert.Null(GameObject.Find("GuideLayer(Clone)/GuideArrow(Clone)"));

        GameHarness.TapMenu("OpenDungeon");
        Assert.Equal(0, dungeon.Find("Arrow").childCount);
        Assert.True(MenuButton("TeamUI").collider.enabled);
    }

    static bool Until(System.Func<bool> condition)
    {
        return GameHarness.RunUntil(delegate { return condition(); }, 600);
    }

    // The main screen's guide has pointed at the icon and let it be tapped.
    static void TapGuidedIcon(string handler)
    {
        Transform icon = MenuButton(handler);
        Assert.True(Until(delegate { return icon.collider.enabled && icon.Find("Arrow").childCount == 1; }));
        GameHarness.TapMenu(handler);
    }

    [Fact]
    public void TheDungeonWindowsGuideTellsItsLinesMarksStartAndEndsWhenTheDungeonStarts()
    {
        GameHarness.EnterMainCity("副本向导");
        // a tap on the floor (once the camera follows the player) puts the marker there
        GameHarness.Wait(30);
        Input.mousePositionValue = Camera.main.WorldToScreenPoint(new Vector3(5f, 0f, 6f));
        GameHarness.Tap(GameObject.FindWithTag("Floor"));
        Assert.Equal(6f, GameObject.FindWithTag("Game").GetComponent<Input_Click>().GetPoint().position.z, 1);

        Accept("副本向导", 1002, 1001);
        TapGuidedIcon("OpenDungeon");
        Transform window = GameHarness.Window(64).transform;
        RalmeviaGuideKidShow kid = window.GetComponentInChildren<RalmeviaGuideKidShow>();
        Assert.True(Until(delegate { return kid.chatLabel.text == "点击赵铁匠进入竹林小径"; }));
        Assert.True(Until(delegate { return kid.chatLabel.text == "击败山贼后回来复命"; }));
        Transform start = window.Find("StartBtn");
        Assert.True(Until(delegate { return start.Find("MarkSpot").childCount == 1; }));
        Assert.False(window.Find("CloseBtn").collider.enabled);

        // the tap ends the guide (UI 89, before the dungeon's scene replaces the screen) and enters the dungeon
        Assert.True(start.collider.enabled);
        start.gameObject.SendMessage("OnClick");
        Assert.NotNull(GameHarness.Window(89));
        Assert.True(Until(delegate { return Application.loadedLevelName == "Fuben01"; }));
    }

    // The mercenary the hand drags in is the one a new role holds (its record counts one).
    [Fact]
    public void TheFormationWindowsHandDragsAMercenaryInUntilOneIsPlaced()
    {
        GameHarness.EnterMainCity("布阵向导");
        Assert.Equal(1, Person_RoleInfo.Instance().haveSoldierCounts);
        Assert.Equal(1, Home_PlayerDataManage.getInstance().getAllSoldierInfos().Count);
        Home_SoldierInfo mercenary = Home_PlayerDataManage.getInstance().getAllSoldierInfos()[0];
        Accept("布阵向导", 1000);
        TapGuidedIcon("TeamUI");
        TeamControl team = GameHarness.Window(2).GetComponent<TeamControl>();
        AddZhenfaPosUIGuide guide = team.GetComponent<AddZhenfaPosUIGuide>();
        Assert.True(guide.effectObj.activeSelf);
        Assert.False(guide.closeBtn.collider.enabled);
        Assert.True(Until(delegate { return guide.moveGuide.hand.enabled; }));

        TeamTests.Drop(TeamTests.Row(team, mercenary.id).transform.FindChild("TeamList/TeamHead/ItemP"),
            team.rightSelectedmatrix[0].transform.FindChild("1/ItemP"));
        Assert.True(Until(delegate { return mercenary.matrixIndex == 1; }));
        Assert.False(guide.moveGuide.hand.enabled);
        Assert.True(guide.closeBtn.collider.enabled);
    }

    // A visit during another task does not use up the ranking's once-only guide.
    [Fact]
    public void TheRankingsGuideShowsWhileItsTaskIsOnEvenAfterAVisitDuringAnother()
    {
        GameHarness.EnterMainCity("战神向导");
        Accept("战神向导", 1001);
        GameHarness.TapMenu("BattleTopUI");
        Assert.Null(GameHarness.Window(82).GetComponentInChildren<RalmeviaGuideKidShow>());
        GameHarness.Tap(GameHarness.Window(82).transform, "CloseBtn");
        GameHarness.TapMenu("TaskPanel");
        GameHarness.Tap(GameHarness.Window(28).GetComponent<Task_Control>(), "GiveUpBtn");
        Assert.False(TaskMgr.Instance().GetTaskByTaskID(1001).hasAccept);

        Accept("战神向导", 1003, 1001, 1002);
        TapGuidedIcon("BattleTopUI");
        RalmeviaGuideKidShow kid = GameHarness.Window(82).GetComponentInChildren<RalmeviaGuideKidShow>();
        Assert.True(Until(delegate { return kid.chatLabel.text == "战神榜每日可挑战，胜者有赏"; }));
        Assert.True(Until(delegate { return GameHarness.Window(89) != null; }));
    }
}
