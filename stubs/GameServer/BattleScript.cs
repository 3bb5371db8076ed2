// Stand-in for the game server (not rebuilt): the battle script of a fight against the monsters of a
// scene (401, the layout Battle_Server.startBattle reads).
using System;
using System.Collections.Generic;

/// <summary>
/// One fighter: type 0 a role, 1 a monster, 2 a mercenary, at a cell (Pos) of its group.
/// </summary>
public class BattleUnit
{
    public int Type;
    public long Id;
    public string Name = string.Empty;
    public byte Camp;
    public int Pos;
    public int Hp;
    public int MaxHp;
    public int Mp;
    public int Attack;
    public int Defence;
    // hat .. shoes (-1 .. -6) item ids of a role
    public int[] Worn = new int[6];
    // a mercenary's grade, model (Resources Monster/<model>) and scale
    public byte Grade;
    public string Model = string.Empty;
    public float Scale = 1f;
}

/// <summary>
/// The rewards written after the result (Battle_Server reads them into BattleGains).
/// </summary>
public class BattleGainsOut
{
    public int Renown;
    public int Exp;
    public bool LevelUp;
    public int Gold;
    public int Wuhun;
    // {item id, count} each
    public List<int[]> Items = new List<int[]>();
}

/// <summary>
/// Plays the fight out: each round every living fighter, the own group first and by cell, strikes the
/// first living enemy (lowest cell) with the common attack, until one group has fallen or 30 rounds
/// pass (then the own group wins only if it lost less of its health).
/// </summary>
public class BattleScript
{
    public const int CommonAttack = 1000;
    const int MaxRounds = 30;

    List<BattleUnit>[] groups = new List<BattleUnit>[2];
    // per round: {attacker group, attacker cell, target cell, damage} each
    List<List<int[]>> rounds = new List<List<int[]>>();
    public bool SelfWins;
    // the health the other group lost
    public int OtherLost;

    public BattleScript(List<BattleUnit> self, List<BattleUnit> other)
    {
        groups[0] = self;
        groups[1] = other;
        int[][] hp = new int[2][];
        for (int g = 0; g < 2; g++)
        {
            groups[g].Sort(delegate(BattleUnit a, BattleUnit b) { return a.Pos.CompareTo(b.Pos); });
            hp[g] = new int[groups[g].Count];
            for (int i = 0; i < groups[g].Count; i++)
            {
                hp[g][i] = groups[g][i].Hp;
            }
        }
        while (rounds.Count < MaxRounds && Alive(hp[0]) && Alive(hp[1]))
        {
            List<int[]> strikes = new List<int[]>();
            for (int g = 0; g < 2; g++)
            {
                for (int i = 0; i < groups[g].Count; i++)
                {
                    int t = FirstAlive(hp[1 - g]);
                    if (hp[g][i] <= 0 || t < 0)
                    {
                        continue;
                    }
                    BattleUnit from = groups[g][i];
                    BattleUnit to = groups[1 - g][t];
                    int damage = Math.Min(hp[1 - g][t], Math.Max(1, from.Attack - to.Defence / 2));
                    hp[1 - g][t] -= damage;
                    strikes.Add(new int[] { g, from.Pos, to.Pos, damage });
                }
            }
            rounds.Add(strikes);
        }
        OtherLost = Lost(hp[1], groups[1]);
        SelfWins = !Alive(hp[1]) || (Alive(hp[0]) && Lost(hp[0], groups[0]) * 1.0 / Total(groups[0]) < Lost(hp[1], groups[1]) * 1.0 / Total(groups[1]));
    }

    static bool Alive(int[] hp)
    {
        return FirstAlive(hp) >= 0;
    }

    static int FirstAlive(int[] hp)
    {
        for (int i = 0; i < hp.Length; i++)
        {
            if (hp[i] > 0)
            {
                return i;
            }
        }
        return -1;
    }

