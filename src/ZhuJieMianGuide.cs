/*
 * Drives the tutorial guides on the main screen. For a task id it looks up a guide record and maps
 * its button id to three things: an icon slot, a speech line from kidStringArr and an arrow
 * direction. It then either just reveals the icon, or runs a coroutine that locks the icons, shows
 * a speech bubble and then an arrow, and unlocks the target icon. icons, kidGuideParents and
 * arrowGuideParents are parallel arrays read with the same slot. ClickedGuideBtn undoes a guide by
 * destroying spawned bubbles and arrows and restoring colliders and dragging. A static instance is
 * set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZhuJieMianGuide : MonoBehaviour
{
    /// <summary>
    /// Set true by ShowGuideWithTaskId when a guided icon's slot is in the main-menu list, and
    /// cleared by ClickedGuideBtn.
    /// </summary>
    public bool shouldOpenMainUI = false;
    /// <summary>
    /// Cleared by CloseAllBtn and OpenBtn while a guide sequence holds the icons locked, and set
    /// back to true by ClickedGuideBtn.
    /// </summary>
    public bool canMove = true;
    /// <summary>
    /// Scrolled in one step for MengDongGuide and in small steps by RunDragAnimation; its y
    /// movement is what curMoveRelative and totalMove track.
    /// </summary>
    public UIDraggablePanel taskDragPanel;
    // 平台安卓中心
    public GameObject ppCenter;
    //多酷中心
    public GameObject duokuCenter;
    //联想mm中心
    public GameObject lenoCenter;
    // appchina中心
    public GameObject appChinaCenter;
    // TB中心
    public GameObject tbCenter;
    // AZ中心
    public GameObject azCenter;
    // ky中心
    public GameObject kycenter;

    public Transform menu;
    /// <summary>
    /// Parallel to icons by slot: speech bubbles for icons[i] are spawned under entry i; a null
    /// entry skips the bubble.
    /// </summary>
    public GameObject[] kidGuideParents;
    /// <summary>
    /// Parallel to icons by slot: arrows for icons[i] are spawned under entry i; a null entry skips
    /// the arrow.
    /// </summary>
    public GameObject[] arrowGuideParents;
    /// <summary>
    /// Indexed by the iconId values chosen in ShowGuideWithTaskId (up to 19), so the array must
    /// reach that length. Null entries are tolerated, and the entry named Ditu has its collider
    /// handled the opposite way to the rest.
    /// </summary>
    public GameObject[] icons;
    public Transform xunbaoKidParent;
    /// <summary>
    /// Holds at most one live bubble from XunBaoSpecailGuide; DisableXunBaoKid destroys it and
    /// resets the field so the next call can spawn again.
    /// </summary>
    private GameObject xunBaoKid;
    public Transform DuanjiKidParent;
    private GameObject duandianKid;
    /// <summary>
    /// Distance already scrolled in the current RunDragAnimation run, compared against totalMove to
    /// size the last step.
    /// </summary>
    private float curMoveRelative = 0f;

    /// <summary>
    // 讲解台词
    /// </summary>
   private string[] kidStringArr = new string[] {"自动追踪任务目标", "领取任务奖励", "使用道具", "恭喜激活了【技能】", "滑动屏幕可调节战斗视角", "恭喜你的技能可以升级了", "恭喜激活了【家园】",
	                                             "恭喜激活了【阵法】", "恭喜获得了新装备", "恭喜激活了【炼化】", "恭喜激活了【擂台】", "您可以招募第二个佣兵了", "恭喜激活了【副本】", 
                                                    "恭喜激活了【心法】", "恭喜激活了【星环天书】", "您激活了炼化镶嵌", "主线中断，可通过副本、日常快速升级" , "恭喜激活了【英雄杀】" , "记得要强化装备哦！", "恭喜激活了【开心寻宝】",
                                                    "您激活了炼化重铸","根据脚下箭头寻找宝藏，红色代表远距离，黄色表达较远，绿色代表附近", "你的佣兵可以升级了", "恭喜激活了【战神榜】", "恭喜激活了【龙城试炼】", "恭喜激活了【摇奖】" , "您激活了符文合成" , "家园内现在可收获武魂和灵修" , "恭喜激活了【赏金任务】" , "恭喜激活了【九道轮回】" , "恭喜激活了【装备分解】", "刷新佣兵资质", "喂养佣兵根骨",
                                                    "佣兵忠诚度已小于", "恭喜激活了佣兵潜力","恭喜激活了命盘界面"};

    // index: 0: 自动追踪任务目标  1: 领取任务奖励 2: 使用道具  3:  恭喜激活了【技能】 4: 滑动屏幕可调节战斗视角


    private float totalMove = 91;

    private static ZhuJieMianGuide mInstance = null;
    /// <summary>
    /// Returns the instance set in Awake; null before Awake runs or after OnDestroy.
    /// </summary>
    public static ZhuJieMianGuide Instance()
    {
        return mInstance;
    }
    void OnDestroy()
    {
        mInstance = null;
    }

	void Awake ()
    {
        mInstance = this;

        // loginType 2 or 52 with ppCenter assigned activates it and returns, skipping the chain
        // below; without ppCenter the chain still runs.
        if (ppCenter != null)
        {
            if (PlateformConnect.loginType == 2 || PlateformConnect.loginType == 52)
            {
                ppCenter.SetActive(true);
                return;
            }
        }
        // Each branch tests a different loginType, so at most one object is activated. An
        // unassigned object makes its branch fall through to tests that cannot match the same
        // value.
        if (duokuCenter != null && PlateformConnect.loginType == 8)
        {
            duokuCenter.SetActive(true);
        }
        else if (lenoCenter != null && PlateformConnect.loginType == 11)
        {
            lenoCenter.SetActive(true);
        }
        else if (appChinaCenter != null && PlateformConnect.loginType == 46)
        {
            appChinaCenter.SetActive(true);
        }
        else if (tbCenter != null && PlateformConnect.loginType == 47)
        {
            tbCenter.SetActive(true);
        }
        else if (azCenter != null && PlateformConnect.loginType == 48)
        {
            azCenter.SetActive(true);
        }
        else if (kycenter != null && PlateformConnect.loginType == 60)
        {
            kycenter.SetActive(true);
        }

    }

    /// <summary>
    /// Rebuilds guide state from task progress. Each completed task's icon is revealed without
    /// animation or guidance, then the accepted main task, if any, receives the full guided
    /// sequence.
    /// </summary>
    public void InitMainUI()
    {
        //开启所有icons
        if(Person_RoleInfo.Instance().level >=40)
        {
            foreach(GameObject i in icons)
            {
                    if(i !=null && i.name != "00UP")
                        i.SetActive(true);
            }
        }

        List<TaskData> tasksCompleteAll = TaskMgr.Instance().getAllCompleteTask();
        foreach (TaskData td in tasksCompleteAll)
        {
            // shouldGuide is false here, so only icon activation and branch side effects, such as
            // the MengDongGuide scroll, take place.
            ShowGuideWithTaskId(td.ID, false, false);
        }
        
		//接取到未完成的主线任务
		TaskData curTaskAccepted = TaskMgr.Instance().GetAcceptedMainTask();
		if(curTaskAccepted != null)
		{
			// These five ids are guided even when already complete; any other accepted main task
			// is guided only while incomplete.
			if(curTaskAccepted.ID == 101 || curTaskAccepted.ID == 102 || curTaskAccepted.ID == 104 || curTaskAccepted.ID == 128 || curTaskAccepted.ID == 133)
			{
				ShowGuideWithTaskId(curTaskAccepted.ID, false,true);
			}
			else if(!curTaskAccepted.IsComplete)
			{
				ShowGuideWithTaskId(curTaskAccepted.ID, false,true);
			}
		}
    }

    /// <summary>
    /// Maps a task's guide record to an icon slot, a speech line and an arrow direction. It then
    /// either just reveals the icon (shouldGuide false) or starts ShowIconAndKidAndArrow; animation
    /// selects the scale-pop effect. Nothing happens when the record is missing, when its button id
    /// is not positive, or when the matched branch leaves iconId at -1. Example: SkillFirstGuide
    /// gives slot 2, kidStringArr[3] and a downward arrow.
    /// </summary>
    public void ShowGuideWithTaskId(int taskId, bool animation, bool shouldGuide)
    {
        RalmeviaGuide tempGuide = QJFile.Instance().GetGuideByTaskId(taskId);
        if (tempGuide == null)
            return;
        // The button id's integer value gates the whole mapping; zero or a negative value ends the
        // call.
        int btnIndex = System.Convert.ToInt32(tempGuide.buttonId);
        if (btnIndex > 0)
        {
            int iconId = -1;
            bool needKid = false;
            string kidString = string.Empty;
            // A None direction is passed through to the coroutine and means no arrow is spawned.
            BaseUIGuide.ArrowDirection dir = BaseUIGuide.ArrowDirection.None;

            if (tempGuide.buttonId == RalmeviaGuideButtonID.MengDongGuide)
            {
                iconId = 8;
                needKid = true;
                kidString = kidStringArr[0];
                dir = BaseUIGuide.ArrowDirection.Right;
                // Runs whether or not shouldGuide is set, so each call scrolls the task panel by
                // totalMove on y in one step. It also resets Task_Main's panel when that instance
                // exists.
                taskDragPanel.MoveRelative(new Vector3(0, totalMove, 0));//把任务位置从顶部放下
                if (Task_Main.Instance() != null)
                {
                    Task_Main.Instance().taskDragPanel.ResetPosition();  // 对应的icon也已经下落
                }

            }
            else if (tempGuide.buttonId == RalmeviaGuideButtonID.QianLiFuGuide)
            {
                //点击角色按钮
            }
            else if (tempGuide.buttonId == RalmeviaGuideButtonID.SkillFirstGuide)
            {
                //打开技能面板
                iconId = 2;
                needKid = true;
                kidString = kidStringArr[3];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if (tempGuide.buttonId == RalmeviaGuideButtonID.FightGuide)
            {
                //进入战斗
            }
            else if (tempGuide.buttonId == RalmeviaGuideButtonID.SkillUpGradeGuide)
            {
                iconId = 2;
                needKid = true;
                kidString = kidStringArr[5];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if (tempGuide.buttonId == RalmeviaGuideButtonID.HomeWineGuide)
            {
                // 家园蹲守
                iconId = 3;
                needKid = true;
                kidString = kidStringArr[6];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if (tempGuide.buttonId == RalmeviaGuideButtonID.ZhenFaGuide)
            {
                //阵法
                iconId = 4;
                needKid = true;
                kidString = kidStringArr[7];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if (tempGuide.buttonId == RalmeviaGuideButtonID.ZhuangBeiGuide)
            {
                //装备
                iconId = 0;
                needKid = true;
                kidString = kidStringArr[8];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if (tempGuide.buttonId == RalmeviaGuideButtonID.QiangHuaGuide)
            {
                //强化
                iconId = 5;
                needKid = true;
                kidString = kidStringArr[9];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.LeiTaiGuide)
            {
                //点击第一个opponent
                iconId = 9;
                needKid = true;
                kidString = kidStringArr[10];
                dir = BaseUIGuide.ArrowDirection.Up;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.MercernarySecondGuide)
            {
                //点击佣兵升级
                iconId = 3;
                needKid = true;
                kidString = kidStringArr[11];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.FubenFirstGuide)
            {
                //副本车
                iconId = 10;
                needKid = true;
                kidString = kidStringArr[12];
                dir = BaseUIGuide.ArrowDirection.Up;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.HomeLingXiuGuide)
            {
                // 灵修
                iconId = 3;
                needKid = true;
                kidString = kidStringArr[13];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.HomeJianLaoGuide)
            {
                iconId = 3;
                needKid = true;
                // 图鉴奴役 KidTalk
                kidString = "可以奴役了";
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.XingHuanGuide)
            {
                //星环
                iconId = 13;
                needKid = true;
                kidString = kidStringArr[14];
                dir = BaseUIGuide.ArrowDirection.Right;

				if(Task_Main.Instance() != null)
				{
					Task_Main.Instance().UpdateXHDes();
				}

                // When guiding, the panel is reset first and then scrolled by RunDragAnimation
                // every 0.03 s, so the stepped scroll starts from the reset position.
                GameObject xhIcon = icons[iconId];
                if (xhIcon != null && shouldGuide)
                {
                    taskDragPanel.ResetPosition();  // 对应的icon也已经下落
                    InvokeRepeating("RunDragAnimation", 0.0f, 0.03f);
                }
             
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.XiangQianFirstGuide)
            {
                //点击装备镶嵌
                iconId = 5;
                needKid = true;
                kidString = kidStringArr[15];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.FubenSecondGuide)
            {
                //副本
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.DuanjiGuide)
            {
                //段机密室
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.HeroKillGuide)
            {
                iconId = 9;
                needKid = true;
                kidString = kidStringArr[17];
                dir = BaseUIGuide.ArrowDirection.Up;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.FubenThirdGuide)
            {
                //纯显示，没kid
                iconId = 10;
                // needKid keeps its false default here, so only the icon and an upward arrow are
                // shown.
                dir = BaseUIGuide.ArrowDirection.Up;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.QiangHuaSecondGuide)
            {
                //点击强化309
                iconId = 5;
                needKid = false;
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.XunBaoGuide)
            {
                //点击寻宝icon
                iconId = 12;
                needKid = true;
                kidString = kidStringArr[19];
                dir = BaseUIGuide.ArrowDirection.Up;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.XiangQianSecondGuide)
            {
                //点击装备镶嵌2
                iconId = 5;
                needKid = false;
                dir = BaseUIGuide.ArrowDirection.Right;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.FubenFourGuide)
            {
                //点击副本
                iconId = 10;
                dir = BaseUIGuide.ArrowDirection.Up;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.ChongZhuGuide)
            {
                //点击重铸
                iconId = 5;
                needKid = true;
                kidString = kidStringArr[20];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.UpgradeMercenaryGuide)
            {
                //点击升级佣兵
                iconId = 15;
                needKid = true;
                kidString = kidStringArr[22];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.AresListGuide)
            {
                //战神榜
                iconId = 11;
                needKid = true;
                kidString = kidStringArr[23];
                dir = BaseUIGuide.ArrowDirection.Up;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.DragonTrialGuide)
            {
                //龙城试炼
                iconId = 9;
                needKid = true;
                kidString = kidStringArr[24];
                dir = BaseUIGuide.ArrowDirection.Up;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.JoyshakeGuide)
            {
                //摇摇乐
                iconId = 9;
                needKid = true;
                kidString = kidStringArr[25];
                dir = BaseUIGuide.ArrowDirection.Up;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.AddZhenfaPosGuide1)
            {
                //阵法
                iconId = 4;
                needKid = false;
                dir = BaseUIGuide.ArrowDirection.Down;
            }
             else if(tempGuide.buttonId == RalmeviaGuideButtonID.AddZhenfaPosGuide2)
            {
                //阵法
                iconId = 4;
                needKid = false;
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.FuwenComposeGuide)
            {
                //点击符文合成
                iconId = 5; // 强化按钮
                needKid = true;
                kidString = kidStringArr[26];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.ShangjinGuide)
            {
                //赏金任务
                iconId = 14;
                needKid = true;
                kidString = kidStringArr[28];
                dir = BaseUIGuide.ArrowDirection.Right;
				
				if(Task_Main.Instance() != null)
				{
					Task_Main.Instance().UpdateSJDes();
				}

                // Same reset-then-stepped-scroll sequence as the XingHuanGuide branch, gated on
                // shouldGuide and an assigned icon.
                GameObject sjIcon = icons[iconId];
                if (sjIcon != null && shouldGuide)
                {
                    taskDragPanel.ResetPosition();  // 对应的icon也已经下落
                    InvokeRepeating("RunDragAnimation", 0.0f, 0.03f);
                }


            }
             else if(tempGuide.buttonId == RalmeviaGuideButtonID.SamsaraGuide)
            {
                //点击九道轮回
                iconId = 9; // 擂台
                needKid = true;
                kidString = kidStringArr[29];
                dir = BaseUIGuide.ArrowDirection.Up;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.DecomposeGuide)
            {
                //装备分解
                iconId = 5;  // 强化按钮
                needKid = true;
                kidString = kidStringArr[30];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.RefreshMerZizhiGuide)
            {
                //刷新佣兵资质
                iconId = 15;  // 佣兵升级
                needKid = true;
                kidString = kidStringArr[31];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.FeedMerGenguGuide)
            {
                //喂养佣兵根骨
                iconId = 15;  // 佣兵升级
                needKid = true;
                kidString = kidStringArr[32];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
              else if(tempGuide.buttonId == RalmeviaGuideButtonID.PotentialMerGuide)
            {
                //佣兵有潜力
                iconId = 15;  // 佣兵升级
                needKid = true;
                kidString = kidStringArr[34];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
              else if(tempGuide.buttonId == RalmeviaGuideButtonID.SkillChartGuide)
            {
                //命盘界面
                iconId = 2;  // 技能按钮
                needKid = true;
                kidString = kidStringArr[35];
                dir = BaseUIGuide.ArrowDirection.Down;
            }
            else if(tempGuide.buttonId == RalmeviaGuideButtonID.ZhuJieMian_ZhaoMu)
            {
                //主界面点击佣兵
                iconId = 19;
                dir = BaseUIGuide.ArrowDirection.Down;
                needKid = false;
            }


            // -1 is the untouched default. It is reached by branches that only hold a comment and
            // by button ids that no branch names.
            if (iconId < 0)
                return;

            if (shouldGuide)
            {
                // Slots in the main-menu list raise shouldOpenMainUI and the MainCityUIShow menu
                // flag before the sequence starts; for example slot 5 does, slot 13 does not.
                if ( JudgeIsShouldOpenMainUI(iconId))
                {
                    shouldOpenMainUI = true;
                    if (MainCityUIShow.Instance() != null)
                    {
                        MainCityUIShow.Instance().isMenuOpen = true;
                    }

                }
                StartCoroutine(ShowIconAndKidAndArrow(iconId, needKid, kidString, dir, animation));
            }
            else
            {
                // Without guidance only a hidden icon is touched. It is activated and, with
                // animation, shrunk to 0.2 and handed scale keyframes of 1.4 then 1; no bubble,
                // arrow or input locking follows.
                GameObject icon = icons[iconId];
                if ( icon != null && !icon.activeSelf)
                {
                    icon.SetActive(true);
                    if (animation)
                    {
                        icon.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
                        UIAnimCtr.AnimScale(icon, new float[] { 0.4f,0.5f,0.01f }, new Vector3[] { new Vector3(1.4f, 1.4f, 1.4f), new Vector3(1f, 1f, 1f), new Vector3(1f,1f,1f) },false);
                    }

                }

			}
        }
    }

    /// <summary>
    /// Runs one guide step in order: lock every icon, reveal the target icon and turn off its
    /// dragging. Then it shows the speech bubble for its chat time and destroys it, spawns the
    /// arrow, and finally re-enables the target icon's collider. Other icons stay locked until
    /// ClickedGuideBtn.
    /// </summary>
    IEnumerator ShowIconAndKidAndArrow(int iconIndex ,bool hasKid , string kidString, BaseUIGuide.ArrowDirection dir,bool animation)
    {
        // All three arrays are read with the same slot, so each must be at least iconIndex + 1
        // long.
        GameObject icon = icons[iconIndex];
        GameObject kidParent = kidGuideParents[iconIndex];
        GameObject arrowParent = arrowGuideParents[iconIndex];

        //在显示Icon之前关闭所有按钮

        CloseAllBtn();

        if (icon != null)
        {

            //显示Icon和动画效果
            if (!icon.activeSelf)
            {
                icon.SetActive(true);
                if (animation)
                {
                    icon.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    UIAnimCtr.AnimScale(icon, new float[] { 0.4f, 0.5f, 0.01f }, new Vector3[] { new Vector3(1.4f, 1.4f, 1.4f), new Vector3(1f, 1f, 1f), new Vector3(1f, 1f, 1f) }, false);
                    // 0.9 s equals the sum of the first two durations passed to AnimScale (0.4 +
                    // 0.5).
                    yield return new WaitForSeconds(0.9f);
                }

            }

            //关闭拖动
            UIDragPanelContents cc = icon.GetComponent<UIDragPanelContents>();
            if (cc != null)
            {
                // Dragging stays off on this icon until ClickedGuideBtn re-enables its
                // UIDragPanelContents.
                cc.enabled = false;
            }

        }
        //显示 needKid 和 kidString
        if (hasKid && kidParent != null)
        {
            // guidePrefabs[1] is the bubble prefab here and in the other bubble spawners; the
            // arrow prefab index below is offset from it by the direction value.
            GameObject kidPrefab = (GameObject)Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[1]);
            kidPrefab.transform.parent = kidParent.transform;
            kidPrefab.transform.localPosition = Vector3.zero;
            kidPrefab.transform.localScale = new Vector3(1f,1f,1f);
            RalmeviaGuideKidShow kid = kidPrefab.GetComponent<RalmeviaGuideKidShow>();
            kid.ShowChatInfor(kidString, false);
            float tempTime = kid.GetChatTime();
            // The arrow appears only after this wait and the bubble's destruction.
            yield return new WaitForSeconds(tempTime);
            Destroy(kidPrefab);
        }
        //显示 arrow
        if (arrowParent != null && dir != BaseUIGuide.ArrowDirection.None)
        {
            // The index is 1 plus the direction's enum value, so the order of guidePrefabs has to
            // follow ArrowDirection.
            GameObject arrowPrefab = (GameObject)Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[1 + (int)dir]);
            arrowPrefab.transform.parent = arrowParent.transform;
            arrowPrefab.transform.localPosition = Vector3.zero;
            UISprite sprite = arrowPrefab.GetComponent<UISprite>();
            sprite.MakePixelPerfect();
        }
        if (icon != null)
        {
            // Only the target icon's collider is restored; every other icon keeps the state
            // CloseAllBtn gave it.
            OpenBtn(icon);
        }
    }

    //寻宝返回的一个正常，特殊的引导
    public void XunBaoSpecailGuide(int strIndex,bool showMask)
    {
        // A call while a bubble is still live does nothing, so overlapping requests show only the
        // first line. strIndex must lie within kidStringArr, 0 to 35.
        if (xunBaoKid == null)
        {
            xunBaoKid = (GameObject)Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[1]);
            xunBaoKid.transform.parent = xunbaoKidParent.transform;
            xunBaoKid.transform.localPosition = Vector3.zero;
            xunBaoKid.transform.localScale = new Vector3(1f, 1f, 1f);
            RalmeviaGuideKidShow kid = xunBaoKid.GetComponent<RalmeviaGuideKidShow>();
			kid.ShowChatInfor(kidStringArr[strIndex],showMask);
            float tempTime = kid.GetChatTime();
            // Removal is scheduled through Invoke by method name, after the bubble's own chat
            // time.
            Invoke("DisableXunBaoKid", tempTime);
        }
    }
    
    void DisableXunBaoKid()
    {
        if (xunBaoKid != null)
        { 
            Destroy(xunBaoKid);
        }
        xunBaoKid = null;
    }

    // 在开启主界面提示佣兵忠诚度时调用
    public void ShowMerLoyaltyTip(int loyalty,int strIndex,bool showMask)
    {

        // Spawned under kidGuideParents[15], which DestroyMerLoyaltyTip clears.
        GameObject kidPrefab = (GameObject)Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[1]);
        kidPrefab.transform.parent = kidGuideParents[15].transform;
        kidPrefab.transform.localPosition = Vector3.zero;
        kidPrefab.transform.localScale = new Vector3(1f, 1f, 1f);
        RalmeviaGuideKidShow kid = kidPrefab.GetComponent<RalmeviaGuideKidShow>();
        // The loyalty value is appended as text; for example strIndex 33 with loyalty 50 yields
        // that line followed by 50. The bubble stays until DestroyMerLoyaltyTip or ClickedGuideBtn
        // removes it, and repeated calls stack extra bubbles.
        kid.ShowChatInfor(kidStringArr[strIndex] + loyalty, showMask);
        
    }


    //在点击忠诚度的时候消失
    public void DestroyMerLoyaltyTip()
    {
        
        // Each pass detaches child 0 before destroying it, so the next pass sees the next child.
        // Destroy alone leaves the child in place until the end of the frame, and GetChild(0)
        // would return it again.
        int cnt = kidGuideParents[15].transform.childCount;
        for (int i = 0; i < cnt; i ++)
        {
            Transform temp = kidGuideParents[15].transform.GetChild(0);
            temp.transform.parent = null;
            Destroy(temp.gameObject);
        }
    }

    // 段机密室的特例
    public void DuandianSpecialGuide()
    {
        // Opens the menu at MainMenuIndex.Duandi with the flag true; no bubble is spawned here.
        MyUI_SceneMgr.Instance().OpenUI((int)MainMenuIndex.Duandi, true);
    }

    void DisableDuandianKid()
    {
        // Destroys the tracked object if there is one and clears the field either way.
        if (duandianKid != null)
        {
            Destroy(duandianKid);
        }
        duandianKid = null;
    }

    // 点击主界面Icon
    public void ClickedGuideBtn()
    {

        // Ends any guide: unlocks movement, removes every spawned bubble and arrow, and restores
        // colliders and dragging on all icons.
        shouldOpenMainUI = false;
        canMove = true;

        //销毁所有引导   //遍历往下销毁的话，会出问题，Destroy 并不会马上执行
        for (int i = 0; i < kidGuideParents.Length; i ++)
        {
            GameObject kidParent = kidGuideParents[i];
            if (kidParent == null)
                continue;
            int childCount = kidParent.transform.childCount;
            // Iterates from the last child index down, using the count read before the loop.
            for (int j = childCount - 1; j >= 0; j --)
            {
                Destroy(kidParent.transform.GetChild(j).gameObject);
            }
        }

        for (int i = 0; i < arrowGuideParents.Length; i ++)
        {
            GameObject arrowParent = arrowGuideParents[i];
            if (arrowParent == null)
                continue;
            int childCount = arrowParent.transform.childCount;
            for (int j = childCount - 1; j >= 0; j--)
            {
                Destroy(arrowParent.transform.GetChild(j).gameObject);
            }
        }

        //恢复图标可拖动
        foreach (GameObject go in icons)
        {
            if (go != null)
            {
                // Ditu's collider is off in the normal state but on while locked, the reverse of
                // every other icon.
                if (go.name == "Ditu")
                {
                    go.collider.enabled = false;
                }
                else
                {
                    go.collider.enabled = true;
                }
                UIDragPanelContents cc = go.GetComponent<UIDragPanelContents>();
                if (cc != null)
                {
                    cc.enabled = true;
                }

            }

        }

        // 段机密室的特例
        GameObject DuanjiKid = DuanjiKidParent.gameObject;
        if (DuanjiKid == null)
            return;
        int tempCount = DuanjiKid.transform.childCount;
        for (int i = tempCount - 1; i >= 0; i--)
        {
            Destroy(DuanjiKid.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Locks input for a guide: every assigned icon's collider is disabled except Ditu's, which is
    /// enabled.
    /// </summary>
    void CloseAllBtn()
    { 
        canMove = false;
        foreach (GameObject btn in icons)
        {
            if (btn != null)
            {
                if (btn.name == "Ditu")
                {
                    btn.collider.enabled = true;
                }
                else
                {
                    btn.collider.enabled = false;
                }

            }
           
        }
    }

    /// <summary>
    /// Unlocks just the guided icon. For Ditu it disables the collider instead and, if the sibling
    /// named Button has a positive local x, plays all its UIButtonTween components forward.
    /// </summary>
    protected  void OpenBtn(GameObject btn)
    {
        canMove = false;
        if (btn != null)
        {
            if (btn.name == "Ditu")
            {
                btn.collider.enabled = false;
                Transform parentTemp = btn.transform.parent.FindChild("Button");
                if (parentTemp != null)
                {
                    if (parentTemp.transform.localPosition.x > 0)
                    {//正处于收起状态
                        UIButtonTween[] tweens = parentTemp.GetComponents<UIButtonTween>();
                        foreach (UIButtonTween tween in tweens)
                        {
                            tween.Play(true);
                        }
                    }
                }
            }
            else
            {
                btn.collider.enabled = true;
            }

        }
    }

    //任务在家园界面,但是主界面一直未打开过
    public void SetTaskItemIcon(GameObject taskItemObj)
    {
        // Slot 8 is the slot MengDongGuide guides, so this swaps in the task item object as that
        // guide's icon; its bubble and arrow parents are unchanged.
        icons[8] = taskItemObj;
    }

    /// <summary>
    /// Called every 0.03 s by InvokeRepeating; moves the panel 3 units per call until totalMove
    /// (91) is reached. Trace: after 30 calls 90 units are done, so the 31st call shrinks its step
    /// to 1, resets the counters and cancels the repeat before moving.
    /// </summary>
    void RunDragAnimation()
    {
        float tempMove = 3.0f;
        if (curMoveRelative + tempMove >= totalMove)
        {
            tempMove = totalMove - curMoveRelative;
            curMoveRelative = 0;
            totalMove = 91;
            if (IsInvoking("RunDragAnimation"))
            {
                CancelInvoke("RunDragAnimation");
            }
        }
        taskDragPanel.MoveRelative(new Vector3(0,tempMove,0));
        curMoveRelative += tempMove;
    }

    /// <summary>
    /// True for slots 0, 2, 3, 4, 5, 6, 7, 15 and 19; for example 13 and 14, used by the scrolling
    /// guides, return false.
    /// </summary>
    bool JudgeIsShouldOpenMainUI(int iconIndex )
    {
        int[] tempArr = { 0 ,2, 3, 4, 5, 6 , 7 , 15,19};  //主界面
        System.Collections.ArrayList temp = new System.Collections.ArrayList();
        temp.AddRange(tempArr);

        if (temp.Contains(iconIndex))
        {
            return true;
        }

        return false;
    }
}
