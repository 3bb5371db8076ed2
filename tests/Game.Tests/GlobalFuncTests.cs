/*
 * Tests GlobalFunc's rules directly: per-key click throttling over frame time, time-window checks
 * against CGlobal.SystemTime, the strengthening formula behind battle value and sale price, and
 * compiling item scripts with error logging. Tests that change shared statics, SystemTime or
 * Console.Error, put them back in finally blocks, because the collection shares the game's
 * statics.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// GlobalFunc's rules that the jobs rest on.
[Collection("Game")]
public class GlobalFuncTests
{
    [Fact]
    public void CanClickThrottlesEachKeyApart()
    {
        Frames.Reset();
        // Each key has its own throttle: a second "login" within 2 seconds is refused, while
        // "chat" still passes. After 70 frames "login" passes again.
        Assert.True(GlobalFunc.canClick("login", 2f));
        Assert.False(GlobalFunc.canClick("login", 2f));
        Assert.True(GlobalFunc.canClick("chat", 2f));
        for (int i = 0; i < 70; i++)
        {
            Frames.Step();
        }
        Assert.True(GlobalFunc.canClick("login", 2f));
    }

    [Fact]
    public void TimePeriodIsBeforeInsideOrAfter()
    {
        long saved = CGlobal.SystemTime;
        try
        {
            CGlobal.SystemTime = TimeControl.SwitchStringToServerLongTime("2014-06-01 12:00:00");
            // At 12:00 (720 minutes): 600–780 contains it (0), 780–900 hasn't begun (-1) and
            // 600–700 is over (1).
            Assert.Equal(0, GlobalFunc.JudgeInTimePeriod(600, 780));
            Assert.Equal(-1, GlobalFunc.JudgeInTimePeriod(780, 900));
            Assert.Equal(1, GlobalFunc.JudgeInTimePeriod(600, 700));
            CGlobal.SystemTime = TimeControl.SwitchStringToServerLongTime("2014-06-01 00:30:00");
            // At 00:30 (30 minutes), 1380–1500 runs past 1440, so it wraps to 23:00–01:00 and
            // contains the time.
            Assert.Equal(0, GlobalFunc.JudgeInTimePeriod(1380, 1500));
            Assert.Equal(0, GlobalFunc.todayInWeek());
        }
        finally
        {
            CGlobal.SystemTime = saved;
        }
    }

    [Fact]
    public void StrengtheningRaisesStatsBattleValueAndSaleCoin()
    {
        Assert.Equal(100, GlobalFunc.caculateEquipBaseAndAdditionAttribute(100, 0));
        Assert.Equal(126, GlobalFunc.caculateEquipBaseAndAdditionAttribute(100, 3));
        // The gain grows faster than linearly: 3 strengthenings turn 100 into 126 and 7 turn it
        // into 268.
        Assert.Equal(268, GlobalFunc.caculateEquipBaseAndAdditionAttribute(100, 7));

        Item_Equip sword = new Item_Equip();
        sword.baseWaigong = 100;
        sword.baseHp = 500;
        sword.SalePrice = 100;
        Assert.Equal(200, GlobalFunc.equipmentBattleValue(sword));
        Assert.Equal(100, GlobalFunc.equipSaleCoin(sword));
        sword.equipStrengthTimes = 3;
        // Both parts of the battle value, 100 each unstrengthened, rise to 126 after three
        // strengthenings, the same as the 100→126 step above. The sale coin follows the same rule.
        Assert.Equal(126 + 126, GlobalFunc.equipmentBattleValue(sword));
        Assert.Equal(126, GlobalFunc.equipSaleCoin(sword));
        Assert.Equal(0, GlobalFunc.equipmentBattleValue(null));
    }

    [Fact]
    public void ItemScriptsCompileIntoTheItemRow()
    {
        AutoUpdate.versionFilePath = "no-version.txt";
        AutoUpdate.tableFilePath = "no-table/";
        FItem sword = QJFile.Instance().GetFItem(2001);
        Assert.Null(sword.itemF);
        Assert.Equal(12, ((Item_Equip)sword.itemM).add_waigong);

        // a script that fails to run or to compile is logged with its item and skipped
        Item_Equip item = new Item_Equip();
        // cur_obj is the item that the script functions change, so add_hp can show whether
        // anything ran.
        FuntionListNext.cur_obj = item;
        int hp = item.add_hp;
        StringWriter errors = new StringWriter();
        TextWriter saved = Console.Error;
        Console.SetError(errors);
        try
        {
            GlobalFunc.ScripCompEnd("{ noSuchFunction(1); increaseMaxHpBonus(100); }", "broken1");
            GlobalFunc.ScripCompEnd("{ increaseMaxHpBonus(100); broken", "broken2");
        }
        finally
        {
            Console.SetError(saved);
        }
        Assert.Contains("道具脚本错误: broken1", errors.ToString());
        Assert.Contains("道具脚本错误: broken2", errors.ToString());
        // add_hp is unchanged even though each script calls increaseMaxHpBonus, so a failing
        // script is skipped whole, not only the part after the error.
        Assert.Equal(hp, item.add_hp);
    }
}
