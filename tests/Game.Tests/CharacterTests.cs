using System;
using System.IO;
using UnityEngine;
using Xunit;

// Character display and the main screen (UI 1): host's main screen as the game opens it, played by
// tapping its buttons.
[Collection("Game")]
public class CharacterTests
{
    static GameObject Screen(string path)
    {
        Transform found = CreateSecondaryUI.Instance().transform.Find(path);
        return found != null ? found.gameObject : null;
    }

    [Fact]
    public void TheHeadShowsEnergyLevelAndExperience()
    {
        GameHarness.EnterMainCity("看头像");
        Person_HeadValue head = Screen("AnchorTopLeft/Head").GetComponent<Person_HeadValue>();
        GameHarness.Wait(1);

        // As the role record gave them, and again when the record changes
        Person_RoleInfo role = Person_RoleInfo.Instance();
        Assert.Equal(role.ernergy.ToString(), head.labels[0].text);
        Assert.Equal(role.level.ToString(), head.labels[1].text);
        Assert.Equal(role.experience + "/" + role.maxExperience, head.labels[2].text);
        Assert.Equal(role.camp.ToString(), head.headSprite.spriteName);
        RoleState state = GameHarness.server.FindRoleByName("看头像");
        state.Energy = 600;
        GameHarness.server.PushRoleRecord(state);
        Assert.True(GameHarness.RunUntil(delegate { return head.labels[0].text == "600"; }, 300));
        Assert.Equal(0.5f, head.slider[0].sliderValue);
    }

    [Fact]
    public void TheBlinkingIconFoldsAndUnfoldsTheMenu()
    {
        GameHarness.EnterMainCity("折菜单");
        GameHarness.RunUntil(delegate { return MainCityUIShow.Instance() == CreateSecondaryUI.Instance().GetComponent<MainCityUIShow>(); }, 10);
        bool open = MainCityUIShow.Instance().isMenuOpen;
        GameHarness.Tap(Screen("AnchorBottom/BlinkIcon"));
        Assert.Equal(!open, MainCityUIShow.Instance().isMenuOpen);
        GameHarness.Tap(Screen("AnchorBottom/BlinkIcon"));
        Assert.Equal(open, MainCityUIShow.Instance().isMenuOpen);
    }

    [Fact]
    public void ASlowReplyShowsTheDelayNotice()
    {
        GameHarness.EnterMainCity("等回复");
        // the pushes that follow the entry have come (the last is the daily list, with the online timer)
        GameHarness.RunUntil(delegate { return Daily_DataManage.getInstance().GetCurTimerRewardDailyTask() != null; }, 3000);
        // An awaited message within 4 s of its request shows nothing
        Msg_Delay.getInstance().addMsgTime(902, DateTime.Now);
        GameHarness.server.ChatBroadcast(2, "一");
        GameHarness.Wait(30);
        Assert.False(ShopTests.Prompted("网络延迟请等待"));
        // one awaited since 5 s ago does
        Msg_Delay.getInstance().addMsgTime(902, DateTime.Now.AddSeconds(-5));
        GameHarness.server.ChatBroadcast(2, "二");
        Assert.True(GameHarness.RunUntil(delegate { return ShopTests.Prompted("网络延迟请等待"); }, 300));
    }

    // the server gives an item better than what is worn: the main screen offers it, a tap puts it on
    static void WearOffered(int itemId, int equipSlot)
    {
        GameHarness.server.BagGive(Person_RoleInfo.Instance().Id, itemId, 1);
        Assert.True(GameHarness.RunUntil(delegate { return Screen("AnchorBottom/PromptUseEquip").activeSelf; }, 300));
        GameHarness.Tap(Screen("AnchorBottom/PromptUseEquip"));
        Assert.True(GameHarness.RunUntil(delegate
        {
            MyUI_SlotData worn = Item_Mgr.Instance().GetItem(equipSlot);
            return worn != null && worn.Id == itemId;
        }, 300));
        Assert.False(Screen("AnchorBottom/PromptUseEquip").activeSelf);
        GameHarness.Wait(2);
    }

