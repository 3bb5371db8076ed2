/*
 * Fills one row of the boss damage ranking with rank, name and damage, or shows a placeholder tip
 * when the row has no player.
 */
using UnityEngine;

public class BossBatRankItem : MonoBehaviour
{
    public UILabel[] textLabels;
    public UILabel tipLabel;
    public UISprite background;

    public Color first;
    public Color second;
    public Color third;

    public Color self;

    /// <summary>
    /// Start replaces this with components divided by 255, since Color takes values from 0 to 1.
    /// </summary>
    Color defaultColor=new Color(46f,29f,0);

    void Start()
    {
        float red = ((float)0x2e) / 255f;
        float green = ((float)0x1d) / 255f;
        float blue = 0;
        defaultColor = new Color(red, green, blue);
    }
    public void SetText(BossRankPlayer player, int page)
    {
        tipLabel.gameObject.SetActive(false);

        if (player != null)
        {
            textLabels[0].text = player.rank.ToString();
            textLabels[1].text = player.name;
            textLabels[2].text = player.damage.ToString();

            // The local player's row gets the self background, and every other row is set back to
            // white.
            if (player.roleId == Person_RoleInfo.Instance().Id)
            {
                background.color = self;
            }
            else
            {
                background.color = Color.white;
            }

            // On page 1, ranks 1 to 3 get the podium colours and later ranks keep their current
            // label colour; every other page uses the default colour.
            if (page == 1)
            {
                if (player.rank == 1)
                {
                    textLabels[0].color = first;
                    textLabels[1].color = first;
                    textLabels[2].color = first;
                }
                else if (player.rank == 2)
                {
                    textLabels[0].color = second;
                    textLabels[1].color = second;
                    textLabels[2].color = second;
                }
                else if (player.rank == 3)
                {
                    textLabels[0].color = third;
                    textLabels[1].color = third;
                    textLabels[2].color = third;
                }
            }
            else
            {
                textLabels[0].color = defaultColor;
                textLabels[1].color = defaultColor;
                textLabels[2].color = defaultColor;
            }



            gameObject.SetActive(true);

        }
        else
        {
            // With no player, every label is emptied and the tip is shown, while the row's active
            // state is left as it is.
            for (int i = 0; i < textLabels.Length; i++)
            {
                textLabels[i].text = string.Empty;
            }
            tipLabel.gameObject.SetActive(true);
        }


    }
}
