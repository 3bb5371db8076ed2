/*
 * Builds a win-count table for the players in the current scene when it starts, with no server
 * data. Start fetches the players from Pve_Mgr and sorts them by winCount, highest first.
 * UpdateUIWithData then creates one DLDRankItemUI row per player and sets each rank to its
 * position plus one.
 */
using UnityEngine;

public class DLDRecordUIManager : MonoBehaviour {

	public GameObject rankItemPrefeb;
	public UIGrid parentGrid;

    void Start()
    {
        Player[] playerArr = Pve_Mgr.Instance().GetAllPlayerInScene();

        //按胜利次数从大到小排序
        int sum = playerArr.Length;
        // This is a bubble sort: each pass moves the smallest remaining winCount to index end-1.
        // Swaps happen only on strictly less, so equal counts keep their relative order; wins
        // [2,5,5,1] become [5,5,2,1].
        for (int end = sum; end > 0; end--)
        {
            for (int cur = 0; cur < end - 1; cur++)
            {
                Player pp = playerArr[cur];
                Player nn = playerArr[cur + 1];
                if (pp.winCount < nn.winCount)
                {
                    playerArr[cur] = nn;
                    playerArr[cur + 1] = pp;
                }
            }
        }
        this.UpdateUIWithData(playerArr);
    }

    private void UpdateUIWithData(Player[] playerArr)
    {
        // Destroy is deferred to frame end, so the indices stay valid throughout the loop.
        for (int i = 0, pCount = this.parentGrid.transform.childCount; i < pCount; ++i)
        {
            Destroy(this.parentGrid.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < playerArr.Length; i++)
        {
            Player player = playerArr[i];

            GameObject tempObj = NGUITools.AddChild(this.parentGrid.gameObject, this.rankItemPrefeb);
            tempObj.transform.localPosition = Vector3.zero;
            DLDRankItemUI rankItemUI = tempObj.GetComponent<DLDRankItemUI>();
            if (rankItemUI != null)
            {
                JsonRankList.RankPrototype prototype = new JsonRankList.RankPrototype();
                prototype.level = player.getLevel();
                prototype.name = player.GetName();
                // Rank comes from position alone, so players with equal wins still get distinct
                // ranks 1, 2, 3 and so on.
                prototype.rank = i + 1;
                prototype.winCount = player.winCount;

                rankItemUI.UpdateUIWithData(prototype);
            }
        }
        this.parentGrid.Reposition();
    }

    private void CloseUI()
    {
        MyUI_SceneMgr.Instance().CloseUI(106);
    }

    public class PlayerRecord
    {
        private int rank;
        private string name;
        private short level;
        private int winCount;
    }
}
