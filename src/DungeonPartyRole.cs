/*
 * Plain data holder for one party member's id, name, camp and level.
 */
using UnityEngine;

public class DungeonPartyRole
{
	public long partyRoleId;
	public string PartyRoleName;
	public byte PartyRoleCamp;
	public short PartyRoleLevel;
}
