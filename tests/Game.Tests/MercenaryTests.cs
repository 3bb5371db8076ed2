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
}
