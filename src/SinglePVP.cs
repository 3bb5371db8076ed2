using UnityEngine;

/// <summary>
/// One opponent row of the single PVP list in PVP_ChallengeOther; a click challenges that opponent.
/// </summary>
public class SinglePVP : MonoBehaviour
{
	// 0 名字, 1 等级, 2 军衔, 3 排名
	public UILabel[] textLabels;

	private PVP_RoleInfo m_roleInfo;

	public void SetText(PVP_RoleInfo roleInfo)
	{
		m_roleInfo = roleInfo;

		textLabels[0].text = roleInfo.m_name;
		textLabels[1].text = "Lv." + roleInfo.m_level;
		textLabels[2].text = QJFile.Instance().GetMilitaryName(roleInfo.m_rank) + "";
		// An index of -1 means the opponent has no rank.
		if (roleInfo.m_index == -1)
		{
			textLabels[3].text = "-";
		}
		else
		{
			textLabels[3].text = roleInfo.m_index.ToString();
		}
	}

	void OnClick()
	{
		if (m_roleInfo == null || PVP_ChallengeOther.Instance() == null)
		{
			return;
		}

		PVP_ChallengeOther.Instance().SetSelectedPlayer(m_roleInfo);
		PVP_ChallengeOther.Instance().ChallengeRandom();
	}
}
