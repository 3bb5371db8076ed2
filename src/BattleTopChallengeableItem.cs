/*
 * Fills one challengeable-opponent entry: SetText stores the player, builds their equipped model
 * under playerPoint, and writes the name, rank and power labels. A click then passes that stored
 * player to BattleTopUI.Instance().Challenge.
 */
using UnityEngine;

public class BattleTopChallengeableItem : MonoBehaviour {
    public Transform playerPoint;
    public UILabel[] labels;
    BattleTop_Player player;

    public void SetText(BattleTop_Player player)
    {
        this.player = player;

        GameObject cha0 = DressUp_Mgr.Instance().CreatePVPEquipedModel(player, true);
        cha0.collider.enabled = false;
        cha0.transform.parent = playerPoint;
        cha0.transform.localPosition = Vector3.zero;
        cha0.transform.localScale = new Vector3(320, 320, 320);

        labels[0].text = StringHandle.GetSmallString(player.name, 12);
        labels[1].text = "名次:" + player.BattleTopRank;
        labels[2].text = "战斗力:" + player.battleValue;
    }

    void OnClick()
    {
        // Any pending team invitation blocks the challenge, and the message UI is shown instead.
        if (CGlobal.invateList.Count > 0)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "正在等待组队邀请回复，不能挑战,请稍后再试");
            return;
        }

        BattleTopUI.Instance().Challenge(player);
    }
}
