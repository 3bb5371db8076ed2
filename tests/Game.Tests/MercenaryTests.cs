using UnityEngine;
using Xunit;

// Mercenaries: recruiting in the tavern's window, the mercenaries' window and its panels.
[Collection("Game")]
public class MercenaryTests
{
    static Home_PlayerDataManage Home()
    {
        return Home_PlayerDataManage.getInstance();
    }

    // UI 50 from the tavern in the own home
    static Home_WineUI Tavern()
    {
        if (!Home_Ctr.IsAtSelfHome())
        {
            SkillHome.GoHome();
        }
        GameHarness.Tap(Home_Ctr.Instance(), "JiuGuan");
        Assert.True(SkillHome.Until(delegate { return Home_WineUI.Instance() != null; }));
        return Home_WineUI.Instance();
    }

    // the one mercenary a new role holds (the windows show it first)
    static Home_SoldierInfo Held()
    {
        Assert.Equal(1, Home().getAllSoldierInfos().Count);
        return Home().getAllSoldierInfos()[0];
    }

    // UI 92 from the home screen's button (the main screen's one needs its helper, ZhuJieMianGuide)
    static Home_MercenaryUI Mercenaries()
    {
        if (!Home_Ctr.IsAtSelfHome())
        {
            SkillHome.GoHome();
        }
        GameHarness.Tap(Home_MainUI.Instance().soldierButton);
        Assert.True(SkillHome.Until(delegate { return Home_MercenaryUI.Instance() != null; }));
        return Home_MercenaryUI.Instance();
    }

    static Home_MultiRecruit MultiRecruitWindow()
    {
        return (Home_MultiRecruit)Object.FindObjectOfType(typeof(Home_MultiRecruit));
    }

