// Stand-in for the game server (not rebuilt): what the stand-in keeps of a role's team, formation,
// dungeons and fights.
using System.Collections.Generic;

/// <summary>
/// A party of up to four roles. Its id is the first leader's id and stays while the team lasts (the
/// client files every member under the id 606 names).
/// </summary>
public class StandInTeam
{
    public const int MaxMembers = 4;

    public long Id;
    public long Leader;
    public byte MatrixId = 1;
    // members in joining order; each one's cell in the team formation
    public List<RoleState> Members = new List<RoleState>();
    public Dictionary<long, byte> Cells = new Dictionary<long, byte>();

    public StandInTeam(RoleState leader)
    {
        Id = leader.Id;
        Leader = leader.Id;
        Add(leader);
    }

    public void Add(RoleState role)
    {
        // the first free cell of 1..9
        byte cell = 1;
        while (new List<byte>(Cells.Values).Contains(cell))
        {
            cell++;
        }
        Members.Add(role);
        Cells[role.Id] = cell;
        role.Team = this;
    }

    public void Remove(RoleState role)
    {
        Members.Remove(role);
        Cells.Remove(role.Id);
        role.Team = null;
    }
}

/// <summary>
/// A dungeon's record (301, 307, 312): when it was last cleared and reset, and the resets of that day.
/// </summary>
public class DungeonRecord
{
    public int Id;
    public long LastComplete;
    public byte ResetCount;
    public long LastReset;
    // cleared once at least (a sweep needs it)
    public bool Cleared;
}

public partial class RoleState
{
    public StandInTeam Team;
    // the leader whose invite waits for an answer (602), 0 for none
    public long InvitedBy;

    // the own (mercenary) formation: 阵法 id, the role's cell, mercenary id by cell (622/623)
    public byte MatrixId = 1;
    public byte MatrixPos = 5;
    public Dictionary<byte, long> Formation = new Dictionary<byte, long>();
    // how many mercenaries may fight (1209)
    public byte SoldierSlots = 1;

    // dungeon id -> record
    public Dictionary<int, DungeonRecord> Dungeons = new Dictionary<int, DungeonRecord>();
    // the monsters (scene indexes) beaten in KilledScene since the role entered it
    public int KilledScene;
    public List<int> Killed = new List<int>();
    // the party-dungeon queue the role waits in (scene id, 0 none) and whether it confirmed (624)
    public int QueueScene;
    public bool QueueReady;
}
