// Stand-in for the game server (not rebuilt): the battle script of a fight between two roles, for the
// arena (402, PVP_Server's layout); BattleTop and the dragon-boat war (401) go through BattleScript.
using System;
using System.Collections.Generic;

/// <summary>
/// One role against another, each at slot 1 of its group (0 the challenger, 1 the other). Each round
/// the challenger strikes with the common attack (skill 1000), then the other strikes back if it
/// still stands, until one falls or 30 rounds pass (then the challenger wins only if it lost less of
/// its health), as BattleScript plays it.
/// </summary>
public class ArenaBattle
{
    public const int CommonAttack = 1000;
    const int MaxRounds = 30;
    const int Slot = 1;

    RoleState self;
    RoleState other;
    // each strike: attacker group, damage
    List<int[]> strikes = new List<int[]>();
    // the strikes that end each round
    List<int> roundEnds = new List<int>();
    public bool SelfWins;

    public ArenaBattle(RoleState self, RoleState other)
    {
        this.self = self;
        this.other = other;
        int selfHp = self.MaxHP;
        int otherHp = other.MaxHP;
        for (int round = 0; round < MaxRounds && selfHp > 0 && otherHp > 0; round++)
        {
            int damage = Damage(self, other);
            strikes.Add(new int[] { 0, damage });
            otherHp -= damage;
            if (otherHp > 0)
            {
                damage = Damage(other, self);
                strikes.Add(new int[] { 1, damage });
                selfHp -= damage;
            }
            roundEnds.Add(strikes.Count);
        }
        SelfWins = otherHp <= 0 || (selfHp > 0 && (long)(self.MaxHP - selfHp) * other.MaxHP < (long)(other.MaxHP - otherHp) * self.MaxHP);
    }

    static int Damage(RoleState from, RoleState to)
    {
        return Math.Max(1, from.OutAttack + from.InAttack - (to.OutDefence + to.InDefence) / 2);
    }

    //battle value shown in the lists
    public static int Power(RoleState role)
    {
        return role.MaxHP / 10 + role.OutAttack + role.InAttack + role.OutDefence + role.InDefence;
    }

    //402: b 0, b group, units (PVP layout) of both sides, rounds, b winType
    public PacketWriter WritePvp()
    {
        PacketWriter w = new PacketWriter().Byte(0).Byte(0);
        w.Byte(1);
        PvpUnit(w, self);
        w.Byte(1);
        PvpUnit(w, other);
        WriteRounds(w);
        w.Byte(SelfWins ? 0 : 1);
        return w;
    }

    //401 (type 4 BattleTop, 5 dragon-boat war), written by the PVE battle script: the same fight, as
    // its rules and ours agree (strike in turn, the common attack, attack less half the defence)
    public PacketWriter WriteBattle(int battleType)
    {
        BattleScript script = new BattleScript(Units(self), Units(other));
        return script.Write(battleType, 255, null);
    }

    static List<BattleUnit> Units(RoleState role)
    {
        BattleUnit unit = new BattleUnit();
        unit.Type = 0;
        unit.Id = role.Id;
        unit.Name = role.Name;
        unit.Camp = role.Camp;
        unit.Pos = Slot;
        unit.Hp = role.MaxHP;
        unit.MaxHp = role.MaxHP;
        unit.Mp = role.MaxMP;
        unit.Attack = role.OutAttack + role.InAttack;
        unit.Defence = role.OutDefence + role.InDefence;
        for (int i = 0; i < 6; i++)
        {
            unit.Worn[i] = role.Worn(-(i + 1));
        }
        List<BattleUnit> units = new List<BattleUnit>();
        units.Add(unit);
        return units;
    }

    static void PvpUnit(PacketWriter w, RoleState role)
    {
        w.Byte(0).Long(role.Id).Byte(role.Camp).String(role.Name).Byte(Slot);
        w.Int(role.MaxHP).Int(role.MaxMP).Int(role.Worn(-5)).Int(role.Worn(-1));
    }

    // an empty opening round, then {b 1, round}* and b 0
    void WriteRounds(PacketWriter w)
    {
        w.Byte(0);
        int first = 0;
        foreach (int end in roundEnds)
        {
            w.Byte(1);
            for (int i = first; i < end; i++)
            {
                Strike(w, strikes[i][0], strikes[i][1]);
            }
            w.Byte(0);
            first = end;
        }
        w.Byte(0);
    }

    // the common attack cast at depth 0, then its hit on the target at depth 1 (negative: Battle_Obj
    // adds it to the health), as the PVE battle script writes it
    static void Strike(PacketWriter w, int group, int damage)
    {
        int target = 1 - group;
        w.Byte(1).Byte(group).Byte(Slot).Byte(0).Byte(6).Int(CommonAttack).Int(0);
        w.Byte(1).Byte(target).Byte(Slot).Byte(1).Byte(group).Byte(Slot).Byte(6).Int(CommonAttack).Byte(1);
        w.Byte(5).Byte(1).Byte(0).Int(-damage);
    }
}
