/*
 * Plain data holders for turn-based battle results, where each unit is addressed by a group and
 * index pair. Order links an attacker slot to a target slot with a damage value. OrderInfo records
 * one actor's skill use together with a list of per-target BeAttackInfo results. PlayerInfo
 * carries a unit's stats and appearance, and BattleInfo ties a slot to a world position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs the attacking slot (start group and index) with the target slot (end group and index) and
/// the damage dealt.
/// </summary>
internal class Order
{
    public int start_group;
    public int start_index;
    public int end_group;
    public int end_index;

    public int Damage;

    public Order(int sGroup,int sIndex,int eGroup,int eIndex,int damage)
    {
        start_group = sGroup;
        start_index = sIndex;
        end_group = eGroup;
        end_index = eIndex;
        Damage = damage;
    }
}

public class PlayerInfo
{
    public long m_id;
    public int m_clamp;
    public string m_name;
    public int m_grade;
    public int m_index;
    public bool m_isMonster;
    public int m_hp;
    public int m_maxHp;
    public int m_mp;        // no use

    public int m_weapon;    // weapon item id
    public int m_hat;       // hat item id
    public int m_fashion;   // fashion item id
    public int m_chest;     // chest item id
    public int m_leg;       // leg item id
    public int m_shoes;     // shoes item id
    public int m_type;      // no use
    public string m_modelName;
    public float m_scale; // m_model size

    /// <summary>
    /// Arguments come in the order hp, mp, maxHp. m_grade and the equipment ids are not set here
    /// and stay at 0 until assigned.
    /// </summary>
    public PlayerInfo(long id, int clamp, string name, int index, bool isMonster, 
        int hp, int mp, int maxHp, int type, string smodelName,
        float scale)
    {
        m_id = id;
        m_clamp = clamp;
        m_name = name;
        m_index = index;
        m_isMonster = isMonster;
        m_hp = hp;
        m_maxHp = maxHp;
        m_mp = mp;
        m_type = type;
        m_modelName = smodelName;
        m_scale = scale;
    }

    /// <summary>
    /// Leaves every field at its default value, for callers that assign fields one at a time.
    /// </summary>
    public PlayerInfo()
    {
    }

}


internal class BeAttackInfo
{
    public int m_group;
    public int m_index;
    public int m_hit;
    public int m_crit;
    public int m_damage;
    public int m_dead;

    /// <summary>
    /// Arguments are taken as damage, crit, hit, dead, which is not the order in which the fields
    /// are declared.
    /// </summary>
    public BeAttackInfo(int iGroup, int index, int damage, int crit, int hit,int dead)
    {
        m_group = iGroup;
        m_index = index;
        m_damage = damage;
        m_hit = hit;
        m_crit = crit;
        m_dead = dead;
    }
}

/// <summary>
/// One actor's action: the acting slot, its skill id, and the results for each target in BeInfo.
/// </summary>
internal class OrderInfo
{
    public int m_group;
    public int m_index;
    public int m_skillid;

    public List<BeAttackInfo> BeInfo = new List<BeAttackInfo>();

    public OrderInfo(int iGroup,int index, int skill_id)
    {
        m_group = iGroup;
        m_index = index;
        m_skillid = skill_id;
    }

    /// <summary>
    /// Appends in call order without checking for an existing entry for the same slot.
    /// </summary>
    public void AddBeInfo(int iGroup,int index, int damage,int crit,int hit,int dead)
    {
        BeAttackInfo m_target = new BeAttackInfo(iGroup,index,damage,crit,hit,dead);
        BeInfo.Add(m_target);
    }
}

internal class BattleInfo
{
    public int Group;
    public int index;
    public Vector3 pos = new Vector3(0, 0, 0);
    /// <summary>
    /// The zero default of pos is always replaced by the constructor argument.
    /// </summary>
    public BattleInfo(int gp, int ix,Vector3 postion)
    {
        Group = gp;
        index = ix;
        pos = postion;
    }
}
