/*
 * One boss ranking entry: role id, rank, player name and damage dealt.
 */
using UnityEngine;

public class BossRankPlayer
{
	public long roleId;
	public int rank;
	public string name;
	public int damage;
}
