/*
 * Plain data record of four public int fields, with no behavior.
 */
using UnityEngine;

public class RuneCoin
{
    public int number;
    public int needCoin;
    public int needDiamond;
    public int functionIsOpen;
}
