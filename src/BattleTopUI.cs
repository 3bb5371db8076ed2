/*
 * Runs the battle-top arena screen, which has five parts: a list of opponents you can challenge, a
 * challenge cooldown you can clear with diamonds, win-streak and daily rank rewards, a paged
 * ranking list with a player detail view, and a result panel shown after a battle. The public
 * methods rebuild parts of the view from BattleTop_DataManage. Requests go out through the one
 * BattleTop_SendMessageHandler created in Start. The selectedPlayer field is shared: Challenge and
 * ShowRankerInfor set it, and Fight, GoHome, AddFriend and Talk read it. Timed steps run through
 * Unity Invoke and InvokeRepeating by method name, so those method names must stay in step with
 * the strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTopUI : MonoBehaviour {
    /// <summary>
    /// Key that AddChallengeTimes looks up in the constant table to find the shop commodity that
    /// adds challenges.
    /// </summary>
    private const string addChallengeCommodityKey = "increase_battle_chance_goods_id";
    public GameObject challengeablePanel,rankPanel;
    public GameObject challengeableItem;
    /// <summary>
    /// The methods use [0] for the challengeable opponent items and [1] for the rank list rows.
    /// </summary>
    public UIGrid[] gridParents;
    public UILabel leftTime;
    public GameObject speedUpButton;
    /// <summary>
    /// Slots by index: 0 is the win streak, 1 the remaining challenges, 2 the player's own rank
    /// ("-" when the rank is 0), 3 the player's own battle value.
    /// </summary>
    public UILabel[] myInfors;
    /// <summary>
    /// Seconds from starting a challenge to sending the battle request. It is also the delay before
    /// RefreshChallengeableItem hides the challenge panel.
    /// </summary>
    public float challengeDelay = 2f;
    /// <summary>
    /// Sprite name given to reward slots when CreateRewards has no items to show.
    /// </summary>
    public string rewardDisableSpName;
    public AwardItem[] comboRewards;
    public UIImageButton getComboRewardButton;
    public UILabel comboRewardTip;
    public AwardItem[] rankRewards;
    public UIImageButton getRankRewardButton;
    public UILabel yesterdayRankLabel;
    public AwardItem[] rank1Rewards;
    public AwardItem[] rank2Rewards;
    public AwardItem[] rank3Rewards;
    public GameObject rankItem;
    public MyUIDraggablePanel rankItemPanel;
    public GameObject rankPlayerShow;
    public UILabel rankPlayerName;
    public Transform rankPlayerModelParent;
    public AwardItem[] rankPlayerEquips;
    public AwardItem[] rankPlayerMers;
    public GameObject challenge;
    public UILabel[] challengeSelfInfo;
    public Transform challengeSelfModelParent;
    public UILabel[] challengeOtherInfo;
    public Transform challengeOtherModelParent;
    public string effectSound;
    public GameObject overAwardPanel;
    public UITexture successFailTex;
    public string[] successFailPicName;
    public UILabel[] awardSelfInfo;
    public Transform awardSelfModelParent;
    public UILabel[] awardOtherInfo;
    public Transform awardOtherModelParent;
    public UILabel[] allAwardNameInfo, allAwardRankInfo;
    public Color awardSelfColor, awardOtherColor;
    public float animMoveDelayTime, animMoveTime;
    /// <summary>
    /// Captured in Start from the first mercenary slot, so ShowRankerInfor can reset the level
    /// colors before showing another player.
    /// </summary>
    private Color rankPlayerMerInitColor;
    /// <summary>
    /// Set by AutoOpenAfterBattle and used once in Start.
    /// </summary>
    private bool openAfterBattle;
    /// <summary>
    /// Server time at which the rank reward was found already claimed today. UpdateRankLeftTime
    /// compares its day against the current day.
    /// </summary>
    private System.DateTime lastNow;
    /// <summary>
    /// Blocks a second challenge while one is animating. Challenge clears it and Fight sets it
    /// back.
    /// </summary>
    private bool canFight = true;
    /// <summary>
    /// One-based rank page. PageNext and PagePrevious keep it between 1 and 50.
    /// </summary>
    private byte rankPageIndex = 1;
    /// <summary>
    /// True once a page came back with fewer than 10 players. It stops PageNext until PagePrevious
    /// clears it.
    /// </summary>
    private bool pageEnd;
    /// <summary>
    /// Captured in Start together with the clip range, so paging can undo any drag on the rank
    /// panel.
    /// </summary>
    private Vector3 rankPanelInitPos;
    private Vector4 rankPanelClipRange;
    /// <summary>
    /// -1 means not yet set. SetYesterdaySelfRank accepts only the first value it receives.
    /// </summary>
    private short yesterdaySelfRank = -1;
    private BattleTop_Player selectedPlayer;
    private BattleTop_SendMessageHandler sendMsgHandler;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance returns null while no screen exists.
    /// </summary>
    static BattleTopUI mInstance = null;
    public static BattleTopUI Instance()
    {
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

    /// <summary>
    /// openAfterBattle is read only here, so AutoOpenAfterBattle has an effect only if it runs
    /// before Start. rankPlayerMers needs at least one element for the color capture below.
    /// </summary>
    void Start () {
        if(openAfterBattle)
        {
            ShowAward();
            openAfterBattle = false;
        }
        rankPlayerMerInitColor = rankPlayerMers[0].levelSprite.color;
        // Every method that sends a request uses this handler, so none of them may run before
        // Start.
        sendMsgHandler = new BattleTop_SendMessageHandler();
        sendMsgHandler.getCanBattlePlayerData();
        rankPanelInitPos = rankItemPanel.transform.localPosition;
        rankPanelClipRange = rankItemPanel.GetComponent<UIPanel>().clipRange;
        if (BaseUIGuide.GetExistGuide(this.gameObject) != null)
        {
            BaseUIGuide.GetExistGuide(this.gameObject).ShowKidChat();
        }
    }
    void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI(82);
    }

    public void AutoOpenAfterBattle()
    {
        openAfterBattle = true;
    }

    /// <summary>
    /// Fills a fixed set of reward slots from a map of item id to count, in the dictionary's
    /// enumeration order. Ids 90 and 82 get the "gold" and "diamond" sprite names; other ids get
    /// the item table's icon and quality. With a map, the slots past the last one used are
    /// destroyed. With null, every slot only gets rewardDisableSpName. For example, 5 slots and 3
    /// items fill slots 0 to 2 and destroy slots 3 and 4.
    /// </summary>
    private void CreateRewards(AwardItem[] rewards, Dictionary<int, int> items)
    {
        int index = 0;
        if(items != null)
        {
            FItem fItem = null;
            foreach (var key in items.Keys)
            {
                // Looked up for every key, although only the else branch reads it.
                fItem = QJFile.Instance().GetFItem(key);
                if (key == 90)
                {
                    rewards[index].SetText("gold", items[key], 0);
                    rewards[index].GetComponent<ClickShowToolTips>().SetItemId(90);
                }
                else if (key == 82)
                {
                    rewards[index].SetText("diamond", items[key], 0);
                    rewards[index].GetComponent<ClickShowToolTips>().SetItemId(82);
                }
                else
                {
                    rewards[index].SetText(fItem.IconId.ToString(), items[key], fItem.Quality);
                    rewards[index].GetComponent<ClickShowToolTips>().SetItemId(fItem.id);
                }
                index++;
            }
            // Walks backwards from the last slot. The null test uses Unity's overloaded equality,
            // so a slot destroyed by an earlier call counts as null and is skipped.
            for (int i = rewards.Length - 1; i >= index; i--)
            {
                if (rewards[i] != null)
                {
                    MonoBehaviour.Destroy(rewards[i].gameObject);
                }
            }
        }
        else
        {
            for (int i = rewards.Length - 1; i >= index; i--)
            {
                rewards[i].sprite.spriteName = rewardDisableSpName; 
            }
        }
    }

	/// <summary>
	/// Creates one item per challengeable player under gridParents[0], then repositions the grid
	/// and refreshes the player's own labels and the combo rewards. Local position and scale are
	/// reset after reparenting so each item keeps its prefab size inside the grid. Old items are
	/// not removed here; RefreshChallengeableItem clears them first.
	/// </summary>
	public void CreateChallengeableItem () {
        List<BattleTop_Player> list = BattleTop_DataManage.getInstance().getCurrentCanBattlePlayer();
        for(int i=0;i<list.Count;i++)
        {
            Transform tf = (Instantiate(challengeableItem) as GameObject).transform;
            tf.GetComponent<BattleTopChallengeableItem>().SetText(list[i]);
            tf.parent = gridParents[0].transform;
            tf.localPosition = Vector3.zero;
            tf.localScale = Vector3.one;
        }
        gridParents[0].Reposition();
        InitMyInfor();
        InitComboRewards();
    }

    void InitMyInfor()
    {
        InvokeRepeating("UpdateLeftTime", 0f,1f);
        myInfors[0].text = BattleTop_DataManage.getInstance().battleTopContinueWinTimes.ToString();
        myInfors[1].text = BattleTop_DataManage.getInstance().battleTopCanBattleTimes.ToString();
        if(BattleTop_DataManage.getInstance().battleTopSelfRank == 0)
        {
            myInfors[2].text = "-";
        }
        else
        {
            myInfors[2].text = BattleTop_DataManage.getInstance().battleTopSelfRank.ToString();
        }
        myInfors[3].text = BattleTop_DataManage.getInstance().battleTopSelfBattleValue.ToString();
    }

    /// <summary>
    /// Runs every second. Once the cooldown end time is behind the server clock, it hands over to
    /// SpeedUpSuccess, which stops this ticker. Otherwise it formats the remaining time as
    /// HH:MM:SS. Entries 1 to 3 of the array are treated as hours, minutes and seconds, the same
    /// way SpeedUp does its arithmetic; 1 h 5 min 9 s gives "01:05:09".
    /// </summary>
    void UpdateLeftTime()
    {
        System.DateTime leftDateTime = BattleTop_DataManage.getInstance().getBattleTopBattleTime();
        System.DateTime now = TimeControl.SwitchServerTime(CGlobal.SystemTime);
        if (leftDateTime < now)
        {
            SpeedUpSuccess();
            return;
        }
        leftTime.text = string.Empty;
        int[] array = TimeControl.CaculateLeftTime(leftDateTime);
        if (array[1] < 10)
        {
            leftTime.text += "0" + array[1];
        }
        else
        {
            leftTime.text += array[1];
        }
        leftTime.text += ":";
        if (array[2] < 10)
        {
            leftTime.text += "0" + array[2];
        }
        else
        {
            leftTime.text += array[2];
        }
        leftTime.text += ":";
        if (array[3] < 10)
        {
            leftTime.text += "0" + array[3];
        }
        else
        {
            leftTime.text += array[3];
        }
    }

    /// <summary>
    /// Prices clearing the cooldown and asks for confirmation, passing the dialog this GameObject
    /// and the name "DoSpeedUp".
    /// </summary>
    void SpeedUp()
    {
        int[] ary = TimeControl.CaculateLeftTime(BattleTop_DataManage.getInstance().getBattleTopBattleTime());
        int totalSeconds = ary[1] * 3600 + ary[2] * 60 + ary[3];
        // 60 seconds is the minimum charged. With 45 s left the price is ceil(60/30)*5 = 10
        // diamonds; with 3661 s it is ceil(122.03)*5 = 615.
        totalSeconds = Mathf.Max(60, totalSeconds);
        int nowPayDiamond = (int)System.Math.Ceiling((float)(totalSeconds / 30f)) * 5;
        MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费" + nowPayDiamond + "钻石清除挑战冷却时间", base.gameObject, "DoSpeedUp",
            "speedUpBattleTop");
    }

    /// <summary>
    /// 加速
    /// </summary>
    void DoSpeedUp()
    {
        // Checked again because the cooldown may have ended while the confirmation dialog was
        // open.
        if(BattleTop_DataManage.getInstance().getBattleTopBattleTime() < TimeControl.SwitchServerTime(CGlobal.SystemTime))
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "冷却时间已结束");
            return;
        }
        int[] ary = TimeControl.CaculateLeftTime(BattleTop_DataManage.getInstance().getBattleTopBattleTime());
        int totalSeconds = ary[1] * 3600 + ary[2] * 60 + ary[3];
        // With this divisor, any remaining time from 1 to 100000 seconds comes to 5 diamonds.
        int nowPayDiamond = (int)System.Math.Ceiling((float)(totalSeconds / 100000f)) * 5;
        // If the player has too few diamonds, the recharge dialog opens after 0.2 s. The
        // reduce-time request below is sent in both cases.
        if (nowPayDiamond > Person_RoleInfo.Instance().diamond)
        {
            Invoke("OpenRechargeDialog", 0.2f);
        }
        sendMsgHandler.battleTopReduceTime();
    }

    void OpenRechargeDialog()
    {
        MyUI_SceneMgr.Instance().openRechargeDialog();
    }

    /// <summary>
    /// Stops the countdown, shows a blank time and hides the speed-up button. UpdateLeftTime calls
    /// it once the cooldown has passed.
    /// </summary>
    public void SpeedUpSuccess()
    {
        CancelInvoke("UpdateLeftTime");
        leftTime.text = "--:--:--";
        speedUpButton.gameObject.SetActive(false);
    }

    void AddChallengeTimes()
    {
        MyUI_SceneMgr.Instance().OpenShopUI(QJFile.Instance().getConstantTableValue(addChallengeCommodityKey), 1f);
    }

    public void UpdateChallengeTimes()
    {
        myInfors[1].text = BattleTop_DataManage.getInstance().battleTopCanBattleTimes.ToString();
    }

    /// <summary>
    /// Looks up the streak reward tier for the current win streak. The claim button is enabled only
    /// once the streak reaches that tier's winTime; a streak of 3 against a tier of 5 leaves it
    /// disabled. This method can show the tip label but never hides it.
    /// </summary>
    void InitComboRewards()
    {
        BattleTop_WinEncourage comboData = BattleTop_DataManage.getInstance().getBattleTopWinEncourageByWinTime(BattleTop_DataManage.getInstance().battleTopContinueWinTimes);
        CreateRewards(comboRewards, comboData.encourageItem);
        if (BattleTop_DataManage.getInstance().battleTopContinueWinTimes < comboData.winTime)
        {
            getComboRewardButton.collider.enabled = false;
            getComboRewardButton.target.spriteName = getComboRewardButton.disabledSprite;
        }
        else
        {
            getComboRewardButton.collider.enabled = true;
            getComboRewardButton.target.spriteName = getComboRewardButton.normalSprite;
            comboRewardTip.gameObject.SetActive(true);
            comboRewardTip.text = "可领取" + comboData.winTime + "连胜奖励";
        }
    }

    /// <summary>
    /// Updates the view without waiting for a reply. Right after the request goes out, the streak
    /// shows 0 and both the button and the tip are disabled.
    /// </summary>
    void GetComboRewards()
    {
        sendMsgHandler.getContinueWinEncourage();
        myInfors[0].text = "0";
        getComboRewardButton.collider.enabled = false;
        getComboRewardButton.target.spriteName = getComboRewardButton.disabledSprite;
        comboRewardTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the streak again and re-evaluates the reward tier against it.
    /// </summary>
    public void UpdateComboCount()
    {
        myInfors[0].text = BattleTop_DataManage.getInstance().battleTopContinueWinTimes.ToString();
        InitComboRewards();
    }

    /// <summary>
    /// Clears the opponent grid and requests a new opponent list. If the challenge panel is open,
    /// it plays the panel's intro tweens backwards and hides the panel after challengeDelay.
    /// </summary>
    public void RefreshChallengeableItem()
    {
        int childCount = gridParents[0].transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            // Each child is detached before Destroy because Destroy only takes effect at the end
            // of the frame. Detaching makes GetChild(0) return the next child on the following
            // pass.
            Transform tf = gridParents[0].transform.GetChild(0);
            tf.parent = null;
            Destroy(tf.gameObject);
        }

        sendMsgHandler.getCanBattlePlayerData();

        if(challenge.activeSelf)
        {
            TweenPosition startTp = challenge.transform.FindChild("Player01").GetComponent<TweenPosition>();
            startTp.Play(false);
            TweenPosition endTp = challenge.transform.FindChild("Player02").GetComponent<TweenPosition>();
            endTp.Play(false);
            TweenScale ts = challenge.transform.FindChild("Texture").GetComponent<TweenScale>();
            ts.Play(false);

            Invoke("UnFight", challengeDelay);
        }
    }

    void UnFight()
    {
        challenge.SetActive(false);
    }

    /// <summary>
    /// Refuses a challenge, in this order, when: no challenges are left, the opponent has the
    /// player's own name, the cooldown is still running, or a challenge is already in progress.
    /// Every refusal but the last shows a message. Otherwise it builds both sides' models and
    /// labels, opens the challenge panel with its tweens, plays the effect sound at 15% of
    /// challengeDelay (0.3 s with the default 2 s) and calls Fight at challengeDelay.
    /// </summary>
    public void Challenge(BattleTop_Player player)
    {
        if (BattleTop_DataManage.getInstance().battleTopCanBattleTimes == 0)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "当天剩余挑战次数不足");
            return;
        }
        if(player.name == Person_RoleInfo.Instance().name)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "不能挑战自己");
            return;
        }
        if(BattleTop_DataManage.getInstance().getBattleTopBattleTime() > TimeControl.SwitchServerTime(CGlobal.SystemTime))
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "挑战冷却中");
            return;
        }
        if(!canFight)
        {
            return;
        }
        // Set only after every check passes, so a refused challenge never locks later attempts
        // nor changes the opponent that Fight battles (GoHome, AddFriend and Talk read the same field).
        canFight = false;
        selectedPlayer = player;
        
        for (int i = 0; i < challengeSelfModelParent.childCount; i++)
        {
            Destroy(challengeSelfModelParent.GetChild(0).gameObject);
        }
        // The player's own model is turned 180 degrees about Y while the opponent's model keeps
        // its default rotation. Both have their collider turned off and are scaled to 320.
        GameObject model = DressUp_Mgr.Instance().CreateRotateSelfEquipedModel();
        model.collider.enabled = false;
        model.transform.parent = challengeSelfModelParent;
        model.transform.localRotation = Quaternion.Euler(0,180,0);
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = new Vector3(320, 320, 320); ;
        challengeSelfInfo[0].text = "LV." + Person_RoleInfo.Instance().level;
        challengeSelfInfo[1].text = Person_RoleInfo.Instance().name;
        challengeSelfInfo[2].text = BattleTop_DataManage.getInstance().battleTopSelfBattleValue.ToString();

        for (int i = 0; i < challengeOtherModelParent.childCount; i++)
        {
            Destroy(challengeOtherModelParent.GetChild(0).gameObject);
        }
        GameObject model2 = DressUp_Mgr.Instance().CreatePVPEquipedModel(selectedPlayer, false);
        model2.collider.enabled = false;
        model2.transform.parent = challengeOtherModelParent;
        model2.transform.localPosition = Vector3.zero;
        model2.transform.localScale = new Vector3(320, 320, 320);
        challengeOtherInfo[0].text = "LV." + selectedPlayer.level;
        challengeOtherInfo[1].text = selectedPlayer.name;
        challengeOtherInfo[2].text = selectedPlayer.battleValue.ToString();

        challenge.SetActive(true);

        TweenPosition startTp = challenge.transform.FindChild("Player01").GetComponent<TweenPosition>();
        startTp.Play(true);
        TweenPosition endTp = challenge.transform.FindChild("Player02").GetComponent<TweenPosition>();
        endTp.Play(true);
        TweenScale ts = challenge.transform.FindChild("Texture").GetComponent<TweenScale>();
        ts.Play(true);

        Invoke("PlaySound", challengeDelay * 0.15f);
        Invoke("Fight", challengeDelay);
    }

    /// <summary>
    /// Stores the opponent where ShowAward reads it after the battle. Then it sends the
    /// start-battle request with the opponent's rank and id and reopens the canFight guard.
    /// </summary>
    void Fight()
    {
        BattleTop_DataManage.getInstance().setLastBattlePlayer(selectedPlayer);
        sendMsgHandler.battleTopStartBattle(selectedPlayer.BattleTopRank, selectedPlayer.id);
        canFight = true;
    }

    void PlaySound()
    {
        AudioPlayerManager.playAudioByName(effectSound, AudioPlayerManager.AudioType.EffectType, false);
    }

    /// <summary>
    /// Clears the opponent grid and switches to the ranking panel. The page request uses the
    /// current rankPageIndex, and only after that is the index reset to 1.
    /// </summary>
    void GoRankPanel()
    {
        int childCount = gridParents[0].transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform tf = gridParents[0].transform.GetChild(0);
            tf.parent = null;
            Destroy(tf.gameObject);
        }
        challengeablePanel.SetActive(false);
        rankPanel.SetActive(true);
        sendMsgHandler.getBattleTopRankData(rankPageIndex);
        rankPageIndex = 1;
    }

    /// <summary>
    /// Polls every second while today's rank reward counts as claimed. Once the server day differs
    /// from the day in lastNow, it re-enables the button and stops. Only the day of the month is
    /// compared, so a change from the 31st to the 1st also counts.
    /// </summary>
    void UpdateRankLeftTime()
    {
        System.DateTime now = TimeControl.SwitchServerTime( CGlobal.SystemTime);
        if(lastNow.Day != now.Day)
        {
            getRankRewardButton.collider.enabled = true;
            getRankRewardButton.target.spriteName = getRankRewardButton.normalSprite;
            CancelInvoke("UpdateRankLeftTime");
        }
    }

    /// <summary>
    /// Only the first call has any effect. A rank of 0 leaves the label unchanged. InitRankRewards
    /// sets the button from the reward table; if the last claim was on the same server day, the
    /// button is then disabled again and UpdateRankLeftTime starts.
    /// </summary>
    public void SetYesterdaySelfRank(short rank)
    {
        if(yesterdaySelfRank != -1)
        {
            return;
        }
        yesterdaySelfRank = rank;
        if (rank != 0)
        {
            yesterdayRankLabel.text = "昨日结算排名:" + rank + "名";
        }
        InitRankRewards();
        System.DateTime lastGetTime = BattleTop_DataManage.getInstance().getBattleTopLastGetRankEncourage();
        System.DateTime now = TimeControl.SwitchServerTime( CGlobal.SystemTime);
        // Only Day is compared, so a claim on the same day of an earlier month also matches.
        if(lastGetTime.Day == now.Day)
        {
            lastNow = now;
            getRankRewardButton.collider.enabled = false;
            getRankRewardButton.target.spriteName = getRankRewardButton.disabledSprite;
            InvokeRepeating("UpdateRankLeftTime", 0f, 1f);
        }
    }

    /// <summary>
    /// Shows the player's own reward for yesterday's rank; if no tier exists for that rank, the
    /// slots and the button are disabled. Then it shows the tiers for ranks 1 to 3. Those results
    /// are used directly, so the table must contain all three ranks.
    /// </summary>
    void InitRankRewards()
    {
        BattleTop_RankEncourage rank = BattleTop_DataManage.getInstance().getBattleTopRankEncourageByRank(yesterdaySelfRank);
        if(rank != null)
        {
            CreateRewards(rankRewards, rank.items);
            getRankRewardButton.collider.enabled = true;
            getRankRewardButton.target.spriteName = getRankRewardButton.normalSprite;
        }
        else
        {
            CreateRewards(rankRewards, null);
            getRankRewardButton.collider.enabled = false;
            getRankRewardButton.target.spriteName = getRankRewardButton.disabledSprite;
        }

        BattleTop_RankEncourage rank1 = BattleTop_DataManage.getInstance().getBattleTopRankEncourageByRank(1);
        CreateRewards(rank1Rewards, rank1.items);
        BattleTop_RankEncourage rank2 = BattleTop_DataManage.getInstance().getBattleTopRankEncourageByRank(2);
        CreateRewards(rank2Rewards, rank2.items);
        BattleTop_RankEncourage rank3 = BattleTop_DataManage.getInstance().getBattleTopRankEncourageByRank(3);
        CreateRewards(rank3Rewards, rank3.items);
    }

    void GetRankRewards()
    {
        sendMsgHandler.getRankEncourage();
        getRankRewardButton.collider.enabled = false;
        getRankRewardButton.target.spriteName = getRankRewardButton.disabledSprite;
    }

    /// <summary>
    /// Creates rows only when gridParents[1] is empty, and later reuses the existing rows by index.
    /// A page with fewer than 10 players sets pageEnd and blanks the remaining existing rows with
    /// SetText(null, 0). For example, 7 players fill rows 0 to 6 and blank rows 7 to 9.
    /// </summary>
    public void CreateRankOpponents()
    {
        List<BattleTop_Player> list = BattleTop_DataManage.getInstance().getCurrentBattleTopRankPlayer();
        bool create = true;
        if (gridParents[1].transform.childCount != 0)
        {
            create = false;
        }
        for (int i = 0; i < list.Count;i++ )
        {
            BattleTop_Player player = list[i];
            GameObject rankItemGo = null;
            if(create)
            {
                rankItemGo = NGUITools.AddChild(gridParents[1].gameObject, rankItem);
            }
            else
            {
                rankItemGo = gridParents[1].transform.GetChild(i).gameObject;
            }

            BattleTopRankItem rankItemScript = rankItemGo.GetComponent<BattleTopRankItem>();
            rankItemScript.SetText(player, rankPageIndex);
        }

        if(list.Count < 10)
        {
            pageEnd = true;
        }
        for (int i = list.Count; i < 10; i++)
        {
            if (i >= gridParents[1].transform.childCount)
            {
                break;
            }
            gridParents[1].transform.GetChild(i).GetComponent<BattleTopRankItem>().SetText(null, 0);
        }
       gridParents[1].repositionNow = true;
    }

    /// <summary>
    /// Returns false on the last page or at page 50. Otherwise it requests the next page and undoes
    /// any drag on the panel (spring, position, clip). It then places the content 480 units below,
    /// and PageNextMove slides it in 0.1 s later.
    /// </summary>
    public bool PageNext()
    {
        if(pageEnd)
        {
            return false;
        }
        if (rankPageIndex < 50)
        {
            ResetSelectState();
            rankPageIndex++;
            sendMsgHandler.getBattleTopRankData(rankPageIndex);
            iTween.Stop(rankItemPanel.transform.GetChild(0).gameObject);
            rankItemPanel.GetComponent<SpringPanel>().enabled = false;
            rankItemPanel.transform.localPosition = rankPanelInitPos;
            UIPanel panel = rankItemPanel.GetComponent<UIPanel>();
            panel.clipRange = rankPanelClipRange;
            
            rankItemPanel.transform.GetChild(0).localPosition = new Vector3(0, -480, 0);
            Invoke("PageNextMove", 0.1f);
            return true;
        }
        return false;
    }

    void PageNextMove()
    {
        rankItemPanel.transform.GetChild(0).localPosition = Vector3.zero;
        // MoveFrom animates from y -480 to the zero position set just above, over 0.5 s.
        iTween.MoveFrom(rankItemPanel.transform.GetChild(0).gameObject, iTween.Hash("y", -480, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad));
    }

    void PagePreviousMove()
    {
        rankItemPanel.transform.GetChild(0).localPosition = Vector3.zero;
        iTween.MoveFrom(rankItemPanel.transform.GetChild(0).gameObject, iTween.Hash("y",480, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad));
    }

    /// <summary>
    /// Mirrors PageNext, starting the content 480 units above. It also clears pageEnd, since a
    /// later page exists again. Returns false on page 1.
    /// </summary>
    public bool PagePrevious()
    {
        if (rankPageIndex > 1)
        {
            ResetSelectState();
            pageEnd = false;
            rankPageIndex--;
            sendMsgHandler.getBattleTopRankData(rankPageIndex);
            iTween.Stop(rankItemPanel.transform.GetChild(0).gameObject);
            rankItemPanel.GetComponent<SpringPanel>().enabled = false;
            rankItemPanel.transform.localPosition = rankPanelInitPos;
            UIPanel panel = rankItemPanel.GetComponent<UIPanel>();
            panel.clipRange = rankPanelClipRange; 
            rankItemPanel.transform.GetChild(0).localPosition = new Vector3(0, 480, 0);
            Invoke("PagePreviousMove", 0.1f);
            return true;
        }
        return false;
    }

    public void RefreshPage()
    {
        sendMsgHandler.getBattleTopRankData(rankPageIndex);
    }

    public void RequestRankerInfor(BattleTop_Player player)
    {
        sendMsgHandler.inquiryRankPlayerInfo(player.BattleTopRank, player.id);
    }

    /// <summary>
    /// Deselects every rank row. The paging methods call it first because the rows are reused for
    /// the new page.
    /// </summary>
    public void ResetSelectState()
    {
        for(int i=0;i<gridParents[1].transform.childCount;i++)
        {
            gridParents[1].transform.GetChild(i).GetComponent<BattleTopRankItem>().SetNotSelected();
        }
    }

    /// <summary>
    /// Stores player as selectedPlayer for GoHome, AddFriend and Talk, then rebuilds the model and
    /// resets every equipment and mercenary slot. It fills the slots from the player's data and
    /// shows the detail panel.
    /// </summary>
    public void ShowRankerInfor(BattleTop_Player player)
    {
        selectedPlayer = player;
        int count = rankPlayerModelParent.childCount;
        for (int i = 0; i < count; i++)
        {
            // Detached before Destroy, for the same reason as in RefreshChallengeableItem, so
            // GetChild(0) moves to the next child.
            Transform tf = rankPlayerModelParent.GetChild(0);
            tf.parent = null;
            Destroy(tf.gameObject);
        }
        GameObject model = DressUp_Mgr.Instance().CreatePVPEquipedModel(player, true);
        model.transform.parent = rankPlayerModelParent;
        model.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = new Vector3(320, 320, 320);

        rankPlayerName.text = player.name;

        for(int i=0;i<rankPlayerEquips.Length;i++)
        {
            rankPlayerEquips[i].sprite.atlas = null;
            rankPlayerEquips[i].GetComponent<ClickShowToolTips>().Reset();
        }
        for (int i = 0; i < rankPlayerMers.Length; i++)
        {
            rankPlayerMers[i].levelSprite.color = rankPlayerMerInitColor;
            rankPlayerMers[i].sprite.spriteName = "default";
            
        }
        FItem fItem = null;
        int index = 0;
        for (int i = 0; i < player.equips.Count; i++)
        {
            // equipPos is negative here: -1 maps to slot 0 and -3 to slot 2.
            index = -player.equips[i].equipPos - 1;
            fItem = QJFile.Instance().GetFItem(player.equips[i].equipItemId);
            rankPlayerEquips[index].sprite.atlas = MyUI_SceneMgr.Instance().GetBagAtlas();
            rankPlayerEquips[index].SetText(fItem.IconId.ToString(), 0, fItem.Quality);
            BattleTopPlayerEquip equip = player.equips[i];
            // Builds an equipment object from the item table plus this player's extra attributes;
            // it is passed to the slot's tooltip.
            Item_Equip item = new Item_Equip();
            item.clamp = fItem.Clamp;
            item.EquipSlot = fItem.EquipPos;
            item.count = 1;
            item.iconAtlas = MyUI_SceneMgr.Instance().GetBagAtlas();
            item.iconName = fItem.IconId.ToString();
            item.Id = fItem.id;
            item.Type = fItem.type;
            item.SalePrice = fItem.SalePrice;
            item.EquipLevel = fItem.Quality;
            item.EquipLevel_Re = fItem.LevelReq;
            item.Name = fItem.name;
            item.SetValue(fItem.itemM);
            equipAddattri addAttri = null;
            for(int j=0;j<equip.addAttris.Count;j++)
            {
                addAttri = equip.addAttris[j];
                Achattri attri = new Achattri();
                attri.type = addAttri.attriId;
                attri.nvalue = addAttri.attriValue;
                item.ach_attris.Add(attri);
            }
            rankPlayerEquips[index].GetComponent<ClickShowToolTips>().SetEquip(item, fItem.Quality);
        }

        // Mercenaries fill the slots in list order, and each one's grade picks its level color.
        for(int i=0;i<player.soldiers.Count;i++)
        {
            rankPlayerMers[i].SetText(player.soldiers[i].model.ToLower());
            rankPlayerMers[i].levelSprite.color = MyUI_SceneMgr.Instance().getFontColor((int)player.soldiers[i].grade);
            rankPlayerMers[i].GetComponent<ClickShowToolTips>().SetMercenary(player.soldiers[i]);
        }

        if(!rankPlayerShow.activeSelf)
        {
            rankPlayerShow.SetActive(true);
        }
    }

    void UnShowRankerInfor()
    {
        rankPlayerShow.SetActive(false);
    }

    /// <summary>
    /// Closes this screen before going to the selected player's home.
    /// </summary>
    void GoHome()
    {
        Close();
        CreateSecondaryUI.GoHome(selectedPlayer.id, selectedPlayer.name, selectedPlayer.level);
    }

    void AddFriend()
    {
        Friends_SendMessageHandler handler = new Friends_SendMessageHandler();
        handler.addFriend(2, selectedPlayer.name, selectedPlayer.id);
    }

    void Talk()
    {
        Close();
        MailUI.WritePersonMsg(selectedPlayer.name);
    }

    /// <summary>
    /// Shows the result after a battle; Start calls it when openAfterBattle is set. It fills in
    /// both fighters, then rebuilds the standings with the player in the list. The player's entry,
    /// matched by id, is removed and a new entry with the current rank is inserted at the same
    /// index, or at the end if there was none. Rows are then matched by rank: the own row by the
    /// player's rank and the opponent row by the opponent's rank.
    /// </summary>
    void ShowAward()
    {
        overAwardPanel.SetActive(true);
        GameObject model = DressUp_Mgr.Instance().CreateRotateSelfEquipedModel();
        model.collider.enabled = false;
        model.transform.parent = awardSelfModelParent;
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = new Vector3(320, 320, 320);
        model.transform.localRotation = Quaternion.Euler(0, 180, 0);
        awardSelfInfo[0].text = "LV." + Person_RoleInfo.Instance().level;
        awardSelfInfo[1].text = Person_RoleInfo.Instance().name;
        awardSelfInfo[2].text = BattleTop_DataManage.getInstance().battleTopSelfBattleValue.ToString();
        int totalScore = Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id).curRoundScore;
        awardSelfInfo[3].text = totalScore.ToString();
        // A score of 0 shows "+0". A negative score keeps the minus sign that ToString gives it.
        if(totalScore >= 0)
        {
            awardSelfInfo[3].text = "+" + totalScore;
        }
        BattleTop_Player lastBattlePlayer = BattleTop_DataManage.getInstance().getLastBattlePlayer();
        GameObject model2 = DressUp_Mgr.Instance().CreatePVPEquipedModel(lastBattlePlayer, false);
        model2.collider.enabled = false;
        model2.transform.parent = awardOtherModelParent;
        model2.transform.localPosition = Vector3.zero;
        model2.transform.localScale = new Vector3(320, 320, 320);
        awardOtherInfo[0].text = "LV." + lastBattlePlayer.level;
        awardOtherInfo[1].text = lastBattlePlayer.name;
        awardOtherInfo[2].text = lastBattlePlayer.battleValue.ToString();

        List<BattleTop_Player> canBattlePlayers = BattleTop_DataManage.getInstance().getCurrentCanBattlePlayer();
        int selfIndex = canBattlePlayers.Count;
        for (int i = 0; i < canBattlePlayers.Count;i++ )
        {
            if(canBattlePlayers[i].id == Person_RoleInfo.Instance().Id)
            {
                canBattlePlayers.RemoveAt(i);
                selfIndex = i;
                break;
            }
        }

        BattleTop_Player selfPlayer = new BattleTop_Player();
        selfPlayer.BattleTopRank = (short)BattleTop_DataManage.getInstance().battleTopSelfRank;
        selfPlayer.name = Person_RoleInfo.Instance().name;
        canBattlePlayers.Insert(selfIndex, selfPlayer);

        GameObject selfRankBg = null;
        GameObject otherRankBg = null;
        for (int i = 0; i < canBattlePlayers.Count; i++)
        {
            allAwardNameInfo[i].text = canBattlePlayers[i].name;
            allAwardRankInfo[i].text = canBattlePlayers[i].BattleTopRank.ToString();
            if(canBattlePlayers[i].BattleTopRank == BattleTop_DataManage.getInstance().battleTopSelfRank)
            {
                allAwardNameInfo[i].color = awardSelfColor;
                allAwardRankInfo[i].color = awardSelfColor;
                (allAwardNameInfo[i].transform.parent.FindChild("LeftArrow")).gameObject.SetActive(true);
                selfRankBg = allAwardNameInfo[i].transform.parent.gameObject;
                if(Battle_Ctr.Instance().GetIsWin())
                {
                    // After a win over a better rank (a smaller number), or while unranked (0),
                    // the two rank labels swap. For example, if rank 120 beats rank 45, the own
                    // row shows 45 and the opponent row shows 120.
                    if (lastBattlePlayer.BattleTopRank < selfPlayer.BattleTopRank || selfPlayer.BattleTopRank == 0)
                    {
                        allAwardRankInfo[i].text = lastBattlePlayer.BattleTopRank.ToString();
                    }
                }
            }
            else if(canBattlePlayers[i].BattleTopRank == lastBattlePlayer.BattleTopRank)
            {
                allAwardNameInfo[i].color = awardOtherColor;
                allAwardRankInfo[i].color = awardOtherColor;
                (allAwardNameInfo[i].transform.parent.FindChild("RightArrow")).gameObject.SetActive(true);
                otherRankBg = allAwardNameInfo[i].transform.parent.gameObject;
                if (Battle_Ctr.Instance().GetIsWin())
                {
                    if (lastBattlePlayer.BattleTopRank < selfPlayer.BattleTopRank || selfPlayer.BattleTopRank == 0)
                    {
                        allAwardRankInfo[i].text = BattleTop_DataManage.getInstance().battleTopSelfRank.ToString();
                    }
                }
            }
            // Rank 0 is shown as "-", as the own-rank label in InitMyInfor does.
            if(allAwardRankInfo[i].text == "0")
            {
                allAwardRankInfo[i].text = "-";
            }
        }
        // The panel has five rows. With any other player count, the fifth row's labels are hidden.
        if(canBattlePlayers.Count != 5)
        {
            allAwardNameInfo[4].enabled = false;
            allAwardRankInfo[4].enabled = false;
        }
        if (Battle_Ctr.Instance().GetIsWin())
        {
            // Index 0 is the win picture and index 1 the loss picture, both loaded from Resources
            // under MaterialImage.
            successFailTex.material.mainTexture = Resources.Load("MaterialImage/" + successFailPicName[0]) as Texture;
        }
        else
        {
            successFailTex.material.mainTexture = Resources.Load("MaterialImage/" + successFailPicName[1]) as Texture;
        }
        // Uses the same condition as the label swap. The two row backgrounds tween to each other's
        // positions after animMoveDelayTime, which needs both rows to have been found in the loop
        // above.
        if (Battle_Ctr.Instance().GetIsWin())
        {
            if (lastBattlePlayer.BattleTopRank < selfPlayer.BattleTopRank || selfPlayer.BattleTopRank == 0)
            {
                TweenPosition tp1 = selfRankBg.AddComponent<TweenPosition>();
                tp1.delay = animMoveDelayTime;
                tp1.duration = animMoveTime;
                tp1.method = UITweener.Method.EaseInOut;
                tp1.from = selfRankBg.transform.localPosition;
                tp1.to = otherRankBg.transform.localPosition;
                tp1.Play(true);

                TweenPosition tp2 = otherRankBg.AddComponent<TweenPosition>();
                tp2.delay = animMoveDelayTime;
                tp2.duration = animMoveTime;
                tp2.method = UITweener.Method.EaseInOut;
                tp2.from = otherRankBg.transform.localPosition;
                tp2.to = selfRankBg.transform.localPosition;
                tp2.Play(true);
            }
        }
        
    }

    void CloseAward()
    {
        // Destroys the result panel rather than hiding it, so ShowAward cannot show it again on
        // this instance.
        Destroy(overAwardPanel.gameObject);
    }
}
