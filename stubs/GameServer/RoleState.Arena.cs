// Stand-in for the game server (not rebuilt): what the stand-in keeps about one role for the arena,
// BattleTop, the world boss and the dragon-boat war.
public partial class RoleState
{
    // single arena: last daily military-rank and ranking reward (ms, 0 never)
    public long LastMilitaryReward;
    public long LastRankingReward;

    // BattleTop (战神榜)
    public int TopWinStreak;
    public int TopTimes = 5;
    public long TopCooldownEnd;
    public long TopLastRankReward;
    // the rank at the last daily settlement (0 none)
    public short TopYesterdayRank;

    // world boss: damage dealt to the current boss
    public int BossDamage;

    // dragon-boat war: score, fights won and lost
    public int DldScore;
    public int DldWins;
    public int DldFails;
    // dead (122) until revived
    public bool DldDead;
    // the end of its last fight (ms, as 120 tells it)
    public long DldFightEnd;
}