    [Fact]
    public void TheOfferedEquipmentIsPutOnAndTheModelFollowsItsLook()
    {
        GameHarness.EnterMainCity("换装", 5);
        GameObject bare = GameObject.FindWithTag("Player");

        // Armour with no model of its own leaves the look as it was: nothing rebuilt
        WearOffered(3101, -3);
        Assert.Same(bare, GameObject.FindWithTag("Player"));

        // the camp's weapon dresses the body in the worn defaults: a new model, with its shadow
        WearOffered(2000 + Person_RoleInfo.Instance().camp, -5);
        GameObject dressed = GameObject.FindWithTag("Player");
        Assert.True(bare == null);
        Assert.NotNull(dressed.GetComponent<DressInfor>());
        Assert.NotNull(dressed.transform.FindChild("pian(Clone)"));
    }

    [Fact]
    public void TheTemporaryBagsMarkTellsToTidyItAndCloses()
    {
        GameHarness.EnterMainCity("临时包");
        // nothing waits: no warning
        GameHarness.Tap(Screen("AnchorBottom/PromptHasBagTemp"));
        Assert.Null(GameHarness.Window(52));

        // A full bag puts the rest of what is bought in the temporary bag
        ShopTests.Buy(3101, 12);
        Assert.True(GameHarness.RunUntil(delegate { return Item_Mgr.Instance().getBagState() == 1; }, 300));
        GameHarness.Tap(Screen("AnchorBottom/PromptHasBagTemp"));
        Assert.Equal("请整理临时背包", GameHarness.Window(52).GetComponent<CommonPromptDialog>().message.text);
        GameHarness.Tap(Screen("AnchorBottom/PromptHasBagTemp/CloseBtn"));
        Assert.False(Screen("AnchorBottom/PromptHasBagTemp").activeSelf);
    }

    [Fact]
    public void TheBuffButtonShowsTheItemBuffs()
    {
        GameHarness.EnterMainCity("看增益");
        // no buff: no button
        Assert.True(GameHarness.RunUntil(delegate { return !Screen("AnchorBottom/Menu/switchBuffStatus").activeSelf; }, 300));

        // A buff item bought and used from the bag lights the button, whose first tap opens the list
        int slot = ShopTests.Buy(3002, 1);
        Bag_Ui bag = BagTests.OpenBag();
        GameHarness.Tap(bag, "Bag/Grid" + slot);
        GameHarness.Tap(bag.Tooltip_Daoju.transform, "Buttons/PropUse");
        GameHarness.Tap(bag, "close");
        Assert.True(GameHarness.RunUntil(delegate { return Screen("AnchorBottom/Menu/switchBuffStatus").activeSelf; }, 300));
        BuffStatus buffs = BuffStatus.instance();
        GameHarness.TapMenu("switchBuffStatus");
        Assert.True(buffs.gameObject.activeSelf);
        Assert.Equal(QJFile.Instance().GetFItem(3002).name, buffs.hostItem.l_name.text);
        GameHarness.TapMenu("switchBuffStatus");
        Assert.False(buffs.gameObject.activeSelf);

        // held at a new sign-in (718 follows the scene entry, to the main screen started by then): shown in the city
        GameHarness.SignInAgain();
        Assert.True(GameHarness.RunUntil(delegate { return Screen("AnchorBottom/Menu/switchBuffStatus").activeSelf; }, 300));
        buffs = BuffStatus.instance();
        Assert.False(buffs.gameObject.activeSelf);
        GameHarness.TapMenu("switchBuffStatus");
        Assert.True(buffs.gameObject.activeSelf);
        Assert.StartsWith("剩余时间:", buffs.hostItem.l_time.text);
    }

