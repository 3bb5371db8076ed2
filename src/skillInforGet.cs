/*
 * Plain data holder: a count plus a list of skill level details.
 */
using UnityEngine;

public class skillInforGet {
    public int count;
    public System.Collections.Generic.List<skillDetailInfor> skillDetail=new System.Collections.Generic.List<skillDetailInfor>();//技能等级
   
}
