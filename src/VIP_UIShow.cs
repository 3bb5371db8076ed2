/*
 * Singleton VIP panel that shows the player's VIP level, lets the user browse each level's
 * privileges and rewards, and offers a claim button for the current level's reward. Start records
 * the initial positions and clip ranges of both scroll panels, then UpdateUI draws the progress
 * sprites and selects a level. SelectVipLevel resets every button, label, grid child and scroll
 * panel to those stored values before marking the chosen level. Claims go through
 * Daily_SendMessageHandler.
 */
using UnityEngine;

public class VIP_UIShow : MonoBehaviour {
    public UISprite[] fgSprites;
    public UIImageButton[] vipBtns;
    public UILabel[] normalBtnLabels;
    public UILabel[] clickBtnLabels;
    public UILabel curVipLevelLabel;
    public UILabel[] selectVipLevelLabels;//包括特权、奖品
    public UILabel costLabel;
    public UILabel[] hideLabels;
    public UIDraggablePanel tequanPanel;
    public UILabel tequanLabel;
    public UIDraggablePanel fuliPanel;
    public UIGrid itemGrid;
    public GameObject itemPrefab;
    public UIImageButton fuliButton;
    private static VIP_UIShow mInstance;
    /// <summary>
    /// Level currently shown. It starts as the player's level and changes when a level button is
    /// clicked.
    /// </summary>
    private int curVipLevel;

    private Vector3 fuliPanelInitPos;
    private Vector4 fuliPanelInitClipping;

    private Vector3 tequanPanelInitPos;
    private Vector4 tequanPanelInitClipping;
    private Vector3 tequanLabelInitPos;

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    public static VIP_UIShow Instance()
    {
        return mInstance;
    }

	/// <summary>
	/// The captures must come before UpdateUI, because SelectVipLevel restores the panels to these
	/// values.
	/// </summary>
	void Start () {
        fuliPanelInitPos = fuliPanel.transform.localPosition;
        fuliPanelInitClipping = fuliPanel.GetComponent<UIPanel>().clipRange;

        tequanPanelInitPos = tequanPanel.transform.localPosition;
        tequanPanelInitClipping = tequanPanel.GetComponent<UIPanel>().clipRange;
        tequanLabelInitPos = tequanLabel.transform.localPosition;

        curVipLevel = VIP_DataManage.getInstance().getPlayerVIPLevel();

        UpdateUI();
	}