    [Fact]
    public void AnEnslavedRoleBuysItselfFreeFromItsMastersHead()
    {
        GameHarness.EnterMainCity("赎身者");
        RoleState role = GameHarness.server.FindRoleByName("赎身者");
        Assert.Equal(0, GameHarness.server.Enslave(GameHarness.server.AddOtherRole("恶霸丙", 1, 5), role, -1));
        GameObject master = Screen("AnchorTopLeft/MasterHead");
        Assert.True(GameHarness.RunUntil(delegate { return master.activeSelf; }, 300));

        // I: the master's head offers a fight or 100 diamonds; the diamonds set the role free
        GameHarness.Tap(Screen("AnchorTopLeft/MasterHead/Rehabilitate"));
        Assert.Equal("请选择战斗赎身或者钻石赎身", GameHarness.Dialog().message.text);
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null && GameHarness.Dialog().message.text == "是否消耗100钻石进行赎身"; }, 300));
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        Assert.True(GameHarness.RunUntil(delegate { return Home_PlayerDataManage.getInstance().getSlaveOwner(role.Id) == null && !master.activeSelf; }, 300));
        Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().diamond == 0; }, 300));
    }

    [Fact]
    public void ARumourScrollsOnTheMainScreen()
    {
        GameHarness.EnterMainCity("听传闻");
        Chat_CastAim cast = Screen("AnchorBottom/Cast").GetComponent<Chat_CastAim>();
        float start = cast.firstCastObj.transform.localPosition.y;

        // The rumour shows on the notice, which moves up
        GameHarness.server.ChatBroadcast(1, "城东有宝");
        Assert.True(GameHarness.RunUntil(delegate { return cast.firstCastObj.GetComponent<UILabel>().text == "城东有宝"; }, 300));
        GameHarness.Wait(3);
        Assert.True(cast.firstCastObj.transform.localPosition.y > start);
    }

    [Fact]
    public void TheTeamHeadsMenusBefriendTheMateAndLeaveTheTeam()
    {
        GameHarness.EnterMainCity("队员甲");
        Person_RoleInfo.Instance().level = 15;
        using (OtherPlayer leader = new OtherPlayer("队长乙"))
        {
            leader.EnterScene(1);
            leader.Send(601, new PacketWriter().Long(Person_RoleInfo.Instance().Id).String("清河镇").Int(1));
            Assert.True(GameHarness.RunUntil(delegate { return GameHarness.Dialog() != null; }, 300));
            GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
            GameObject mate = Screen("AnchorTopLeft/Duiyuan1");
            Assert.True(GameHarness.RunUntil(delegate { return mate.activeSelf; }, 300));
            Assert.Equal("队长乙", mate.transform.Find("Name").GetComponent<UILabel>().text);

            // The mate's head menu (a member's: befriend, block) befriends it
            GameHarness.Tap(mate.transform.Find("Menu").gameObject);
            mate.GetComponent<TeamMate_RoleInit>().propList.selection = "加为好友";
            PacketReader request = leader.WaitFor(1702);
            Assert.Equal(Person_RoleInfo.Instance().Id, request.ReadLong());
            Assert.Equal("队员甲", request.ReadString());

            // J: the own head's menu leaves the team
            GameHarness.Tap(Screen("AnchorTopLeft/Head"));
            Screen("AnchorTopLeft/Head").GetComponent<Person_HeadValue>().popList.selection = "离开队伍";
            Assert.True(GameHarness.RunUntil(delegate { return !Team_Mgr.Instance().IsHaveTeam(); }, 300));
            Assert.False(mate.activeSelf);
        }
    }

    // Every button of the menu, the online reward's icon and the own head, tapped once: nothing throws
    // (those whose windows have no view open nothing).
    [Fact]
    public void EveryMainScreenButtonCanBeTapped()
    {
        GameHarness.EnterMainCity("点遍");
        // after the pushes that follow the entry (the last is the daily list, with the online timer)
        GameHarness.RunUntil(delegate { return Daily_DataManage.getInstance().GetCurTimerRewardDailyTask() != null; }, 3000);
        string[] toggles = { "PersonUI", "FightSkill", "StrengthenUI", "ConflictUI" };
        TextWriter console = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            foreach (Transform button in Screen("AnchorBottom/Menu").transform)
            {
                if (button.gameObject.activeSelf)
                {
                    GameHarness.Tap(button.gameObject);
                    // a window covers the screen: the player closes it (a toggle by its own button) first
                    if (Array.IndexOf(toggles, button.name) >= 0)
                    {
                        GameHarness.Tap(button.gameObject);
                    }
                    MyUI_SceneMgr.Instance().CloseUIExceptMainUI();
                }
            }
            GameHarness.Tap(Screen("AnchorTopRight/SceneName/OnlineReward"));
            GameHarness.Wait(10);
        }
        finally
        {
            Console.SetError(console);
        }
        Assert.False(errors.ToString().Contains("Exception"), errors.ToString());
    }
}
