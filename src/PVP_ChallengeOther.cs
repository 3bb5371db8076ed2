/*
 * Runs the single-player PVP screen, which has two tabs: a random-opponent list and a paged
 * ranking list. Server replies are collected into roleInfos through AddRoleInfo and then drawn by
 * CreateSingleOpponents or CreateRankOpponents. Picking a row sets selectedRankPlayer. Challenge
 * checks the limits, DelayFight plays a versus intro, and then Fight or RankFight sends the
 * request. The daily military-rank reward and the daily ranking reward are tracked by two flags.
 * These flags are compared with the player's last claim times in server time, and a
 * once-per-second coroutine re-enables the buttons when a new day starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// pvp单人挑战界面2
/// </summary>
public class PVP_ChallengeOther : MonoBehaviour
{
	/// <summary>
	/// Key into the constant table whose value names the shop entry opened by AddChallengeTimes.
	/// </summary>
	public string addChallengeCommodityKey;

	public UIGrid[] parentGrids;
	public GameObject[] prefabs;
	public GameObject danren;
	public GameObject paihang;
	public UILabel[] drLabels; //军衔，功勋，还剩次数
	public UILabel rewardLeftTime;
	public UILabel myIndexLabel;

	public float challengeDelay = 2f;
	public GameObject[] modlePrefabs;

	public UIImageButton militaryRankRewardButton;
	public UIImageButton singlePVPRankRewardButton;

	public MyUIDraggablePanel rankPanel;

	public GameObject rankPlayerShow;
	public UILabel rankPlayerName;
	public Transform rankPlayerModelParent;

	public GameObject challenge;
	public UILabel[] challengeSelfInfo;
	public Transform challengeSelfModelParent;
	public UILabel[] challengeOtherInfo;
	public Transform challengeOtherModelParent;

	public AwardItem[] mulitaryRewards;
	public AwardItem[] rankingRewards1;
	public AwardItem[] rankingRewards2;
	public AwardItem[] rankingRewards3;
	public GameObject pvpAwardObject;

	public string effectSound = "";

	/// <summary>
	/// 是否第一次进入
	/// </summary>
	private byte firstEnter;
	//单例
	private static PVP_ChallengeOther challengeOther;
	/// <summary>
	/// Holds the latest batch of opponents or ranking rows, filled by AddRoleInfo and emptied by
	/// Clean; both list builders read it.
	/// </summary>
	private List<PVP_RoleInfo> roleInfos = new List<PVP_RoleInfo>();

	//页签
	private int tagIndex = 1;
	/// <summary>
	/// Current ranking page, kept between 1 and 10 by PageNext and PagePrevious.
	/// </summary>
	private byte page = 1;

	/// <summary>
	/// Player's own ranking position, where -1 means unranked.
	/// </summary>
	private int myIndex = -1;

	private PVP_RoleInfo selectedRankPlayer;

	/// <summary>
	/// Cleared by Challenge and set again only when Fight or RankFight runs, so a second tap during
	/// the intro delay is ignored.
	/// </summary>
	private bool canFight = true;
	/// <summary>
	/// Set when a ranking page returns fewer than 10 rows; PageNext then refuses to advance.
	/// </summary>
	private bool pageEnd = false;

    private bool getMilitaryRankReward = false;
    private bool getSinglePVPRankRewardTime = false;

	internal bool openType;

	/// <summary>
	/// Cached in Start so each page change can put the scroll panel back to its starting offset and
	/// clip area.
	/// </summary>
	private Vector3 rankPanelInitPos;
	private Vector4 rankPanelClipRange;

	private int nowPeriod = 0;

	private void Awake()
	{
		// Single instance used by rank rows and other callers through Instance(); OnDestroy clears
		// it, after which Instance() returns null.
		challengeOther = this;
		danren.SetActive(true);
		paihang.SetActive(false);
	}

	public static PVP_ChallengeOther Instance()
	{
		return challengeOther;
	}

	private void OnDestroy()
	{
		challengeOther = null;
		firstEnter = 1;
		GC.Collect();
	}

	/// <summary>
	/// 为了添加多邻人,将这个方法独立了
	/// </summary>
	public void AddRoleInfo(int index, long id, string name, int camp, int renown, int level,int rank,int winrate, List<PVPEquipment> equipment)
	{
		PVP_RoleInfo PVP_RoleInfo = new PVP_RoleInfo(index,id, name, camp, renown, level, rank, winrate,equipment);
		roleInfos.Add(PVP_RoleInfo);
	}

	/// <summary>
	/// 给单人列表pvp初始化内容
	/// </summary>
	public void CreateSingleOpponents()
	{
		//删除item
		if (tagIndex == 1)
        {
			// The child count is read once before removal starts, and each pass takes the current
			// first child.
			int count = parentGrids[0].transform.childCount;
			for (int i = 0; i < count; i++)
			{
				NGUITools.Destroy(parentGrids[0].transform.GetChild(0).gameObject);
			}
			count = parentGrids[1].transform.childCount;
			for (int i = 0; i < count; i++)
			{
				NGUITools.Destroy(parentGrids[1].transform.GetChild(0).gameObject);
			}

			int maxCount;
			// Shows at most four opponents; for example, six collected roles give four items.
			if (roleInfos.Count > 4)
			{
				maxCount = 4;
			}
			else
			{
                maxCount = roleInfos.Count;
			}
            for (int i = 0; i < maxCount; i++)
			{

				GameObject itemObject = NGUITools.AddChild(parentGrids[0].gameObject, prefabs[0]);
				itemObject.GetComponent<SinglePVP>().SetText(roleInfos[i]);

			}
			parentGrids[0].repositionNow = true;
		}
	}

	public void SetSelectedPlayer(PVP_RoleInfo selectedPlayer)
	{
		this.selectedRankPlayer = selectedPlayer;
	}

	public void Clean()
	{
		roleInfos.Clear();
	}

	public int GetMyIndex()
	{
		return myIndex;
	}

	public void SetMyIndex(int index)
	{
		this.myIndex = index;

        // Unranked shows "-", greys out the ranking-reward button, hides the countdown and stops
        // every coroutine on this component, including the countdown.
        if (index == -1)
        {
            myIndexLabel.text = "-";
        }
        else
        {
            myIndexLabel.text = index + "";
        }

        if (myIndex==-1)
        {
            DisableImageButton(singlePVPRankRewardButton);    
			rewardLeftTime.gameObject.SetActive(false);
			StopAllCoroutines();
        }
		else
		{
                if (getSinglePVPRankRewardTime)
                { 
					rewardLeftTime.gameObject.SetActive(true);
                }
                else
                {
					rewardLeftTime.gameObject.SetActive(false);
                }
                // Highlights the reward tier matching the position. Position 1 uses tier one, 2 to
                // 25 uses tier two, and anything higher, such as 30, uses tier three; these match
                // the 1, 25 and 100 lookups in InitPVPRewards.
                if (myIndex == 1)
                {
                    for (int i = 0; i < rankingRewards1.Length; i++)
                    {
                        rankingRewards1[i].transform.FindChild("Anim").gameObject.SetActive(true);
                    }
                }
                else if (myIndex <= 25)
                {
                    for (int i = 0; i < rankingRewards2.Length; i++)
                    {
                        rankingRewards2[i].transform.FindChild("Anim").gameObject.SetActive(true);
                    }
                }
                else
                {
                    for (int i = 0; i < rankingRewards3.Length; i++)
                    {
                        rankingRewards3[i].transform.FindChild("Anim").gameObject.SetActive(true);
                    }
                }
        }
    }

	private void Start()
	{
		int rankIndex = Person_RoleInfo.Instance().rank;
        drLabels[0].text = QJFile.Instance().GetMilitaryName(rankIndex);
        drLabels[1].text = Person_RoleInfo.Instance().renown + "";
		drLabels[2].text = Person_RoleInfo.Instance().remainChallengeAmount.ToString();
		// The completion state of task 115 selects the request argument (0 or 1) and the
		// firstEnter value later sent with BeginFight. If the task is not found, no request is
		// made and firstEnter keeps its default of 0.
		TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(115);
		if (taskData != null)
		{
			if (taskData.IsComplete == false)
			{
				Person_RequestServer.ChallengeRoleInfo(0);
				firstEnter = 0;
			}
			else
			{
	            Person_RequestServer.ChallengeRoleInfo(1);
				firstEnter = 1;
			}
		}

		//判断是否已经领取过军衔奖励
		DateTime nowDate = TimeControl.SwitchServerTime(CGlobal.SystemTime).Date;
		// Midnight of today in server time. A last military claim later than this counts as
		// already claimed today.
		DateTime date = new DateTime(nowDate.Year,nowDate.Month,nowDate.Day);
		if (getMilitaryRankReward==false)
		{
			DateTime lastDate = TimeControl.SwitchServerTime(Person_RoleInfo.Instance().lastMilitaryRankRewardTime);
			if (lastDate>date)
			{
				getMilitaryRankReward = true;
			}
		}
		if (getMilitaryRankReward)
		{
			DisableImageButton(militaryRankRewardButton);
		}
        //判断是否已经领取过单人排行奖励
        if (getSinglePVPRankRewardTime == false)
        {
            // Claimed when CanGetSinglePVPReward says no, which covers both a claim made today and
            // a last-claim time in the future.
            getSinglePVPRankRewardTime = !CanGetSinglePVPReward();
        }
        if (getSinglePVPRankRewardTime)
        {
            DisableImageButton(singlePVPRankRewardButton);
        }
        if (getSinglePVPRankRewardTime)
        {
			rewardLeftTime.gameObject.SetActive(true);
        }
        else
        {
			rewardLeftTime.gameObject.SetActive(false);
        }

		rankPanelInitPos = rankPanel.transform.localPosition;
		rankPanelClipRange = rankPanel.GetComponent<UIPanel>().clipRange;

		InitPVPRewards();
		// Started by name so that RefreshLastTime can stop and restart it.
		StartCoroutine("ChangeRewardLeftTime");

		BaseUIGuide curGuide = BaseUIGuide.GetExistGuide(gameObject);
		if (curGuide != null)
		{
			curGuide.ShowKidChat();
		}

	}

	public void UpdateMilitaryRank()
	{
		drLabels[0].text = QJFile.Instance().GetMilitaryName(Person_RoleInfo.Instance().rank);
	}

	private void InitPVPRewards()
	{
		InitMulitaryRewards();

		PVPRankingReward rankingReward = QJFile.Instance().GetPVPRankingReward(1);
		InitRankingRewards(rankingReward, rankingRewards1);

		rankingReward = QJFile.Instance().GetPVPRankingReward(25);
		InitRankingRewards(rankingReward, rankingRewards2);

		rankingReward = QJFile.Instance().GetPVPRankingReward(100);
		InitRankingRewards(rankingReward, rankingRewards3);

	}
	private void InitMulitaryRewards()
	{
		int arrayIndex = 0;
		// Rewards come from the player's current rank, so the slots show what that rank earns.
		PVPMulitaryReward mulitaryReward = QJFile.Instance().GetPVPMulitaryReward(Person_RoleInfo.Instance().rank);
		// Slots are filled in a fixed order: coin, diamond and experience (only those that are
		// non-zero), then table items. Each currency gets a fixed tooltip item id.
		if (mulitaryReward.coin != 0)
		{
			mulitaryRewards[arrayIndex].SetText("gold", mulitaryReward.coin);
			mulitaryRewards[arrayIndex].GetComponent<ClickShowToolTips>().SetItemId(90);
			arrayIndex++;
		}
		if (mulitaryReward.diamond != 0)
		{
			mulitaryRewards[arrayIndex].SetText("diamond", mulitaryReward.diamond);
			mulitaryRewards[arrayIndex].GetComponent<ClickShowToolTips>().SetItemId(82);
			arrayIndex++;
		}
		if (mulitaryReward.exp != 0)
		{
			mulitaryRewards[arrayIndex].SetText("experience", mulitaryReward.exp);
			mulitaryRewards[arrayIndex].GetComponent<ClickShowToolTips>().SetItemId(164);
			arrayIndex++;
		}
		// Item slots start after the currency slots. For example, with 6 slots, coin and
		// experience (arrayIndex 2) and one item: slot 2 gets the item, and at i = 3 the check 3
		// >= 1 + 2 destroys slots 5, 4 and 3 and stops.
		for (int i = arrayIndex; i < mulitaryRewards.Length; i++)
		{
			if (i >= mulitaryReward.itemIds.Length + arrayIndex)
			{
				for (int j = mulitaryRewards.Length - 1; j >= i; j--)
				{
					Destroy(mulitaryRewards[j].gameObject);
				}
				break;
			}

		    FItem item = QJFile.Instance().GetFItem(mulitaryReward.itemIds[i - arrayIndex]); 
            mulitaryRewards[i].SetText(item.IconId+"", mulitaryReward.itemCounts[i - arrayIndex], item.Quality);
            
            mulitaryRewards[i].GetComponent<ClickShowToolTips>().SetItemId(item.id);
		}
	}
	private void InitRankingRewards(PVPRankingReward rankingReward, AwardItem[] rankingRewards)
	{
		int arrayIndex = 0;
		if (rankingReward.coin != 0)
		{
			rankingRewards[arrayIndex].SetText("gold", rankingReward.coin);
			rankingRewards[arrayIndex].GetComponent<ClickShowToolTips>().SetItemId(90);
			arrayIndex++;
		}
		if (rankingReward.diamond != 0)
		{
			rankingRewards[arrayIndex].SetText("diamond", rankingReward.diamond);
			rankingRewards[arrayIndex].GetComponent<ClickShowToolTips>().SetItemId(82);
			arrayIndex++;
		}
		if (rankingReward.exp != 0)
		{
			rankingRewards[arrayIndex].SetText("experience", rankingReward.exp);
			rankingRewards[arrayIndex].GetComponent<ClickShowToolTips>().SetItemId(164);
			arrayIndex++;
		}
		// Same layout as the military rewards. Here the loop continues after the first surplus
		// slot, so each later pass repeats the destroy calls on the same tail slots.
		for (int i = arrayIndex; i < rankingRewards.Length; i++)
		{
			if (i >= rankingReward.itemIds.Length + arrayIndex)
			{
				for (int j = rankingRewards.Length - 1; j >= i; j--)
				{
					Destroy(rankingRewards[j].gameObject);
				}
			}
			else
			{
	            FItem rankingRewardItem = QJFile.Instance().GetFItem(rankingReward.itemIds[i - arrayIndex]); 
				rankingRewards[i].SetText(rankingRewardItem.IconId + "", rankingReward.itemCounts[i - arrayIndex], rankingRewardItem.Quality);
				rankingRewards[i].GetComponent<ClickShowToolTips>().SetItemId(rankingRewardItem.id);
			}
		}
	}
	/// <summary>
	/// Turns off the collider so clicks stop, swaps in the grey sprite and label colour, and
	/// disables the button component; EnableImageButton undoes all four.
	/// </summary>
	private void DisableImageButton(UIImageButton button)
	{
		button.GetComponent<Collider>().enabled = false;
		button.target.spriteName = "C_Button03";
		button.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.314f, 0.314f, 0.314f);
		button.enabled = false;
	}
	private void EnableImageButton(UIImageButton button)
	{
		button.GetComponent<Collider>().enabled = true;
		button.target.spriteName = "C_Button01";
		button.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.321f, 0.165f, 0f);
		button.enabled = true;
	}

	public void ChangeChallengeAmount()
	{
		drLabels[2].text = Person_RoleInfo.Instance().remainChallengeAmount.ToString();
	}

    public List<PVP_RoleInfo> getAllRoleInfos()
    {
        return this.roleInfos;
    }

	private void GoRank()
	{
		//删除item
		int count = parentGrids[0].transform.childCount;
		for (int i = 0; i < count; i++)
		{
			Destroy(parentGrids[0].transform.GetChild(0).gameObject);
		}
		tagIndex = 2;
		page = 1;
		Person_RequestServer.RankList(page);
		danren.SetActive(false);
		paihang.SetActive(true);
	}

	/// <summary>
	/// 设置排行列表
	/// </summary>
	public void CreateRankOpponents()
	{
		// Existing rows are reused when the grid already has children. This assumes the grid holds
		// at least as many rows as roleInfos.
		bool reload = true;
		if (parentGrids[1].transform.childCount != 0)
			reload = false;

		for (int i = 0; i < roleInfos.Count; i++)
		{
			PVP_RoleInfo role = roleInfos[i];
			// The player's own row is matched by name and refreshed from local data, so level,
			// renown and win rate are current rather than the server's copy.
			if (role.m_name == Person_RoleInfo.Instance().name)
            {
                //因为排行榜第一个人会显示自己
                role.m_level = Person_RoleInfo.Instance().level;
                role.m_renown = Person_RoleInfo.Instance().renown;
                role.m_winrate = Person_RoleInfo.Instance().winRate;
            }

			GameObject itemObject = null;
			if (reload)
				itemObject = NGUITools.AddChild(parentGrids[1].gameObject, prefabs[1]);
			else
				itemObject = parentGrids[1].transform.GetChild(i).gameObject;

			PVP_RankItem rankItem = itemObject.GetComponent<PVP_RankItem>();
			rankItem.SetText(role, page);
		}
		// Pages are 10 rows. For example, a page of 7 sets pageEnd and hides rows 7 to 9 by
		// passing null to their SetText.
		if (roleInfos.Count < 10)
		{
			pageEnd = true;
		}
        for (int i = roleInfos.Count; i < 10; i++)
        {
            if (i >= parentGrids[1].transform.childCount)
                break;
            parentGrids[1].transform.GetChild(i).GetComponent<PVP_RankItem>().SetText(null, 0);
        }

		parentGrids[1].repositionNow = true;
	}

	/// <summary>
	/// 点击下一页后
	/// </summary>
	/// <returns></returns>
	public bool PageNext()
	{
        if (pageEnd)
		{
			return false;
		}

		// Page 10 is the last page that can be requested.
		if (page < 10)
		{
			page++;
			Person_RequestServer.RankList(page);

			// Stops any running slide and spring, then restores the cached panel position and
			// clip. The content is placed 480 below and PageNextMove runs 0.1 s later.
			iTween.Stop(rankPanel.transform.GetChild(0).gameObject);
			rankPanel.GetComponent<SpringPanel>().enabled = false;
			rankPanel.transform.localPosition = rankPanelInitPos;
			UIPanel panel = rankPanel.GetComponent<UIPanel>();
			panel.clipRange = rankPanelClipRange;

			rankPanel.transform.GetChild(0).localPosition = new Vector3(0, -480, 0);

			this.Invoke("PageNextMove", 0.1f);
			return true;
		}

		return false;
	}
	private void PageNextMove()
	{
		// Snaps the content to zero and tweens it from y = -480, so the new page slides up into
		// place over 0.5 s.
		rankPanel.transform.GetChild(0).localPosition = Vector3.zero;

		iTween.MoveFrom(rankPanel.transform.GetChild(0).gameObject, iTween.Hash(
			"y", -480,
			"islocal", true,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutQuint
		));
	}
	private void PagePreviousMove()
	{
		// Mirror of PageNextMove, sliding the page in from y = 480.
		rankPanel.transform.GetChild(0).localPosition = Vector3.zero;

		iTween.MoveFrom(rankPanel.transform.GetChild(0).gameObject, iTween.Hash(
			"y", 480,
			"islocal", true,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutQuint
		));
	}

	/// <summary>
	/// 点击上一页后
	/// </summary>
	/// <returns></returns>
	public bool PagePrevious()
	{
		if (page > 1)
		{
			// Going back always clears pageEnd, since an earlier page was full.
			pageEnd = false;
			page--;
			Person_RequestServer.RankList(page);

			iTween.Stop(rankPanel.transform.GetChild(0).gameObject);
			rankPanel.GetComponent<SpringPanel>().enabled = false;
			rankPanel.transform.localPosition = rankPanelInitPos;
			UIPanel panel = rankPanel.GetComponent<UIPanel>();
			panel.clipRange = rankPanelClipRange;

			rankPanel.transform.GetChild(0).localPosition = new Vector3(0, 480, 0);

			this.Invoke("PagePreviousMove", 0.1f);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 关闭自己
	/// </summary>
	private void Close()
	{
		MyUI_SceneMgr.Instance().CloseUI(67);
	}

	private void AddChallengeTimes()
	{
		MyUI_SceneMgr.Instance().OpenShopUI(QJFile.Instance().getConstantTableValue(addChallengeCommodityKey), 1f);
	}

	public void SelectRankPlayer(PVP_RoleInfo roleInfo)
	{
		selectedRankPlayer = roleInfo;
		// Clears the highlight on every row; the clicked row sets its own highlight again after
		// this returns.
		for (int i = 0; i < parentGrids[1].transform.childCount; i++)
		{
			parentGrids[1].transform.GetChild(i).GetComponent<PVP_RankItem>().SetNotSelected();
		}

		while (rankPlayerModelParent.childCount > 0)
		{
			Transform model = rankPlayerModelParent.GetChild(0);
			// Detaching before Destroy lowers childCount at once, which lets the while loop end.
			model.parent = null;
			Destroy(model.gameObject);
		}

		// Model is turned 180 degrees and scaled to 320 to fit the UI space.
		GameObject equipedModel = DressUp_Mgr.Instance().CreatePVPEquipedModel(roleInfo);
		equipedModel.transform.parent = rankPlayerModelParent;
		equipedModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		equipedModel.transform.localPosition = Vector3.zero;
		equipedModel.transform.localScale = new Vector3(320, 320, 320);
		rankPlayerName.text = roleInfo.m_name;

		if (rankPlayerShow.activeSelf == false)
		{
			rankPlayerShow.SetActive(true);
		}
	}

	private bool Challenge()
	{
		// Checks run in this order: remaining challenges, then self-challenge by name, then the
		// pending-fight gate. Each failed check returns false with no state change.
		// selectedRankPlayer must already be set.
		if (Person_RoleInfo.Instance().remainChallengeAmount == 0)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "当天剩余挑战次数不足");
			return false;
		}

		if (selectedRankPlayer.m_name == Person_RoleInfo.Instance().name)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "不能挑战自己");
			return false;
		}

		if (canFight == false)
			return false;

		canFight = false;
		CloseRankPlayerShow();

		return true;
	}

	private void ChallengeRankList()
	{
		if (!Challenge())
		{
			return;
		}

		DelayFight(true);

	}

	public void ChallengeRandom()
	{
		if (!Challenge())
		{
			return;
		}

		DelayFight(false); 
	}

	private void CloseRankPlayerShow()
	{
		if (tagIndex == 2 && this.rankPlayerShow.activeSelf == true)
		{
			rankPlayerShow.SetActive(false);
		}
	}

	private void DelayFight(bool challengeRankList)
	{
		// Builds the versus screen from local player data on the left and selectedRankPlayer on
		// the right.
		for (int i = 0; i < challengeSelfModelParent.childCount; i++)
		{
			Destroy(challengeSelfModelParent.GetChild(0).gameObject);
		}
		GameObject equipedModel = DressUp_Mgr.Instance().CreateRotateSelfEquipedModel();
		equipedModel.GetComponent<Collider>().enabled = false;
		equipedModel.transform.parent = challengeSelfModelParent;
		equipedModel.transform.localRotation = Quaternion.Euler(0, 180, 0);
		equipedModel.transform.localPosition = Vector3.zero;
		equipedModel.transform.localScale = new Vector3(320, 320, 320);
		challengeSelfInfo[0].text = "LV." + Person_RoleInfo.Instance().level;
		challengeSelfInfo[1].text = Person_RoleInfo.Instance().name;
		challengeSelfInfo[2].text = QJFile.Instance().GetMilitaryName(Person_RoleInfo.Instance().rank) + "";
		challengeSelfInfo[3].text = Person_RoleInfo.Instance().winRate + "%";

		for (int i = 0; i < challengeOtherModelParent.childCount; i++)
		{
			Destroy(challengeOtherModelParent.GetChild(0).gameObject);
		}
		equipedModel = DressUp_Mgr.Instance().CreatePVPEquipedModel(selectedRankPlayer);
		equipedModel.transform.parent = challengeOtherModelParent;
		equipedModel.transform.localPosition = Vector3.zero;
		equipedModel.transform.localScale = new Vector3(320, 320, 320);
		challengeOtherInfo[0].text = "LV." + selectedRankPlayer.m_level;
		challengeOtherInfo[1].text = selectedRankPlayer.m_name;
		challengeOtherInfo[2].text = QJFile.Instance().GetMilitaryName(selectedRankPlayer.m_rank) + "";
		challengeOtherInfo[3].text = selectedRankPlayer.m_winrate + "%";

		challenge.SetActive(true);
		TweenPosition leftTween = challenge.transform.FindChild("Player01").GetComponent<TweenPosition>();
		leftTween.Reset();
		leftTween.Play(true);

		TweenPosition rightTween = challenge.transform.FindChild("Player02").GetComponent<TweenPosition>();
		rightTween.Reset();
		rightTween.Play(true);

		TweenScale tweenScale = challenge.transform.FindChild("Texture").GetComponent<TweenScale>();
		tweenScale.Reset();
		tweenScale.Play(true);
		// With the default challengeDelay of 2 s, the sound plays at 0.3 s and the fight request
		// goes out at 2 s.
		Invoke("PlaySound",0.15f*challengeDelay);

		if (!challengeRankList)
			Invoke("Fight", challengeDelay);
		else
			Invoke("RankFight", challengeDelay);
	}

	private void Fight()
	{
		canFight = true;
		// Sends the firstEnter value chosen in Start with the opponent's index and rank, the rank
		// cast to byte.
		Person_RequestServer.BeginFight(firstEnter, selectedRankPlayer.m_index,(byte)selectedRankPlayer.m_rank);   
	}

	void PlaySound()
	{
		AudioPlayerManager.playAudioByName(effectSound,AudioPlayerManager.AudioType.EffectType,false);
	}

	private void RankFight()
	{
		canFight = true;
		// Ranking challenges send only the opponent's position, cast to byte.
		Person_RequestServer.ChallengeRankList((byte)(selectedRankPlayer.m_index));
	}

	public void CloseOtherButMainPVP()
	{
		challenge.SetActive(false);
		CloseRankPlayerShow();
	}

	private void MilitaryRankReward()
	{
		DateTime lastTime;
		if (getMilitaryRankReward == false)
		{
			lastTime = TimeControl.SwitchServerTime(Person_RoleInfo.Instance().lastMilitaryRankRewardTime);
			// Claiming is allowed only when the last claim's server date is before today's. Type 0
			// is sent and the button is greyed.
			if (lastTime.Date < TimeControl.SwitchServerTime(CGlobal.SystemTime).Date)
			{
				getMilitaryRankReward = true;
				Daily_SendMessageHandler handler = new Daily_SendMessageHandler();
				handler.GetPVPDailyReward(0);

				DisableImageButton(militaryRankRewardButton);
			}
		}
		else
		{
			Debug.Log("军衔奖励领取出错");
		}
	}

	private void SinglePVPRankReward()
	{
		if (getSinglePVPRankRewardTime == false)
		{
            if (CanGetSinglePVPReward())
            {
                // Type 1 is sent. The countdown label is emptied and shown until the coroutine's
                // next tick writes the time.
                this.getSinglePVPRankRewardTime = true;
				rewardLeftTime.text = "";

				rewardLeftTime.gameObject.SetActive(true);

                Daily_SendMessageHandler handler = new Daily_SendMessageHandler();
                handler.GetPVPDailyReward(1);
                handler = null;

				DisableImageButton(singlePVPRankRewardButton);
            }
		}
		else
		{
			Debug.Log("单人排行奖励领取出错");
		}
	}

	private void GoHome()
	{
		CreateSecondaryUI.GoHome(
			selectedRankPlayer.m_id, 
			selectedRankPlayer.m_name, 
			selectedRankPlayer.m_level
		);
	}

	/// <summary>
	/// Ticks once a second. A last-claim time in the future counts down to that time. A claim
	/// before today's midnight re-enables the ranking reward, hides the label and stops all
	/// coroutines, which ends this loop at its next yield. Otherwise the count runs to tomorrow's
	/// midnight.
	/// </summary>
	private IEnumerator ChangeRewardLeftTime()
	{
		int[] time = new int[4];

		while (true)
		{
			DateTime nowDate = TimeControl.SwitchServerTime(CGlobal.SystemTime);
			DateTime dateNowDay = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day);
			DateTime dateTomorrowDay = dateNowDay.AddDays(1);
			DateTime lastDate = TimeControl.SwitchServerTime(Person_RoleInfo.Instance().lastSinglePVPRankRewardTime);
            if (lastDate > nowDate)
			{
				time = TimeControl.CaculateLeftTime(lastDate);
            }
			else if(lastDate < dateNowDay)
            {
				getSinglePVPRankRewardTime = false;
				EnableImageButton(singlePVPRankRewardButton);

				rewardLeftTime.gameObject.SetActive(false);
				StopAllCoroutines();
            }
			else
			{
                time = TimeControl.CaculateLeftTime(dateTomorrowDay);
			}
			// Elements 1 to 3 are shown two-digit padded and colon-separated; for example, {_, 5,
			// 3, 12} becomes "05:03:12". Element 0 is not shown.
			if (time[1] < 10)
			{
				rewardLeftTime.text = "0" + time[1] + ":";
			}
			else
			{
				rewardLeftTime.text = time[1] + ":";
			}
			if (time[2] < 10)
			{
				rewardLeftTime.text += "0" + time[2] + ":";
			}
			else
			{
				rewardLeftTime.text += time[2] + ":";
			}
			if (time[3] < 10)
			{
				rewardLeftTime.text += "0" + time[3];
			}
			else
			{
				rewardLeftTime.text += time[3];
			}

			// A separate check against tomorrow's midnight re-enables the military reward button
			// when the count reaches 00:00:00.
			time = TimeControl.CaculateLeftTime(dateTomorrowDay);
			if (time[1] == 0 && time[3] == 0 && time[2] == 0)
			{
				getMilitaryRankReward = false;
				EnableImageButton(militaryRankRewardButton);
			}

			yield return new WaitForSeconds(1);
		}
	}

	private bool CanGetSinglePVPReward()
	{
		DateTime nowDate = TimeControl.SwitchServerTime(CGlobal.SystemTime);
		DateTime dateNowDay = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day);
		DateTime lastDate = TimeControl.SwitchServerTime(Person_RoleInfo.Instance().lastSinglePVPRankRewardTime);

		// Returns true only when the last claim is before today's midnight. A claim later today or
		// in the future gives false.
		if (lastDate > nowDate)
		{
			return false;
		}
		if (lastDate < dateNowDay)
		{
			return true;
		}

		return false;
	}

	public void RefreshLastTime()
	{
		// Restarts the countdown; this also stops any other coroutine running on this component.
		StopAllCoroutines();
		StartCoroutine("ChangeRewardLeftTime");
	}
}
