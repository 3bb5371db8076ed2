// Stand-in for the game server (not rebuilt): a role's daily activities (daily tasks, sign-in, lottery, hero kill).
using System.Collections.Generic;

/// <summary>
/// One daily task as Resources dailyTask has it: type 1 daily, 2 ring, 3 treasure-hunt extra, 5 online timer,
/// 6 bounty; a chain task (2, 6) opens when its predecessor's reward was taken, and is done by talking to its
/// target NPC or beating its target monster (TargetNpc). Count is minutes for type 5.
/// </summary>
public class StandInDaily
{
    public int Id;
    public int Type;
    public int Count;
    public int Pred;
    public int TargetNpc;
    public int Gold;
    public int Diamond;
    public int Exp;
    public int ItemId;
    public int ItemCount;

    public StandInDaily(int id, int type, int count, int pred, int targetNpc, int gold, int diamond, int exp, int itemId, int itemCount)
    {
        Id = id;
        Type = type;
        Count = count;
        Pred = pred;
        TargetNpc = targetNpc;
        Gold = gold;
        Diamond = diamond;
        Exp = exp;
        ItemId = itemId;
        ItemCount = itemCount;
    }
}

/// <summary>
/// A role's progress on one daily task today: Done counts, Star is the ring/bounty star level.
/// </summary>
public class DailyProgress
{
    public short Done;
    public byte Star;
    public bool Rewarded;
}

public partial class RoleState
{
    public Dictionary<int, DailyProgress> Daily = new Dictionary<int, DailyProgress>();
    // the day (local midnight, ms) the daily progress counts for
    public long DailyDay;
    // when the online timer started (ms)
    public long OnlineSince;
    // sign-in times this month (ms), and the milestone keys (1, 3, 5, 7, 15 sign-ins) claimed
    public List<long> SignIns = new List<long>();
    public List<byte> SignRewards = new List<byte>();
    public long LastFreeGamble;
    // hero-kill scene id -> resets today
    public Dictionary<int, byte> HeroKillResets = new Dictionary<int, byte>();
    // the egg rule (break_egg_rule) of the hero-kill boss last beaten, -1 none
    public int EggRule = -1;

    public DailyProgress DailyOf(int taskId)
    {
        DailyProgress progress;
        if (!Daily.TryGetValue(taskId, out progress))
        {
            progress = new DailyProgress();
            Daily[taskId] = progress;
        }
        return progress;
    }
}
