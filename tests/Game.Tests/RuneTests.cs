using UnityEngine;
using Xunit;

// Runes: the forge's rune and compose tabs (UI 5), and the rune lottery (UI 81) the main screen
// opens, played with their buttons and the bag cells dragged onto their slots; runes and equipment
// bought in the shop.
[Collection("Game")]
public class RuneTests
{
    static Item_Equip Equip(int slot)
    {
        return Item_Mgr.Instance().GetItem(slot) as Item_Equip;
    }

    static void TapPanel(string button)
    {
        EquipChangeManage manage = EquipChangeManage.getInstance();
        GameHarness.Tap(manage.equipChangeInterface[manage.equipChange].transform, button);
    }

    // The equipment and a rune dropped on the rune tab's slots; the button sets it in; its
    // remove button takes it out for LevelReq*100*(1+0.2*Quality) gold after asking.
    [Fact]
    public void ARuneIsEmbeddedAndRemovedForGold()
    {
        BagTests.Enter("镶嵌");
        int armor = ShopTests.Buy(3101, 1);
        int rune = ShopTests.Buy(3201, 2);
        ForgeTests.OpenForge("xiangqian");
        ForgeTests.Put(armor, "Equip");
        ForgeTests.Put(rune, "Rune0");
        TapPanel("Rune");
        BagTests.Until(delegate { return Equip(armor).fuwens.Count == 1; });
        Assert.Equal(3201, Equip(armor).fuwens[0].id);
        Assert.Equal(1, Item_Mgr.Instance().getItemCountByID(3201));
        Assert.True(RuneMosaic.Instance().runePos[0].isEquiped);

        int gold = Person_RoleInfo.Instance().gold;
        TapPanel("Divide0");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        BagTests.Until(delegate { return Equip(armor).fuwens.Count == 0 && Item_Mgr.Instance().getItemCountByID(3201) == 2; });
        Assert.Equal(gold - 120, Person_RoleInfo.Instance().gold);
    }

    // A rune set into the worn armour counts in the role record's additions, and taking it out
    // takes it off again; a rune dropped on a socket that holds one is refused.
    [Fact]
    public void ARuneInAWornPieceCountsOnTheRole()
    {
        BagTests.Enter("符身");
        GameHarness.server.BagDice = new BagTests.Dice(0);
        int armor = ShopTests.Buy(3101, 1);
        int rune = ShopTests.Buy(3201, 2);
        Bag_Ui bag = BagTests.OpenBag();
        GameHarness.Tap(bag, "Bag/Grid" + armor);
        GameHarness.Tap(bag.Tooltip_zhuanbeiCompare.transform, "Equip");
        Person_RoleInfo role = Person_RoleInfo.Instance();
        BagTests.Until(delegate { return role.forceAddition == 1; });
        GameHarness.Tap(bag, "close");

        ForgeTests.OpenForge("xiangqian");
        ForgeTests.Put(-3, "Equip");
        ForgeTests.Put(rune, "Rune0");
        TapPanel("Rune");
        BagTests.Until(delegate { return role.forceAddition == 6; });
        ForgeTests.Put(rune, "Rune0");
        Assert.True(ShopTests.Prompted("请先拆除此处的符文"));

        TapPanel("Divide0");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        BagTests.Until(delegate { return role.forceAddition == 1; });
    }

    // A main rune and two more of its kind (their count asked) compose into the next level; with
    // nothing dropped the button asks for runes.
    [Fact]
    public void RunesComposeIntoTheNextLevelByTheirExp()
    {
        BagTests.Enter("合成");
        int rune = ShopTests.Buy(3201, 3);
        GameHarness.server.BagDice = new BagTests.Dice(99);
        ForgeTests.OpenForge("hecheng");
        TapPanel("DoCompose");
        Assert.True(ShopTests.Prompted("请放入主符文和副符文"));

        ForgeTests.Put(rune, "Main");
        ForgeTests.Put(rune, "Child0");
        RuneHechengUI compose = RuneHechengUI.getInstance();
        Assert.Equal("2", compose.amountInfo.labelcount.text);
        TapPanel("Amount/SetAmountOK");
        // two runes of exp 5 against 10: certain
        TapPanel("DoCompose");
        BagTests.Until(delegate { return Item_Mgr.Instance().getItemCountByID(3202) == 1; });
        Assert.Equal(0, Item_Mgr.Instance().getItemCountByID(3201));
    }

