/*
 * Provides two static cost formulas. ComposeComsume squares pin * 20 + deng, so pin 2 and deng 3
 * gives 43 * 43 = 1849. EquipRecast is linear: pin * 7 + deng * 10.
 */
using UnityEngine;

public class Formula
{
    public Formula()
    {

    }

    ///<summary>
    /// 符文合成消耗的金钱
    ///</summary>
    public static int ComposeComsume(int pin, int deng)
    {
        return (pin * 20 + deng) * (pin * 20 + deng);
    }

    //装备重铸消耗银币公式
    public static int EquipRecast(int pin, int deng)
    {
        return pin * 7 + deng * 10;
    }
}
