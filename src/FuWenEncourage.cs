/*
 * Runs a rune lottery panel with a row of level slots, a row of content slots for won items, coin
 * and diamond counters and a scrolling history text. Start calls init, which loads each level's
 * coin price and jump price from Daily_DataManage, then copies the player's gold, diamond and the
 * static Current_Index into the view. A roll click first passes coin, throttle and bag checks.
 * _doRoll then cycles icons in the current level slot, sends the request and keeps cycling until
 * onRollFinished clears isRolling and places the result. Jumps pass one or two confirmation
 * dialogs before Bag_RequestServer.fuWenJump is sent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FuWenEncourage : MonoBehaviour
{
    /// <summary>
    /// Static, so its value is not tied to one panel; refrushUI copies it into index, which picks
    /// the level slot that rolls use.
    /// </summary>
    public static int Current_Index;
    public UILabel labelCoin;
    public UILabel labelDiamond;
    public UILabel labelHistory;
    public UIPanel labelHistoryParent;
	
    public PropUseSale itemControler;
	
    /// <summary>
    /// Item ids shown in turn in the active level slot while a roll waits for its result; _doRoll
    /// needs at least one entry.
    /// </summary>
    public int[] Roll_Random_Items;
    /// <summary>
    /// init assigns colors to the first five entries, so at least five levels are needed.
    /// </summary>
    public FuWen_Level_Item[] levels;
    public FuWen_Content_Item[] contents;

    /// <summary>
    /// Chosen in onJumpBtnClick and read back by _doJump once its dialog is confirmed.
    /// </summary>
    private int currentJumpId;
    /// <summary>
    /// True from the start of _doRoll until onRollFinished. While it is true, the roll button is
    /// refused and the spinning loop keeps running.
    /// </summary>
    private bool isRolling;
    /// <summary>
    /// Result held for _delayReset, which puts it into the first content slot after all slots were
    /// cleared.
    /// </summary>
    private int delayResetId, delayResetCount;

    BaseUIGuide guide;

    private static FuWenEncourage _instance = null;
    /// <summary>
    /// Returns the panel that last ran Awake, or null after it is destroyed; both slot item types
    /// call this on every click.
    /// </summary>
    public static FuWenEncourage instance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        init();
        guide = BaseUIGuide.GetExistGuide(this.gameObject);
        if (guide != null)
        {
            guide.ShowKidChat();
        }
    }

    void OnDestroy()
    {
        _instance = null;
    }

    private void init()
    {
        // Level i reads rune data number i+1, so those numbers are 1-based. A level whose
        // functionIsOpen is 0 gets jumpCost -1, which hides its jump button.
        for (int i = 0;i < levels.Length; i++)
		{
            RuneCoin rc = Daily_DataManage.getInstance().getRuneCoinByNumber(i + 1);
			FuWen_Level_Item item = levels[i];

            item.coin = rc.needCoin;
            item.jumpCost = rc.functionIsOpen == 0 ? -1 : rc.needDiamond;
		}

        // Frame colors for the five levels use grades 1, 2, 3, 5 and 7, in that order.
        levels[0].color = GlobalFunc.GetItemGradeColor(1);
        levels[1].color = GlobalFunc.GetItemGradeColor(2);
        levels[2].color = GlobalFunc.GetItemGradeColor(3);
        levels[3].color = GlobalFunc.GetItemGradeColor(5);
        levels[4].color = GlobalFunc.GetItemGradeColor(7);
        // Id -1 marks every content slot free, hiding its icon and count.
        for (int i = 0;i < contents.Length; i++)
        {
			FuWen_Content_Item item = contents[i];
            item.id = -1;
        }

        refrushUI();
        // Assigning runs the setter's collider and scroll update, so the list starts with this
        // header line.
        history = "已获得物品:\n";
    }

    private int _index;
    /// <summary>
    /// Setting index marks each level: below it -1, above it -2, at it 0. Example: index 2 on five
    /// levels gives -1, -1, 0, -2, -2. Earlier levels then show a fixed sprite, later ones a lock
    /// with an enabled jump button, and the current one stays empty.
    /// </summary>
    private int index
    {
        set
        {
            _index = value;
            for (int i = 0; i < levels.Length; i++)
            {
                if (i < _index)
                {
                    levels[i].id = -1;
                }
                else if (i > _index)
                {
                    levels[i].id = -2;
                }
                else
                {
                    levels[i].id = 0;
                }
            }
        }
        get
        {
            return _index;
        }
    }
    private int _coin;
    /// <summary>
    /// The setter writes straight to labelCoin, so the label always matches the stored value;
    /// diamond works the same way.
    /// </summary>
    private int coin
    {
        set
        {
            _coin = value;
            labelCoin.text = _coin.ToString();
        }
        get
        {
            return _coin;
        }
    }
    private int _diamond;
    private int diamond
    {
        set
        {
            _diamond = value;
            labelDiamond.text = _diamond.ToString();
        }
        get
        {
            return _diamond;
        }
    }
    private string _history;
    /// <summary>
    /// Each assignment sizes the label's BoxCollider to the scroll panel's bounds, scaled back by
    /// the label's y scale, and resets the scroll view. If the content overflows, it moves the view
    /// up by the part that does not fit the clip height.
    /// </summary>
    public string history
    {
        set
        {
            _history = value;

            BoxCollider labelCollider = labelHistory.GetComponent<BoxCollider>();
            UIDraggablePanel scrollViewDrag = labelHistoryParent.GetComponent<UIDraggablePanel>();
            if (scrollViewDrag != null && labelCollider != null)
            {
                float scale = 1 / this.labelHistory.transform.localScale.y;
                Vector3 panelSize = scrollViewDrag.bounds.size;
                // The y part is negated, so the collider extends downward from the label's origin;
                // a center at half the size keeps it on that side.
                labelCollider.size = (Vector3.right * panelSize.x - Vector3.up * panelSize.y) * scale;
                labelCollider.center = labelCollider.size * 0.5f;
                scrollViewDrag.ResetPosition();
                if (scrollViewDrag.shouldMoveVertically)
                {
                    scrollViewDrag.MoveRelative(Vector3.up * (panelSize.y - labelHistoryParent.clipRange.w));
                }
            }

            labelHistory.text = _history;
        }
        get
        {
            return _history;
        }
    }

    public void refrushUI()
    {
        Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
        coin = roleInfo.gold;
        diamond = roleInfo.diamond;
        index = Current_Index;
    }

    /// <summary>
    /// Run by Invoke one second after onRollFinished cleared every slot.
    /// </summary>
    private void _delayReset()
    {
        contents[0].id = delayResetId;
        contents[0].count = delayResetCount;
    }

    /// <summary>
    /// isRolling is cleared first, which ends _doRoll's loop. A count above 0 adds the item to
    /// history in its quality color (NGUI's [-] ends the color) and shows it in the level slot, or
    /// leaves level 0 empty when isReset. It then fills the first content slot whose id is 0 or
    /// less. If none is free, all slots are cleared with a message and the item goes into slot 0
    /// one second later. A count of 0 or less only empties the level slot.
    /// </summary>
    public void onRollFinished(bool isReset, int itemID, int count)
    {
        isRolling = false;
        if (count > 0)
        {
            FItem finnalFItem = QJFile.Instance().GetFItem(itemID);
			if(finnalFItem != null)
			{
				string itemColor = GlobalFunc.GetItemGradeColorStr(finnalFItem.Quality);
				history += itemColor + finnalFItem.name + "x" + count + "[-]\n";
			}

            if (index == 0 && isReset)
            {
                levels[index].id = 0;
            }
            else
            {
                levels[index].id = itemID;
            }
            for (int i = 0;i < contents.Length; i++)
            {
				FuWen_Content_Item item = contents[i];
                if (item.id <= 0)
                {
                    item.id = itemID;
                    item.count = count;
                    // Returning here fills just one slot and skips the full-slots branch below.
                    return;
                }
            }
            
			MyUI_SceneMgr.Instance().OpenUI(10, "获得的符文已放入背包");
			for (int i = 0;i < contents.Length; i++)
			{
				FuWen_Content_Item item = contents[i];
				item.id = -1;
			}
			delayResetId = itemID;
			delayResetCount = count;
			// While this invoke is pending, onRollBtnClick refuses to roll.
			Invoke("_delayReset", 1);
        }
        else
        {
            levels[index].id = 0;
        }
    }

    public void selectContent(int contentId)
    {
        itemControler.showFitem((contents[contentId]).id);
    }

    void onCloseBtnClick()
    {
        MyUI_SceneMgr.Instance().CloseUI((int)UI11.UIB_FU_WEN_EN_COURAGE);

        if (guide != null)
        {
            guide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
        }
    }

    void onComposeBtnClick()
    {
        // The compose UI opens first; its rune compose mode is requested 0.1 s later, and skipped
        // if no EquipChangeManage exists.
        MyUI_SceneMgr.Instance().OpenUI((int)UI11.UIB_EQUIP_COMPOSE, true);
        Invoke("_onComposeBtnClickDelay", 0.1f);
    }

    void _onComposeBtnClickDelay()
    {
        if (EquipChangeManage.getInstance() != null)
        {
            EquipChangeManage.getInstance().openRuneComUI();
        }
    }

    void onFuwensBtnClick()
    {
        CreateSecondaryUI.Instance().PersonUI();
        if (Bag_Ui.Instance() != null)
        {
            Bag_Ui.Instance().tabSelect.SelectTable3();
        }
    }

    public void onJumpBtnClick(int levelId)
    {
        // Players below VIP level 3 get a recharge offer instead. The dialog receives this game
        // object and the method name GoCharge for confirmation; _doJump is reached the same way.
        if (VIP_DataManage.getInstance().getPlayerVIPLevel() < 3)
        {
            MyUI_SceneMgr.Instance().OpenDialog("对不起，您还未成为VIP3级用户,赶紧去充值体验吧!", this.gameObject, "GoCharge",
                string.Empty, "充值", "取消", false, false);
            return;
        }
        currentJumpId = levelId;
        MyUI_SceneMgr.Instance().OpenDialog("花费" + levels[currentJumpId].jumpCost + "个钻石直接从史诗等级开始摇奖？", this.gameObject, "_doJump",
            string.Empty, "确定", "取消", false, false);
        
    }
    private void GoCharge()//用于跳转到充值UI
    {
        CreateSecondaryUI.Instance().OpenRecharge();
    }

    void _doJump()
    {
        // Diamonds are checked only on confirmation. When they are short, the purchase dialog
        // opens 0.1 s later, not at once.
        if (diamond < levels[currentJumpId].jumpCost)
        {
            Invoke("_delayChargeDiamond", 0.1f);
            return;
        }
        // The level is sent 1-based, matching the numbering in init.
        Bag_RequestServer.fuWenJump((byte)(currentJumpId + 1));
    }
    private void _delayChargeDiamond()
    {
        MyUI_SceneMgr.Instance().OpenDialog("您的钻石不足，是否购买？", this.gameObject, "_chargeDiamond",
            string.Empty, "确定", "取消", false, false);
    }

    private void _chargeDiamond()
    {
        CreateSecondaryUI.Instance().OpenRecharge();
    }

    /// <summary>
    /// Checks run in this order: advance the guide, enough coin for the current level's price, no
    /// roll running and no slot reset pending, nothing in the temporary bag. Only then does the
    /// roll start.
    /// </summary>
    void onRollBtnClick()
    {
        if (guide != null)
        {
            guide.ShowNextGuide(BaseUIGuide.ArrowDirection.Right);
        }

        int needCoin = levels[index].coin;
        if (coin < needCoin)
        {
            MyUI_SceneMgr.Instance().OpenDialog("您的元宝不足，是否购买？", this.gameObject, "_chargeCoin",
                string.Empty, "确定", "取消", false, false);
            return;
        }
        if (IsInvoking("_delayReset") || isRolling)
        {
			MyUI_SceneMgr.Instance().OpenUI(10, "你操作太频繁了，请2秒之后再操作");
			return;
		}

		if (Item_Mgr.Instance().getBagState() == (int)BagState.LINSHI_BAG)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "临时背包内有道具，请整理。");
			return;
		}

		StartCoroutine(_doRoll());
    }

    /// <summary>
    /// Each yield of a plain value waits one frame. All Roll_Random_Items show once, then the
    /// request goes out, then icons cycle until isRolling turns false. Example: three entries show
    /// 0, 1, 2, then the request is sent, then 0, 1, 2, 0 and so on.
    /// </summary>
    IEnumerator _doRoll()
    {
        isRolling = true;
        int count;
        for (count = 0; count < Roll_Random_Items.Length; ++count)
		{
			levels[index].id = Roll_Random_Items[count];
			yield return 10;
		}
		Bag_RequestServer.fuWenEncourage();
		count = 0;
		while(isRolling)
		{
			levels[index].id = Roll_Random_Items[count];
            if (count < Roll_Random_Items.Length - 1)
            {
                ++count;
            }
            else
            {
                count = 0;
            }
			yield return 10;
		}
    }

    void _chargeCoin()
    {
        MyUI_SceneMgr.Instance().OpenUI(80, true);
    }
}
