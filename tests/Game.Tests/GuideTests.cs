using UnityEngine;
using Xunit;

// NG. Guides, as the main screen shows them: a menu window locked until its task is accepted, the task guides
// (every accepted task points at the skill button; the dungeon task's kid tells its lines when the screen comes
// up) and the main-screen guide of the accepted main task. Guide row 1 ties task 1002 to FubenFirstGuide; row
// 11000 locks UI 72 until task 1003 is accepted.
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

    // The main screen comes up again in the task's dungeon.
    [Fact]
    public void TheMainScreenKidTellsTheDungeonTaskWhenTheScreenComesUp()
    {
        GameHarness.EnterMainCity("引路人");
        Accept("引路人", 1002, 1001);
        Sence_RequestServer.Instance().SenceChange(100001);
        Assert.True(GameHarness.RunUntil(delegate { return Application.loadedLevelName == "Fuben01" && GameObject.Find("GuideKid(Clone)") != null; }, 600));
        RalmeviaGuideKidShow kid = GameObject.Find("GuideKid(Clone)").GetComponent<RalmeviaGuideKidShow>();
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

        GameHarness.TapMenu("OpenDungeon");
        Assert.Equal(0, dungeon.Find("Arrow").childCount);
        Assert.True(MenuButton("TeamUI").collider.enabled);
    }
}
