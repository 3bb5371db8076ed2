/*
 * Shows the diamond cost of three treasure-dig tiers and, when a tier's button is pressed, sends
 * an excavation request if the player can afford it. Start fills useDiamond, and each DigTreasure
 * handler checks it against the player's diamonds, so Start must run before any button is handled.
 */
using UnityEngine;

public class Daily_DigTreasure : MonoBehaviour {

    public UILabel[] labels;
    /// <summary>
    /// Costs in tier order 1 to 3, read from the iron, silver and gold constant-table keys;
    /// labels[i] shows useDiamond[i].
    /// </summary>
    private int[] useDiamond;

    private void Start()
    {
        useDiamond = new int[] { QJFile.Instance().getConstantTableValue("treasure_iron_cost"), QJFile.Instance().getConstantTableValue("treasure_sliver_cost"), QJFile.Instance().getConstantTableValue("treasure_gold_cost") };

        for (int i = 0; i < labels.Length; ++i)
        {
            // A cost of zero shows the free-dig text instead of a diamond count.
            if (useDiamond[i] == 0)
            {
                labels[i].text = "直接挖宝";
            }
            else
            {
                labels[i].text = "消耗" + useDiamond[i] + "钻石";
            }

        }
    }

    private void DigTreasure1()
    {
        // Too few diamonds opens the recharge dialog; nothing is sent and the panel stays open.
        if (useDiamond[0] > Person_RoleInfo.Instance().diamond)
        {
            MyUI_SceneMgr.Instance().openRechargeDialog();
            return;
        }

        // The first argument is the tier (1, 2 or 3 across the three handlers); the second is 1 in
        // each handler.
        new Daily_SendMessageHandler().kaiXinXunBaoExcavation(1, 1);
        if (Daily_TreasureHuntArrow.Instance() != null)
            Daily_TreasureHuntArrow.Instance().DestroyArrow();
        MyUI_SceneMgr.Instance().CloseUI((int)UI_Role.Daily_DigTreasure);
    }

    private void DigTreasure2()
    {
        if (useDiamond[1] > Person_RoleInfo.Instance().diamond)
        {
            MyUI_SceneMgr.Instance().openRechargeDialog();
            return;
        }

        new Daily_SendMessageHandler().kaiXinXunBaoExcavation(2, 1);
        if (Daily_TreasureHuntArrow.Instance() != null)
            Daily_TreasureHuntArrow.Instance().DestroyArrow();
        MyUI_SceneMgr.Instance().CloseUI((int)UI_Role.Daily_DigTreasure);
    }
    private void DigTreasure3()
    {
        if (useDiamond[2] > Person_RoleInfo.Instance().diamond)
        {
            MyUI_SceneMgr.Instance().openRechargeDialog();
            return;
        }

        new Daily_SendMessageHandler().kaiXinXunBaoExcavation(3, 1);
        if (Daily_TreasureHuntArrow.Instance() != null)
            Daily_TreasureHuntArrow.Instance().DestroyArrow();
        MyUI_SceneMgr.Instance().CloseUI((int)UI_Role.Daily_DigTreasure);
    }
    

    private void Close()
    {
        this.gameObject.SetActive(false);
        // Hides the panel and shows it again half a second later through ReActive, which is named
        // by string, so that method must keep its name.
        this.Invoke("ReActive", 0.5f);
    }

    private void ReActive()
    {
        this.gameObject.SetActive(true);
    }
}
