using System.Collections.Generic;
using UnityEngine;
using Xunit;

// E. Runes: embedding and removing (711, 724), composing (713) and the rune lottery (722, 723),
// from the game's senders to Bag_ReceiveMessage and the bag it fills.
[Collection("Game")]
public class RuneTests
{
    static Item_Equip Equip(int slot)
    {
        return Item_Mgr.Instance().GetItem(slot) as Item_Equip;
    }

    [Fact]
    public void ARuneIsEmbeddedAndRemovedForGold()
    {
        BagTests.Enter("镶嵌");
        int armor = BagTests.Give(3101, 1);
        BagTests.Give(3201, 2);
        Dictionary<byte, int> runes = new Dictionary<byte, int>();
        runes.Add(0, 3201);
        Bag_RequestServer.SignLanguage((short)armor, runes);
        BagTests.Until(delegate { return Equip(armor).fuwens.Count == 1; });
        Assert.Equal(3201, Equip(armor).fuwens[0].id);
        Assert.Equal(1, Item_Mgr.Instance().getItemCountByID(3201));

        // a taken socket is refused
        Bag_RequestServer.SignLanguage((short)armor, runes);
        GameHarness.Wait(50);
        Assert.Equal(1, Item_Mgr.Instance().getItemCountByID(3201));

        // removing costs LevelReq*100*(1+0.2*Quality) gold and gives the rune back
        int gold = Person_RoleInfo.Instance().gold;
        Bag_RequestServer.fuWenDivide((short)armor, 0);
        BagTests.Until(delegate { return Equip(armor).fuwens.Count == 0; });
        BagTests.Until(delegate { return Item_Mgr.Instance().getItemCountByID(3201) == 2; });
        Assert.Equal(gold - 120, Person_RoleInfo.Instance().gold);
    }

    [Fact]
    public void RunesComposeIntoTheNextLevelByTheirExp()
    {
        BagTests.Enter("合成");
        BagTests.Give(3201, 3);
        GameHarness.server.BagDice = new BagTests.Dice(99);
        // two runes of exp 5 against 10: certain
        Bag_RequestServer.RunesCompose(3201, new List<int> { 3201 }, new List<int> { 2 });
        BagTests.Until(delegate { return Item_Mgr.Instance().getItemCountByID(3202) == 1; });
        Assert.Equal(0, Item_Mgr.Instance().getItemCountByID(3201));

        // 3202 needs 40 exp: two 3201 give 25% (+20 with the luck item) and fail at this roll;
        // the added runes and the luck item are spent, the main rune stays
        BagTests.Give(3201, 2);
        BagTests.Give(3021, 1);
        Bag_RequestServer.RunesCompose(3202, new List<int> { 3201 }, new List<int> { 2 }, 3021);
        BagTests.Until(delegate { return Item_Mgr.Instance().getItemCountByID(3201) == 0; });
        Assert.Equal(0, Item_Mgr.Instance().getItemCountByID(3021));
        Assert.Equal(1, Item_Mgr.Instance().getItemCountByID(3202));

        // the top rune has no recipe (result 3)
        BagTests.Give(3203, 1);
        Bag_RequestServer.RunesCompose(3203, new List<int> { 3202 }, new List<int> { 1 });
        GameHarness.Wait(50);
        Assert.Equal(1, Item_Mgr.Instance().getItemCountByID(3202));
    }

    [Fact]
    public void TheRuneLotteryClimbsOrPaysOutARune()
    {
        BagTests.Enter("押注");
        Assert.Equal(0, FuWenEncourage.Current_Index);
        int gold = Person_RoleInfo.Instance().gold;
        GameHarness.server.BagDice = new BagTests.Dice(0);
        Bag_RequestServer.fuWenEncourage();
        BagTests.Until(delegate { return FuWenEncourage.Current_Index == 1; });
        Assert.Equal(gold - 100, Person_RoleInfo.Instance().gold);

        GameHarness.server.BagDice = new BagTests.Dice(99);
        Bag_RequestServer.fuWenEncourage();
        BagTests.Until(delegate { return Item_Mgr.Instance().getItemCountByID(3201) == 1; });
        Assert.Equal(0, FuWenEncourage.Current_Index);
        Assert.Equal(gold - 300, Person_RoleInfo.Instance().gold);
    }

    [Fact]
    public void JumpingALotteryLevelNeedsVip3AndDiamonds()
    {
        BagTests.Enter("跳级");
        int diamond = Person_RoleInfo.Instance().diamond;
        Bag_RequestServer.fuWenJump(3);
        GameHarness.Wait(50);
        Assert.Equal(0, FuWenEncourage.Current_Index);

        BagTests.Role().VipLevel = 3;
        Bag_RequestServer.fuWenJump(3);
        BagTests.Until(delegate { return FuWenEncourage.Current_Index == 2; });
        Assert.Equal(diamond - 100, Person_RoleInfo.Instance().diamond);
    }

    [Fact]
    public void TheRuneWordsPanelOpensAndClosesOnEachClick()
    {
        GameObject button = new GameObject("RuneWordsBtn");
        RuneWords words = button.AddComponent<RuneWords>();
        words.parentObj = new GameObject("Panel");
        words.prefabObj = new GameObject("Words");
        button.SendMessage("OnClick");
        Assert.Equal(1, words.parentObj.transform.childCount);
        button.SendMessage("OnClick");
        GameHarness.Wait(1);
        Assert.Equal(0, words.parentObj.transform.childCount);

        // the other button shows and hides a panel of the window, hidden at first
        GameObject other = new GameObject("ShowRuneWordsBtn");
        ShowRuneWords show = other.AddComponent<ShowRuneWords>();
        show.runeWords = new GameObject("RuneWordsPanel");
        GameHarness.Wait(1);
        Assert.False(show.runeWords.activeSelf);
        other.SendMessage("OnClick");
        Assert.True(show.runeWords.activeSelf);
    }
}
