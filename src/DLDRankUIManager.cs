/*
 * Rebuilds the ranking list from JsonRankList: it destroys the grid's existing rows, adds one
 * prefab row per rankDic entry, fills each through DLDRankItemUI and repositions the grid. CloseUI
 * closes UI 103 and sends the NPC close broadcast unless the player is a non-leader team member.
 */
using UnityEngine;
using System.Collections.Generic;

public class DLDRankUIManager : MonoBehaviour {
    public UILabel timeLabel;
    public GameObject rankItemPrefeb;
    public UIGrid rankGrid;

    private JsonRankList rankData;
    private int npcId;

    public void UpdateUIWithData(int tempId, JsonRankList data)
    {
        npcId = tempId;
        rankData = data;

        // Destroy takes effect at frame end, so the child count and indices stay valid while this
        // loop runs.
        for (int i = 0, pCount = this.rankGrid.transform.childCount; i < pCount; ++i)
        {
            Destroy(this.rankGrid.transform.GetChild(i).gameObject);
        }

        // Rows are added in dictionary enumeration order, not sorted by the rank field.
        foreach (KeyValuePair<int, JsonRankList.RankPrototype> entry in rankData.rankDic)
        {
            GameObject tempObj = NGUITools.AddChild(this.rankGrid.gameObject, this.rankItemPrefeb);
            tempObj.transform.localPosition = Vector3.zero;
            DLDRankItemUI rankItemUI = tempObj.GetComponent<DLDRankItemUI>();
            if(rankItemUI != null)
            {
                rankItemUI.UpdateUIWithData(entry.Value);
            }
        }
        rankGrid.Reposition();
    }

    private void CloseUI()
    {
        MyUI_SceneMgr.Instance().CloseUI(103);

        if (!Team_Mgr.Instance().IsHaveTeam() ||
            (Team_Mgr.Instance().IsHaveTeam() && Team_Mgr.Instance().IsLeader()))
        {
            Task_RequestServer.NPC_CloseBroadcast();
        }
    }
}
