/*
 * Drives the dungeon selection screen, where the player picks a solo or party dungeon and an easy
 * or hard version, sees its drops and entry state, and then enters, sweeps or joins the party
 * queue. Start builds one material per dungeon from shared cached textures, then fills the card
 * strip through SinglePvESelect or PartyPvESelect. Picking a card goes through ChangeSelect and
 * SelectEasyMode or SelectHardMode into ChangeDifficulty, which sets curSceneId, the drop list,
 * the card labels and the open window that the repeating timer coroutine checks. The queue state
 * (oprationType, showMatchUI, curMatchFBId) decides whether the description or the queue slots are
 * shown, and most selection changes are refused while the player is queued.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Module.Log;

/// <summary>
/// 副本选择界面管理器
/// </summary>
public class DungeonSelect : MonoBehaviour
{
    /// <summary>
    /// Stays Easy (the enum's first value) until a difficulty button or UpdatePiPei sets it;
    /// RefreshUI and ChangeDifficulty redraw every card for this difficulty.
    /// </summary>
    private DungeonSelect.DifficultyType difficultyType;
    public Color levelNeedColor = Color.red;
    public Color levelOkColor = Color.green;
    /// <summary>
    /// Set to PartyPipeing when the player is queued for a party dungeon, and back to Defaulte by
    /// QuitPaytyBtnClick; StartBtnClick and PartyPvESelect branch on it.
    /// </summary>
    private DungeonSelect.OprationType oprationType;
    /// <summary>
    /// Starts as NullType, so Start builds the solo list unless a party type was set before Start
    /// ran; ChangeSelect, ChangeDifficulty and RefreshUI only act for SingleType or PartyType.
    /// </summary>
    private DungeonSelect.DungeonType dungeonType;
    public UITexture curShowTex;
    public UILabel curTitle;
    public UILabel curDescription;
    /// <summary>
    /// Serves as both the first card in the strip and the template that the other cards are cloned
    /// from, so it is never destroyed when the strip is rebuilt.
    /// </summary>
    public GameObject dungeonChooseItem;
    public GameObject dungeonDropItem;
    public UIGrid dungeonChooseGrid;
    public UIGrid dungeonDropGrid;
    public UIPanel dungeonChoosePanel;
    public UIPanel dungeonDropPanel;
    public UIImageButton singleBtn;
    public UIImageButton partyBtn;
    public UIImageButton easyBtn;
    public UIImageButton hardBtn;
    public UIImageButton startBtn;
    public UIImageButton clearBtn;
    public UIImageButton joinBtn;
    public GameObject btnAddEnergy;
    /// <summary>
    /// Only visible while the current dungeon is outside its daily open window; the coroutine
    /// rewrites its text every second.
    /// </summary>
    public UILabel labJoinDelay;			// 距离匹配开启剩余时间
    
    public GameObject pipeiArea;
    public GameObject descriptionArea;

    /// <summary>
    /// Queue slot objects; the first enterParty of them are shown and the rest hidden.
    /// </summary>
    public GameObject[] pipeiItem;
    /// <summary>
    /// Placeholders shown in empty queue slots, indexed in step with userInfo, so it needs at least
    /// as many entries as userInfo.
    /// </summary>
    public UILabel[] noPipei;
    public GameObject[] userInfo;
    public UISprite[] headSprite;
    public UILabel[] name;
    public UILabel[] level;

    public UILabel needEnergy;
    public UILabel leftTimes;
    public Transform toolTipsPos;

    /// <summary>
    /// Horizontal spacing used both to place drop icons and to step the drop panel with its scroll
    /// buttons.
    /// </summary>
    float dungeonDropItemSize = 100.0f;
    /// <summary>
    /// Width of one dungeon card; places cloned cards, sizes the scroll range and is the step of
    /// the card scroll buttons.
    /// </summary>
    float dungeonChooseItemSize = 203.0f;

    /// <summary>
    /// Bounds for the panels' clip-range x used by the scroll buttons; the drop bounds are set only
    /// in Start, while the card bounds are recomputed whenever the card list is rebuilt.
    /// </summary>
    private Vector4 dropMinClipRange;
    private Vector4 dropMaxClipRange;
    private Vector4 chooseMinClipRange;
    private Vector4 chooseMaxClipRange;
    private Vector4 chooseOriginalClipRange;
    private Vector4 dropOriginalClipRange;

    /// <summary>
    /// Dictionary key of the selected dungeon, used to look up its list of easy and hard entries.
    /// </summary>
    private int curDungeonId;
    /// <summary>
    /// Teleport id of the selected difficulty entry; this is what is sent to the server to enter,
    /// sweep or queue.
    /// </summary>
    private int curSceneId;

    private List<int> curItemList;
    
    /// <summary>
    /// Dungeon key to its list of difficulty entries; index 0 is read for easy and index 1 for hard
    /// by UpdateSmallMap.
    /// </summary>
    Dictionary<int, List<TeleportAndTown>> singleDungeonDic;
    Dictionary<int, Material> singleMatDic = new Dictionary<int, Material>();
    Dictionary<int, List<TeleportAndTown>> teamDungeonDic;
    Dictionary<int, Material> teamMatDic = new Dictionary<int, Material>();

    /// <summary>
    /// Cache of card textures by icon name, so dungeons that share an icon share one loaded
    /// texture; unloaded in OnDestroy.
    /// </summary>
    Dictionary<string, Texture> allTexDic = new Dictionary<string, Texture>();
    List<DungeonPartyRole> partyRoleList = new List<DungeonPartyRole>();

    private bool showMatchUI;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance() returns null whenever no screen is
    /// open.
    /// </summary>
    private static DungeonSelect mInstance;

    private DungeonUIGuide uiGuide;

    /// <summary>
    /// Teleport id of the dungeon the player is queued for; set from outside and read by
    /// UpdatePiPei and DungeonPartyChange.
    /// </summary>
    public static int curMatchFBId;
    private List<GameObject> fbDropItem;
    public FbClearState fbClearState;
    /// <summary>
    /// Despite the names, these are added to server midnight as minutes by the timer coroutine;
    /// both come from the selected difficulty entry.
    /// </summary>
    private int openSeconds;
    private int closeSeconds;
    private bool isTimeEnable;

    /// <summary>
    /// Static so the throttle key for InviteSpeak is built once and then reused by every later
    /// screen.
    /// </summary>
    private static string inviteClickKey = string.Empty;

	void Awake() {
		mInstance = this;
	}
	
	/// <summary>
	/// Unloads every cached card texture, so no material may still use them once the screen is
	/// gone.
	/// </summary>
	void OnDestroy() {
		mInstance = null;
		
		foreach (Texture temp in allTexDic.Values) {
			Resources.UnloadAsset(temp);
		}
	}

	/// <summary>
	/// Lets other code reach the open screen; returns null before Awake or after OnDestroy.
	/// </summary>
	public static DungeonSelect Instance() {
        return mInstance;
    }

    /// <summary>
    /// Must be called before Start to make Start open the queue view through UpdatePiPei instead of
    /// the normal card list.
    /// </summary>
    public void ShowMatchUI() {
        showMatchUI = true;
    }

    /// <summary>
    /// 界面启动函
    /// </summary>
    void Start()
    {
        // A non-null guide turns on the tutorial path in Start and the tutorial checks in
        // StartBtnClick.
        uiGuide = (DungeonUIGuide)(BaseUIGuide.GetExistGuide(this.gameObject));

        // Keeps the designer's clip ranges so each rebuild can measure the scroll bounds from the
        // same origin.
        chooseOriginalClipRange = dungeonChoosePanel.clipRange;
        dropOriginalClipRange = dungeonDropPanel.clipRange;
        chooseMaxClipRange = chooseMinClipRange = chooseOriginalClipRange;
        dropMaxClipRange = dropMinClipRange = dropOriginalClipRange;

        singleDungeonDic = PrototypeManage.getInstance().getDungeonPrototypeSingle();
        teamDungeonDic =  PrototypeManage.getInstance().getDungeonPrototypeDouble();

        // The first solo dungeon uses the template's own material and every later one gets a copy,
        // so each card can show its own texture; all team dungeons get copies because the
        // template's material already belongs to the first solo card.
        Material sMat = dungeonChooseItem.transform.FindChild("UITexture").GetComponent<UITexture>().material;
        int i = 0;        
        foreach(int id in singleDungeonDic.Keys)
        {
            if (i == 0) {
                singleMatDic.Add(id, sMat);
            } else {
                singleMatDic.Add(id, new Material(sMat));
            }
            var dungeon = PrototypeManage.getInstance().getDungeonPrototype(id);
            if (allTexDic.ContainsKey(dungeon.dungeonIcon)) {
                singleMatDic[id].mainTexture = allTexDic[dungeon.dungeonIcon];
            } else {
                Texture temp = LoadSceneMap(dungeon.dungeonIcon);
                singleMatDic[id].mainTexture = temp;
                allTexDic.Add(dungeon.dungeonIcon, temp);
            }
            ++i;
        }

        i = 0;
        foreach (int id in teamDungeonDic.Keys)
        {
            teamMatDic.Add(id, new Material(sMat));
            var dungeon = PrototypeManage.getInstance().getDungeonPrototype(id);
            if (allTexDic.ContainsKey(dungeon.dungeonIcon)) {
                teamMatDic[id].mainTexture = allTexDic[dungeon.dungeonIcon];
            } else {
                Texture temp = LoadSceneMap(dungeon.dungeonIcon);
                teamMatDic[id].mainTexture = temp;
                allTexDic.Add(dungeon.dungeonIcon, temp);
            }
            ++i;
        }

		// Restores the queued state if the player was already waiting in the queue when the screen
		// opened.
		if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont()) {
			oprationType = OprationType.PartyPipeing;
        }

        if (!showMatchUI)
        {
            if (dungeonType != DungeonSelect.DungeonType.PartyType)
            {
				// Builds the solo card list, which also selects the first dungeon in easy mode
				// before the default below overrides it.
				SinglePvESelect();

                if (uiGuide == null) {
                    // 设置默认选择为游戏内最高等级副本
                    int num = 0;

                    TeleportAndTown tatInfo = null;
                    foreach (int key in singleDungeonDic.Keys) {
                        // Picks the last dungeon in dictionary key order whose first entry is at
                        // or below the player's level. The loop stops at the first one that is too
                        // high, so this relies on the keys being in ascending level order. If the
                        // first dungeon is already too high, tatInfo stays null and the first card
                        // chosen by SinglePvESelect is kept.
                        if (singleDungeonDic[key][0].roleLevel > Person_RoleInfo.Instance().level)
                            break;
                        num++;
                        tatInfo = singleDungeonDic[key][0];
                    }
                    // Turns the count of eligible dungeons into the zero-based index of the last
                    // one; e.g. levels 1, 10, 20 with the player at 15 gives num 2, then index 1.
                    num--;
                    
                    if (tatInfo != null) {
                        ChangeSelect(tatInfo.teleportId);
                        AutoSelectMap(num, true);
                    }
                } else {
                    // 当前显示的副本的序号
                    int showedIndex = 0;

                    TeleportAndTown tatInfo = null;
                    foreach (int key in singleDungeonDic.Keys) {
                    	// Finds the card the tutorial expects; when found, showedIndex equals that
                    	// index and is reused to scroll the strip to it.
                    	if (showedIndex == uiGuide.showedFbMapIndex) {
                            tatInfo = singleDungeonDic[key][0];
                    		break;	
                    	}
                    	++showedIndex;
                    }
                    ChangeSelect(tatInfo.teleportId);
                    AutoSelectMap(showedIndex, true);

                    uiGuide.ShowKidChat();		// 弹出小孩对话框
                }
			}
			else
            {
				PartyPvESelect();
			}
		}
		else
        {
			// Switches to the party list and selects the dungeon the player is queued for.
			UpdatePiPei();
		}
		
		if(uiGuide != null)
		{
			uiGuide.DisableAllFbMap (dungeonChooseGrid.transform);
		}

		// Starts the open-window timer; ChangeDifficulty restarts it whenever the selected entry,
		// and so the window, changes.
		StartCoroutine(resetOpenStateRefrush());
	}
	
	/// <summary>
	/// Stops any running timer before starting a fresh one, so only one loop writes the label;
	/// isTimeEnable is false during the one-frame gap, so StartBtnClick refuses entry until the
	/// first tick.
	/// </summary>
	IEnumerator resetOpenStateRefrush() {
		isTimeEnable = false;
		activateObjs(false, labJoinDelay);
		// Stopping by name only reaches coroutines that were started by name, which is why the
		// loop below is started with the string overload.
		StopCoroutine("doOpenStateRefrush");
		yield return 1;
		StartCoroutine("doOpenStateRefrush");
	}
	
	IEnumerator doOpenStateRefrush() {
		while(true) {
			var nowTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
			var midnightTime = TimeControl.getMidnightDateTime(nowTime);
			// Both spans are measured from now: open already passed gives a negative openSpan,
			// close still ahead gives a positive closeSpan, and both together mean the dungeon is
			// open.
			var openSpan = midnightTime.AddMinutes(openSeconds) - nowTime;
			var closeSpan = midnightTime.AddMinutes(closeSeconds) - nowTime;
			isTimeEnable = openSpan.TotalMilliseconds < 0 && closeSpan.TotalMilliseconds > 0;
			
			if (!isTimeEnable) {
				// After the window has passed today, adds a day so the label counts down to
				// tomorrow's opening; e.g. open at minute 600, close at 720 and now 13:00 gives
				// -3h, shown as 21:0:0.
				if(openSpan.TotalMilliseconds < 0) {
					openSpan = new TimeSpan(24,0,0).Add(openSpan);
				}
			}
			
			labJoinDelay.gameObject.SetActive(!isTimeEnable);
			// Each field is printed without zero padding, so five minutes remaining shows as
			// 0:5:0.
			labJoinDelay.text = "距副本开启剩余时间\n[ff0000]"+openSpan.Hours+":"+openSpan.Minutes+":"+openSpan.Seconds;
			yield return new WaitForSeconds(1);
		}
	}

    void PartyPvESelect()
    {
        // While waiting in the matchmaking queue the screen cannot be switched. The same guard is
        // in SinglePvESelect, but here it does not apply while a match notice is being shown.
        if (!showMatchUI && PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont()) {
            MyUI_SceneMgr.Instance().OpenUI((short)10, "正在匹配中，不能变更副本选项!请先退出匹配。");
            return;
        }
        // While queued the slot list replaces the description, and the join button is left in
        // whatever state it had.
        if (oprationType == OprationType.PartyPipeing)//如果当前的状态处于匹配状态，则显示匹配列表界面
        {
            activateObjs(true, pipeiArea);
            activateObjs(false, descriptionArea);
            UpdateQueue();
        }
        else
        {
            activateObjs(true, descriptionArea, joinBtn);
            // Solo-only controls are hidden, and the difficulty buttons are hidden below because
            // party selection always ends on hard mode.
            activateObjs(false, pipeiArea, startBtn, clearBtn);
        }
        activateObjs(false, easyBtn, hardBtn);
        dungeonType = DungeonSelect.DungeonType.PartyType;
        selecteImageBtn(partyBtn, singleBtn);

        // 根据teamDungeonDic为dungeonChooseGrid加入相应的选项
        Transform existTransform = dungeonChooseGrid.transform.FindChild("Item(Clone)");
        int existNum = dungeonChooseGrid.transform.childCount;
        while (existNum > 1)
        {
            if (existTransform != dungeonChooseItem.transform)
            {
                existTransform.name = "Item(Del)";
                existTransform.parent = null;
                Destroy(existTransform.gameObject);
                existNum--;
            }
            existTransform = dungeonChooseGrid.transform.FindChild("Item(Clone)");
        }
        int count = 0;
        if (teamDungeonDic.Count != 0)
        {
            ResetBottomScrollClip();
            chooseMinClipRange = chooseOriginalClipRange;
            // Extra scroll length beyond the visible clip width; e.g. 6 cards × 203 = 1218 against
            // an 812-wide clip leaves 406, so the maximum x moves by 406 and dragging is turned
            // on.
            float restClipLength = teamDungeonDic.Count * dungeonChooseItemSize - dungeonChoosePanel.clipRange.z;
            if (restClipLength <= 0)
            {
                chooseMaxClipRange = chooseOriginalClipRange;
                dungeonChoosePanel.GetComponent<UIDraggablePanel>().enabled = false;
            }
            else
            {
                chooseMaxClipRange = chooseOriginalClipRange + new Vector4(restClipLength, 0, 0, 0);
                dungeonChoosePanel.GetComponent<UIDraggablePanel>().enabled = true;
            }
            DungeonPrototype dungeon;
            int tempid = -1;
            foreach (int id in teamDungeonDic.Keys)
            {
                dungeon = PrototypeManage.getInstance().getDungeonPrototype(id);
                // The first dungeon reuses the template card; each later one is a clone placed one
                // card width further right, so card order matches the dictionary's key order,
                // which ChangeDifficulty and RefreshUI rely on when they index children.
                if (count == 0)
                {
                    tempid = id;
                    dungeonChooseItem.GetComponent<DungeonMapItem>().dungeonId = dungeon.dungeonId;
                    dungeonChooseItem.transform.FindChild("UITexture").GetComponent<UITexture>().material = teamMatDic[id];
                    UpdateSmallMap(dungeon, true, dungeonChooseItem, teamDungeonDic[id]);
                }
                else
                {
                    GameObject newItem = Instantiate(dungeonChooseItem) as GameObject;
                    newItem.GetComponent<DungeonMapItem>().dungeonId = dungeon.dungeonId;
                    newItem.transform.parent = dungeonChooseGrid.transform;
                    newItem.transform.localPosition = Vector3.zero;
                    newItem.transform.localScale = Vector3.one;
                    newItem.transform.FindChild("UITexture").GetComponent<UITexture>().material = teamMatDic[id];
                    UpdateSmallMap(dungeon, true, newItem, teamDungeonDic[id]);
                    Vector3 newPos = new Vector3(dungeonChooseItem.transform.localPosition.x + dungeonChooseItemSize * (float)count,
                                                    dungeonChooseItem.transform.localPosition.y,
                                                    dungeonChooseItem.transform.localPosition.z);
                    newItem.transform.localPosition = newPos;
                    newItem.transform.localScale = Vector3.one;
                }
                count++;
            }
            // ChangeSelect selects easy mode and clears every highlight, so the first card is
            // highlighted again and hard mode is selected afterwards.
            ChangeSelect(tempid);
            dungeonChooseItem.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "SceneBack01";
            SelectHardMode();
        }
    }

    void SinglePvESelect()
    {
        // Unlike the party version, this guard also applies while showMatchUI is set.
        if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont()) {
            MyUI_SceneMgr.Instance().OpenUI((short)10, "正在匹配中，不能变更副本选项!请先退出匹配。");
            return;
        }
        // Solo mode shows the difficulty, enter and sweep buttons and hides the party join button
        // and the queue slots.
        activateObjs(true, easyBtn, hardBtn, descriptionArea, startBtn, clearBtn);
        activateObjs(false, pipeiArea, joinBtn);
        selecteImageBtn(singleBtn, partyBtn);
        dungeonType = DungeonSelect.DungeonType.SingleType;

        // 根据singleDungeonDic为dungeonChooseGrid加入相应的选项
        Transform existTransform = dungeonChooseGrid.transform.FindChild("Item(Clone)");
        int existNum = dungeonChooseGrid.transform.childCount;
        while (existNum > 1)
        {
            if (existTransform != dungeonChooseItem.transform)
            {
                existTransform.name = "Item(Del)";
                existTransform.parent = null;
                Destroy(existTransform.gameObject);
                existNum--;
            }
            existTransform = dungeonChooseGrid.transform.FindChild("Item(Clone)");
        }
        int count = 0;
        // With no solo dungeons the old cards are still removed but nothing is selected, leaving
        // the previous selection's labels on screen.
        if (singleDungeonDic.Count != 0)
        {
            ResetBottomScrollClip();
            chooseMinClipRange = chooseOriginalClipRange;
            float restClipLength = singleDungeonDic.Count * dungeonChooseItemSize - dungeonChoosePanel.clipRange.z;
            if (restClipLength <= 0)
            {
                chooseMaxClipRange = chooseOriginalClipRange;
                dungeonChoosePanel.GetComponent<UIDraggablePanel>().enabled = false;
            }
            else
            {
                chooseMaxClipRange = chooseOriginalClipRange + new Vector4(restClipLength, 0, 0, 0);
                dungeonChoosePanel.GetComponent<UIDraggablePanel>().enabled = true;
            }
            DungeonPrototype dungeon;
            int tempid = -1;
            foreach (int id in singleDungeonDic.Keys)
            {
                dungeon = PrototypeManage.getInstance().getDungeonPrototype(id);
                if (count == 0)
                {
                    tempid = id;
                    dungeonChooseItem.GetComponent<DungeonMapItem>().dungeonId = dungeon.dungeonId;
                    dungeonChooseItem.transform.FindChild("UITexture").GetComponent<UITexture>().material = singleMatDic[id];
                    UpdateSmallMap(dungeon, true, dungeonChooseItem, singleDungeonDic[id]);
                }
                else
                {
                    GameObject newItem = Instantiate(dungeonChooseItem) as GameObject;
                    newItem.GetComponent<DungeonMapItem>().dungeonId = dungeon.dungeonId;
                    newItem.transform.parent = dungeonChooseGrid.transform;
                    newItem.transform.localPosition = Vector3.zero;
                    newItem.transform.localScale = Vector3.one;
                    newItem.transform.FindChild("UITexture").GetComponent<UITexture>().material = singleMatDic[id];
                    UpdateSmallMap(dungeon, true, newItem, singleDungeonDic[id]);
                    Vector3 newPos = new Vector3(dungeonChooseItem.transform.localPosition.x + dungeonChooseItemSize * (float)count,
                                                    dungeonChooseItem.transform.localPosition.y,
                                                    dungeonChooseItem.transform.localPosition.z);
                    newItem.transform.localPosition = newPos;
                    newItem.transform.localScale = Vector3.one;
                }
                count++;
            }
            // Selects the first solo dungeon in easy mode, then highlights the template card.
            ChangeSelect(tempid);
            dungeonChooseItem.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "SceneBack01";
        }
    }

    /// <summary>
    /// Redraws one card for the given difficulty: isNormal reads the easy entry state and
    /// teleports[0], otherwise the hard state and teleports[1], so hard needs at least two entries.
    /// </summary>
    void UpdateSmallMap(DungeonPrototype dungeon, bool isNormal,
                        GameObject mapObj, List<TeleportAndTown> teleports)
    {
        byte enterState = 0;
        int teleportIndex = 0;
        int enterParty = 0;
        if (isNormal)
        {
            enterState = dungeon.enterDungeonEasy;
            teleportIndex = 0;
            enterParty = teleports[0].enterParty;
        }
        else
        {
            enterState = dungeon.enterDungeonHard;
            teleportIndex = 1;
            enterParty = teleports[1].enterParty;
        }
        // Enterable cards lose the gray overlay; a one-player entry shows only the level in the OK
        // color, while a group entry also shows the player count.
        if (enterState == (byte)DUNGEON_employ_sl.ENTER_STATE_OK || enterState == 5/*可以进入且今日vip已完成一次*/)
        {
            mapObj.transform.FindChild("UITexture_Gray").GetComponent<UITexture>().enabled = false;
            if (enterParty == 1)
            {
                mapObj.transform.FindChild("Name").GetComponent<UILabel>().text = dungeon.dungeonName + "\n["
                                                                                    + GlobalFunc.GetHexColorStr(levelOkColor) + "]等级"
                                                                                    + teleports[teleportIndex].roleLevel;
            }
            else
            {
                mapObj.transform.FindChild("Name").GetComponent<UILabel>().text = dungeon.dungeonName + "\n["
                                                                                    + GlobalFunc.GetHexColorStr(levelOkColor) + "]"
                                                                                    + enterParty + "人 等级"
                                                                                    + teleports[teleportIndex].roleLevel;
            }
        }
        else if (enterState == (byte)DUNGEON_employ_sl.LEVEL_NOT_ENOUGH
                    || enterState == (byte)DUNGEON_employ_sl.COMMON_UNOPEN/*不可以进入，vip已完成一次*/)
        {
            mapObj.transform.FindChild("UITexture_Gray").GetComponent<UITexture>().enabled = true;
            if (enterParty == 1)
            {
                mapObj.transform.FindChild("Name").GetComponent<UILabel>().text = dungeon.dungeonName + "\n["
                                                                                    + GlobalFunc.GetHexColorStr(levelNeedColor) + "]所需等级"
                                                                                    + teleports[teleportIndex].roleLevel;
            }
            else
            {
                mapObj.transform.FindChild("Name").GetComponent<UILabel>().text = dungeon.dungeonName + "\n["
                                                                                    + GlobalFunc.GetHexColorStr(levelNeedColor) + "]"
                                                                                    + enterParty + "人 等级"
                                                                                    + teleports[teleportIndex].roleLevel;
            }
        }
        else if (enterState == (byte)DUNGEON_employ_sl.INSUFFICIEN_ENERGY
                    || enterState == (byte)DUNGEON_employ_sl.REPATEDLY)
        {
            mapObj.transform.FindChild("UITexture_Gray").GetComponent<UITexture>().enabled = true;
            mapObj.transform.FindChild("Name").GetComponent<UILabel>().text = dungeon.dungeonName;
        }
    }

    /// <summary>
    /// Returns false only for the -1 id; otherwise shows the dungeon's image and title, reselects a
    /// difficulty and clears every card highlight, so the caller must highlight the chosen card
    /// afterwards.
    /// </summary>
    public bool ChangeSelect(int id, bool keepDifficity = false)
    {
        if (id == -1)
        {
            return false;
        }
        DungeonPrototype dungeon = PrototypeManage.getInstance().getDungeonPrototype(id);
        if (dungeonType == DungeonSelect.DungeonType.SingleType)
        {
            // A dungeon without its own material falls back to the template card's material.
            if (!singleMatDic.ContainsKey(id))
            {
                Material vmat = dungeonChooseItem.transform.FindChild("UITexture").GetComponent<UITexture>().material;
                curShowTex.material = vmat;
                curTitle.text = dungeon.dungeonName;
                curDungeonId = dungeon.dungeonId;
            }
            else
            {
                curShowTex.material = singleMatDic[id];
                curTitle.text = dungeon.dungeonName;
                curDungeonId = dungeon.dungeonId;
            }
            // With keepDifficity false the selection always resets to easy; with true, the current
            // difficultyType is applied again, which UpdatePiPei uses after setting it from the
            // queued scene.
            if (!keepDifficity)
            {
                SelectEasyMode();
            }
            else
            {
                switch (difficultyType)
                {
                    case DifficultyType.Easy:
                        SelectEasyMode();
                        break;
                    case DifficultyType.Hard:
                        SelectHardMode();
                        break;
                    default:
                        break;
                }
            }
        }
        else if (dungeonType == DungeonSelect.DungeonType.PartyType)
        {
            if (!teamMatDic.ContainsKey(id))
            {
                Material vmat = dungeonChooseItem.transform.FindChild("UITexture").GetComponent<UITexture>().material;
                curShowTex.material = vmat;
                curTitle.text = dungeon.dungeonName;
                curDungeonId = dungeon.dungeonId;
            }
            else
            {
                curShowTex.material = teamMatDic[id];
                curTitle.text = dungeon.dungeonName;
                curDungeonId = dungeon.dungeonId;
            }
            if (!keepDifficity)
            {
                SelectEasyMode();
            }
            else
            {
                switch (difficultyType)
                {
                    case DifficultyType.Easy:
                        SelectEasyMode();
                        break;
                    case DifficultyType.Hard:
                        SelectHardMode();
                        break;
                    default:
                        break;
                }
            }
        }

        // Resets every card to the unselected background; callers such as AutoSelectMap then set
        // the chosen one.
        for (int i = 0; i < dungeonChooseGrid.transform.GetChildCount(); i++)
        {
            dungeonChooseGrid.transform.GetChild(i).FindChild("Background").GetComponent<UISprite>().spriteName = "SceneBack02";
        }
        return true;
    }

    //更换掉落物品栏
    void ChangeDifficulty(bool normal)
    {
        // Rebuilds everything that depends on the chosen difficulty: the drop row, curSceneId, the
        // description, the open window, every card's state and the energy or entry-count labels.
        ResetDropScrollClip();
        destroyDropItem();
        List<TeleportAndTown> singleOrTeam = null;

        switch (dungeonType)
        {
            case DungeonSelect.DungeonType.SingleType:
                // Throws if curDungeonId is not a key of the active dictionary, so ChangeSelect
                // must have set it for the same dungeon type first.
                singleOrTeam = singleDungeonDic[curDungeonId];
                break;
            case DungeonSelect.DungeonType.PartyType:
                singleOrTeam = teamDungeonDic[curDungeonId];
                break;
            default:
                break;
        }

        // Without both an easy and a hard entry the screen keeps its previous drops, description
        // and scene id.
        if (singleOrTeam.Count < 2)
        {
            Debug.Log("当前副本对应的难度副本数量不够");
            return;
        }
        StartCoroutine(resetOpenStateRefrush());
        for (int i = 0; i < singleOrTeam.Count; i++)
        {
            // Scans all entries and keeps the last match: easy takes the entry with the easy
            // title, hard takes any other; the drop list is picked by the player's camp.
            if (normal)
            {
                if (singleOrTeam[i].sceneTitle == "普通")
                {
                    curItemList = singleOrTeam[i].items[(int)Person_RoleInfo.Instance().camp];
                    
                    curSceneId = singleOrTeam[i].id;
                    curDescription.text = singleOrTeam[i].describe;
                    openSeconds = singleOrTeam[i].sceneOpenTime;
                    closeSeconds = singleOrTeam[i].sceneCloseTime;
                }
            }
            else
            {
                if (singleOrTeam[i].sceneTitle != "普通")
                {
                    curItemList = singleOrTeam[i].items[(int)Person_RoleInfo.Instance().camp];
                    curSceneId = singleOrTeam[i].id;
                    curDescription.text = singleOrTeam[i].describe;
                    openSeconds = singleOrTeam[i].sceneOpenTime;
                    closeSeconds = singleOrTeam[i].sceneCloseTime;
                }
            }
        }
        // Orders drops by quality, highest first, before icons are built.
        curItemList = sortCurItemList(curItemList);

        int id = 0;
        if (dungeonType == DungeonSelect.DungeonType.SingleType)
        {
            foreach (int tmpId in singleDungeonDic.Keys)
            {
                if (tmpId == curDungeonId)
                {
                    break;
                }
                id++;
            }
        }
        else if (dungeonType == DungeonSelect.DungeonType.PartyType)
        {
            foreach (int tmpId in teamDungeonDic.Keys)
            {
                if (tmpId == curDungeonId)
                {
                    break;
                }
                id++;
            }
        }

        Dictionary<int, List<TeleportAndTown>> singleAndTeam = null;
        if (dungeonType == DungeonSelect.DungeonType.SingleType)
        {
            fbClearState.refrushUI();
            singleAndTeam = singleDungeonDic;
        }
        else if (dungeonType == DungeonSelect.DungeonType.PartyType)
        {
            singleAndTeam = teamDungeonDic;
        }

        int j = 0;
        // Assumes the grid's children are in the same order as the dictionary keys, as the rebuild
        // loops laid them out; difficultyType was already set by the caller, so it matches normal.
        foreach (int key in singleAndTeam.Keys)
        {
            DungeonPrototype dungeon = PrototypeManage.getInstance().getDungeonPrototype(key);
            Transform item = dungeonChooseGrid.transform.GetChild(j++);
            UpdateSmallMap(dungeon, (difficultyType == DungeonSelect.DifficultyType.Easy ? true : false),
                            item.gameObject, singleAndTeam[key]);
        }

        byte flag = 0;
        if (normal)
        {
            DungeonPrototype dungeon = PrototypeManage.getInstance().getDungeonPrototype(curDungeonId);
            flag = dungeon.enterDungeonEasy;
        }
        else 
        {
            DungeonPrototype dungeon = PrototypeManage.getInstance().getDungeonPrototype(curDungeonId);
            flag = dungeon.enterDungeonHard;
        }

        // States at or below the energy state show the energy cost and the add-energy button;
        // higher states show the daily entry count instead.
        if (flag <= (byte)DUNGEON_employ_sl.INSUFFICIEN_ENERGY)
        {
            activateObjs(true, btnAddEnergy, needEnergy);
            activateObjs(false, leftTimes);

            TeleportAndTown tatInfo = QJFile.Instance().GetTeleport(curSceneId);
            // Shows the cost of the chosen entry against the player's current energy, e.g.
            // "所需精力10/35".
            needEnergy.text = "所需精力" + tatInfo.needEnergy + "/" + Person_RoleInfo.Instance().ernergy;
        }
        else
        {
            activateObjs(false, btnAddEnergy, needEnergy);
            activateObjs(true, leftTimes);

            // 4 shows no entries left; 3 and 5 show one left; any other higher value leaves the
            // label text unchanged.
            if (flag == 4)
            {
                leftTimes.text = "[ff0000]今日可进入次数 0";
            }
            else if (flag == 3 || flag == 5)
            {
                leftTimes.text = "今日可进入次数 1";
            }
        }
        createDropItem();
    }

    /// <summary>
    /// Clones one drop icon per id in curItemList, sets its tooltip item and quality color, and
    /// places icons one dungeonDropItemSize apart before asking the grid to lay them out again.
    /// </summary>
    void createDropItem() {
        ResetDropScrollClip();
        fbDropItem = new List<GameObject>();
        for (int i = 0; i < curItemList.Count; i++) {
            GameObject obj = Instantiate(dungeonDropItem) as GameObject;
            ClickShowToolTips cst = obj.GetComponent<ClickShowToolTips>();

            cst.createPos = toolTipsPos;
            cst.SetItemId(curItemList[i]);
            obj.transform.parent = dungeonDropGrid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            FItem vtemp = QJFile.Instance().GetFItem(curItemList[i]);

            obj.transform.FindChild("UISprite").GetComponent<UISprite>().spriteName = vtemp.IconId + "";
            obj.transform.FindChild("BG_di").GetComponent<UISprite>().color = GlobalFunc.GetItemGradeColor(vtemp.Quality);

            Vector3 newPos = new Vector3(dungeonDropItem.transform.localPosition.x + dungeonDropItemSize * (float)i,
                                            dungeonDropItem.transform.localPosition.y,
                                            dungeonDropItem.transform.localPosition.z);
            obj.transform.localPosition = newPos;
            obj.transform.localScale = Vector3.one;
            
            // Tracked so destroyDropItem can remove these icons on the next difficulty change.
            fbDropItem.Add(obj);
        }
        dungeonDropGrid.repositionNow = true;
    }
    
    /// <summary>
    /// 进入副本按钮事件
    /// </summary>
    void StartBtnClick()
    {
        DungeonPrototype dungeon = PrototypeManage.getInstance().getDungeonPrototype(curDungeonId);
        byte recognizer = 0;
        if (difficultyType == DungeonSelect.DifficultyType.Easy)
        {
            recognizer = dungeon.enterDungeonEasy;
        }
        else if (difficultyType == DungeonSelect.DifficultyType.Hard)
        {
            recognizer = dungeon.enterDungeonHard;
        }

        if (!isTimeEnable) {
        	MyUI_SceneMgr.Instance().OpenUI((short)10, "当前副本没有开启");
        } else {
        	if (recognizer == (byte)DUNGEON_employ_sl.LEVEL_NOT_ENOUGH
	                || recognizer == (byte)DUNGEON_employ_sl.COMMON_UNOPEN)
	        {
	            MyUI_SceneMgr.Instance().OpenUI((short)10, "等级不足,无法进入当前副本");
	        }
	        else if (recognizer == (byte)DUNGEON_employ_sl.INSUFFICIEN_ENERGY)
	        {
	            MyUI_SceneMgr.Instance().OpenUI((short)10, "精力值不足,无法进入当前副本");
	        }
	        else if (recognizer == (byte)DUNGEON_employ_sl.REPATEDLY)
	        {
                MyUI_SceneMgr.Instance().OpenUI((short)10, "您今天已完成一次该副本，请明天再来～");
	        }
	        else
	        {
	            if (dungeonType == DungeonSelect.DungeonType.SingleType)
	            {
	                // Solo entry is refused while in a team or when the current scene has town 0,
	                // and in tutorial mode it may stop at the guide checkpoint.
	                if (oprationType == DungeonSelect.OprationType.Defaulte)
	                {
	                    if (Team_Mgr.Instance().IsHaveTeam())
	                    {
	                        MyUI_SceneMgr.Instance().OpenUI((short)10, "组队时无法进入单人地下城");
	                        return;
	                    }
	                    TeleportAndTown tatInfo = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
	                    if (tatInfo != null && tatInfo.town == 0)
	                    {
	                        MyUI_SceneMgr.Instance().OpenUI((short)10, "当前场景无法进入单人地下城");
	                        return;
	                    }
	                    
                        // 判断是否为新手引导检查点
                        if (uiGuide != null && uiGuide.ShowTips(this.gameObject, "DoEnter")) {
                        	return;
                        }
                         
                        // 新手引导界面切换
                        if (uiGuide != null) {
                            uiGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
                        }

	                    Sence_RequestServer.Instance().SenceChange(curSceneId);
	                }
	                else if(oprationType == DungeonSelect.OprationType.PartyPipeing)
	                {
	                    MyUI_SceneMgr.Instance().OpenUI((short)10, "匹配状态下无法进入单人副本");
	                    return;
	                }
	            }
	            else if (dungeonType == DungeonSelect.DungeonType.PartyType)
	            {
	                // Only the team leader may queue, the team must not exceed the dungeon's party
	                // size, and every member must meet its level and energy needs.
	                if (Team_Mgr.Instance().IsHaveTeam())
	                {
	                    if (!Team_Mgr.Instance().IsLeader())
	                    {
	                        MyUI_SceneMgr.Instance().OpenUI((short)10, "队员无法申请匹配");
	                        return;
	                    }
	                    
	                    if (QJFile.Instance().GetTeleport(curSceneId).enterParty < Team_Mgr.Instance().NumberInTeam())
	                    {
	                        MyUI_SceneMgr.Instance().OpenUI((short)10, "队伍人数过多,无法申请匹配");
	                        return;
	                    }
	
	                    TeleportAndTown tatInfo1 =  QJFile.Instance().GetTeleport(curSceneId);
	                    if (tatInfo1 != null)
	                    {
	                        Team_Dat[] datas = Team_Mgr.Instance().GetTeamDatas();
	                        foreach (Team_Dat data in datas)
	                        {
	                            if (data.level < tatInfo1.roleLevel)
	                            {
	                                MyUI_SceneMgr.Instance().OpenUI((short)10, data.name + "等级过低,无法申请匹配");
	                                return;
	                            }
	                            if (data.jingli < tatInfo1.needEnergy)
	                            {
	                                MyUI_SceneMgr.Instance().OpenUI((short)10, data.name + "精力值不足,无法申请匹配");
	                                return;
	                            }
	                        }
	                    }
	                }
	
	                TeleportAndTown tatInfo = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
	                // Queuing is allowed from a normal scene, or from a party dungeon scene while
	                // the team is below that scene's party size; any other scene type is refused.
	                switch (tatInfo.type)
	                {
	                    case (byte)TELEPORT_TYPE.TELEPORT_TYPE_NORMAL:
	                        break;
	                    case (byte)TELEPORT_TYPE.TELEPORT_TYPE_DUNGEON_PARTY:
	                        if (Team_Mgr.Instance().NumberInTeam() >= tatInfo.enterParty)
	                        {
	                            MyUI_SceneMgr.Instance().OpenUI((short)10, "当前副本人数已达人数限制,无法申请匹配");
	                            return;
	                        }
	                        break;
	                    default:
	                        MyUI_SceneMgr.Instance().OpenUI((short)10, "当前副本中无法申请匹配");
	                        return;
	                } 
	                if (PVE_State.readyBattle)
	                {
	                    MyUI_SceneMgr.Instance().OpenUI((short)10, "准备战斗时，无法进行匹配");
	                    return;
	                }
	                
	                // Disabled so the request cannot be sent twice; EnableJoinBtn or ShowPiPei
	                // turns it back on.
	                joinBtn.collider.enabled = false;
	                Team_SendMessage.dungeonAddQueue(curSceneId);
	            }
	        }
        }
    }
	
	/// <summary>
	/// Re-enables the join button after a queue request, without changing the queued state.
	/// </summary>
	public void EnableJoinBtn() {
		joinBtn.collider.enabled = true;
	}

    /// <summary>
    /// Called when joining the queue succeeds; it always re-enables the join button, but the slot
    /// view is set up only once per queued state.
    /// </summary>
    public void ShowPiPei()
    {
        joinBtn.collider.enabled = true;
        if (oprationType == DungeonSelect.OprationType.PartyPipeing)
        {
            return;
        }

        activateObjs(true, pipeiArea);
        activateObjs(false, descriptionArea);

        oprationType = DungeonSelect.OprationType.PartyPipeing;

        // Shows one slot per player the queued dungeon takes, e.g. 3 shows slots 0–2 and hides the
        // rest.
        int teamSize = QJFile.Instance().GetTeleport(curSceneId).enterParty;
        for (int i = 0; i < pipeiItem.Length; i++)
        {
            if (i < teamSize)
            {
                pipeiItem[i].SetActive(true);
            }
            else
            {
                pipeiItem[i].SetActive(false);
            }
        }

        ShowUserInfor();
    }

    /// <summary>
    /// The first failing check shows its message: town 0 scene, being in a team, never having
    /// finished the dungeon, then VIP level below the constant table value, which offers a recharge
    /// dialog instead.
    /// </summary>
    void ClearBtnClick()
    {
        #region ToClear
        
        dumplication dump = Pve_Mgr.Instance().getDumplicationById(curSceneId);
        
        TeleportAndTown teleport = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
        int needVIPLv = QJFile.Instance().getConstantTableValue("mop_up_scene_vip_level");
        if (teleport != null && teleport.town == 0) {
            MyUI_SceneMgr.Instance().OpenUI((short)10, "当前场景无法进行扫荡");
        } else if (Team_Mgr.Instance().IsHaveTeam()) {
            MyUI_SceneMgr.Instance().OpenUI((short)10, "组队时无法进行扫荡");
        } else if (dump == null || dump.lastCompleteTime == 0) {
            // 厚颜无耻的判断只有打过一次该副本才能进行扫荡
            MyUI_SceneMgr.Instance().OpenUI((short)10, "只有通过一次后的副本才可以进行扫荡");
        } else if (VIP_DataManage.getInstance().getPlayerVIPLevel() < needVIPLv) {
            MyUI_SceneMgr.Instance().OpenDialog("对不起，您还未成为VIP" + needVIPLv + "级用户,赶紧去充值体验吧!", gameObject, "doCharge", "", "充值", "取消", false, false);
        } else {
            // Opens the sweep panel for the selected difficulty entry.
            fbClearState.setActive(true, curSceneId);
        }
        
        #endregion
    }
    
    /// <summary>
    /// Called by name from the VIP dialog's confirm button.
    /// </summary>
    void doCharge() {
        CreateSecondaryUI.Instance().OpenRecharge();
    }

    /// <summary>
    /// Sends the sweep request after 5 seconds and refreshes the sweep timer every second; the
    /// IsInvoking check keeps repeated calls from stacking more repeating refreshes.
    /// </summary>
    public void doClearEncourage() {
        Invoke("_doClearEncourage", 5);
        if (!IsInvoking("_refrushTime")) {
            InvokeRepeating("_refrushTime", 1, 1);
        }
    }

    void _doClearEncourage() {
        new Daily_SendMessageHandler().fubenClear(curSceneId);
    }

    void _refrushTime() {
        fbClearState.refrushTime();
    }

    /// <summary>
    /// Stops both scheduled calls, so a sweep cancelled within the 5 seconds never reaches the
    /// server.
    /// </summary>
    public void cancelCleaning() {
        fbClearState.cancelCleaning();
        if (IsInvoking("_doClearEncourage")) {
            CancelInvoke("_doClearEncourage");
        }

        if (IsInvoking("_refrushTime")) {
            CancelInvoke("_refrushTime");
        }
    }

    public void updateClearEncourage(int sceneId, int coin, int exp, int wh, Dictionary<FItem, int> items) {
        fbClearState.updateClearEncourage(sceneId, coin, exp, wh, items);
    }

    /// <summary>
    /// Switches the screen back to the description before telling the server to leave the queue.
    /// </summary>
    void QuitPaytyBtnClick()
    {
        activateObjs(true, descriptionArea);
        activateObjs(false, pipeiArea);
        oprationType = DungeonSelect.OprationType.Defaulte;

        Team_SendMessage.dungeonExitQueue();
    }

    void SelectEasyMode()
    {
        // UpdatePiPei sets showMatchUI while it runs, which lets the queued selection through this
        // guard.
        if (!showMatchUI && PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont()) {
            MyUI_SceneMgr.Instance().OpenUI((short)10, "正在匹配中，不能变更副本选项!请先退出匹配。");
            return;
        }
        difficultyType = DungeonSelect.DifficultyType.Easy;
        selecteImageBtn(easyBtn, hardBtn);
        ChangeDifficulty(true);
    }

    void SelectHardMode()
    {
        if (!showMatchUI && PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont()) {
            MyUI_SceneMgr.Instance().OpenUI((short)10, "正在匹配中，不能变更副本选项!请先退出匹配。");
            return;
        }
        difficultyType = DungeonSelect.DifficultyType.Hard;
        selecteImageBtn(hardBtn, easyBtn);
        ChangeDifficulty(false);
    }
    /// <summary>
    /// Accepts GameObjects and components, toggling the component's whole GameObject; nulls and
    /// other types are ignored.
    /// </summary>
    void activateObjs(bool isActivate, params object[] objs)
    {
        GameObject go = null;
        MonoBehaviour mono = null;
        foreach (object obj in objs)
        {
            go = obj as GameObject;
            if (go != null)
            {
                go.SetActive(isActivate);
            }
            else 
            {
                mono = obj as MonoBehaviour;
                if (mono != null)
                {
                    mono.gameObject.SetActive(isActivate);
                }
            }
        }
    }
    /// <summary>
    /// The first button is the selected one: it is disabled with "withSelecte" hidden and
    /// "withoutSelecte" shown, and every other button gets the opposite.
    /// </summary>
    void selecteImageBtn(params UIImageButton[] btns)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            bool isenable = i == 0 ? false : true;
            btns[i].isEnabled = isenable;
            var tempobj = btns[i].transform.FindChild("withSelecte");
            if (tempobj != null)
            {
                tempobj.gameObject.SetActive(isenable);
            }
            var tempwithoutobj = btns[i].transform.FindChild("withoutSelecte");
            if (tempwithoutobj != null)
            {
                tempwithoutobj.gameObject.SetActive(!isenable);
            }
        }
    }

    /// <summary>
    /// Clears every slot back to its placeholder, and slots at or beyond the enterParty of the
    /// player's current scene get the locked text.
    /// </summary>
    void ShowUserInfor()
    {
        TeleportAndTown tatInfo = (QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID));
        for (int i = 0; i < userInfo.Length; i++)
        {
            userInfo[i].SetActive(false);
            noPipei[i].gameObject.SetActive(true);
            if (i >= tatInfo.enterParty)//超出匹配的队伍
            {
                noPipei[i].text = "位置锁定";   
            }
        }
    }

    void UpdatePiPei()//收到配牌的消息
    {
        showMatchUI = true;

        // Points the screen at the queued scene before anything reads curSceneId.
        curSceneId = curMatchFBId;
        if (dungeonType != DungeonSelect.DungeonType.PartyType)
        {
            PartyPvESelect();
        }
        TeleportAndTown tatInfo = (QJFile.Instance().GetTeleport(curMatchFBId));
        // The queued entry's title decides the difficulty, which ChangeSelect with keepDifficity
        // then applies.
        if (tatInfo.sceneTitle == "普通")
        {
            difficultyType = DifficultyType.Easy;
        }
        else
        {
            difficultyType = DifficultyType.Hard;
        }
        ChangeSelect(tatInfo.teleportId, true);

        int num = 0;
        // Finds the queued dungeon's position in key order to scroll and highlight its card; if it
        // is not found, num equals the count and GetChild in AutoSelectMap is out of range.
        foreach (int key in teamDungeonDic.Keys)
        {
            if (key == tatInfo.teleportId)
            {
                break;
            }
            num++;
        }
        AutoSelectMap(num, false);
        showMatchUI = false;
    }

    /// <summary>
    /// Highlights the card at index and scrolls so it comes into view: indices below 4 do not
    /// scroll, and larger ones scroll by index − 3 cells, capped at Count − 4. E.g. with 10
    /// dungeons, index 5 scrolls 2 cells and index 8 is capped at 6.
    /// </summary>
    void AutoSelectMap(int index, bool single)
    {
        dungeonChooseGrid.transform.GetChild(index).FindChild("Background").GetComponent<UISprite>().spriteName = "SceneBack01";

        float length = 0;
        if (index >= 4)
        {
            if (single)
            {
                if (index <= singleDungeonDic.Count - 4)
                {
                    length = dungeonChooseGrid.cellWidth * (index - 3);
                }
                else
                {
                    length = dungeonChooseGrid.cellWidth * (singleDungeonDic.Count - 4);
                }
            }
            else
            {
                if (index <= teamDungeonDic.Count - 4)
                {
                    length = dungeonChooseGrid.cellWidth * (index - 3);
                }
                else
                {
                    length = dungeonChooseGrid.cellWidth * (teamDungeonDic.Count - 4);
                }
            }
        }
        // Resets the strip before moving, so the offset is absolute and not added to an earlier
        // drag.
        dungeonChoosePanel.GetComponent<UIDraggablePanel>().ResetPosition();
        dungeonChoosePanel.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(-length, 0, 0));
    }

    /// <summary>
    /// Called when the queue changes: for the scene already shown it toggles between slots and
    /// description, otherwise it switches the screen to the queued dungeon.
    /// </summary>
    public void DungeonPartyChange()
    {
        if (curSceneId == curMatchFBId)
        {
            bool isPiPei = PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont();
            activateObjs(isPiPei, pipeiArea);
            activateObjs(!isPiPei, descriptionArea);
            if (isPiPei)
            {
                oprationType = DungeonSelect.OprationType.PartyPipeing;
                UpdateQueue();
            }
        }
        else
        {
			if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont()) {
				oprationType = OprationType.PartyPipeing;
			}
			UpdatePiPei();
        }
    }

    /// <summary>
    /// Shows the slots the queued scene takes, clears them, then fills one slot per queued role;
    /// rolelist must not be longer than the slot arrays.
    /// </summary>
    void UpdateQueue()
    {
        List<DungeonPartyRole> rolelist = PlayerPrototypeManage.getInstance().getAllDungeonPartyRole();
        int teamSize = QJFile.Instance().GetTeleport(curSceneId).enterParty;

        for (int i = 0; i < pipeiItem.Length; i++)
        {
            if (i < teamSize)
            {
                pipeiItem[i].SetActive(true);
            }
            else
            {
                pipeiItem[i].SetActive(false);
            }
        }
        ShowUserInfor();

        for (int i = 0; i < rolelist.Count; i++)
        {
            userInfo[i].SetActive(true);
            noPipei[i].gameObject.SetActive(false);
            DungeonPartyRole vrole = rolelist[i];
            name[i].text = vrole.PartyRoleName;
            level[i].text = "LV" + vrole.PartyRoleLevel;
            // The head sprite is named after the role's camp number.
            headSprite[i].spriteName = vrole.PartyRoleCamp + "";
        }
    }

    /// <summary>
    /// Closing while queued asks for confirmation, because ConfirmClose also leaves the queue.
    /// </summary>
    void Close()
    {
        if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenDialog("正在匹配组队中，退出将终止匹配，\n是否确认退出？", this.gameObject, "ConfirmClose", "", "确定", "取消", false, false);
        }
        else
        {
            MyUI_SceneMgr.Instance().CloseUI((short)64);
        }
    }

    public void ConfirmClose()
    {
        QuitPaytyBtnClick();
        MyUI_SceneMgr.Instance().CloseUI((short)64);
    }

    /// <summary>
    /// Falls back to a fixed texture when a dungeon's card image is missing, so every material gets
    /// a texture.
    /// </summary>
    Texture2D LoadSceneMap(string fileName)
    {
        Texture2D texturetest = (Texture2D)Resources.Load("SceneCard/" + fileName);
        if (texturetest == null)
        {
            texturetest = (Texture2D)Resources.Load("Bust/Npc_102");
        }
        return texturetest;
    }

    void ResetBottomScrollClip()
    {
        UIDraggablePanel dragPanel = dungeonChoosePanel.gameObject.GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();
    }

    void ResetDropScrollClip()
    {
        UIDraggablePanel dragPanel = dungeonDropPanel.gameObject.GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();
    }

    /// <summary>
    /// Steps the card strip one card left, clamped at the minimum x; the panel moves by the
    /// negative of the clip change. E.g. with clip x 0 and minimum 0, the desired −203 is clamped
    /// to 0, so nothing moves.
    /// </summary>
    void BottomScrollLeftBtn()
    {
        Vector4 desireClipRange = dungeonChoosePanel.clipRange - new Vector4(dungeonChooseItemSize, 0, 0, 0);
        if (desireClipRange.x <= chooseMinClipRange.x)
        {
            desireClipRange.x = chooseMinClipRange.x;
        }
        Vector2 restMoverRange = new Vector2(desireClipRange.x - dungeonChoosePanel.clipRange.x, desireClipRange.y - dungeonChoosePanel.clipRange.y);

        UIDraggablePanel dragPanel = dungeonChoosePanel.gameObject.GetComponent<UIDraggablePanel>();
        dragPanel.MoveRelative(-restMoverRange);
    }

    /// <summary>
    /// Steps one card right, clamped at the maximum x computed when the list was built.
    /// </summary>
    void BottomScrollRightBtn()
    {
        Vector4 desireClipRange = dungeonChoosePanel.clipRange + new Vector4(dungeonChooseItemSize, 0, 0, 0);
        if (desireClipRange.x >= chooseMaxClipRange.x)
        {
            desireClipRange.x = chooseMaxClipRange.x;
        }
        Vector2 restMoverRange = new Vector2(desireClipRange.x - dungeonChoosePanel.clipRange.x, desireClipRange.y - dungeonChoosePanel.clipRange.y);

        UIDraggablePanel dragPanel = dungeonChoosePanel.gameObject.GetComponent<UIDraggablePanel>();
        dragPanel.MoveRelative(-restMoverRange);
    }

    /// <summary>
    /// Steps the drop row one icon right, clamped at dropMaxClipRange, which holds the x saved in
    /// Start.
    /// </summary>
    void DropScrollRightBtn()
    {
        Vector4 desireClipRange = dungeonDropPanel.clipRange + new Vector4(dungeonDropItemSize, 0, 0, 0);
        if (desireClipRange.x >= dropMaxClipRange.x)
        {
            desireClipRange.x = dropMaxClipRange.x;
        }
        Vector2 restMoverRange = new Vector2(desireClipRange.x - dungeonDropPanel.clipRange.x, desireClipRange.y - dungeonDropPanel.clipRange.y);

        UIDraggablePanel dragPanel = dungeonDropPanel.gameObject.GetComponent<UIDraggablePanel>();
        dragPanel.MoveRelative(-restMoverRange);
    }

    void DropScrollLeftBtn()
    {
        Vector4 desireClipRange = dungeonDropPanel.clipRange - new Vector4(dungeonDropItemSize, 0, 0, 0);
        if (desireClipRange.x <= dropMinClipRange.x)
        {
            desireClipRange.x = dropMinClipRange.x;
        }
        Vector2 restMoverRange = new Vector2(desireClipRange.x - dungeonDropPanel.clipRange.x, desireClipRange.y - dungeonDropPanel.clipRange.y);

        UIDraggablePanel dragPanel = dungeonDropPanel.gameObject.GetComponent<UIDraggablePanel>();
        dragPanel.MoveRelative(-restMoverRange);
    }

    /// <summary>
    /// Enters the selected scene without the checks in StartBtnClick.
    /// </summary>
    void DoEnter() {
        Sence_RequestServer.Instance().SenceChange(curSceneId);
    }

    /// <summary>
    /// Groups ids by item quality and returns the groups from highest quality down, keeping the
    /// original order inside each group; ids without item data are dropped. E.g. A(q2), B(q4),
    /// C(q2) gives B, A, C.
    /// </summary>
    List<int> sortCurItemList(List<int> list) {
        Dictionary<int, List<int>> items = new Dictionary<int, List<int>>();
        List<int> sortList = new List<int>();
        for (int i = 0; i < list.Count; i++) {
            int itemId = list[i];
            FItem item = QJFile.Instance().GetFItem(itemId);
            if (item != null) {
                if (items.ContainsKey(item.Quality)) {
                    List<int> tempList = items[item.Quality];
                    tempList.Add(itemId);
                    items.Remove(item.Quality);
                    items.Add(item.Quality, tempList);
                } else {
                    sortList.Add(item.Quality);
                    List<int> tempList = new List<int>();
                    tempList.Add(itemId);
                    items.Add(item.Quality, tempList);
                }
            }
        }

        sortList.Sort();
        List<int> rst = new List<int>();
        int len = sortList.Count;

        for (int i = len - 1; i >= 0; i--) {
            int key = sortList[i];
            if (items.ContainsKey(key)) {
                List<int> curList = items[key];
                for (int j = 0; j < curList.Count; j++) {
                    rst.Add(curList[j]);
                }
            }
        }
        return rst;
    }

    /// <summary>
    /// Unparents each icon before Destroy so the grid no longer counts it this frame; the list is
    /// replaced by the next createDropItem.
    /// </summary>
    void destroyDropItem() {
        if (fbDropItem == null) {
            return;
        }
        for(int i = 0; i<fbDropItem.Count; i++) {
            fbDropItem[i].transform.parent = null;
            GameObject.Destroy(fbDropItem[i]);
        }
    }

    /// <summary>
    /// Opens the shop on the energy item set in the constant table.
    /// </summary>
    void AddJingli() {
        int itemId = QJFile.Instance().getConstantTableValue("commodity_id_for_increasing_energy");
        MyUI_SceneMgr.Instance().OpenShopUI(itemId, 1f);
    }

    /// <summary>
    /// Updates the energy label for the selected entry and then redraws every card, since energy
    /// can change whether a dungeon is enterable.
    /// </summary>
    public void RefreshErnergy() {
        TeleportAndTown tat = QJFile.Instance().GetTeleport(curSceneId);
        if (tat != null) {
            needEnergy.text = "所需精力" + tat.needEnergy + "/" + Person_RoleInfo.Instance().ernergy;
        }
        RefreshUI();
    }

    /// <summary>
    /// Reloads both dungeon dictionaries and redraws the cards by child index, so the set and order
    /// of keys must still match the cards built earlier.
    /// </summary>
    void RefreshUI() {
        singleDungeonDic = PrototypeManage.getInstance().getDungeonPrototypeSingle();
        teamDungeonDic =  PrototypeManage.getInstance().getDungeonPrototypeDouble();
        Dictionary<int, List<TeleportAndTown>> singleAndTeam = null;
        if (dungeonType == DungeonSelect.DungeonType.SingleType)
        {
            fbClearState.refrushUI();
            singleAndTeam = singleDungeonDic;
        }
        else if (dungeonType == DungeonSelect.DungeonType.PartyType)
        {
            singleAndTeam = teamDungeonDic;
        }
        
        Transform item = null;
        int j = 0;
        foreach (int key in singleAndTeam.Keys)
        {
            DungeonPrototype dungeon = PrototypeManage.getInstance().getDungeonPrototype(key);

			item = dungeonChooseGrid.transform.GetChild(j);
            
            if(difficultyType == DungeonSelect.DifficultyType.Easy)
            {
				UpdateSmallMap(dungeon, true,
                               item.gameObject, singleAndTeam[key]);
            }
            else if (difficultyType == DungeonSelect.DifficultyType.Hard)
            {
				UpdateSmallMap(dungeon, false,
							   item.gameObject, singleAndTeam[key]);
            }
			
            j++;
        }
    }

    /// <summary>
    /// Throttles calls to one per 2 seconds, then, while queued with open slots, posts a chat
    /// message with the scene name, difficulty and the missing count; e.g. party size 3 with 1
    /// queued reports 2 missing.
    /// </summary>
    void InviteSpeak(GameObject obj)
    {
        if (inviteClickKey == string.Empty)
        {
            inviteClickKey = "inviteSpeakClickKey" + Time.time;
        }
        bool canPostMsg = GlobalFunc.canClick(inviteClickKey, 2f);
        if (!canPostMsg)
        {
            MyUI_SceneMgr.Instance().OpenUI((short)10, "你喊话太频繁了，请2秒后再喊");
            return;
        }

        if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            List<DungeonPartyRole> rolelist = PlayerPrototypeManage.getInstance().getAllDungeonPartyRole();
            int teamSize = QJFile.Instance().GetTeleport(curSceneId).enterParty;
            if (rolelist.Count < teamSize)
            {
                Chat_SendMessageHandler send = new Chat_SendMessageHandler();
                string hard = "普通";
                if(difficultyType == DungeonSelect.DifficultyType.Hard)
                {
                    hard = "困难";
                }
                string msg = QJFile.Instance().GetTeleport(curSceneId).sceneRealName + "[" + hard + "]"
                                + "缺少" + (teamSize - rolelist.Count) + "人";
                send.sendChatMessageSend((byte)0, msg);
            }
        }
    }

    /// <summary>
    /// Easy is the first value, so it is the default for difficultyType.
    /// </summary>
    enum DifficultyType
    {
        Easy,
        Hard
    }

	/// <summary>
	/// NullType is the default for dungeonType until a list is built.
	/// </summary>
	enum DungeonType {
		NullType,
		SingleType,
		PartyType
	}
    /// <summary>
    /// Defaulte is the idle state and PartyPipeing means waiting in the party queue.
    /// </summary>
    enum OprationType
    {
        Defaulte,
        PartyPipeing
    }
   
}
