using System.Collections.Generic;

/// <summary>
/// One player of the arena challenge or rank list. m_index is the rank position sent back to the
/// server to challenge the player (-1 for an entry with no place).
/// </summary>
public class PVP_RoleInfo
{
	public int m_index;
	public long m_id;
	public string m_name;
	public int m_camp;
	public int m_renown;
	public int m_level;
	public int m_rank;      // military rank, named by QJFile.GetMilitaryName
	public int m_winrate;   // percent
	public List<PVPEquipment> m_pvpEquipment;

	public PVP_RoleInfo(int index, long id, string name, int camp, int renown, int level,
		int rank, int winrate, List<PVPEquipment> pvpEquipment)
	{
		m_index = index;
		m_id = id;
		m_name = name;
		m_camp = camp;
		m_renown = renown;
		m_level = level;
		m_rank = rank;
		m_winrate = winrate;
		m_pvpEquipment = pvpEquipment;
	}
}
