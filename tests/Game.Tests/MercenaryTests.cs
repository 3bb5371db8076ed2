using UnityEngine;
using Xunit;

// H. Mercenaries: recruiting, the list, levelling, soul points, skills, stars, loyalty, aptitude, potential.
[Collection("Game")]
public class MercenaryTests
{
    static Home_PlayerDataManage Home()
    {
        return Home_PlayerDataManage.getInstance();
    }

    // a role with one mercenary from the free general recruit
    static Home_SoldierInfo Recruited(RoleState role)
    {
        new Home_SendMessageHandler().addSoldier(1, 1);
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 1; }));
        return Home().getAllSoldierInfos()[0];
    }

    [Fact]
    public void AFreeRecruitStartsItsCooldownAndTheNextCostsDiamonds()
    {
        RoleState role = SkillHome.Enter("佣兵甲");
        Home_SoldierInfo mer = Recruited(role);
        Assert.Equal(1, mer.level);
        Assert.Equal(4, Person_RoleInfo.Instance().generalRecruitCount);
        Assert.True(Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(-1000));

        // still cooling down: a free one is refused, one for 10 diamonds is not
        new Home_SendMessageHandler().addSoldier(1, 1);
        GameHarness.Wait(20);
        Assert.Single(Home().getAllSoldierInfos());
        new Home_SendMessageHandler().addSoldier(1, 0);
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 2 && Person_RoleInfo.Instance().diamond == 90; }));
    }

    [Fact]
    public void TheMercenariesAndRecruitCooldownsComeBackAtLogin()
    {
        RoleState role = SkillHome.Enter("佣兵乙");
        new Home_SendMessageHandler().addSoldier(2, 1);
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 1; }));

        // what a new login gets: the role record with the recruit times, the server time (2), which
        // queues the cooldowns (MsgGenerate), and the list (1208)
        Home_BuildingUpQueue.getIntance().clearAllPlayerBuildingUpQueue();
        Home().clearAllSoldierInfo();
        GameHarness.server.PushLoginData(role);
        Assert.True(SkillHome.Until(delegate
        {
            return Home().getAllSoldierInfos().Count == 1 && Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(-1001);
        }));
        Assert.Equal(role.GoodRecruitNext, Person_RoleInfo.Instance().goodRecruitNextTime);
        Assert.False(Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(-1000));
    }

    [Fact]
    public void SeveralAreRecruitedAtOnce()
    {
        RoleState role = SkillHome.Enter("佣兵丙");
        new Home_SendMessageHandler().MultiRecruit();
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 5 && Person_RoleInfo.Instance().diamond == 55; }));
        // UI 108 shows one egg each
        Assert.Equal(5, MultiRecruitWindow().parentGrid.transform.childCount);
        SkillHome.Update(role, delegate { role.Diamond = 40; });
        new Home_SendMessageHandler().MultiRecruit();
        GameHarness.Wait(20);
        Assert.Equal(5, Home().getAllSoldierInfos().Count);
    }

    [Fact]
    public void AMercenaryLevelsUpWithSoulPoints()
    {
        RoleState role = SkillHome.Enter("佣兵丁");
        Home_SoldierInfo mer = Recruited(role);
        SkillHome.Update(role, delegate { role.Level = 5; role.Wuhun = 100; });
        // levels 1 and 2 need 50 and 100: 150 is more than 100
        new Home_SendMessageHandler().soldierLevelUp(mer.id, 2);
        GameHarness.Wait(20);
        Assert.Equal(1, mer.level);
        new Home_SendMessageHandler().soldierLevelUp(mer.id, 1);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).level == 2 && Person_RoleInfo.Instance().wuhunCounts == 50; }));
    }

    [Fact]
    public void AMercenaryBecomesSoulPoints()
    {
        RoleState role = SkillHome.Enter("佣兵戊");
        Home_SoldierInfo mer = Recruited(role);
        new Home_SendMessageHandler().soldierChangeWuhun(mer.id);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id) == null && Person_RoleInfo.Instance().wuhunCounts == 50; }));
        Assert.False(CGlobal.isHaveSameMsgId(1221));
    }

    [Fact]
    public void AMercenaryLearnsASkillForDiamonds()
    {
        RoleState role = SkillHome.Enter("佣兵己");
        Home_SoldierInfo mer = Recruited(role);
        new Home_SendMessageHandler().soldierStudySkill(mer.id);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).subSkillId == 4102; }));
        Assert.NotNull(QJFile.Instance().GetFSkill(4102));
        SkillHome.Update(role, delegate { role.Diamond = 0; });
        new Home_SendMessageHandler().soldierStudySkill(mer.id);
        new Home_SendMessageHandler().soldierSkillCount(mer.id);
        GameHarness.Wait(20);
        Assert.Equal(4102, Home().getSoldierById(mer.id).subSkillId);
    }

    [Fact]
    public void BoneItemsRaiseTheGengu()
    {
        RoleState role = SkillHome.Enter("佣兵庚");
        Home_SoldierInfo mer = Recruited(role);
        new Home_SendMessageHandler().soldierStarLevelUp(mer.id, 4001);
        GameHarness.Wait(20);
        Assert.Equal(0, Home().getSoldierById(mer.id).gengu);

        role.Items.Add(new BagItem(4001, 1, 1));
        new Home_SendMessageHandler().soldierStarLevelUp(mer.id, 4001);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).gengu == 10; }));
        Assert.Equal(10, QJFile.Instance().GetAllGenguAddItem()[0].probability);
    }

    [Fact]
    public void LoyaltyIsFedWithWineOrBought()
    {
        RoleState role = SkillHome.Enter("佣兵辛");
        Home_SoldierInfo mer = Recruited(role);
        role.Items.Add(new BagItem(4002, 2, 1));
        new Home_SendMessageHandler().soldierFeedLoyalty(mer.id, 2);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).loyalty == 120; }));

        new Home_SendMessageHandler().buyLoalty(mer.id);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).loyalty == 140 && Person_RoleInfo.Instance().diamond == 90; }));
    }

    [Fact]
    public void TheAptitudeIsRefreshedThenKeptOrDiscarded()
    {
        RoleState role = SkillHome.Enter("佣兵壬");
        Home_SoldierInfo mer = Recruited(role);
        int old = mer.zizhiHp;
        new Home_SendMessageHandler().soldierZizhiRefresh(mer.id, 0);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).zizhiHp == old + 3; }));
        new Home_SendMessageHandler().soldierZizhiOkCancel(0);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).zizhiHp == old; }));

        new Home_SendMessageHandler().soldierZizhiRefresh(mer.id, 1);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).zizhiHp == old + 6; }));
        new Home_SendMessageHandler().soldierZizhiOkCancel(1);
        GameHarness.Wait(20);
        Assert.Equal(old + 6, Home().getSoldierById(mer.id).zizhiHp);
        Assert.Equal(old + 6, role.Mercenaries[0].Zizhi[0]);
    }

    [Fact]
    public void PotentialIsTrainedWithItsItem()
    {
        RoleState role = SkillHome.Enter("佣兵癸");
        Home_SoldierInfo mer = Recruited(role);
        new Home_SendMessageHandler().UpSoldierPotential(mer.id, 2);
        GameHarness.Wait(20);
        Assert.Equal(0, Home().getSoldierById(mer.id).atkPotential);

        role.Items.Add(new BagItem(4003, 3, 1));
        new Home_SendMessageHandler().UpSoldierPotential(mer.id, 2);
        Assert.True(SkillHome.Until(delegate { return Home().getSoldierById(mer.id).atkPotential == 5; }));
        // level 1 holds 10 at most
        new Home_SendMessageHandler().UpSoldierPotential(mer.id, 2);
        new Home_SendMessageHandler().UpSoldierPotential(mer.id, 2);
        GameHarness.Wait(20);
        Assert.Equal(10, Home().getSoldierById(mer.id).atkPotential);
    }

    // H15: a tap on an egg of UI 108 swings the hammer, shakes and breaks the egg and shows the head.
    [Fact]
    public void AnEggBreaksToShowTheMercenary()
    {
        SkillHome.Enter("佣兵子");
        new Home_SendMessageHandler().MultiRecruit();
        Assert.True(SkillHome.Until(delegate { return MultiRecruitWindow() != null; }));
        EggScript egg = MultiRecruitWindow().parentGrid.transform.GetChild(0).GetComponent<EggScript>();
        Assert.False(egg.headObj.activeSelf);
        Assert.Equal("monster_201", egg.merheadSp.spriteName);

        egg.SendMessage("OnClick");
        Assert.True(egg.hammerRotateCenter.activeSelf);
        Assert.True(SkillHome.Until(delegate { return egg.headObj.activeSelf; }));
        Assert.Equal("egg02", egg.egg.spriteName);
        Assert.False(egg.egg.transform.parent.gameObject.activeSelf);
    }

    // H14: the tenth level lets a second mercenary fight (1224).
    [Fact]
    public void TheTenthLevelLetsASecondMercenaryFight()
    {
        RoleState role = SkillHome.Enter("佣兵丑");
        Assert.Equal(1, Person_RoleInfo.Instance().haveSoldierCounts);
        GameHarness.server.GiveExp(role, 4500);
        Assert.True(SkillHome.Until(delegate { return Person_RoleInfo.Instance().haveSoldierCounts == 2; }));
        Assert.Equal(10, Person_RoleInfo.Instance().level);
    }

    static Home_MultiRecruit MultiRecruitWindow()
    {
        return (Home_MultiRecruit)Object.FindObjectOfType(typeof(Home_MultiRecruit));
    }

    static UIImageButton ImageButton(GameObject parent, string name, GameObject target, string functionName)
    {
        UIImageButton button = Build.Button(parent, name, target, functionName).AddComponent<UIImageButton>();
        button.target = Build.Add<UISprite>(button.gameObject, "Background");
        button.normalSprite = "normal";
        button.disabledSprite = "disabled";
        return button;
    }

    static UILabel[] Labels(GameObject parent, string name, int count)
    {
        UILabel[] labels = new UILabel[count];
        for (int i = 0; i < count; i++)
        {
            labels[i] = Build.Label(parent, name + i, string.Empty);
        }
        return labels;
    }

    // UI 92, the mercenaries' window, as its prefab gives it: the list on the left (its row a prefab
    // of its own), the tabs, the info panel (model, soul points, stats, skills, loyalty, stars,
    // buttons) and the talent panel; the star and potential panels only as panels.
    public static void RegisterMercenaryWindow()
    {
        Frames.RegisterPrefab("A_NewUIPerfabs/Home_MercenaryUI", delegate
        {
            GameObject root = Build.Root("Home_MercenaryUI");
            root.AddComponent<MyUI_Id>().Id = 92;
            Home_MercenaryUI ui = root.AddComponent<Home_MercenaryUI>();
            ui.leftMerGrid = Build.Add<UIGrid>(root, "LeftList");
            ui.leftMerPrefab = Build.Prefab("MercenaryTests/Row");
            string[] tabs = { "SelectMerInforPanel", "SelectMerTalentPanel", "SelectMerStarPanel", "SelectedPotentialPanel", "SelectedInheritancePanel" };
            ui.tagBtns = new UIImageButton[4];
            for (int i = 0; i < tabs.Length; i++)
            {
                UIImageButton tab = ImageButton(root, tabs[i], root, tabs[i]);
                if (i < 4)
                {
                    ui.tagBtns[i] = tab;
                }
            }
            ui.merStarPanel = Build.Child(root, "StarPanel");
            ui.starStarParent = Build.Child(ui.merStarPanel, "Stars").transform;
            ui.merPotentialPanel = Build.Child(root, "PotentialPanel");

            GameObject infor = Build.Child(root, "InforPanel");
            ui.merInforPanel = infor;
            ui.inforModelParent = Build.Child(infor, "Model").transform;
            ui.inforWuhunLabel = Build.Label(infor, "Wuhun", string.Empty);
            ui.inforStateLabels = Labels(infor, "State", 6);
            ui.inforLoyaltyLabel = Build.Label(infor, "Loyalty", string.Empty);
            ui.inforDeadLine = Build.Label(infor, "DeadLine", string.Empty);
            ui.inforSkillDess = Labels(infor, "SkillDes", 2);
            ui.inforSkills = new UISprite[2];
            ui.inforSkillSpecials = new GameObject[2];
            GameObject tooltip = Build.Child(infor, "SkillTooltip");
            tooltip.SetActive(false);
            for (int i = 0; i < 2; i++)
            {
                ui.inforSkills[i] = Build.Add<UISprite>(infor, "Skill" + i);
                ui.inforSkills[i].gameObject.AddComponent<BoxCollider>();
                ui.inforSkills[i].gameObject.AddComponent<Home_SoldierSkill>().tooltip = tooltip;
                ui.inforSkillSpecials[i] = Build.Child(infor, "Special" + i);
            }
            ui.inforStarParent = Build.Child(infor, "Stars").transform;
            for (int i = 0; i < 12; i++)
            {
                ImageButton(ui.inforStarParent.gameObject, "Star" + i, null, string.Empty);
            }
            string[] buttons = { "StartLevelUp", "StartFeedLoyalty", "StartStudySkill", "ConvertToWuhun" };
            ui.inforAllBtns = new UIImageButton[4];
            for (int i = 0; i < 4; i++)
            {
                ui.inforAllBtns[i] = ImageButton(infor, buttons[i], root, buttons[i]);
            }

            GameObject talent = Build.Child(root, "TalentPanel");
            ui.merTalentPanel = talent;
            ui.talentMerHead = Build.Add<UISprite>(talent, "Head");
            ui.talentMerName = Build.Label(talent, "Name", string.Empty);
            ui.talentMerLevel = Build.Label(talent, "Level", string.Empty);
            ui.talentCurStates = Labels(talent, "Cur", 5);
            ui.talentNewStates = Labels(talent, "New", 5);
            ui.talentCostGold = Build.Label(talent, "Gold", string.Empty);
            ui.talentCostDiamond = Build.Label(talent, "Diamond", string.Empty);
            ui.talentAllArrow = Build.Child(talent, "Arrows").transform;
            ui.talentRefreshObj = Build.Child(talent, "Refresh");
            ui.talentOkCancelObj = Build.Child(talent, "OkCancel");
            ui.talentOkCancelObj.SetActive(false);
            return root;
        });
        // a row of the list: the name, the "fighting" mark, the background a selection changes
        Frames.RegisterPrefab("MercenaryTests/Row", delegate
        {
            GameObject row = Build.Root("Mercenary");
            row.AddComponent<BoxCollider>();
            Home_MercenaryItem item = row.AddComponent<Home_MercenaryItem>();
            item.nameLable = Build.Label(row, "Name", string.Empty);
            item.battleSprite = Build.Add<UISlicedSprite>(row, "Battle");
            item.bgSprite = Build.Add<UISlicedSprite>(row, "Bg");
            item.selectedSprite = "selected";
            item.unSelectedSprite = "unselected";
            return row;
        });
    }

    // H4: the window lists the mercenaries and shows the first one's info; a tap on another shows
    // its own; its main skill's tip; the talent tab; the inheritance tab is only a notice.
    [Fact]
    public void TheMercenariesWindowShowsTheOneTappedOnItsPanels()
    {
        RoleState role = SkillHome.Enter("佣兵寅");
        Recruited(role);
        new Home_SendMessageHandler().addSoldier(1, 0);
        Assert.True(SkillHome.Until(delegate { return Home().getAllSoldierInfos().Count == 2; }));
        RegisterMercenaryWindow();
        MyUI_SceneMgr.Instance().OpenUI(92, true);
        GameHarness.Wait(2);
        Home_MercenaryUI ui = Home_MercenaryUI.Instance();
        Home_MercenaryItem first = ui.leftMerGrid.transform.GetChild(0).GetComponent<Home_MercenaryItem>();
        Home_MercenaryItem second = ui.leftMerGrid.transform.GetChild(1).GetComponent<Home_MercenaryItem>();
        Assert.Equal("selected", first.bgSprite.spriteName);
        Assert.Equal("等级：1", ui.inforStateLabels[0].text);
        Assert.Contains("气血：" + first.GetItemInfor().hp, ui.inforStateLabels[1].text);
        Assert.Equal("0/50", ui.inforWuhunLabel.text);
        Assert.Equal(1, ui.inforModelParent.childCount);
        Assert.False(ui.tagBtns[0].isEnabled);

        HomeTests.Click(second.gameObject);
        Assert.Equal("unselected", first.bgSprite.spriteName);
        Assert.Equal("selected", second.bgSprite.spriteName);
        Assert.Contains("气血：" + second.GetItemInfor().hp, ui.inforStateLabels[1].text);
        HomeTests.Click(ui.inforSkills[0].gameObject);
        Assert.Equal(second.GetItemInfor().mainSkillId, Home_MercenarySkillTooltipp.mskill.ID);

        HomeTests.Click(ui.tagBtns[1].gameObject);
        Assert.True(ui.merTalentPanel.activeSelf);
        Assert.False(ui.merInforPanel.activeSelf);
        Assert.Equal("1", ui.talentMerLevel.text);
        Assert.Equal("100/" + Person_RoleInfo.Instance().gold, ui.talentCostGold.text);

        HomeTests.Click(ui.transform.Find("SelectedInheritancePanel").gameObject);
        Assert.True(SkillHome.Until(delegate { return ShopTests.Prompted("此功能尚未开启，敬请期待"); }));
        Assert.True(ui.merTalentPanel.activeSelf);
    }
}
