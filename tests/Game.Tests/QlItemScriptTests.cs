/*
 * Compiles the same bonus script through ScripCompMid, ScripCompFirst and ScripCompEnd. Each path
 * writes its result to the object set as cur_obj on its matching list: FuntionList,
 * FuntionListFront or FuntionListNext.
 */
using UnityEngine;
using Xunit;

// Beyond QlInterpreterTests: the item functions of each script part applied to a rune and to
// equipment, and the interpreter's own test scene.
[Collection("Game")]
public class QlItemScriptTests
{
    [Fact]
    public void RuneAndEquipmentRatesMultiplyTheirBonusInEveryPart()
    {
        Item_Fuwen rune = new Item_Fuwen();
        // cur_obj has to be set before compiling, because that object is the one the script
        // changes.
        FuntionList.cur_obj = rune;
        // A rate adds bonus × rate on top of the bonus: 100 + 100×1 = 200 hp, and 50 + 50×2 = 150
        // mp.
        GlobalFunc.ScripCompMid("{ testRune(1, 11001, { increaseMaxHpBonus(100); increaseHpBonusRate(1); increaseMaxMpBonus(50); increaseMpBonusRate(2); }); }", "rune");
        Assert.Equal(200, rune.add_hp);
        Assert.Equal(150, rune.add_mp);

        Item_Fuwen front = new Item_Fuwen();
        FuntionListFront.cur_obj = front;
        GlobalFunc.ScripCompFirst("{ increaseMaxHpBonus(100); increaseHpBonusRate(1); }", "rune");
        Assert.Equal(200, front.add_hp);

        Item_Fuwen end = new Item_Fuwen();
        FuntionListNext.cur_obj = end;
        GlobalFunc.ScripCompEnd("{ increaseMaxHpBonus(100); increaseHpBonusRate(1); }", "rune");
        Assert.Equal(200, end.add_hp);

        Item_Equip sword = new Item_Equip();
        FuntionList.cur_obj = sword;
        GlobalFunc.ScripCompMid("{ testEquipment(-5, 2001, { increaseMaxHpBonus(100); increaseHpBonusRate(1); }); dropRuledItem(1, 2); }", "sword");
        Assert.Equal(200, sword.add_hp);
        // The rate raises add_hp to 200, while baseHp reads 100.
        Assert.Equal(100, sword.baseHp);
    }
}
