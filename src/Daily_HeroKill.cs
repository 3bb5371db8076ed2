/*
 * Runs the daily hero-boss challenge panel. On Start it narrows the level's chapter list to the
 * one chapter whose time window is current or next, and works out today's open and close time for
 * each boss in that chapter. It then binds four shared materials to paired bust textures and fills
 * the visible content board. Two boards, cur and next, slide past each other through
 * GoLeft/GoRight, and MoveOver swaps every cur/next reference when the slide ends. Button handlers
 * go through GoChallenge, which reads the label ShowContent wrote to either open the battle
 * preview or offer a diamond reset; StartBattle then enters the boss chosen there.
 */
using System;using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class Daily_HeroKill : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance() returns null before Awake and after the
    /// panel is destroyed.
    /// </summary>
    private static Daily_HeroKill mInstance = null;

    public static Daily_HeroKill Instance(){ return mInstance;}
    
    /// <summary>
    /// Horizontal slide distance: the incoming board starts at plus or minus 860 and moves to 0,
    /// while the outgoing board moves to the opposite side.
    /// </summary>
    private const int ContentOffset = 860;
    public Transform battlePanel;
    public UISprite me;
    public UISprite enemy;
    public UILabel meDes;
    public UILabel enemyDes;
    public UILabel meName;
    public UILabel enemyName;
    public Transform curContent;		// 当前显示的内容板
    public Transform nextContent;		// 下一个显示的内容板
    public UILabel[] curName;			// 当前内容板上的角色摆设
    public UILabel[] nextName;			// 下一个内容板上的角色摆设
    public UILabel curTitle;			// 当前内容标题
    public UILabel nextTitle;			// 下一个内容板上的标题
    public UITexture[] curBust;			// 当前内容板上的占位立绘
    public UITexture[] nextBust;			// 下一个内容板上的占位立绘
    public GameObject leftArrow;		// 左箭头
    public GameObject rightArrow;		// 右箭头
    public UILabel[] curTips; 			// 当前内容提醒
    public UILabel[] nextTips;			// 下一个内容板提醒
    public UIImageButton[] curBtns; 	// 当面内容按钮
    public UIImageButton[] nextBtns;  	// 下一个内容板按钮
    public string soundPath;			// 按钮声音
    public UILabel nextOpenTime;		// 下个英雄副本开启时间
    /// <summary>
    /// After Start this list holds exactly one chapter, because SelectNearestChapter clears it down
    /// to its pick.
    /// </summary>
    private List<DailyBossPrototype> chapterData;	// 章节数据
    private int curShowIndex;			// 当前显示的章节数据下标
    private int nextShowIndex;			// 下一个界面显示的章节数据下标
    private float moveTime = 0.8f;		// 界面移动需要的时间
    /// <summary>
    /// Cache keyed by icon name, filled lazily by ShowContent and ShowNextContent so each bust
    /// texture loads once; OnDestroy unloads every cached texture.
    /// </summary>
    private Dictionary<string, Texture> allTextures = new Dictionary<string, Texture>();	// 所有图片
	/// <summary>
	/// Four materials, each shared by the bust pair at indexes 2i and 2i+1; MoveOver swaps this
	/// array with nextMat together with the boards.
	/// </summary>
	private Material[] curMat;
	private Material[] nextMat;
    private int maxResetCount;			// 每个副本每天的最大重置次数
    private int resetSceneID;			// 需要重置的副本ID
    private int shouldZuanShiCount;		// 需要用来重置的钻石数
    /// <summary>
    /// Set by GoChallenge when the battle preview opens, and read by StartBattle to pick the scene
    /// to enter.
    /// </summary>
    private Boss battleBoss;            // 开始战斗的boss信息
    private Color grayColor = new Color(0.7f, 0.7f, 0.7f);
    /// <summary>
    /// Indexed by boss position in the chosen chapter, so that chapter can hold at most four
    /// bosses.
    /// </summary>
    private DateTime[] startTime = new DateTime[4];     // 各个关卡开始时间
    private DateTime[] endTime = new DateTime[4];       // 各个关卡结束时间
    /// <summary>
    /// Collects boss indexes whose window has not started yet; both board fill methods append to
    /// it.
    /// </summary>
    private List<int> countDownList = new List<int>();      // 需要显示倒计时的列表
	#region 系统自动调用
    /// <summary>
    /// Unloads every cached bust texture, because they were loaded by ContentShow.BustPhoto rather
    /// than referenced from the scene.
    /// </summary>
    void OnDestroy(){
        foreach (Texture tex in allTextures.Values){
            Resources.UnloadAsset(tex);
        }
        mInstance = null;
    }

    void Awake(){
        mInstance = this;
    }

    /// <summary>
    /// The order matters here: SelectNearestChapter must run before the time loop, which reads
    /// chapterData[0] as the chosen chapter. The materials must also exist before ShowContent
    /// assigns textures to them.
    /// </summary>
    void Start(){
        // 读取常量表数据
        maxResetCount = QJFile.Instance().getConstantTableValue("max_reset_dump_finish_count_limit_times");
        
        // 指引相关
        BaseUIGuide guide = BaseUIGuide.GetExistGuide(this.gameObject);
        if (guide != null)
        {
            guide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
        }
        
        // 获取数据管理类实例
        chapterData = Daily_DataManage.getInstance().getDailyBossPrototypeByLevel(Person_RoleInfo.Instance().level);
        SelectNearestChapter();
        // 计算关卡开启和结束时间
        DateTime time = TimeControl.SwitchServerTime(CGlobal.SystemTime);
        TeleportAndTown teleportAndTown;
        for (int i = 0; i < chapterData[0].bossSceneIdAndBossName.Count; i++){
            teleportAndTown = QJFile.Instance().GetTeleport(chapterData[0].bossSceneIdAndBossName[i].sceneId);
            float timeFloatStart = (float)(teleportAndTown.sceneOpenTime) / 60;
            float timeFloatEnd = (float)(teleportAndTown.sceneCloseTime) / 60;
            startTime[i] = new DateTime(time.Year, time.Month, time.Day, (int)timeFloatStart, (int)((timeFloatStart - (int)timeFloatStart) * 60), 0);
            if(timeFloatEnd < 24){
                endTime[i] = new DateTime(time.Year, time.Month, time.Day, (int)timeFloatEnd, (int)((timeFloatEnd - (int)timeFloatEnd) * 60), 0);
            }
            else{
                // A close time of 24 hours or later cannot be built directly. For example, 1500
                // gives 25.0, which is built as 23:00 today and then moved two hours on, to 01:00
                // the next day.
                endTime[i] = new DateTime(time.Year, time.Month, time.Day, (int)timeFloatEnd - 2, (int)((timeFloatEnd - (int)timeFloatEnd) * 60), 0);
                endTime[i] = endTime[i].AddHours(2);	// 将时间设置到第二天
            }
        }
		
		// 将显示的图片绑定到利用材质球渲染的面板上
		curMat = new Material[4];
		nextMat = new Material[4];
		// Slot 0 reuses the material already on curBust[0]. The other slots are copies of it, so
		// each pair can show its own texture without changing the others.
		curMat[0] = curBust[0].material;
		for (int i=0; i<4; i++) {
			if(i != 0)
			{
				curMat[i] = new Material(curMat[0]);
			}
			curBust[2*i].material = curMat[i];
			curBust[2*i+1].material = curMat[i];
		}
		for (int i=0; i<4; i++) {
			// Every next-board material is a fresh copy, so changing a texture here never touches
			// the visible board.
			nextMat[i] = new Material(curMat[0]);
			nextBust[2*i].material = nextMat[i];
			nextBust[2*i+1].material = nextMat[i];
        }
		
        // With a single chapter left, this index is 0.
        curShowIndex = chapterData.Count - 1;
        ShowContent();
        
        // 设置初始箭头状态
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        SetArrowState();
    }

    /// <summary>
    /// Builds today's window for each chapter from its first boss's scene, then keeps the first
    /// chapter whose window has not ended. nextOpenTime shows either the following chapter's start
    /// or, when the kept chapter has not started, its own start. The list from the data manager
    /// must not be empty.
    /// </summary>
    private void SelectNearestChapter(){
        DateTime time = TimeControl.SwitchServerTime(CGlobal.SystemTime);
        TeleportAndTown tmp;
        float start, end;
        List<DateTime> startTimeList = new List<DateTime>();
        List<DateTime> endTimeList = new List<DateTime>();
        for (int i = 0; i < chapterData.Count; i++){
            tmp = QJFile.Instance().GetTeleport(chapterData[i].bossSceneIdAndBossName[0].sceneId);
            start = (float)(tmp.sceneOpenTime) / 60;
            end = (float)(tmp.sceneCloseTime) / 60;
            startTimeList.Add(new DateTime(time.Year, time.Month, time.Day, (int)start, (int)((start - (int)start) * 60), 0));
            if (end < 24){
                endTimeList.Add(new DateTime(time.Year, time.Month, time.Day, (int)end, (int)((end - (int)end) * 60), 0));
            }
            else{
                endTimeList.Add(new DateTime(time.Year, time.Month, time.Day, (int)end - 2, (int)((end - (int)end) * 60), 0));
                endTimeList[i] = endTimeList[i].AddHours(2);	// 将时间设置到第二天
            }
        }
        for (int i = 0; i < chapterData.Count; i++){
            // Comparisons use the server-converted time, the same clock ShowContent uses.
            if (time > endTimeList[i]){		// 当前副本已经结束，选择下一个副本
                continue;
            }
            else if (time > startTimeList[i] && time < endTimeList[i]){
                DailyBossPrototype tempData = chapterData[i];
                chapterData.Clear();
                chapterData.Add(tempData);
                // When the open chapter is the last one, the wrap-around shows the first chapter's
                // start as the next opening.
                if(i+1 < startTimeList.Count){
                    nextOpenTime.text = string.Format("{0:HH:mm}", startTimeList[i + 1]);
                }
                else{
                    nextOpenTime.text = string.Format("{0:HH:mm}", startTimeList[0]);
                }
                return;
            }
            else if (time < startTimeList[i]){	// 直接倒计时
                DailyBossPrototype tempData = chapterData[i];
                chapterData.Clear();
                chapterData.Add(tempData);
                nextOpenTime.text = string.Format("{0:HH:mm}", startTimeList[i]);
                return;
            }
        }
        // Every window has ended today, so the first chapter is kept and its start time is shown.
        DailyBossPrototype tempData2 = chapterData[0];
        chapterData.Clear();
        chapterData.Add(tempData2);
        nextOpenTime.text = string.Format("{0:HH:mm}", startTimeList[0]);
    }
	#endregion

	#region 私有方法
	// 根据当前内容，设置箭头状态
    void SetArrowState(){
        // Right stays hidden on the last chapter and left stays hidden on the first; with one
        // chapter both stay hidden.
        if (curShowIndex != chapterData.Count-1){
            rightArrow.SetActive(true);
        }
        if (curShowIndex != 0){
            leftArrow.SetActive(true);
        }
    }

	// 显示当前内容
	public void ShowContent(){
        // Fills the visible board from chapterData[curShowIndex]. curName, curMat and the tip and
        // button arrays are indexed by boss position, so the boss list must be at least as long as
        // each of them.
        curTitle.text = chapterData[curShowIndex].chapterName;
        List<Boss> bossList = chapterData[curShowIndex].bossSceneIdAndBossName;
        for (int i = 0; i < curName.Length; i++){
            curName[i].text = bossList[i].name;
        }
        // 内容立绘以及点击页面，显示的图片
        for (int i=0; i<curMat.Length; i++) {
            // Reuses a cached texture when one is present; otherwise it loads the texture once and
            // stores it under the icon name.
            if(allTextures.ContainsKey(bossList[i].icon)){
                curMat[i].mainTexture = allTextures[bossList[i].icon];
            }
            else{
                Texture bust = ContentShow.BustPhoto(bossList[i].icon);
                allTextures.Add(bossList[i].icon, bust);
                curMat[i].mainTexture = bust;
            }
		}

        // 判断各个关卡是否开启
        for (int i = 0; i < bossList.Count; i++){
            // Without the PvE manager the status loop stops here, leaving each slot's tip and
            // button as they were.
            if (Pve_Mgr.Instance() == null)
                break;
            int level = QJFile.Instance().GetTeleport(bossList[i].sceneId).roleLevel;
            // Each slot starts in the open state (green level tip, "开始挑战" label), and the checks
            // below only downgrade it.
            curTips[i].color = Color.green;
            curTips[i].text = "开放等级" + level;
            curBtns[i].enabled = true;
            UILabel tempLabel = curBtns[i].GetComponentInChildren<UILabel>();
            tempLabel.text = "开始挑战";
            // The level check comes before the time checks, so a boss above the player's level
            // shows only its level requirement, in red.
            if (level > Person_RoleInfo.Instance().level){      // 等级不足，关卡未开启
                curBust[2 * i + 1].color = grayColor;
                curTips[i].color = Color.red;
                curBtns[i].isEnabled = false;
                // Deactivating and then reactivating the button object runs its disable and enable
                // handlers once after isEnabled is changed.
                curBtns[i].gameObject.SetActive(false);
                curBtns[i].gameObject.SetActive(true);
            }
            else {
                DateTime curTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
                // A time before the start means the slot shows its opening range, for example
                // "12:30-14:00", and goes into the countdown list.
                if (System.DateTime.Compare(curTime, startTime[i]) < 0){        // 未开始
                    countDownList.Add(i);       // 添加到需要倒计时的列表中
                    curBust[2 * i + 1].color = grayColor;
                    curTips[i].text = string.Format("{0:HH:mm}", startTime[i]) + "-" + string.Format("{0:HH:mm}", endTime[i]);
                    curTips[i].color = Color.red;
                    curBtns[i].isEnabled = false;
                    curBtns[i].gameObject.SetActive(false);
                    curBtns[i].gameObject.SetActive(true);
                }
                else if (System.DateTime.Compare(curTime, endTime[i]) < 0){         // 已开始
                    if (Pve_Mgr.Instance().isTodayCompleteFb(bossList[i].sceneId)){     // 已挑战
                        curBust[2 * i + 1].color = grayColor;
                        curTips[i].text = "已挑战";
                        curTips[i].color = Color.red;
                        // The label switches to "重置". GoChallenge branches on this exact text, so
                        // both places must use the same string.
                        tempLabel.text = "重置";
                        VIP_DataManage vipDataManager = VIP_DataManage.getInstance();
                        int playerVIPLevel = vipDataManager.getPlayerVIPLevel();
                        // Reset stays clickable only while today's reset count is below
                        // maxResetCount and the VIP level is 7 or higher.
                        if (Pve_Mgr.Instance().GetFbTodayResetCountById(bossList[i].sceneId) >= maxResetCount || playerVIPLevel < 7){   // 已经重置过
                            curBtns[i].isEnabled = false;
                            curBtns[i].gameObject.SetActive(false);
                            curBtns[i].gameObject.SetActive(true);
                        }
                    }
                    else{
                        // The player is already standing in this boss's scene, so the bust stays
                        // bright but the button is disabled.
                        if(Person_RoleInfo.Instance().sceneID == bossList[i].sceneId){   // 正在战斗中
                            curBust[2*i+1].color = Color.white;
                            curTips[i].color = Color.green;
                            curTips[i].text = "挑战中";
                            curBtns[i].isEnabled = false;
                            curBtns[i].gameObject.SetActive(false);
                            curBtns[i].gameObject.SetActive(true);
                        }
                        else{
                            curBust[2 * i + 1].color = Color.white;
                        }
                    }
                }
                else{   // 已结束
                    // A time at or after the end time shows the range in red and disables the
                    // button, the same as a window that has not started.
                    curBust[2 * i + 1].color = grayColor;
                    curBust[2 * i + 1].color = grayColor;
                    curTips[i].text = string.Format("{0:HH:mm}", startTime[i]) + "-" + string.Format("{0:HH:mm}", endTime[i]);
                    curTips[i].color = Color.red;
                    curBtns[i].isEnabled = false;
                    curBtns[i].gameObject.SetActive(false);
                    curBtns[i].gameObject.SetActive(true);
                }
            }
        }
    }
	
	// 显示下一个界面将要显示的内容
	void ShowNextContent(bool forward)
	{
		// Arrows are hidden for the length of the slide; MoveOver restores them through
		// SetArrowState.
		leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        // A forward move, used by GoLeft, shows the previous chapter index; a backward move shows
        // the next one.
        if(forward)
			nextShowIndex = curShowIndex - 1;
		else
			nextShowIndex = curShowIndex + 1;
		
        // The caller must keep nextShowIndex inside chapterData; this method does no bounds check.
        nextTitle.text = chapterData[nextShowIndex].chapterName;
        List<Boss> bossList = chapterData[nextShowIndex].bossSceneIdAndBossName;
        for (int i = 0; i < nextName.Length; i++)
        {
            nextName[i].text = bossList[i].name;
        }
        // 内容立绘以及点击页面，显示的图片
        for (int i=0; i<nextMat.Length; i++) 
        {
            if( allTextures.ContainsKey(bossList[i].icon)){
                nextMat[i].mainTexture = allTextures[bossList[i].icon];
            }
            else {
                Texture bust = ContentShow.BustPhoto(bossList[i].icon);
                allTextures.Add(bossList[i].icon, bust);
                nextMat[i].mainTexture = bust;
            }
	    }

        // 判断各个关卡是否开启
        for (int i = 0; i < bossList.Count; i++){
            if (Pve_Mgr.Instance() == null)
                break;
            int level = QJFile.Instance().GetTeleport(bossList[i].sceneId).roleLevel;
            nextTips[i].color = Color.green;
            nextTips[i].text = "开放等级" + level;
            nextBtns[i].enabled = true;
            UILabel tempLabel = nextBtns[i].GetComponentInChildren<UILabel>();
            tempLabel.text = "开始挑战";
            if (level > Person_RoleInfo.Instance().level){      // 等级不足，关卡未开启
                nextBust[2 * i + 1].color = grayColor;
                nextTips[i].color = Color.red;
                nextBtns[i].isEnabled = false;
                nextBtns[i].gameObject.SetActive(false);
                nextBtns[i].gameObject.SetActive(true);
            }
            else
            {
                DateTime curTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
                if (System.DateTime.Compare(curTime, startTime[i]) < 0){        // 未开始
                    countDownList.Add(i);       // 添加到需要倒计时的列表中
                    nextBust[2 * i + 1].color = grayColor;
                    nextTips[i].text = string.Format("{0:HH:mm}", startTime[i]) + "-" + string.Format("{0:HH:mm}", endTime[i]);
                    nextTips[i].color = Color.red;
                    nextBtns[i].isEnabled = false;
                    nextBtns[i].gameObject.SetActive(false);
                    nextBtns[i].gameObject.SetActive(true);
                }
                else if (System.DateTime.Compare(curTime, endTime[i]) < 0){         // 已开始
                    if (Pve_Mgr.Instance().isTodayCompleteFb(bossList[i].sceneId)){     // 已挑战
                        nextBust[2 * i + 1].color = grayColor;
                        nextTips[i].text = "已挑战";
                        nextTips[i].color = Color.red;
                        tempLabel.text = "重置";
                        // On this board only the reset count decides whether the reset button is
                        // disabled.
                        if (Pve_Mgr.Instance().GetFbTodayResetCountById(bossList[i].sceneId) >= maxResetCount){   // 已经重置过
                            nextBtns[i].isEnabled = false;
                            nextBtns[i].gameObject.SetActive(false);
                            nextBtns[i].gameObject.SetActive(true);
                        }
                    }
                    else{
                        if (Person_RoleInfo.Instance().sceneID == bossList[i].sceneId){   // 正在战斗中
                            nextBust[2*i+1].color = Color.white;
                            nextTips[i].color = Color.green;
                            nextTips[i].text = "挑战中";
                            nextBtns[i].isEnabled = false;
                            nextBtns[i].gameObject.SetActive(false);
                            nextBtns[i].gameObject.SetActive(true);
                        }
                        else{
                            nextBust[2 * i + 1].color = Color.white;
                        }
                    }
                }
                else{   // 已结束
                    nextBust[2 * i + 1].color = grayColor;
                    nextBust[2 * i + 1].color = grayColor;
                    nextTips[i].text = string.Format("{0:HH:mm}", startTime[i]) + "-" + string.Format("{0:HH:mm}", endTime[i]);
                    nextTips[i].color = Color.red;
                    nextBtns[i].isEnabled = false;
                    nextBtns[i].gameObject.SetActive(false);
                    nextBtns[i].gameObject.SetActive(true);
                }
            }
        }
        // The visible board is refreshed as well, so both boards reflect the same moment before
        // the slide starts.
        ShowContent();
    }

    // 向左切换
    void GoLeft(){
        
        ShowNextContent(true);
        // Placed off-screen on the left so it slides in toward the centre while the current board
        // exits to the right.
        nextContent.localPosition = new Vector3(-ContentOffset, 0, 0);
        UIAnimCtr.AnimPos(nextContent.gameObject, new float[1]{moveTime}, new Vector3[]{new Vector3(0, 0, 0)}, false);
        UIAnimCtr.AnimPos(curContent.gameObject, new float[1] { moveTime }, new Vector3[] { new Vector3(ContentOffset, 0, 0) }, false);
        // MoveOver is timed to the same 0.8 seconds as the animation, so the references swap only
        // after both boards reach their final positions.
        Invoke("MoveOver", moveTime);
    }

    // 向右切换
    void GoRight(){
        ShowNextContent(false);
        // This is the mirror of GoLeft: the board enters from the right and the current board
        // leaves to the left.
        nextContent.localPosition = new Vector3(ContentOffset, 0, 0);
        UIAnimCtr.AnimPos(nextContent.gameObject, new float[1] { moveTime }, new Vector3[] { new Vector3(0, 0, 0) }, false);
        UIAnimCtr.AnimPos(curContent.gameObject, new float[1] { moveTime }, new Vector3[] { new Vector3(-ContentOffset, 0, 0) }, false);
        Invoke("MoveOver", moveTime);
    }

    // 内容切换结束
    void MoveOver(){
        // After the slide the centred board becomes cur. Every paired array, including the
        // materials, has to swap together, or later fills would write to the board that is now
        // off-screen.
        curShowIndex = nextShowIndex;
        Transform temp = curContent;
        curContent = nextContent;
        nextContent = temp;

        UILabel[] tempNames = curName;
        curName = nextName;
        nextName = tempNames;

        UILabel[] tempTips = curTips;
        curTips = nextTips;
        nextTips = tempTips;

        UIImageButton[] tempBtns = curBtns;
        curBtns = nextBtns;
        nextBtns = tempBtns;

        UILabel tempLabel = curTitle;
        curTitle = nextTitle;
        nextTitle = tempLabel;
        
        UITexture[] tempTextures = curBust;
        curBust = nextBust;
        nextBust = tempTextures;
		
		Material[] tempMats = curMat;
		curMat = nextMat;
		nextMat = tempMats;

        SetArrowState();
    }

    // 开始挑战或者重置
    void GoChallenge1(){
        // One handler per button, because each button calls a method with no arguments; indexes 0
        // to 3 match the button order on the board.
        GoChallenge(0);
    }

    void GoChallenge2(){
        GoChallenge(1);
    }

    void GoChallenge3(){
        GoChallenge(2);
    }

    void GoChallenge4(){
        GoChallenge(3);
    }

    void GoChallenge(int index){
        // The button is taken from the current board, so the index refers to the chapter at
        // curShowIndex.
        UIImageButton theButton = curBtns[index];
        UILabel tempLabel = theButton.GetComponentInChildren<UILabel>();
        List<Boss> c = chapterData[curShowIndex].bossSceneIdAndBossName;
        // 开始挑战需要的条件
        if (tempLabel.text == "开始挑战"){
            if (CGlobal.invateList.Count > 0){  // 有人组队邀请
                MyUI_SceneMgr.Instance().OpenUI(10, "正在等待组队邀请回复，不能挑战，请稍后再试");
                return;
            }
            if (Team_Mgr.Instance().IsHaveTeam()){    // 已组队
                MyUI_SceneMgr.Instance().OpenUI(10, "组队状态下无法进行挑战");
                return;
            }
            // Checks run from cheapest to most specific, and the first failure shows a message and
            // returns. The player's current scene must have town equal to 1.
            if (QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID).town != 1){     // 只能在野外场景开始挑战
                MyUI_SceneMgr.Instance().OpenUI(10, "当前场景中无法进行挑战");
                return;
            }
            TeleportAndTown teleportAndTown = QJFile.Instance().GetTeleport(c[index].sceneId);
            if (teleportAndTown.roleLevel > Person_RoleInfo.Instance().level){      // 等级不够不能挑战
                MyUI_SceneMgr.Instance().OpenUI(10, "人物等级不足无法挑战");
                return;
            }
            // A result of anything other than 0 means the current time is outside the boss scene's
            // open period.
            if (GlobalFunc.JudgeInTimePeriod(teleportAndTown.sceneOpenTime, teleportAndTown.sceneCloseTime) != 0){  // 时间不到
                MyUI_SceneMgr.Instance().OpenDialog("活动时间已过,无法进入场景\n请在指定的时间范围内参加活动!");
                return;
            }
			// Stored so that StartBattle, called later from the preview panel, knows which scene
			// to enter.
			battleBoss = c[index];
            battlePanel.gameObject.SetActive(true);
            // The sound is delayed to 30% of the panel's first tween, so it plays partway through
            // the opening animation.
            Invoke("PlaySound", battlePanel.GetChild(0).GetComponent<UITweener>().duration * 0.3f);
            // 当前英雄
            int camp = Person_RoleInfo.Instance().camp;
            // Camps 1 to 4 each pick a portrait and description; any other camp leaves the
            // previous values in place.
            switch(camp)
            {
            case 1:
                me.spriteName = "44_QJ_Area05_02";
                meDes.text = "描述：禅武合一佛在心";
                break;
            case 2:
                me.spriteName = "44_QJ_Area05_04";
                meDes.text = "描述：飞花为友舞作伴";
                break;
            case 3:
                me.spriteName = "44_QJ_Area05_01";
                meDes.text = "描述：抱元守一携天地";
                break;
            case 4:
                me.spriteName = "44_QJ_Area05_03";
                meDes.text = "描述：上善若水参凡尘";
                break;
            }
            meName.text = Person_RoleInfo.Instance().name;
            // 敌方英雄
            if (battleBoss.sceneId == 200011 || battleBoss.sceneId == 210011){
                enemy.spriteName = "44_QJ_Area05_05";
                enemyDes.text = "描述：勇冠三军万人敌";
            }
            else if (battleBoss.sceneId == 200021 || battleBoss.sceneId == 210021){
                enemy.spriteName = "44_QJ_Area05_07";
                enemyDes.text = "描述：铁甲横扫常胜号";
            }
            else if (battleBoss.sceneId == 200031 || battleBoss.sceneId == 210031){
                enemy.spriteName = "44_QJ_Area05_08";
                enemyDes.text = "描述：熊虎之躯勇有义";
            }
            else if (battleBoss.sceneId == 200041 || battleBoss.sceneId == 210041){
                enemy.spriteName = "44_QJ_Area05_06";
                enemyDes.text = "描述：百步穿杨疾如风";
            }
            enemyName.text = battleBoss.name;
        }
        // 重置需要的条件
        else if (tempLabel.text == "重置"){
            // The VIP level read here does not affect the reset path below.
            int playerVIPLevel = VIP_DataManage.getInstance().getPlayerVIPLevel();
				resetSceneID = c[index].sceneId;
				// The reset cost in diamonds equals the player's level; for example, a level 45
				// player is asked for 45 diamonds.
				shouldZuanShiCount = Person_RoleInfo.Instance().level;
				// On confirm, the dialog calls resetOK on this object by name, so that method name
				// must stay unchanged.
				MyUI_SceneMgr.Instance().OpenSpendDialog("是否消费"+shouldZuanShiCount+"钻石重置", this.gameObject, "resetOK","heroKillSpend");
		}
    }

    void PlaySound(){
        AudioPlayerManager.playAudioByName(soundPath, AudioPlayerManager.AudioType.EffectType, false);
    }

    /// <summary>
    /// The diamond check runs at confirm time against resetSceneID and shouldZuanShiCount, both
    /// stored by GoChallenge.
    /// </summary>
    void resetOK(){
        Person_RoleInfo tempPlayer = Person_RoleInfo.Instance();
        if (tempPlayer != null){
            if (tempPlayer.diamond < shouldZuanShiCount){
                // A short delay lets the spend dialog finish before the recharge dialog opens.
                Invoke("Recharge", 0.1f);
            }
            else{
                Daily_SendMessageHandler handler = new Daily_SendMessageHandler();
                // Only the reset request is sent here; the board is not refreshed in this method.
                handler.ResetHeroKillBySceneId(resetSceneID);
            }
        }
    }
    
    // 钻石不足，打开充值界面
    void Recharge(){
        // rechargeOK is the confirm callback; cancelling only closes the dialog.
        MyUI_SceneMgr.Instance().OpenDialog("您的钻石不足，请前往充值", this.gameObject, "rechargeOK", string.Empty, "确定", "取消", false, false);
    }

    void rechargeOK(){
        // This panel closes first, then UI 37 opens in its place.
        Close();
        MyUI_SceneMgr.Instance().OpenUI(37, true);
    }

    // 关闭本界面
    void Close(){
        MyUI_SceneMgr.Instance().CloseUI(57);
    }
	#endregion
	#region 界面按钮事件
	// 开始战斗
    void StartBattle(){
		// Does nothing until GoChallenge has chosen a boss. It records the scene in the tip list
		// before asking the server to change scene.
		if(battleBoss != null){
			TipControl.ShareInstance().AddHadInSceneList(battleBoss.sceneId);
			Sence_RequestServer.Instance().SenceChange(battleBoss.sceneId);
		}
    }
    #endregion
	#region 自定义事件响应
    // 选中某个英雄组件
    void SelectedHero(GameObject obj)
    {
    }
    #endregion
}
