/*
 * Fills a paged shop view from a JsonBuyItems payload and keeps the current and total page labels
 * in step with a MyScrollClipUI. UpdateUIWithData splits the item dictionary into pages of
 * myScrollClipUI.OnePageCount slots, then fills each slot by reusing an existing child under that
 * page's transform or by instantiating the prefab. It then repositions the grid. Start must run
 * before any page change arrives, because it hooks PageChanged into the scroll view and sets the
 * static instance that Instance returns until OnDestroy clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DLDBuyUIManager : MonoBehaviour {

	private JsonBuyItems buyItemData;
    public UIGrid parentGrid;
    public GameObject buyItemPrefeb;
	public UILabel myDldScore;
    public UILabel titleLabel;
    public UILabel curpage;
    public UILabel totalpage;

    public UILabel diamondLabel;
    public UILabel goldLabel;
    public UILabel jifenLabel;

    public MyScrollClipUI myScrollClipUI;

    private static DLDBuyUIManager m_Instance = null;
    void Start()
    {
        m_Instance = this;
        // The scroll view reports page moves only through this delegate; without it the labels
        // keep the values UpdateUIWithData wrote.
        myScrollClipUI.pageChanged = new MyScrollClipUI.PageChanged(PageChanged);
    }

    void OnDestroy()
    {
        m_Instance = null;
    }

    public static DLDBuyUIManager Instance()
    {
        return m_Instance;
    }

	private int OnePageCount;
    
	public void UpdateUIWithData(int npcId,JsonBuyItems data)
	{
		this.buyItemData = data;
        titleLabel.text = data.msg;

        RefreshMyInfoUI();

        // The page size comes from the scroll view and must be positive, because both the page
        // count and the slot mapping below divide by it.
        OnePageCount = myScrollClipUI.OnePageCount;
        
        int cur = 1;
        // The page count is the ceiling of items over page size: 7 items at 3 per page give 3
        // pages, and 0 items give 0 pages.
        int total = (int)System.Math.Ceiling((double)data.buyItemDic.Count / (double)OnePageCount);
        totalpage.text = total.ToString();
        curpage.text = cur.ToString();
        myScrollClipUI.InitMyScrollView(total, cur);

        //遍历购买列表
		int count = 0;
        foreach (KeyValuePair<int, JsonBuyItems.BuyItemPrototype> entry in data.buyItemDic)
        {
            // Entries map to a page and slot in dictionary enumeration order: at 3 per page, the
            // fifth entry (count 4) lands on page 2, slot 1.
            int page = count / OnePageCount + 1;
            Transform trans = myScrollClipUI.GetTransformByPage(page);
            // Continue skips count++, so the next entry is tried for the same page and slot.
            if (trans == null) 
            {
                continue;
            }
            int childIndex = count % OnePageCount;
            // A child already at this slot is reused and refreshed, so a repeated call overwrites
            // the existing rows instead of stacking new ones.
            Transform childTrans = (trans.childCount > childIndex) ? trans.GetChild(childIndex) : null;
            if (childTrans != null)
            {
                DLDBuyItemUI buyUI = childTrans.GetComponent<DLDBuyItemUI>();
                if (buyUI != null)
                {
                    buyUI.UpdateUIWithItemPro(npcId, entry);
                }
            }
            else
            {
                GameObject tempObj = NGUITools.AddChild(trans.gameObject, buyItemPrefeb);
                DLDBuyItemUI buyItemUI = tempObj.GetComponent<DLDBuyItemUI>();
                if (buyItemUI != null)
                {
                    buyItemUI.UpdateUIWithItemPro(npcId, entry);
                }
                // If the new instance carries its own UIPanel, that panel is destroyed, leaving
                // only the parent hierarchy's panel.
                UIPanel panel = tempObj.GetComponent<UIPanel>();
                if (panel != null)
                {
                    Destroy(panel);
                }
            }
			count++;
        }
		//设置当前积分信息
		myDldScore.text = string.Empty + Person_RoleInfo.Instance().dldTotalScore;

        // Reposition lays the grid out now, and repositionNow asks the grid to lay out again on
        // its next update.
        parentGrid.Reposition();
        parentGrid.repositionNow = true;
    }

    public void RefreshMyInfoUI()
    {
        diamondLabel.text = Person_RoleInfo.Instance().diamond.ToString();
        goldLabel.text = Person_RoleInfo.Instance().gold.ToString();
        jifenLabel.text = Person_RoleInfo.Instance().dldTotalScore.ToString();
    }

    public void PageChanged(int curP, int totalP)
    {
        curpage.text = curP.ToString();
        totalpage.text = totalP.ToString();
    }

    public void MoveNextPage()
    {
        myScrollClipUI.MoveNextPage();
    }

    public void MovePrePage()
    {
        myScrollClipUI.MovePrePage();
    }

	private void CloseUI()
	{
        MyUI_SceneMgr.Instance().CloseUI(102);
        MyUI_SceneMgr.Instance().CloseUI(102);

        // The condition reduces to "no team, or team leader": a non-leader team member closes only
        // the local UI and sends no broadcast.
        if (!Team_Mgr.Instance().IsHaveTeam() ||
            (Team_Mgr.Instance().IsHaveTeam() && Team_Mgr.Instance().IsLeader()))
        {
            Task_RequestServer.NPC_CloseBroadcast();
        }
	}
}
