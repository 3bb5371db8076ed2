/*
 * Shows one row of the ranking list: position, name, level and renown. Rows on page 1 with
 * positions 1 to 3 use the first, second and third colours. A null role hides the row. Clicking a
 * row tells the challenge screen to select that player and highlights the row.
 */
using UnityEngine;

public class PVP_RankItem : MonoBehaviour
{
	public UILabel[] textLabels;
	public UISprite background;
	// 0 未选中;1 选中
	public string[] spriteNames;

	public Color first;
	public Color second;
	public Color third;
	/// <summary>
	/// Start replaces this with 46/255, 29/255, 0, since Unity colour parts run from 0 to 1.
	/// </summary>
	private Color defaultColor = new Color(46, 29, 0);

	private PVP_RoleInfo m_roleInfo;

	void Start()
	{
		SetNotSelected();
		float r = 46.0f / 255.0f;
		float g = 29.0f / 255.0f;
		float b = 0.0f / 255.0f;
		this.defaultColor = new Color(r,g,b);
	}

	public void SetText(PVP_RoleInfo roleInfo, int page)
	{
		if (roleInfo != null)
		{
			this.m_roleInfo = roleInfo;
			if (roleInfo.m_index == -1)
			{
				textLabels[0].text = "-";
			}
			else
			{
                textLabels[0].text = roleInfo.m_index.ToString();
			}
            textLabels[1].text = roleInfo.m_name;
            textLabels[2].text = "Lv." + roleInfo.m_level.ToString();
            textLabels[3].text = roleInfo.m_renown + "";

			// Rows on later pages use defaultColor. On page 1, positions other than 1 to 3 keep
			// whatever colour the label already has.
			if (page == 1)
			{
				if (roleInfo.m_index == 1)
				{
					textLabels[0].color = first;
					textLabels[1].color = first;
					textLabels[2].color = first;
					textLabels[3].color = first;
				}
				else if (roleInfo.m_index == 2)
				{
					textLabels[0].color = second;
					textLabels[1].color = second;
					textLabels[2].color = second;
					textLabels[3].color = second;
				}
				else if (roleInfo.m_index == 3)
				{
					textLabels[0].color = third;
					textLabels[1].color = third;
					textLabels[2].color = third;
					textLabels[3].color = third;
				}
			}
			else
			{
				textLabels[0].color = defaultColor;
				textLabels[1].color = defaultColor;
				textLabels[2].color = defaultColor;
				textLabels[3].color = defaultColor;
			}
            this.gameObject.SetActive(true);
		}
		else
		{
            this.gameObject.SetActive(false);
		}
	}

	public void SetNotSelected()
	{
		background.spriteName = spriteNames[0];
	}

	void OnClick()
	{
        // SelectRankPlayer clears every row's highlight first, so this row's highlight must be set
        // after that call.
        PVP_ChallengeOther.Instance().SelectRankPlayer(m_roleInfo);

		background.spriteName = spriteNames[1];
		if (Pvp_PlayerEquipment.getInstance() != null)
			Pvp_PlayerEquipment.getInstance().setRoleInfo(m_roleInfo);
	}
}
