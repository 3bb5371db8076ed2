/*
 * Shows the boss battle damage ranking: the fixed rewards for ranks 1 to 3, the player's own rank,
 * damage and reward, and a ten-row page of ranked players. Start reads the page limit and reward
 * tables, starts a once-a-second countdown from BossBatBloodUI, and requests page 1 from the
 * server. Replies come back through the static Instance, which BossBat_ResMessageHandler uses to
 * call ShowSelfInfor and CreateRankOpponents. PageNext and PagePrevious request another page and
 * slide the list in from below or above while the reply is awaited.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossBatRankUI : MonoBehaviour {

    public AwardItem[] rankRewards;

    public AwardItem[] rank1Rewards;
    public AwardItem[] rank2Rewards;
    public AwardItem[] rank3Rewards;

    public UILabel timeLabel;
    public UILabel targetSceneLabel;

    public UILabel selfRankLabel;
    public UILabel selfDamageLabel;

    public MyUIDraggablePanel itemPanel;
    public UIGrid itemGrid;
    public GameObject itemPrefab;

    public string rewardDisableSpName;

    private byte rankPageIndex = 1;
    private BossBat_SendMessageHandler sendMsgHandler;
    private int maxPage = 0;
    private Vector3 rankPanelInitPos;
    private Vector4 rankPanelClipRange;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance returns null while no ranking window
    /// exists.
    /// </summary>
    static BossBatRankUI mInstance;

    void Awake ()
    {
        mInstance = this;
    }

    void OnDestroy ()
    {
        mInstance = null;
    }

    public static BossBatRankUI Instance ()
    {
        return mInstance;
    }

    // Use this for initialization
    void Start()
    {

		// Page count is the constant divided by ten and rounded up: 25 gives 3 pages, and 30 also
		// gives 3.
		int pageMaxCount = QJFile.Instance().getConstantTableValue("boss_battle_join_encourage_number");
		if(pageMaxCount % 10 == 0)
		{
            maxPage = pageMaxCount / 10;
        }
        else
        {
            maxPage = Mathf.CeilToInt(pageMaxCount / 10.0f);
        }

        // The panel's starting position and clip range are saved so paging can undo any dragging.
        rankPanelInitPos = itemPanel.transform.localPosition;
        rankPanelClipRange = itemPanel.GetComponent<UIPanel>().clipRange;

        targetSceneLabel.text = "-";
        timeLabel.text = "--:--";
        if(BossBatBloodUI.Instance())
        {
            targetSceneLabel.text = QJFile.Instance ().GetTeleport(BossBatBloodUI.Instance().GetTargetScene()).sceneRealName;
            InvokeRepeating("UpdateTime", 0.0f, 1.0f);
        }

        BossBat_RankEncourage bbrEnc = QJFile.Instance().GetBossBatRankEncourage(1);
        CreateRewards(rank1Rewards, bbrEnc.items);
        bbrEnc = QJFile.Instance().GetBossBatRankEncourage(2);
        CreateRewards(rank2Rewards, bbrEnc.items);
        bbrEnc = QJFile.Instance().GetBossBatRankEncourage(3);
        CreateRewards(rank3Rewards, bbrEnc.items);

        sendMsgHandler = new BossBat_SendMessageHandler();
        sendMsgHandler.GetBossBatRank(1);
    }

    void UpdateTime ()
    {
        if(BossBatBloodUI.Instance())
        {
            int restsecond = BossBatBloodUI.Instance().GetLeftSeconds();
            // Minutes and seconds without zero padding, e.g. 125 seconds shows as 2:5.
            timeLabel.text = restsecond / 60 + ":" + restsecond % 60;
        }
        else
        {
            // Once the blood UI is gone, the countdown stops and the placeholder returns.
            CancelInvoke();
			timeLabel.text = "--:--";
        }
    }

    /// <summary>
    /// Fills reward slots in the dictionary's key order; gold and money get fixed sprite names, and
    /// other items get their icon and quality. Slots past the last item are destroyed, and the null
    /// check skips slots destroyed earlier. With no items, every slot is greyed out with
    /// rewardDisableSpName.
    /// </summary>
    void CreateRewards (AwardItem[] rewards, Dictionary<int, int> items)
    {
        int l = 0;
        if(null != items)
        {
            FItem eqObject = null;
            foreach (int key in items.Keys)
            {
                eqObject = QJFile.Instance().GetFItem(key);
				// Gold and money are recognized by key alone, so the FItem looked up for them is
				// not used.
				if(key == (int)ItemMark.GOLD)
				{
					rewards[l].SetText("gold", items[key], 0);
					rewards[l].GetComponent<ClickShowToolTips>().SetItemId((int)ItemMark.GOLD);
				}
				else if(key == (int)ItemMark.MONEY)
				{
					rewards[l].SetText("diamond", items[key], 0);
					rewards[l].GetComponent<ClickShowToolTips>().SetItemId((int)ItemMark.MONEY);
				}
				else
				{
					rewards[l].SetText(eqObject.IconId.ToString(), items[key], eqObject.Quality);
					rewards[l].GetComponent<ClickShowToolTips>().SetItemId(eqObject.id);
				}
				l++;
            }

            for (int m = rewards.Length - 1; m >= l; m--)
            {
                if (null != rewards[m])
                {
                    Destroy(rewards[m].gameObject);
                }
            }
        }
        else
        {
            for (int n = rewards.Length - 1; n >= l; n--)
            {
                rewards[n].sprite.spriteName = rewardDisableSpName;
            }
        }
    }

    public void ShowSelfInfor (int rank, int damage)
    {
        selfRankLabel.text = rank.ToString();
        if(-1 == rank)
        {
            // Rank -1 is displayed as a dash, and the reward lookup still runs with -1.
            selfRankLabel.text = "-";
        }
        selfDamageLabel.text = damage.ToString();

        BossBat_RankEncourage bbrEnc = QJFile.Instance().GetBossBatRankEncourage(rank);
        if(null != bbrEnc)
        {
        
            CreateRewards(rankRewards, QJFile.Instance().GetBossBatRankEncourage(rank).items);
        }
        else
        {
            CreateRewards(rankRewards, null);
        }
    }

    public void CreateRankOpponents (List<BossRankPlayer> players)
    {
        // The ten rows are created once, on the first reply, and later pages reuse them.
        if(0 == itemGrid.transform.childCount)
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject gbItem = NGUITools.AddChild(itemGrid.gameObject, itemPrefab);
                gbItem.SetActive(true);
            }
            itemGrid.repositionNow = true;
        }

        for (int j = 0; j < players.Count; j++)
        {
            BossRankPlayer bp = players[j];
            GameObject gbItem = itemGrid.transform.GetChild(j).gameObject;
            BossBatRankItem bri = gbItem.GetComponent<BossBatRankItem>();
            bri.SetText(bp, rankPageIndex);
        }
        // Rows beyond the received players are cleared with a null entry.
        for (int k = players.Count; k < 10; k++)
        {
            itemGrid.transform.GetChild(k).GetComponent<BossBatRankItem>().SetText(null, 0);
        }
    }

    /// <summary>
    /// Returns whether a new page was requested; on the last page nothing changes.
    /// </summary>
    public bool PageNext()
    {
        if(rankPageIndex < maxPage)
        {
            rankPageIndex++;
            sendMsgHandler.GetBossBatRank(rankPageIndex);

            // Stops any running slide and spring, moves the panel back to its saved place, and
            // parks the list 480 units below so it can slide up after a short delay.
            iTween.Stop(itemPanel.transform.GetChild(0).gameObject);
            itemPanel.GetComponent<SpringPanel>().enabled = false;
            itemPanel.transform.localPosition = rankPanelInitPos;
            UIPanel p = itemPanel.GetComponent<UIPanel>();
            p.clipRange = rankPanelClipRange;
            itemPanel.transform.GetChild(0).localPosition = new Vector3(0, -480, 0);
            Invoke("PageNextMove", 0.1f);

            return true;
        }
        return false;
    }

    void PageNextMove ()
    {
        itemPanel.transform.GetChild(0).localPosition = Vector3.zero;
        // MoveFrom animates from y -480 back to zero over half a second, linearly.
        iTween.MoveFrom(itemPanel.transform.GetChild(0).gameObject, iTween.Hash("y", -480, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }

    void PagePreviousMove ()
    {
        itemPanel.transform.GetChild(0).localPosition = Vector3.zero;
        iTween.MoveFrom(itemPanel.transform.GetChild(0).gameObject, iTween.Hash("y", 480, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }

    public bool PagePrevious()
    {
        if(rankPageIndex > 1)
        {
            rankPageIndex--;
            sendMsgHandler.GetBossBatRank(rankPageIndex);

            iTween.Stop(itemPanel.transform.GetChild(0).gameObject);
            itemPanel.GetComponent<SpringPanel>().enabled = false;
            itemPanel.transform.localPosition = rankPanelInitPos;
            UIPanel p = itemPanel.GetComponent<UIPanel>();
            p.clipRange = rankPanelClipRange;
            // Same as PageNext, but the list is parked above so it slides down.
            itemPanel.transform.GetChild(0).localPosition = new Vector3(0, 480, 0);
            Invoke("PagePreviousMove", 0.1f);
            return true;
        }
        return false;
    }

    void Close ()
    {
        // Closes this window through the scene manager by its UI id.
        MyUI_SceneMgr.Instance().CloseUI(93);
    }
}