    static int Lost(int[] hp, List<BattleUnit> units)
    {
        int lost = 0;
        for (int i = 0; i < units.Count; i++)
        {
            lost += units[i].Hp - hp[i];
        }
        return lost;
    }

    static int Total(List<BattleUnit> units)
    {
        int total = 0;
        foreach (BattleUnit unit in units)
        {
            total += unit.MaxHp;
        }
        return Math.Max(1, total);
    }

    public int RoundCount
    {
        get { return rounds.Count; }
    }

    //401: b type, b hasAnim, b 0 (build), b bossIndex, units of both groups, i rounds, an empty opening
    // round, {b 1, round}*, b 0, b winState (0 won), b gains (0 follow: i renown, i exp, b levelUp,
    // i gold, i wuhun, b n, {i itemId, i count}*n; 1 none)
    public PacketWriter Write(int battleType, int bossIndex, BattleGainsOut gains)
    {
        PacketWriter w = new PacketWriter().Byte(battleType).Byte(1).Byte(0).Byte(bossIndex);
        for (int g = 0; g < 2; g++)
        {
            w.Byte(groups[g].Count);
            foreach (BattleUnit unit in groups[g])
            {
                WriteUnit(w, unit);
            }
        }
        w.Int(rounds.Count);
        w.Byte(0);
        foreach (List<int[]> strikes in rounds)
        {
            w.Byte(1);
            foreach (int[] s in strikes)
            {
                Strike(w, s[0], s[1], s[2], s[3]);
            }
            w.Byte(0);
        }
        w.Byte(0);
        w.Byte(SelfWins ? 0 : 1);
        if (gains == null)
        {
            return w.Byte(1);
        }
        w.Byte(0).Int(gains.Renown).Int(gains.Exp).Byte(gains.LevelUp ? 1 : 0).Int(gains.Gold).Int(gains.Wuhun);
        w.Byte(gains.Items.Count);
        foreach (int[] item in gains.Items)
        {
            w.Int(item[0]).Int(item[1]);
        }
        return w;
    }

    // the third number is the greatest health: Battle_Server hands it to PlayerInfo as maxHp
    static void WriteUnit(PacketWriter w, BattleUnit unit)
    {
        w.Byte(unit.Type);
        if (unit.Type == 0)
        {
            w.Long(unit.Id).Byte(unit.Camp).String(unit.Name).Byte(unit.Pos);
            w.Int(unit.Hp).Int(unit.Mp).Int(unit.MaxHp).Int(unit.Defence);
            // weapon, hat, fashion, chest, leg, shoes
            w.Int(unit.Worn[4]).Int(unit.Worn[0]).Int(unit.Worn[1]).Int(unit.Worn[2]).Int(unit.Worn[3]).Int(unit.Worn[5]);
        }
        else if (unit.Type == 1)
        {
            w.Int((int)unit.Id).Byte(unit.Pos).Int(unit.Hp).Int(unit.Mp).Int(unit.MaxHp).Int(unit.Defence);
        }
        else
        {
            w.Long(unit.Id).String(unit.Name).Byte(unit.Grade).String(unit.Model).Float(unit.Scale).Byte(unit.Pos);
            w.Int(unit.Hp).Int(unit.Mp).Int(unit.MaxHp).Int(unit.Defence);
        }
    }

    // the common attack cast at depth 0, then its hit on the target at depth 1 (a negative damage
    // takes health: Battle_Obj adds it)
    static void Strike(PacketWriter w, int group, int pos, int targetPos, int damage)
    {
        w.Byte(1).Byte(group).Byte(pos).Byte(0).Byte(6).Int(CommonAttack).Int(0);
        w.Byte(1).Byte(1 - group).Byte(targetPos).Byte(1).Byte(group).Byte(pos).Byte(6).Int(CommonAttack).Byte(1);
        w.Byte(5).Byte(1).Byte(0).Int(-damage);
    }
}
