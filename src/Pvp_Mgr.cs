using UnityEngine;

/// <summary>
/// The battle controller under the name PVP_Server uses for single-arena battles: the same
/// Battle_Ctr (groups, round queue, StartBattle), so the battle scene must carry this component in
/// place of a plain Battle_Ctr for PVP data to arrive.
/// </summary>
public class Pvp_Mgr : Battle_Ctr
{
	public static new Pvp_Mgr Instance()
	{
		return Battle_Ctr.Instance() as Pvp_Mgr;
	}

	/// <summary>
	/// Empties both groups and the round queue before a new battle is read. The battle is an
	/// arena one (type 2), whose end reopens the arena window.
	/// </summary>
	public void DataClear()
	{
		Reset();
		battleType = 2;
	}

	/// <summary>
	/// A null round (no top-level actions) is skipped.
	/// </summary>
	public void SaveBatInfo(RoundInfo info)
	{
		SaveBatInfos(info);
	}

	/// <summary>
	/// The arena layout sends no maximum health, so each side starts the fight at full health. The
	/// battle scene is built as Battle_Server builds a fight's; its Start then starts the battle.
	/// </summary>
	public new void StartBattle()
	{
		foreach (PlayerInfo info in Group_self)
		{
			info.m_maxHp = info.m_hp;
		}
		foreach (PlayerInfo info in Group_enmy)
		{
			info.m_maxHp = info.m_hp;
		}
		CreateScene(1);
	}
}
