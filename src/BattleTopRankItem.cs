/*
 * Fills one row of a battle ranking list from a BattleTop_Player, hiding the row when given null,
 * tinting the text for ranks 1 to 3 on page 1 and tinting the background for the local player.
 * Clicking a row asks BattleTopUI to reset selection and request that player's details, then shows
 * the selected sprite.
 */
using UnityEngine;

public class BattleTopRankItem : MonoBehaviour {
	public UILabel[] textLabels;
	public UISprite background;
	public string[] spriteNames;  //sprite : 0 is default, 1is selected
	public Color first;
	public Color second;
	public Color third;
	public Color self;

	private BattleTop_Player player;
	private Color defaultColor = new Color(46, 29, 0);
	// Use this for initialization
	void Start () {
		SetNotSelected();
		// Color takes components from 0 to 1, so 46/255 ≈ 0.18 and 29/255 ≈ 0.11.
		float r = 46.0f/255.0f;
		float g = 29.0f/255.0f;
		float b = 0.0f;
		defaultColor = new Color(r,g,b);
	}

	public void SetText(BattleTop_Player player, int page)
	{
		if(player!=null)
		{
			this.player = player;
			//set the rank numbers
			if(player.BattleTopRank==0)
			{
				textLabels[0].text = "-";
			}
			else
			{
				textLabels[0].text = player.BattleTopRank.ToString();
			}
			textLabels[1].text = player.name;
			textLabels[2].text = "LV." + player.level.ToString();
			textLabels[3].text = player.battleValue.ToString();

			if(player.id == Person_RoleInfo.Instance().Id)
				background.color = self;
			else
				background.color = Color.white;

			// On page 1, rows ranked 4 or lower keep their current label colors.
			if(page==1)
			{
				if(player.BattleTopRank==1)
				{
					textLabels[0].color = first;
					textLabels[1].color = first;
					textLabels[2].color = first;
					textLabels[3].color = first;
				}
				else if(player.BattleTopRank==2)
				{
					textLabels[0].color = second;
					textLabels[1].color = second;
					textLabels[2].color = second;
					textLabels[3].color = second;
				}
				else if(player.BattleTopRank==3)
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

			gameObject.SetActive(true);
		}
		else
			gameObject.SetActive(false);
	}

	public void SetNotSelected()
	{
		background.spriteName = spriteNames[0];
		// Deselecting restores the self tint that OnClick replaced with white.
		if(player != null && player.id == Person_RoleInfo.Instance().Id)
			background.color = self;
	}

	void OnClick()
	{
		if(BattleTopUI.Instance()!=null)
		{
			// The reset runs before this row sets its own selected sprite below.
			BattleTopUI.Instance().ResetSelectState();
			BattleTopUI.Instance().RequestRankerInfor(player);
		}
		background.spriteName = spriteNames[1];
		background.color = Color.white;
	}
}
