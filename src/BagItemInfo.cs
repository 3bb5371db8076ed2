/*
 * Plain data for one bag item: id, count, position, strengthen count, a list of Achattri entries
 * and a list of Fuwen slot and id pairs, both starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Achattri
{
    public int type;
    public int nvalue;
    public int maxValue;
}

public class Fuwen
{
    public int slot;
    public int id;
}

public class BagItemInfo
{
    public int id;
    public int count; 
    public int pos; 
    public byte equipStrengthTimes;
    public List<Achattri> ach_attris = new List<Achattri>();
    public List<Fuwen> fuwens = new List<Fuwen>();
}
