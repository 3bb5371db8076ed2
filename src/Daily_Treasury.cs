/*
 * Drives a scratch-card lottery panel. Either button is limited to one press per 2 seconds and
 * sends a startGambling request of type 1 (free), 2 or 3 (paid with diamonds). When the result
 * arrives, onSuccess spreads the card layout over awardItems with randomAward. It then uncovers
 * the masks one frame at a time, pulses the main reward and calls resetUI. resetUI covers the
 * cards again and sets isReady back to true. isReady blocks new requests while the animation is
 * running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Daily_Treasury : MonoBehaviour
{
    private static Daily_Treasury mInstance;

    public Daily_Treasury_ItemMask[] awardMasks;
    public Daily_Treasury_Item[] awardItems;
    public UILabel lastFreeTimes;
    public ParticleSystem[] fireworks;
    public GameObject tipHost;
    private Daily_GemblingEncourage[] encourages;
    private bool isReady;

    private bool _isFree;
    /// <summary>
    /// Setting this also rewrites the free-count label, showing 1 when true and 0 when false.
    /// </summary>
    private bool isFree
    {
        get
        {
            return _isFree;
        }
        set
        {
            _isFree = value;
            lastFreeTimes.text = "[108008]今日免费刮卡次数: [-][ff0000]" + (_isFree ? 1 : 0) + "[-]";
        }
    }

    public static Daily_Treasury Instance() {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    void Start()
    {
        resetUI();
    }

    void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI(63);
    }

    void MagicFoldTreasure()
    {
        const string key = "tiandibaoku_lingfukaibao";
        // Each button has its own throttle key, so the 2-second limit applies per button.
        bool temp = GlobalFunc.canClick(key, 2f);
        if (!temp)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "你操作太频繁了，请2秒之后再操作");
            return;
        }


        // Presses made while the reveal animation runs are dropped after the throttle check.
        if (isReady)
        {
            new Daily_SendMessageHandler().startGambling(2);
        }
    }

    void GeneralFoldTreasure()
    {
        const string key = "tiandibaoku_putongkaibao";
        bool temp = GlobalFunc.canClick(key, 2f);
        if (!temp)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "你操作太频繁了，请2秒之后再操作");
            return;
        }
            

        if (isReady)
        {
            if (isFree)
            {
                new Daily_SendMessageHandler().startGambling(1);
            }
            else
            {
                int cost = QJFile.Instance().getConstantTableValue("daily_plate_lottery_cost_diamand");
                // A balance equal to the cost is enough; only a smaller balance opens the recharge
                // dialog.
                if (cost > Person_RoleInfo.Instance().diamond)
                {
                    MyUI_SceneMgr.Instance().openRechargeDialog();
                }
                else
                {
                    // The dialog calls _doDiamondTreasure on this object by name, so renaming that
                    // method breaks the paid path.
                    MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费" + cost + "个钻石进行一次幸运宝藏?", gameObject, "_doDiamondTreasure", "daily_treasury_tip");
                }
            }
        }
    }

    void _doDiamondTreasure()
    {
        new Daily_SendMessageHandler().startGambling(3);
    }

    void resetUI()
    {
        isReady = true;

        // isFree takes whatever usedGembling returns.
        isFree = Daily_SignInTime.getIntance().usedGembling();

        // The encourage table is loaded only once per panel, using ids 1 through the reported
        // count.
        if (encourages == null)
        {
            Daily_DataManage manager = Daily_DataManage.getInstance();
            int length = manager.getDailyGemblingEncourageCount();
            encourages = new Daily_GemblingEncourage[length];
            for (int i = 0; i < length; i++)
            {
                encourages[i] = manager.getDailyGemblingEncourageById(i + 1);
            }
        }

        resetAnimShow();
    }

    /// <summary>
    /// index is the id of the winning encourage. The cards are laid out before the reveal starts,
    /// so they are already set under the masks.
    /// </summary>
    public void onSuccess(int index, int type)
    {
        randomAward(index, type);

        playAnimShow();
    }

    void playAnimShow()
    {
        StartCoroutine("_doAnimShow");
    }

    IEnumerator _doAnimShow()
    {
        isReady = false;

        Daily_Treasury_ItemMask tempItemMask = null;
        for (int i = 0; i < awardMasks.Length; i++)
        {
            tempItemMask = awardMasks[i];
            // Each mask steps from its current frame to its last one, waiting 0.1 s between frames
            // but not after the last. A 5-frame mask takes 0.3 s, and the masks play one after
            // another.
            while (tempItemMask.index < tempItemMask.length - 1)
            {
                tempItemMask.index++;
                if (tempItemMask.index < tempItemMask.length - 1)
                {/*当前播放下一张扑克片时延时0.1秒播放*/
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
        /*5张牌翻完之后，主奖励跳动一下*/
        
        float delayTime = 0f;
        int mainItemIndex = 0;

        Daily_Treasury_Item tempItem = null;
        // The wait uses the value returned by the last main item; playTip returns 1.2 for every
        // item.
        for (int i = 0; i < awardItems.Length; i++)
        {
            tempItem = awardItems[i];
            if (tempItem.isMainItem)
            {
                delayTime = tempItem.playTip();
                mainItemIndex = tempItem.TreasuryEncourageID;
            }
        }

        yield return new WaitForSeconds(delayTime);
        yield return new WaitForSeconds(1);
        // resetUI sets every mask back to frame 0 and reloads the free flag.
        resetUI();
        isReady = true;
    }

    void resetAnimShow()
    {
        for (int i = 0; i < awardMasks.Length; i++)
        {
            awardMasks[i].index = 0;
        }
    }

    /// <summary>
    /// Builds 9 card placements. One random icon index gets 3 cards and becomes the main reward.
    /// Six more draws each add a card to one of the other indices, and an index is removed once it
    /// reaches 2, so only the main index can form a triple. For example, main 2 with draws
    /// 0,0,1,3,1,4 gives {2:3, 0:2, 1:2, 3:1, 4:1}. awardItems needs at least 9 entries.
    /// </summary>
    void randomAward(int index, int type)
    {
        List<int> baseList = new List<int>();
        for (int i = 0, length = Daily_Treasury_Item.length; i < length; i++)
        {
            baseList.Add(i);
        }

        Dictionary<int, int> list = new Dictionary<int, int>();

        int min = Random.Range(0, baseList.Count);
        int minIndex = baseList[min];
        list.Add(minIndex, 3);
        baseList.RemoveAt(min);

        for (int i = 0; i < 6; i++)
        {
            int tempRandomIndex = Random.Range(0, baseList.Count);
            int tempIndex = baseList[tempRandomIndex];

            int tempCount = 1;

            if (list.ContainsKey(tempIndex))
            {
                tempCount++;
                list[tempIndex] = tempCount;
            }
            else
            {
                list.Add(tempIndex, tempCount);
            }

            // An existing key can only hold 1 here, because keys that reach 2 leave baseList, so
            // tempCount is at most 2.
            if (tempCount >= 2)
            {
                baseList.RemoveAt(tempRandomIndex);
            }
        }

        List<Daily_Treasury_Item> items = new List<Daily_Treasury_Item>();
        items.AddRange(awardItems);

        List<Daily_GemblingEncourage> tempEncourages = new List<Daily_GemblingEncourage>();
        tempEncourages.AddRange(encourages);
        // The winning encourage is taken out so that no decoy group shows it.
        for (int j = tempEncourages.Count - 1; j >= 0; j--)
        {
            if (tempEncourages[j].id == index)
            {
                tempEncourages.RemoveAt(j);
            }
        }


        Daily_GemblingEncourage tempEncourage = null;

        foreach (KeyValuePair<int, int> kvp in list)
        {
            int tempIndex = kvp.Key;
            int tempCount = kvp.Value;

            bool isMain = tempCount == 3;

            if (isMain)
            {
                tempEncourage = Daily_DataManage.getInstance().getDailyGemblingEncourageById(index);
            }
            else
            {
                // Each decoy group removes its encourage from the list, so no two groups share a
                // reward. This needs as many spare encourages as there are decoy groups, at most
                // 4.
                int tempRandomEncourage = Random.Range(0, tempEncourages.Count);

                tempEncourage = tempEncourages[tempRandomEncourage];

                tempEncourages.RemoveAt(tempRandomEncourage);
            }

            for (int j = 0; j < tempCount; j++)
            {
                // Each card is drawn from the remaining items and then removed, so each card is
                // assigned once.
                int tempRandomItem = Random.Range(0, items.Count);

                Daily_Treasury_Item item = items[tempRandomItem];

                item.index = tempIndex;

                /*设置主奖励*/
                item.isMainItem = isMain;

                item.count = tempEncourage.diamond;
                // index is set before spriteName. An item reward therefore switches to the item
                // atlas and hides the diamond icon, overriding the crop icon set by index.
                if (tempEncourage.diamond == 0)
                {
                    item.spriteName = QJFile.Instance().GetFItem(tempEncourage.itemId).IconId + "";
                    item.count = tempEncourage.itemCount;
                }

                item.TreasuryEncourageID = tempEncourage.id;

                items.RemoveAt(tempRandomItem);
            }
        }
    }
}
