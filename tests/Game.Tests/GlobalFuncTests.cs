using System;
using UnityEngine;
using Xunit;

// GlobalFunc's rules that the jobs rest on.
[Collection("Game")]
public class GlobalFuncTests
{
    [Fact]
    public void GradeColourAndItsTagAgree()
    {
        Assert.Equal("[00ff00]", GlobalFunc.GetItemGradeColorStr(2));
        Assert.Equal("[" + GlobalFunc.GetHexColorStr(GlobalFunc.GetItemGradeColor(5)) + "]", GlobalFunc.GetItemGradeColorStr(5));
        Assert.Equal(Color.white, GlobalFunc.GetItemGradeColor(0));
        Assert.Equal(Color.white, GlobalFunc.GetItemGradeColor(CGlobal.QJ_NONE));
    }

    [Fact]
    public void CanClickThrottlesEachKeyApart()
    {
        Frames.Reset();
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
            Assert.Equal(0, GlobalFunc.JudgeInTimePeriod(600, 780));
            Assert.Equal(-1, GlobalFunc.JudgeInTimePeriod(780, 900));
            Assert.Equal(1, GlobalFunc.JudgeInTimePeriod(600, 700));
            CGlobal.SystemTime = TimeControl.SwitchStringToServerLongTime("2014-06-01 00:30:00");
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
        Assert.Equal(268, GlobalFunc.caculateEquipBaseAndAdditionAttribute(100, 7));

        Item_Equip sword = new Item_Equip();
        sword.baseWaigong = 100;
        sword.baseHp = 500;
        sword.SalePrice = 100;
        Assert.Equal(200, GlobalFunc.equipmentBattleValue(sword));
        Assert.Equal(100, GlobalFunc.equipSaleCoin(sword));
        sword.equipStrengthTimes = 3;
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

        FuntionListNext.cur_obj = new Item_Equip();
        GlobalFunc.ScripCompEnd("{ noSuchFunction(1); }", "broken");
        GlobalFunc.ScripCompEnd("{ broken", "broken");
    }
}