    private void SelectVipLevel(int level)
    {
        // Level 0 is shown as level 1, because the button arrays put level 1 at index 0.
        if (level == 0)
        {
            level = 1;
        }

        curVipLevel = level;

        for (int i = 0; i < vipBtns.Length; i++ )
        {
            vipBtns[i].collider.enabled = true;
            vipBtns[i].target.spriteName = vipBtns[i].normalSprite;
        }
        for (int i = 0; i < normalBtnLabels.Length; i++)
        {
            normalBtnLabels[i].enabled = true;
        }
        for (int i = 0; i < clickBtnLabels.Length; i++)
        {
            clickBtnLabels[i].enabled = false;
        }
        for (int i = 0; i < hideLabels.Length; i ++)
        {
            hideLabels[i].enabled = true;
        }

        //删除物品
        int childCount = itemGrid.transform.childCount;
        // Always takes child 0, so the loop count stays valid while children leave. Unparenting
        // first removes each item from the grid at once, since Destroy only takes effect later in
        // the frame.
        for (int i = 0; i < childCount; i++)
        {
            Transform temp = itemGrid.transform.GetChild(0);
            temp.parent = null;
            Destroy(temp.gameObject);
        }

        // Restores both scroll panels to their Start state and stops any running spring, so new
        // content starts from the initial scroll position.
        fuliPanel.transform.localPosition = fuliPanelInitPos;
        fuliPanel.GetComponent<UIPanel>().clipRange = fuliPanelInitClipping;
        SpringPanel fuliSp = fuliPanel.GetComponent<SpringPanel>();
        if (fuliSp != null)
        {
            fuliSp.enabled = false;
        }        

        tequanPanel.transform.localPosition = tequanPanelInitPos;
        tequanPanel.GetComponent<UIPanel>().clipRange = tequanPanelInitClipping;
        tequanLabel.transform.localPosition = tequanLabelInitPos;
        SpringPanel tequanSp = tequanPanel.GetComponent<SpringPanel>();
        if (tequanSp != null)
        {
            tequanSp.enabled = false;
        }

        // Arrays are indexed by level - 1: level 3 disables and highlights vipBtns[2].
        vipBtns[level - 1].collider.enabled = false;
        vipBtns[level - 1].target.spriteName = vipBtns[level - 1].disabledSprite;
        normalBtnLabels[level - 1].enabled = false;
        clickBtnLabels[level - 1].enabled = true;

        for (int i = 0; i < selectVipLevelLabels.Length; i++)
        {
            selectVipLevelLabels[i].text = level.ToString();
        }

        // Levels already reached hide the cost labels, and higher levels show the amount still
        // needed.
        if( level <= VIP_DataManage.getInstance().getPlayerVIPLevel())
        {
            for (int i = 0; i < hideLabels.Length; i++)
            {
                hideLabels[i].enabled = false;
            }
        }
        else
        {
            // Cost is the previous level's nextLevelNeedMonkey minus the player's amount: with 500
            // needed and 320 held, the label shows 180.
            int monkey = -(VIP_DataManage.getInstance().getPlayerVIPMonkey());
            monkey += (VIP_DataManage.getInstance().getVIPLevelByLevel(level -1).nextLevelNeedMonkey);
            costLabel.text = monkey.ToString();
        }

        //特权鼓励
        DailyTaskPrototype task = VIP_DataManage.getInstance().getVIPEncourageTask(level);


        if (task != null)
        {
            // Each encourage entry maps an item id to an amount. Ids without an FItem are skipped.
            foreach (var award in task.encourage)
            {
                int itemID = award.Key;
                FItem item = QJFile.Instance().GetFItem(itemID);
                if (item == null)
                {
                    continue;
                }

                GameObject itemObj = NGUITools.AddChild(itemGrid.gameObject, itemPrefab);
                itemObj.SetActive(true);
                AwardItem awardItem = itemObj.GetComponent<AwardItem>();
                awardItem.SetText(item.IconId.ToString(), award.Value, item.Quality);
                ClickShowToolTips tempShow = awardItem.GetComponent<ClickShowToolTips>();
                tempShow.SetItemId(itemID);
            }

            // Tells the grid to lay out the newly added children.
            itemGrid.repositionNow = true;
        }

        // Fills the privilege text from the level's special powers, then refreshes the claim
        // button for the level now shown.
        tequanLabel.text = VIP_DataManage.getInstance().GetVIPSpecialByVipLevel(level).GetSpecialDescription();
        UpdateFuliBtn();
    }

    private void UpdateFg()
    {
        for (int i = 0; i < fgSprites.Length; i ++)
        {
            fgSprites[i].enabled = false;
        }
        // Enables one sprite per level below the player's: at VIP 4 sprites 0 to 2 are on, and at
        // VIP 0 or 1 none are.
        for (int i = 0; i < (VIP_DataManage.getInstance().getPlayerVIPLevel() - 1); i++)
        {
            fgSprites[i].enabled = true;
        }
    }

    void ClickVipLevel( GameObject src )
    {
        // Button names hold their level number as text.
        int level = int.Parse(src.name);
        SelectVipLevel(level);
    }

    void GetFuli()
    {
        DailyTaskPrototype task = VIP_DataManage.getInstance().getVIPEncourageTask(VIP_DataManage.getInstance().getPlayerVIPLevel());

        // Only a task still in state 0 is sent for claiming.
        if (task != null && task.taskState == 0)
        {
            Daily_SendMessageHandler temp = new Daily_SendMessageHandler();
            temp.dailyTaskEncourage(task.taskId);
        }
    }

    public void UpdateFuliBtn()
    {
        // The button starts disabled and is enabled only when the task exists, the shown level is
        // the player's own, and the task state is 0.
        fuliButton.collider.enabled = false;
        fuliButton.target.spriteName = fuliButton.disabledSprite;
        DailyTaskPrototype task = VIP_DataManage.getInstance().getVIPEncourageTask(VIP_DataManage.getInstance().getPlayerVIPLevel());
        if (task != null && curVipLevel == VIP_DataManage.getInstance().getPlayerVIPLevel() && task.taskState == 0)
        {
            fuliButton.collider.enabled = true;
            fuliButton.target.spriteName = fuliButton.normalSprite;
        }
    }

    public void UpdateUI()
    {
        this.UpdateFg();
        curVipLevelLabel.text = VIP_DataManage.getInstance().getPlayerVIPLevel().ToString();
        // Reselecting curVipLevel redraws the detail view after the player's level or task states
        // change.
        SelectVipLevel(curVipLevel);
    }

    private void OpenRechargeUI()
    {
        MyUI_SceneMgr.Instance().OpenUI(37, true);
        Close();
    }

    private void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI(76);
    }
}
