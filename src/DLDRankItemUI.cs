/*
 * Fills one ranking row. Ranks 1, 2 and 3 tint all four labels with firstColor, secondColor and
 * thirdColor, and any other rank, including 0, uses normalColor. The labels then show rank, name,
 * level and win count. DLDRankUIManager and DLDRecordUIManager both fill their rows through this
 * method.
 */
using UnityEngine;

public class DLDRankItemUI : MonoBehaviour {
    
    public UILabel rankLabel;
    public UILabel roleNameLabel;
    public UILabel roleLevel;
    public UILabel roleWinLabel;

    public Color firstColor;
    public Color secondColor;
    public Color thirdColor;
    public Color normalColor;

    private JsonRankList.RankPrototype rankPro;

    public void UpdateUIWithData(JsonRankList.RankPrototype pro)
    {
        rankPro = pro;
        Color proColor = this.normalColor;
        if(pro.rank == 1)
        {
            proColor = this.firstColor;
        }
        else if(pro.rank == 2)
        {
            proColor = this.secondColor;
        }
        else if(pro.rank == 3)
        {
            proColor = this.thirdColor;
        }

        this.rankLabel.color = proColor;
        this.roleNameLabel.color = proColor;
        this.roleLevel.color = proColor;
        this.roleWinLabel.color = proColor;

        this.rankLabel.text = rankPro.rank.ToString();
        this.roleNameLabel.text = rankPro.name;
        this.roleLevel.text = rankPro.level.ToString();
        this.roleWinLabel.text = rankPro.winCount.ToString();
    }
}
