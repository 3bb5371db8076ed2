/*
 * Temporary-bag grid; Bag_Mgr.GetGridLinshi matches index against slot modulo 12.
 */
using UnityEngine;

public class Bag_Grid_Linshi : Bag_Grid 
{
    public bool IsLinshi = false;

    public int index = 0;
}
