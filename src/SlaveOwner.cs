using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Record of an owner's id, name, level, camp, equipment and slave time.
/// </summary>
public class SlaveOwner
{
    public long ownerId;
    public string ownerName;
    public short ownerLevel;
    public byte ownerCamp;
    public List<Equiped> equips;
    public long slaveTime;

    /// <summary>
    /// equips starts as an empty list, not null.
    /// </summary>
    public SlaveOwner()
    {
        equips = new List<Equiped>();
    }
}