    // the main screen's button opens the rune lottery
    static FuWenEncourage OpenLottery()
    {
        GameHarness.TapMenu("onFuWenEncourageBtnClick");
        return GameHarness.Window(81).GetComponent<FuWenEncourage>();
    }

    // A roll for the level's gold climbs a level or pays out a rune, which its cell shows; with too little gold it offers
    // the gold packs instead.
    [Fact]
    public void TheRuneLotteryClimbsOrPaysOutARune()
    {
        BagTests.Enter("押注");
        int gold = Person_RoleInfo.Instance().gold;
        FuWenEncourage lottery = OpenLottery();
        Assert.Equal(gold.ToString(), lottery.labelCoin.text);
        GameHarness.server.BagDice = new BagTests.Dice(0);
        GameHarness.Tap(lottery, "onRollBtnClick");
        BagTests.Until(delegate { return FuWenEncourage.Current_Index == 1; });
        Assert.Equal(gold - 100, Person_RoleInfo.Instance().gold);

        GameHarness.server.BagDice = new BagTests.Dice(99);
        GameHarness.Wait(10);
        GameHarness.Tap(lottery, "onRollBtnClick");
        BagTests.Until(delegate { return Item_Mgr.Instance().getItemCountByID(3201) == 1; });
        Assert.Equal(0, FuWenEncourage.Current_Index);
        Assert.Equal(gold - 300, Person_RoleInfo.Instance().gold);
        Assert.Equal(3201, lottery.contents[0].id);
        // A won rune's cell shows what it is
        GameHarness.Tap(lottery, "Content0");
        Assert.Equal(QJFile.Instance().GetFItem(3201).name, lottery.itemControler.textLabels[0].text);

        SkillHome.Update(BagTests.Role(), delegate { BagTests.Role().Gold = 10; });
        GameHarness.Tap(lottery, "onCloseBtnClick");
        GameHarness.Tap(OpenLottery(), "onRollBtnClick");
        Assert.Equal("您的元宝不足，是否购买？", GameHarness.Dialog().message.text);
    }

    // A level's jump button needs VIP 3, then starts the lottery there for its diamonds.
    [Fact]
    public void JumpingALotteryLevelNeedsVip3AndDiamonds()
    {
        BagTests.Enter("跳级");
        int diamond = Person_RoleInfo.Instance().diamond;
        FuWenEncourage lottery = OpenLottery();
        GameHarness.Tap(lottery, "Level2/Jump");
        Assert.Equal("对不起，您还未成为VIP3级用户,赶紧去充值体验吧!", GameHarness.Dialog().message.text);
        GameHarness.Tap(GameHarness.Dialog().cancelButton.gameObject);

        SkillHome.Update(BagTests.Role(), delegate { BagTests.Role().VipLevel = 3; });
        BagTests.Until(delegate { return VIP_DataManage.getInstance().getPlayerVIPLevel() == 3; });
        GameHarness.Tap(lottery, "Level2/Jump");
        GameHarness.Tap(GameHarness.Dialog().yesButton.gameObject);
        BagTests.Until(delegate { return FuWenEncourage.Current_Index == 2; });
        Assert.Equal(diamond - 100, Person_RoleInfo.Instance().diamond);
    }

    // The lottery's rune words: one button adds its panel and takes it away again, the other shows
    // the window's own, hidden at first.
    [Fact]
    public void TheRuneWordsPanelOpensAndClosesOnEachClick()
    {
        BagTests.Enter("符文语");
        FuWenEncourage lottery = OpenLottery();
        RuneWords words = lottery.GetComponentInChildren<RuneWords>();
        GameHarness.Tap(words.gameObject);
        Assert.Equal(1, words.parentObj.transform.childCount);
        GameHarness.Tap(words.gameObject);
        Assert.Equal(0, words.parentObj.transform.childCount);

        ShowRuneWords show = lottery.GetComponentInChildren<ShowRuneWords>();
        Assert.False(show.runeWords.activeSelf);
        GameHarness.Tap(show.gameObject);
        Assert.True(show.runeWords.activeSelf);
    }
}