    // The free general recruit shows the mercenary and starts its cooldown; the next one, still
    // cooling down, costs 10 diamonds.
    [Fact]
    public void AFreeRecruitStartsItsCooldownAndTheNextCostsDiamonds()
    {
        SkillHome.Enter("佣兵甲");
        Home_WineUI wine = Tavern();
        GameHarness.Tap(wine, "Recruit1");
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 2 && wine.recruitMerPanel.activeSelf; }));
        Home_SoldierInfo mer = Home().getAllSoldierInfos()[1];
        Assert.StartsWith(mer.name, wine.recruitMerName.text);
        Assert.Equal(4, Person_RoleInfo.Instance().generalRecruitCount);
        Assert.True(Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(-1000));
        GameHarness.Tap(wine, "RecruitMer/CloseBtn");

        GameHarness.Tap(wine, "Recruit1");
        Assert.True(SkillHome.Until(delegate { return GameHarness.Dialog() != null; }));
        Assert.Equal("招募处于冷却中\n是否花费10钻石立即招募", GameHarness.Dialog().message.text);
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 3 && Person_RoleInfo.Instance().diamond == 90; }));
    }

    // What a new login gets: the role record with the recruit times, the server time (2), which
    // queues the cooldowns (MsgGenerate), and the list (1208).
    [Fact]
    public void TheMercenariesAndRecruitCooldownsComeBackAtLogin()
    {
        RoleState role = SkillHome.Enter("佣兵乙");
        GameHarness.Tap(Tavern(), "Recruit2");
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 2; }));

        Home_BuildingUpQueue.getIntance().clearAllPlayerBuildingUpQueue();
        Home().clearAllSoldierInfo();
        GameHarness.server.PushLoginData(role);
        Assert.True(SkillHome.Until(delegate
        {
            return Home().getAllSoldierInfos().Count == 2 && Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(-1001);
        }));
        Assert.Equal(role.GoodRecruitNext, Person_RoleInfo.Instance().goodRecruitNextTime);
        Assert.False(Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(-1000));
    }

    // The tavern's recruit of ten (recruit_multi_mercenary_count) for 45 diamonds opens UI 108
    // with an egg each; a tap on an egg swings the hammer, breaks the egg and shows the mercenary's head.
    [Fact]
    public void SeveralAreRecruitedAtOnceAndTheirEggsBroken()
    {
        SkillHome.Enter("佣兵丙");
        GameHarness.Tap(Tavern(), "MultiRecruit");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 11 && Person_RoleInfo.Instance().diamond == 55 && MultiRecruitWindow() != null; }));
        Assert.Equal(10, MultiRecruitWindow().parentGrid.transform.childCount);

        EggScript egg = MultiRecruitWindow().parentGrid.transform.GetChild(0).GetComponent<EggScript>();
        Assert.False(egg.headObj.activeSelf);
        Assert.Equal("monster_201", egg.merheadSp.spriteName);
        GameHarness.Tap(egg.gameObject);
        Assert.True(egg.hammerRotateCenter.activeSelf);
        Assert.True(SkillHome.Until(delegate { return egg.headObj.activeSelf; }));
        Assert.Equal("egg02", egg.egg.spriteName);
        Assert.False(egg.egg.transform.parent.gameObject.activeSelf);
    }

    // The window lists the mercenaries and shows the first one's info; a tap on another shows
    // its own; its main skill's tip; the talent tab; the inheritance tab is only a notice.
    [Fact]
    public void TheMercenariesWindowShowsTheOneTappedOnItsPanels()
    {
        SkillHome.Enter("佣兵寅");
        Home_WineUI wine = Tavern();
        GameHarness.Tap(wine, "Recruit1");
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 2; }));
        GameHarness.Tap(wine, "Recruit2");
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 3; }));
        GameHarness.Tap(wine, "CloseBtn");
        Home_MercenaryUI ui = Mercenaries();
        Home_MercenaryItem first = ui.leftMerGrid.transform.GetChild(0).GetComponent<Home_MercenaryItem>();
        Home_MercenaryItem second = ui.leftMerGrid.transform.GetChild(1).GetComponent<Home_MercenaryItem>();
        Assert.Equal("selected", first.bgSprite.spriteName);
        Assert.Equal("等级：1", ui.inforStateLabels[0].text);
        Assert.Contains("气血：" + first.GetItemInfor().hp, ui.inforStateLabels[1].text);
        Assert.Equal("0/50", ui.inforWuhunLabel.text);
        Assert.Equal(1, ui.inforModelParent.childCount);
        Assert.False(ui.tagBtns[0].isEnabled);

        GameHarness.Tap(second.gameObject);
        Assert.Equal("unselected", first.bgSprite.spriteName);
        Assert.Equal("selected", second.bgSprite.spriteName);
        Assert.Contains("气血：" + second.GetItemInfor().hp, ui.inforStateLabels[1].text);
        GameHarness.Tap(ui.inforSkills[0].gameObject);
        Assert.Equal(second.GetItemInfor().mainSkillId, Home_MercenarySkillTooltipp.mskill.ID);

        GameHarness.Tap(ui.tagBtns[1].gameObject);
        Assert.True(ui.merTalentPanel.activeSelf);
        Assert.False(ui.merInforPanel.activeSelf);
        Assert.Equal("1", ui.talentMerLevel.text);
        Assert.Equal("100/" + Person_RoleInfo.Instance().gold, ui.talentCostGold.text);

        GameHarness.Tap(ui, "SelectedInheritancePanel");
        Assert.True(SkillHome.Until(delegate { return ShopTests.Prompted("此功能尚未开启，敬请期待"); }));
        Assert.True(ui.merTalentPanel.activeSelf);
    }

    // The level-up dialog offers the levels the soul points pay for (level 1 needs 50, level 2 100:
    // one of 100), refuses two typed in, and raises one.
    [Fact]
    public void AMercenaryLevelsUpWithSoulPoints()
    {
        RoleState role = SkillHome.Enter("佣兵丁");
        Home_SoldierInfo mer = Held();
        SkillHome.Update(role, delegate { role.Level = 5; role.Wuhun = 100; });
        Home_MercenaryUI ui = Mercenaries();
        GameHarness.Tap(ui, "InforPanel/StartLevelUp");
        Assert.Equal("1", ui.inforUpDialogInput.label.text);
        ui.inforUpDialogInput.label.text = "2";
        GameHarness.Tap(ui, "InforPanel/LevelUpDialog/Submit");
        Assert.True(SkillHome.Until(delegate { return ShopTests.Prompted("输入数量过大"); }));
        Assert.Equal("1", ui.inforUpDialogInput.label.text);

        GameHarness.Tap(ui, "InforPanel/LevelUpDialog/DoLevelUp");
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).level == 2 && Person_RoleInfo.Instance().wuhunCounts == 50; }));
        Assert.True(SkillHome.Until(delegate { return ui.inforStateLabels[0].text == "等级：2"; }));
    }

    // A mercenary converted into 50 soul points leaves the list.
    [Fact]
    public void AMercenaryBecomesSoulPoints()
    {
        SkillHome.Enter("佣兵戊");
        Home_SoldierInfo mer = Held();
        Home_MercenaryUI ui = Mercenaries();
        GameHarness.Tap(ui, "InforPanel/ConvertToWuhun");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id) == null && Person_RoleInfo.Instance().wuhunCounts == 50; }));
        Assert.True(SkillHome.Until(delegate { return ui.leftMerGrid.transform.childCount == 0; }));
        Assert.Equal("--/--", ui.inforWuhunLabel.text);
    }

    // The skill dialog learns a random mercenary skill for diamonds and shows it.
    [Fact]
    public void AMercenaryLearnsASkillForDiamonds()
    {
        SkillHome.Enter("佣兵己");
        Home_SoldierInfo mer = Held();
        Home_MercenaryUI ui = Mercenaries();
        GameHarness.Tap(ui, "InforPanel/StartStudySkill");
        Assert.Equal("点击刷新学习技能", ui.inforSDSkillName.text);
        GameHarness.Tap(ui, "InforPanel/SkillDialog/StudySkill");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).subSkillId == 4102; }));
        Assert.True(SkillHome.Until(delegate { return ui.inforSDSkillName.text == QJFile.Instance().GetFSkill(4102).name; }));
    }

    // A bone item from the star panel raises the gengu towards the second star (2*2*15 + 2*100);
    // with none, its button offers it from the shop (commodity 4001 - 373).
    [Fact]
    public void BoneItemsRaiseTheGengu()
    {
        SkillHome.Enter("佣兵庚");
        Home_SoldierInfo mer = Held();
        Home_MercenaryUI ui = Mercenaries();
        GameHarness.Tap(ui, "SelectMerStarPanel");
        Transform bone = ui.starConItemGrid.transform.GetChild(0);
        GameHarness.Tap(bone.Find("Image Button_xuexi").gameObject);
        Shop_UI_Show buy = GameHarness.Window(74).GetComponent<Shop_UI_Show>();
        Assert.Equal("根骨丹", buy.buyItemName.text);
        GameHarness.Tap(buy, "BuyBtn");
        Assert.True(SkillHome.Until(delegate { return Item_Mgr.Instance().getItemCountByID(4001) == 1; }));

        GameHarness.Tap(bone.Find("Image Button_xuexi").gameObject);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).gengu == 10; }));
        Assert.True(SkillHome.Until(delegate { return ui.starConLabel.text == "10/260"; }));
    }

    // The loyalty dialog feeds a wine bought in the shop (+10), then buys 20 for 10 diamonds.
    [Fact]
    public void LoyaltyIsFedWithWineOrBought()
    {
        SkillHome.Enter("佣兵辛");
        ShopTests.Buy(4002, 1);
        Home_SoldierInfo mer = Held();
        Home_MercenaryUI ui = Mercenaries();
        GameHarness.Tap(ui, "InforPanel/StartFeedLoyalty");
        GameHarness.Tap(ui, "InforPanel/LoyaltyDialog/DoFeedLoyalty");
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).loyalty == 70; }));

        GameHarness.Tap(ui, "InforPanel/LoyaltyDialog/BuyLoyalty");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).loyalty == 90 && Person_RoleInfo.Instance().diamond == 90; }));
        Assert.True(SkillHome.Until(delegate { return ui.inforLoyaltyLabel.text == "90/100"; }));
    }

    // The talent panel refreshes the aptitude for gold and diamonds; discarded it goes back, kept
    // it stays.
    [Fact]
    public void TheAptitudeIsRefreshedThenKeptOrDiscarded()
    {
        RoleState role = SkillHome.Enter("佣兵壬");
        Home_SoldierInfo mer = Held();
        int old = mer.zizhiHp;
        Home_MercenaryUI ui = Mercenaries();
        GameHarness.Tap(ui, "SelectMerTalentPanel");
        GameHarness.Tap(ui, "TalentPanel/Refresh/RefreshTalent");
        SkillHome.Yes();
        // the diamond box starts ticked: the better refresh
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).zizhiHp == old + 6 && ui.talentOkCancelObj.activeSelf; }));
        GameHarness.Tap(ui, "TalentPanel/OkCancel/UseOldState");
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).zizhiHp == old; }));

        GameHarness.Tap(ui, "TalentPanel/Refresh/RefreshTalent");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return ui.talentOkCancelObj.activeSelf; }));
        int kept = Home().getSoldierById(mer.id).zizhiHp;
        GameHarness.Tap(ui, "TalentPanel/OkCancel/UseNewState");
        GameHarness.Wait(20);
        Assert.Equal(kept, Home().getSoldierById(mer.id).zizhiHp);
        Assert.Equal(kept, role.Mercenaries[0].Zizhi[0]);

        // a refresh left open when the potential tab is chosen is kept, as the other tabs do
        GameHarness.Tap(ui, "TalentPanel/Refresh/RefreshTalent");
        SkillHome.Yes();
        Assert.True(SkillHome.Until(delegate { return ui.talentOkCancelObj.activeSelf; }));
        kept = Home().getSoldierById(mer.id).zizhiHp;
        GameHarness.Tap(ui, "SelectedPotentialPanel");
        Assert.True(SkillHome.Until(delegate { return role.Mercenaries[0].NewZizhi == null && role.Mercenaries[0].Zizhi[0] == kept; }));
    }

    // The potential panel's outer-attack button trains it with the potential item, whose count the
    // panel shows spent, up to the cap it shows (level 1 x growth 2); with none, it offers the item from
    // the shop (commodity 153).
    [Fact]
    public void PotentialIsTrainedWithItsItem()
    {
        SkillHome.Enter("佣兵癸");
        Home_SoldierInfo mer = Held();
        Home_MercenaryUI ui = Mercenaries();
        GameHarness.Tap(ui, "SelectedPotentialPanel");
        GameHarness.Tap(ui, "PotentialPanel/2");
        Shop_UI_Show buy = GameHarness.Window(74).GetComponent<Shop_UI_Show>();
        Assert.Equal("潜力丹", buy.buyItemName.text);
        GameHarness.Tap(buy, "BuyBtn");
        Assert.True(SkillHome.Until(delegate { return Item_Mgr.Instance().getItemCountByID(4003) == 1; }));

        GameHarness.Tap(ui, "PotentialPanel/2");
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).atkPotential == 2; }));
        Assert.True(SkillHome.Until(delegate { return ui.waiGongLabels[0].text == "2"; }));
        Assert.Equal("2", ui.waiGongLabels[1].text);
        Assert.Equal("0", ui.potentialItemCount.text);
    }

    // At the cap the answer is "full", and the item is kept
    [Fact]
    public void PotentialAtItsCapIsRefusedAsFull()
    {
        SkillHome.Enter("佣兵子");
        Home_SoldierInfo mer = Held();
        BagTests.Give(4003, 2);
        Home_MercenaryUI ui = Mercenaries();
        GameHarness.Tap(ui, "SelectedPotentialPanel");
        GameHarness.Tap(ui, "PotentialPanel/2");
        Assert.True(SkillHome.Until(delegate { return ui.potentialItemCount.text == "1"; }));
        GameHarness.Tap(ui, "PotentialPanel/2");
        Assert.True(SkillHome.Until(delegate { return TeamTests.Tip() == "潜力值已达到最大"; }));
        Assert.Equal(2, Home().getSoldierById(mer.id).atkPotential);
        Assert.Equal("1", ui.potentialItemCount.text);
    }

    // The tenth level lets a second mercenary fight (1224).
    [Fact]
    public void TheTenthLevelLetsASecondMercenaryFight()
    {
        RoleState role = SkillHome.Enter("佣兵丑");
        Assert.Equal(1, Person_RoleInfo.Instance().haveSoldierCounts);
        GameHarness.server.GiveExp(role, 4500);
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().haveSoldierCounts == 2; }));
        Assert.Equal(10, Person_RoleInfo.Instance().level);
    }
}
