/*
 * A team with TeamId CGlobal.QJ_NONE means no team.
 */
using UnityEngine;

public class TeamState : object
{
	public long TeamId = CGlobal.QJ_NONE;
	public bool IsLeader = false;
}
