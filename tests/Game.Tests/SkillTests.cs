using UnityEngine;
using Xunit;

// Skills and heart-law (心法): the skill list, the skill window and its jobs, the heart-law window.
[Collection("Game")]
public class SkillTests
{
    static Skill_Dat Skill(int id)
    {
        return Skill_Mgr.Instance().GetSkillDataById(id) as Skill_Dat;
    }

    // UI 3 from the main screen's button, and its list's row of the camp's skill (slot 500)
    static Skill_Slot OpenSkills()
    {
        GameHarness.TapMenu("FightSkill");
        Assert.True(SkillHome.Until(delegate { return Skill_GUI.Instance() != null && Skill_GUI.Instance().parent.GetComponentInChildren<Skill_Slot>() != null; }));
        return Skill_GUI.Instance().parent.GetComponentInChildren<Skill_Slot>();
    }

    [Fact]
    public void TheSkillListArrivesAtLogin()
    {
        RoleState role = SkillHome.Enter("技能甲");
        // the common attack in the first gift slot, the camp's skill in the first heart-law slot
        Assert.Equal(1, Skill(1000).CurLevel);
        Assert.Contains(100, Skill(1000).slots);
        Assert.Contains(500, Skill(10001 + role.Camp * 100).slots);
    }

    // The row's upgrade button, greyed while the role's level is too low; level 2 of the camp's skill
    // (伏魔棍法) needs two 武学残页 (StudySkill): with one held, the other is offered for 10 diamonds, and the upgrade
    // takes the one held; the row shows the new level.
    [Fact]
    public void ASkillIsUpgradedFromItsRowWithTheBooksShortPaidInDiamonds()
    {
        RoleState role = SkillHome.Enter("技能乙");
        Skill_Slot row = OpenSkills();
        Assert.False(row.upbutton.collider.enabled);

        SkillHome.Update(role, delegate { role.Level = 2; role.SkillPoints = 120; });
        BagTests.Give(3301, 1);
        GameHarness.TapMenu("FightSkill");
        row = OpenSkills();
        GameHarness.Tap(row.upbutton);
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null; }));
        Assert.Equal("技能书不足，是否用 10钻石代替?", GameHarness.Dialog().message.text);
        SkillHome.Yes();
        Skill_Dat heart = Skill(10001 + role.Camp * 100);
        Assert.True(SkillHome.Until(delegate { return heart.CurLevel == 2; }));
        GameHarness.Wait(10);
        Assert.Equal(90, Person_RoleInfo.Instance().diamond);
        Assert.Equal(0, Item_Mgr.Instance().getItemCountByID(3301));
        Assert.Equal(heart.name + "[2/" + heart.GetMaxLevel() + "]", row.nameAndLevel.text);
    }

    // With fewer diamonds than the books short cost, the offer's "yes" sends the player to recharge
    [Fact]
    public void TooFewDiamondsForTheBooksLeaveTheSkillAsItWas()
    {
        RoleState role = SkillHome.Enter("技能辛");
        SkillHome.Update(role, delegate { role.Level = 2; role.SkillPoints = 120; role.Diamond = 10; });
        Skill_Slot row = OpenSkills();
        GameHarness.Tap(row.upbutton);
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null; }));
        Assert.Equal("技能书不足，是否用 20钻石代替?", GameHarness.Dialog().message.text);
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null && GameHarness.Dialog().message.text == "您的钻石不足，请前往充值"; }));
        Assert.Equal(1, Skill(10001 + role.Camp * 100).CurLevel);
        Assert.Equal(10, Person_RoleInfo.Instance().diamond);
    }

    // The camp's skill dropped on the bar's first slot; closing the window saves the bar, which the
    // next skill list brings back.
    [Fact]
    public void TheSkillBarIsSavedWhenTheWindowCloses()
    {
        RoleState role = SkillHome.Enter("技能丁");
        Skill_Slot row = OpenSkills();
        Skill_GUI.Instance().Eslots[0].SendMessage("OnDrop", row.gameObject);
        GameHarness.Tap(Skill_GUI.Instance(), "CloseBtn");
        Assert.True(SkillHome.Until(delegate { return role.SkillBar.Count == 1; }));

        Skill_Mgr.Instance().clearForReset();
        Person_RequestServer.QuerySkill();
        Assert.True(SkillHome.Until(delegate { return Skill_Mgr.Instance().GetSkillData(1) != null; }));
        Assert.Equal(10001 + role.Camp * 100, ((Skill_Dat)Skill_Mgr.Instance().GetSkillData(1)).Id);
    }

    // One-click carry puts the learned camp's skill on the bar, the chart's skill (铁布衫) kept off
    [Fact]
    public void OneClickCarryLeavesTheChartsSkillOff()
    {
        RoleState role = SkillHome.Enter("技能己");
        role.Skills[1100] = 1;
        Skill_Mgr.Instance().clearForReset();
        Person_RequestServer.QuerySkill();
        Assert.True(SkillHome.Until(delegate { return Skill(1100) != null && Skill(1100).CurLevel == 1; }));
        OpenSkills();
        GameHarness.Tap(Skill_GUI.Instance(), "SkillPanel/Fetch");
        Assert.True(SkillHome.Until(delegate { return role.SkillBar.Count == 1; }));
        Assert.Equal(10001 + role.Camp * 100, role.SkillBar[1]);
    }

    // A locked slot of the bar asks for VIP 4 first; at VIP 4 it opens for diamonds.
    [Fact]
    public void ALockedBarSlotIsOpenedAtVip4()
    {
        RoleState role = SkillHome.Enter("技能戊");
        OpenSkills();
        Skill_Slot second = Skill_GUI.Instance().Eslots[1];
        Assert.True(second.IsLock);
        GameHarness.Tap(second.gameObject);
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null; }));
        Assert.Equal("对不起，您还未成为VIP4级用户,赶紧去充值体验吧!", GameHarness.Dialog().message.text);
        GameHarness.Tap(GameHarness.Dialog().cancelButton.gameObject);

        SkillHome.Update(role, delegate { role.VipLevel = 4; role.Diamond = 300; });
        GameHarness.Tap(second.gameObject);
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().skillSlotCount == 2 && !second.IsLock; }));
        Assert.Equal(200, Person_RoleInfo.Instance().diamond);
    }

    // A specialist point bought (VIP 5, 100 diamonds), spent on the selected skill, and the
    // specialisation reset for 100 diamonds.
    [Fact]
    public void ASpecialistPointIsBoughtUsedAndReset()
    {
        RoleState role = SkillHome.Enter("技能己");
        SkillHome.Update(role, delegate { role.VipLevel = 5; role.Diamond = 300; });
        Skill_Slot row = OpenSkills();
        GameHarness.Tap(Skill_GUI.Instance(), "SkillPanel/Purchase");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().specialistPoint == 1 && Person_RoleInfo.Instance().diamond == 200; }));

        GameHarness.Tap(row.gameObject);
        GameHarness.Tap(Skill_GUI.Instance().specializeButton);
        Skill_Dat heart = Skill(10001 + role.Camp * 100);
        Assert.True(SkillHome.Until(delegate { return heart.isSpecialize; }));
        Assert.True(row.favoritor.enabled);

        GameHarness.Tap(Skill_GUI.Instance(), "SkillPanel/Reset");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().diamond == 100 && !heart.isSpecialize; }));
        Assert.False(row.favoritor.enabled);
    }

    // The chart tab lists the chart's skill (StudySkill category 6) and the page its next level
    // needs; with none in the bag its upgrade offers the page from the shop (commodity 154), bought
    // with gold; then the upgrade spends it.
    [Fact]
    public void TheChartsSkillIsUpgradedWithAPageBoughtFromIt()
    {
        SkillHome.Enter("图谱甲");
        OpenSkills();
        Skill_GUI ui = Skill_GUI.Instance();
        GameHarness.Tap(ui.skillTabs[1].gameObject);
        Assert.Equal("铁布衫", ui.skillBtns[0].text);
        Assert.Equal("等级： 0", ui.curLvLabel.text);
        Assert.Equal("0/1", ui.itemCount.text);
        GameHarness.Tap(ui, "ChartPanel/Up");
        Shop_UI_Show buy = GameHarness.Window(74).GetComponent<Shop_UI_Show>();
        Assert.Equal("武学残页", buy.buyItemName.text);
        int gold = Person_RoleInfo.Instance().gold;
        GameHarness.Tap(buy, "BuyBtn");
        Assert.True(SkillHome.Until(delegate { return ui.itemCount.text == "1/1"; }));
        Assert.Equal(gold - 50, Person_RoleInfo.Instance().gold);

        // the button takes one tap a second
        GameHarness.Wait(70);
        GameHarness.Tap(ui, "ChartPanel/Up");
        Assert.True(SkillHome.Until(delegate { return Skill(1100).CurLevel == 1 && Item_Mgr.Instance().getItemCountByID(3301) == 0; }));
        Assert.True(SkillHome.Until(delegate { return ui.curLvLabel.text == "等级： 1"; }));
        Assert.Equal("0/2", ui.itemCount.text);
    }

    // The lingxiu hall opens the heart-law window; its button, greyed while the role has too
    // little lingxiu, learns the next level with it.
    [Fact]
    public void AHeartLawIsUpgradedWithLingxiuFromItsWindow()
    {
        RoleState role = SkillHome.Enter("心法甲");
        int heart = 10001 + role.Camp * 100;
        SkillHome.Update(role, delegate { role.Level = 2; });
        GameHarness.Tap(CreateSecondaryUI.Instance(), "AnchorBottom/HomeBtn");
        Assert.True(SkillHome.Until(delegate { return Home_Ctr.IsAtSelfHome(); }));
        GameHarness.Tap(Home_Ctr.Instance(), "LingXiuDian");
        Assert.True(SkillHome.Until(delegate { return HeartGui.Instance() != null; }));
        // 110 lingxiu at hall level 1: floor(110 / 1.11) = 99
        Assert.Equal("所需灵修: 99", HeartGui.Instance().count_LX.text);
        Assert.False(HeartGui.Instance().up_btn_Des.isEnabled);

        // the window asks for no 武学残页 (its upgrade is a normal one); the lingxiu left is shown with the new level
        SkillHome.Update(role, delegate { role.SkillPoints = 120; });
        GameHarness.Tap(HeartGui.Instance(), "Grid/Heart1");
        GameHarness.Tap(HeartGui.Instance(), "Up");
        Assert.True(SkillHome.Until(delegate { return Skill(heart).CurLevel == 2; }));
        Assert.Equal("灵修: 21", HeartGui.Instance().lingxiuValue.text);
        // at the top level there is no next level: the window keeps its lines and its button goes grey
        Assert.True(SkillHome.Until(delegate { return !HeartGui.Instance().up_btn_Des.isEnabled; }));
        Assert.Equal(Skill(heart).GetLevel(2).Descript, HeartGui.Instance().currentDes.text);
    }

    // The main screen's button opens the skills of the role's camp; a tap on one shows its
    // details; the chart tab shows the chart; the button closes the window.
    [Fact]
    public void TheSkillWindowListsTheCampsSkillsAndShowsTheOneTapped()
    {
        RoleState role = SkillHome.Enter("技能庚");
        Skill_Slot row = OpenSkills();
        Skill_GUI ui = Skill_GUI.Instance();
        Assert.Single(ui.parent.GetComponentsInChildren<Skill_Slot>());
        Skill_Dat heart = Skill(10001 + role.Camp * 100);
        Assert.Equal(500, row.Slot);
        Assert.Equal(heart.name + "[1/" + heart.GetMaxLevel() + "]", row.nameAndLevel.text);

        GameHarness.Tap(row.gameObject);
        Assert.True(row.IsSelect());
        Assert.True(row.bg.activeSelf);
        Assert.Equal(heart.name, ui.Name.text);
        Assert.Equal("1", ui.cur_Level.text);
        Assert.Equal(heart.GetLevel(1).Descript, ui.describe.text);
        Assert.Equal(heart.GetLevel(2).Descript, ui.nextDescribe.text);

        GameHarness.Tap(ui.skillTabs[1].gameObject);
        Assert.False(ui.skillPanel.activeSelf);
        Assert.True(ui.chartPanel.activeSelf);
        GameHarness.Tap(ui.skillTabs[0].gameObject);
        Assert.True(ui.skillPanel.activeSelf);

        GameHarness.TapMenu("FightSkill");
        Assert.Null(Skill_GUI.Instance());
    }
}
