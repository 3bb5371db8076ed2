using UnityEngine;

/// <summary>
/// Equipment slots of the rank player picked in the PVP rank list. Slots follow the negative
/// equipment positions: -1 is slot 0, -2 slot 1 and so on, as in BattleTopUI.
/// </summary>
public class Pvp_PlayerEquipment : MonoBehaviour
{
	public AwardItem[] playerEquips;

	private static Pvp_PlayerEquipment mInstance;

	public static Pvp_PlayerEquipment getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	public void setRoleInfo(PVP_RoleInfo roleInfo)
	{
		// Every slot is emptied first, so slots this player does not fill show nothing from the
		// previous one.
		for (int i = 0; i < playerEquips.Length; i++)
		{
			playerEquips[i].sprite.atlas = null;
			ClickShowToolTips tips = playerEquips[i].GetComponent<ClickShowToolTips>();
			if (tips != null)
			{
				tips.Reset();
			}
		}

		if (roleInfo == null || roleInfo.m_pvpEquipment == null)
		{
			return;
		}

		for (int i = 0; i < roleInfo.m_pvpEquipment.Count; i++)
		{
			PVPEquipment equip = roleInfo.m_pvpEquipment[i];
			int index = -equip.equipPos - 1;
			// Position 0 and positions without a slot are not shown.
			if (index < 0 || index >= playerEquips.Length)
			{
				continue;
			}

			FItem fItem = QJFile.Instance().GetFItem(equip.equipId);
			if (fItem == null)
			{
				continue;
			}
			playerEquips[index].sprite.atlas = MyUI_SceneMgr.Instance().GetBagAtlas();
			playerEquips[index].SetText(fItem.IconId.ToString(), 0, fItem.Quality);
			ClickShowToolTips tips = playerEquips[index].GetComponent<ClickShowToolTips>();
			if (tips != null)
			{
				tips.SetItemId(fItem.id);
			}
		}
	}
}
