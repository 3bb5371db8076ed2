/*
 * Runs a turn-based battle from setup to teardown. Callers first register slot positions with
 * Register. They store both sides with SaveSelfUnit and SaveOtherUnit and queue RoundInfo entries
 * with SaveBatInfos, then call CreateScene so the camera and fight UI exist before StartBattle
 * spawns the combatants. GoBattle, and NextQuene after each finished action, hand the head round's
 * current AckInfo to every spawned Battle_Obj; NextQuene also ticks the on-screen round counter
 * down. When the queue runs dry, EndBattle is invoked after battleEndDelay: it restores the main
 * camera, destroys the battle objects and shows the result UI chosen by battleType and isWin, then
 * clears the unit lists and queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fx;

/// <summary>
/// Awake stores the live instance in b_ctr and OnDestroy clears it, so Instance() returns null
/// before Awake and after destruction.
/// </summary>
public class Battle_Ctr : QJBase 
{
	//常量
	private const int MaxNum = 18;
	/// <summary>
	/// Starting value of the visible round counter: StartBattle copies it into SumRound, and
	/// NextQuene counts SumRound down one per completed round.
	/// </summary>
	private const int S_ROUND = 50;
	//公开变量
	public Transform[] Bt_prefabs;
	public Transform[] Bt_scenes;
	//私有变量
	private Player player;
	private GameObject target;
	private bool BatStart = false;

	private Transform scene = null;//战斗场景
	private Transform obj = null; 
	private int stepindex = 0; 
	private int groundid;
	private Camera battle_camera;
	//攻击的怪物列表
	private Transform attacked_monster = null;

	/// <summary>
	/// Transforms of every spawned combatant. CreateObj adds to it, the lookup methods scan it, and
	/// EndBattle destroys and clears it.
	/// </summary>
	private List<Transform> Objs = new List<Transform>();//战斗列表
	//侧边碰撞盒的记录状态 
	private Transform ResetT;
	/// <summary>
	/// Slot positions keyed by group and index. Reset and EndBattle do not clear it, so repeated
	/// Register calls append, and GetPos returns the earliest matching entry.
	/// </summary>
	private List<BattleInfo> BatInfo = new List<BattleInfo>();//SELF 怪物在战斗场景中的摆位信息
	public List<PlayerInfo> Group_self = new List<PlayerInfo>();//自己的一组
	public List<PlayerInfo> Group_enmy = new List<PlayerInfo>();//敌人和怪物的一组
	/// <summary>
	/// Each RoundInfo holds a list of AckInfo in FightInfos; the first entry of the head round is
	/// the action currently being played.
	/// </summary>
	public Queue<RoundInfo> QueInfos = new Queue<RoundInfo>();//战斗指示队列
	private RoundInfo BeforBatInfo = null;// 战斗前序列
	private int i = 0;
	//播放战斗动画
	private int TargetsCount = 0;//目标总数-1
	private List<Transform> Targets = new List<Transform>();//可被选择的目标对象
	private Transform Sour  = null;//攻击者	
	public byte battleType = 1;//战斗类别
	private RoundInfo CurRoundInfo;//当前执行队列
	private int StepRec = -1;
	private int RoundRec = -1;
	private AckInfo m_ackinfo;
	/// <summary>
	/// 0 is read as a win by GetIsWin and the result branches, 1 selects the loss branches, and the
	/// initial -1 matches neither.
	/// </summary>
	private int isWin = -1;
	private SlaveOwner tempSlaveOwner;
	private static Battle_Ctr b_ctr;
	private BattleGains battleGain = null;
	private Transform pvpAward = null;
	private int battleRound = 0;

	private bool StartBat;
	private bool PlayBatAnima;
	private bool TimeRec;
	private float InvokeTime;
	private AckInfo curinfo;
	private BattleInfo curround;
	private bool Check;
	private float EndTime;
	/// <summary>
	/// Actions started since the round counter last ticked; NextQuene compares it with the number
	/// of living combatants to decide when a displayed round has passed.
	/// </summary>
	private int curRoundAckCount;
	private bool hasBeforeRound;
	private int SumRound = 50;

	/// <summary>
	/// -1 means no battle guide, 0 means the first guide UI (53) is open, and 1 means the second
	/// guide UI (54) is open.
	/// </summary>
	int battleGuideIndex = -1;

	public static int CommentParam = 0; //PVP玩家PK区榜战斗发起后，由于奖励评价代码会访问CommentParam故设置

    /// <summary>
    /// When true, EndBattle shows a notice and invokes GetOutFromTreasure after 3 seconds; nothing
    /// in this class sets it back to false.
    /// </summary>
    public static bool TreasureHuntMonster = false;//是否是被寻宝传送来的怪物

	public Battle_Ctr()
	{

	}

	public static Battle_Ctr Instance()
	{
		return b_ctr;
	}
	
	public void SetBattleGains(BattleGains gain)
	{
		battleGain = gain;
	}
	
	public BattleGains GetBattleGains()
	{
		return battleGain;
	}

	/**********************************Function**********************************
	*********function: kick start the game           *********
	*********input     : no                                   *********
	*********output   : no                                   *********
	******************************************************************************/
	void Awake () 
	{
		b_ctr = this;
	}

	void OnDestroy()
	{
		b_ctr = null;
	}

	void Start()
	{
		// SetBattleEndDelay adds 2 to its argument, so the default delay before EndBattle is 2
		// seconds.
		SetBattleEndDelay(0);
	}
	
	void OnRevMsg(Msg msg)
	{
		// Both handled message ids, 0 and 1, just break, so a received message changes no state
		// here.
		for (int i=0; i<msg.msg_content.Count; i++)
		{
			switch(msg.msg_content[i].Msg_Id)
			{
				case 0:
				{
					break;
				}
				case 1:
				{
					break;
				}
			}
		}
	}

	/**********************************Function**********************************
	*********function: 战车备创枛               			    	  *********
	*********input     : 一个战车成员的信息                        *********
	*********output   : no                                   *********
	******************************************************************************/
	void CreateObj(PlayerInfo info, int Group)
	{
		// Spawns one combatant at its registered slot. A non-monster with m_type 2 loads a
		// "Monster/" prefab at info's own scale; any other non-monster is built by DressUp_Mgr. A
		// monster's type, model and scale are resolved from m_id. When the type or prefab is
		// missing the method returns early and the unit gets no entry in Objs.
		float scale = 1f;
		UnityEngine.Object load = null;
		Transform obj = null;
		MonsterType monsterType = null;
		//如果不是怪物则是人物自己
		if (!info.m_isMonster)
		{
			if (info.m_type == 2)
			{
				string fullPath = "Monster/" + info.m_modelName;
				scale = info.m_scale;
				load = Resources.Load(fullPath, typeof(Transform));
				if(load == null)
					return;
				
				obj = Instantiate(load, GetPos(info.m_index, Group), Quaternion.identity) as Transform;

				monsterType = QJFile.Instance().GetMonsterType(info.m_modelName);
			}
			else//不是怪物那就只能是Player
			{
				obj = DressUp_Mgr.Instance().CreateBattleEquipedModel(info).transform;
				obj.transform.position = GetPos(info.m_index, Group);
			}
		}
		else
		{
			MonsterType type = QJFile.Instance().GetMonsterType((int)info.m_id);
			
			if (type == null) 
				return;
			
			string fullPath = "Monster/" + type.modelName;
			load = Resources.Load(fullPath, typeof(Transform));
			
			if(load == null)
				return;

			scale = type.scale;
			obj = Instantiate(load, GetPos(info.m_index, Group), Quaternion.identity) as Transform;
			monsterType = type;
		}
		
		if (null == obj)
			return;

		obj.localScale = new Vector3(scale, scale, scale);
		
		// The spawned prefab must carry Battle_Obj; GetComponent returns null otherwise and the
		// next call throws.
		Battle_Obj battleObj = obj.GetComponent<Battle_Obj>();
		battleObj.SetMonster (monsterType);
		
		battleObj.ObjGroup 	= Group;
		battleObj.ObjIndex 	= info.m_index;
		battleObj.ObjInBattle = true;
		battleObj.SetGroupCenter(GetCenterPos(Group));
		battleObj.SetMaxHp(info.m_maxHp);
		battleObj.SetCurHp(info.m_hp);
		battleObj.SetMaxMp(info.m_mp);

		// Float ratio used for the blood bar, e.g. 300 hp of 1200 max gives 0.25. A zero m_maxHp
		// yields infinity or NaN rather than an exception.
		float percent = (float)info.m_hp / info.m_maxHp;
		
		// Bar style 1 marks the local role. Own-side allies get 1 while task 1005 is accepted and
		// incomplete, 2 otherwise. Anyone not confirmed on the self side gets 4 if they match the
		// elite boss, 3 otherwise.
		if (info.m_id == Person_RoleInfo.Instance().Id) //主角
		{
			battleObj.CrBlood(1, percent);
		}
		else if (IsEnemy(info.m_id, Group) == 0)
		{
			TaskData task = TaskMgr.Instance().GetTaskByTaskID(1005);//东方永夜抄的新手剧情任务,比较特殊
			if (task != null && !task.IsComplete && task.hasAccept)
			{
				battleObj.CrBlood(1, percent);
			}
			else
			{
				battleObj.CrBlood(2, percent);
			}
		}
		else
		{	
			// The current object is added to Objs only further down, so GetBoss can match here
			// only an object spawned earlier with the same Id.
			Battle_Obj boss_obj = GetBoss();

			if (boss_obj && boss_obj.Id == info.m_id)
			{
				battleObj.CrBlood(4, percent);
			}
			else
			{
				battleObj.CrBlood(3, percent);
			}
		}

		battleObj.ObjRoleId = info.m_id;
		battleObj.ObjName = info.m_name;

		if (Group == CGlobal.BAT_SELF) 
		{
			// The self side faces +Z and the other side faces -Z, so the two groups face each
			// other.
			obj.forward = Vector3.forward;
		}
		else 
		{
			obj.forward = -Vector3.forward;
		}

		Objs.Add(obj);

		// Field-roaming components are stripped so the battle copy keeps no patrol or PVE state
		// behaviour.
		AutoPatrol autoPatrol = obj.GetComponent<AutoPatrol>();
		
		if (autoPatrol != null)
		{
			Destroy(autoPatrol);
		}
		
		PVE_State pveState = obj.GetComponent<PVE_State>();
		
		if (pveState != null)
		{
			Destroy (pveState);
		}
	}

	/// <summary>
	/// Instantiates the scene prefab whose Battle_Scene Id matches, at that prefab's CrPos, then
	/// switches the camera and opens the fight UI. When no Id matches, nothing happens and scene
	/// stays null, which makes EndBattle return without cleanup. cameraMove reads components from
	/// scene, so it has to run after the assignment.
	/// </summary>
	public void CreateScene(int id, bool canSkipBat = true)
	{
		for (int i = 0; i < Bt_scenes.Length; i++)
		{
			if (Bt_scenes[i].GetComponent<Battle_Scene>().Id == id)
			{
				scene = Instantiate(Bt_scenes[i], Bt_scenes[i].GetComponent<Battle_Scene>().CrPos, Quaternion.identity) as Transform;
				cameraMove();
				scene.GetComponent<Battle_Scene>().OpenFightUI(canSkipBat);
				break;
			}
		}
	}

	public void Register(int Group, int index, Vector3 pos)
	{
		BattleInfo NewInfo = new BattleInfo(Group, index, pos);
		BatInfo.Add(NewInfo);
	}

	/// <summary>
	/// Returns the first registered position for this index and group, or the origin when the slot
	/// was never registered.
	/// </summary>
	Vector3 GetPos(int index, int groups)
	{
		for (int i=0; i<BatInfo.Count; i++)
		{
			if (BatInfo[i].index == index && groups == BatInfo[i].Group)
			{
				return BatInfo[i].pos;
			}
		}
		
		return new Vector3(0, 0, 0);
	}
	
	//开始战斗 严禁重复调用,会卡
	public void StartBattle()
	{
		// Every call spawns both groups again into Objs, which is why repeated calls must be
		// avoided.
		AudioPlayerManager.playAudioByName("Music_Battle_All", AudioPlayerManager.AudioType.BackGroundType, true);
		Pve_Mgr.Instance().DisableAllMonsters();
		MyUI_SceneMgr.Instance().CloseUIWhenBat();

		//PVP区一旦发起PK则将PVP战力榜和PVP防守记录已打开的界面关闭掉
		if (PVP_ChallengeOther.Instance() != null)
		{
			PVP_ChallengeOther.Instance().CloseOtherButMainPVP();
		}

		if (Home_MainUI.Instance() != null && Home_Ctr.Instance() != null && Home_Ctr.Instance().gameObject.activeSelf)//在家里战斗的话则关掉家园按钮
		{
			Home_MainUI.Instance().gameObject.SetActive(false);
		}

		StartBat = true;
			
		if (null == player)
		{
			GameObject obj = GameObject.FindWithTag("Player");
			if (null != obj)
			{
				player = obj.GetComponent<Player>();
				// Assumes the Player-tagged object also carries Path_Move; its path is stopped so
				// the character does not keep walking during the fight.
				obj.GetComponent<Path_Move>().StopPath();
			}
		}
		
		for (int i = 0; i < Group_self.Count; i++)
		{
			CreateObj(Group_self[i], CGlobal.BAT_SELF);
		}
		
		for (int i = 0; i < Group_enmy.Count; i++)
		{
			CreateObj(Group_enmy[i], CGlobal.BAT_OTHER);
		}

		SumRound = S_ROUND;
		bool showGuideFirst = false;
		
		RalmeviaGuide battleGuide = QJFile.Instance().GetGuideByButtonId(RalmeviaGuideButtonID.FightGuide);

		if (battleGuide != null)
		{
			TaskData task = TaskMgr.Instance().GetTaskByTaskID(battleGuide.taskId);
			
			// While the fight guide task is accepted but not handed over, guide UI 53 opens and
			// GoBattle is deferred until StopBattleGuide.
			if (task != null && task.hasAccept && !task.IsHandOver)
			{
				Transform ui = MyUI_SceneMgr.Instance().OpenUI(53, true);
				// Forces the guide's local Z to 990 while keeping its X and Y.
				ui.localPosition = new Vector3(ui.localPosition.x, ui.localPosition.y, 990f);
				showGuideFirst = true;
				battleGuideIndex = 0;
			}
		}
		
		if (!showGuideFirst)
		{
			GoBattle();
		}
	}
	
	void GoBattle()
	{
		// Peek throws when QueInfos is empty, so at least one round must be queued before battle
		// starts.
		RoundInfo info = QueInfos.Peek();
		curRoundAckCount = 0;
		if ( info!=null && info.FightInfos.Count>0)
		{
			// The count starts at 1, or at 0 when hasBeforeRound is set, so the pre-battle round's
			// first action does not count toward the first displayed round.
			curRoundAckCount ++;
			if (hasBeforeRound) curRoundAckCount --;
			for (int i=0; i<Objs.Count; i++)
			{
				// Every Battle_Obj receives the same AckInfo, not just the acting one.
				Objs[i].GetComponent<Battle_Obj>().SetAckInfo(info.FightInfos[0]);
			}
		}	
	}
	
	//战斗继续
	public void NextStep()
	{
		PlayBatAnima = true;
	}

	//是否都预备好了
	public bool ReadyGo()
	{
		// Counts objects that are idle or dead; an empty Objs list also returns true, because 0
		// equals 0.
		int num = 0;
		for (int i=0; i<Objs.Count; i++)
		{
			if (Objs[i].GetComponent<Battle_Obj>().PlayerState == Battle_Obj.STATE_IDLE 
			    || Objs[i].GetComponent<Battle_Obj>().PlayerState == Battle_Obj.STATE_DEAD)
			{
				num++;
			}
		}
		if (num == Objs.Count)
		{
			return true;
		}
		return false;
	}
	
	public void PyReturn()
	{
		for (int i=0; i<Objs.Count; i++)
		{
			// Dead objects keep their state; every other object is switched to STATE_RETURN.
			if (Objs[i].GetComponent<Battle_Obj>().PlayerState != Battle_Obj.STATE_DEAD)
			{
				Objs[i].GetComponent<Battle_Obj>().PlayerState = Battle_Obj.STATE_RETURN;
			}
		}	
	}

	AckInfo GetNextInfo()
	{
		return null;
	}
	
	//战斗时获取当前战车中心点
	public Vector3 GetCenterPos(int ngroup)
	{
		// Slot index 5 of the group is treated as that group's centre; the origin is returned when
		// it is not registered.
		for (int i=0; i<BatInfo.Count; i++)
		{
			if (BatInfo[i].index == 5 && ngroup == BatInfo[i].Group)
			{
				return BatInfo[i].pos;
			}
		}
		return new Vector3(0, 0, 0);
	}
	
	public void ShowWinFailAnim()
	{
		// An isWin of -1 leaves WinFailAnim.isWin as it was before EndBattle runs.
		if (isWin == 0)
		{
			WinFailAnim.isWin = true;
		}
		else if (isWin == 1)
		{
			WinFailAnim.isWin = false;
		}
		EndBattle();
	}

	//战斗结束
	public void EndBattle()
	{
		// All cleanup is gated on scene. Because scene is destroyed and nulled below, a second
		// call, such as the delayed Invoke after ShowWinFailAnim, returns immediately.
		if (null != this.scene)
		{		
			//恢复摄像机
			battleEndMoveCamera();
			if (player)
			{
				player.Mystate = CGlobal.STATE_IDLE;
			}
			else
			{
				GameObject obj = GameObject.FindWithTag("Player");
				if (null != obj)
				{
					player = obj.GetComponent<Player>();
					player.Mystate = CGlobal.STATE_IDLE;
				}
			}
			
			// Types 1, 2, 5 and 6 put the main camera back on the player. Other types hand the
			// camera back through Home_Ctr when a home controller exists.
			if (battleType == 1 || battleType == 2 || battleType == 5 || battleType == 6)
            {
				if (battleType == 5)
				{
					List<byte> list = new List<byte>();
					// Types 5 and 6 both send the maze battle end message with an empty payload.
					MsgContent msgc = new MsgContent((int)Net.NetMsg.MSG_C2S_DungeonMazeBattleEnd, list.Count, list.ToArray());
					Server.Instance().SendMessages(msgc);

					if (Pve_Mgr.Instance().IsDldscene())
					{
						if (isWin == 0)
						{
							MyUI_SceneMgr.Instance().OpenUI(104, true);
						}
						else
						{
							// Plays the death clip through the legacy Animation component,
							// stopping all other clips.
							player.transform.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_DEAD], 0.1f, PlayMode.StopAll);
							if (player.sceneJson != null && player.sceneJson.type == (int)DLD_SCENE_TYPE.DLD_SCENE_BOSS)
							{
								Transform failUI = MyUI_SceneMgr.Instance().OpenUI(91, true);
								DLDFailUI script =  failUI.GetComponent<DLDFailUI>();
								script.UpdateUIWithJson(player.sceneJson);
							}
						}
					}
					if (DLDUIManager.Instance() != null)
					{
						DLDUIManager.Instance().RefreshUI();
					}
				}
				else if (battleType == 6)
				{
					List<byte> list = new List<byte>();
					MsgContent msgc = new MsgContent((int)Net.NetMsg.MSG_C2S_DungeonMazeBattleEnd, list.Count, list.ToArray());
					Server.Instance().SendMessages(msgc);

					if (isWin != 0)
					{
                        // On a type 6 loss, a dLDIsDie of 1 opens the fail UI marked as a boss
                        // battle. Otherwise a pending scene change loads the role's scene and
                        // clears the pending flag.
                        if (player.dLDIsDie == 1)
                        {
                            player.transform.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_DEAD], 0.1f, PlayMode.StopAll);
                            Transform win_ui = MyUI_SceneMgr.Instance().OpenUI(91, true);
                            DLDFailUI script = win_ui.GetComponent<DLDFailUI>();
                            script.SetIsBossBat();
                            script.UpdateUIWithJson(player.sceneJson);
                        }
                        else if (Pve_Mgr.Instance().delay_changescene)
                        {
                            Sence_RequestServer.Instance().LoadLevel(Person_RoleInfo.Instance().sceneID);
                            Pve_Mgr.Instance().delay_changescene = false;
                        }
					}

				}

				//确保战斗结束后摄像头能定位主角位置
				if (Camera.main)
				{
					// player must have been found by this point; everything that follows, down to
					// the fight buff check, dereferences it.
					Camera.main.transform.position = player.transform.position;

					if (Home_Ctr.IsAtHome())//返回家里则仍是隐藏所有ui，以家园ui为主
					{
						Home_Ctr.Instance().gameObject.SetActive(false);
						Home_MainUI.Instance().gameObject.SetActive(true);
						MyUI_SceneMgr.Instance().DisableAllUiButChat(false, false, false);
					}
				}
			}
			else if (Home_Ctr.Instance() != null)
			{
				Home_Ctr.Instance().enterHomeCameraChange(true);
			}
			// Destroying and nulling scene is what turns later EndBattle calls into no-ops.
			Destroy(this.scene.gameObject);
			this.scene = null;
		}
		else
		{
			return;
		}
		
		player.ChaoticFightReset();

		//战斗结束恢复试炼场传送
		if (null != MainCityUIShow.Instance())
		{
			BoxCollider cad = MainCityUIShow.Instance().buttonHome.GetComponent<BoxCollider>();
			if (null != cad)
			{
				cad.enabled = true;
			}
		}
		PlayBatAnima = false;
		
		for (int i=0; i<Objs.Count; i++)
		{
			Destroy(Objs[i].gameObject);
		}
		Objs.Clear();
		
		// Removes every child of the UICamera object, not only blood bars.
		DestroyBloodBar();

		//排名变化的动态播放结束先隐藏变化
		if (MyUI_SceneMgr.Instance().HasOpened(44))
		{
			MyUI_SceneMgr.Instance().CloseUI(44);
		}
		
		// On a win, the field monster that started the fight is removed from Pve_Mgr and
		// destroyed. Unity's Destroy takes effect at the end of the frame, so reading its
		// PVE_State a few lines later still works.
		if (null != attacked_monster && isWin == 0)
		{
			if ( Pve_Mgr.Instance() != null )
			{
				Pve_Mgr.Instance().MonsterRemove(attacked_monster);
			}
			
			GameObject.Destroy(attacked_monster.gameObject);
			
			//让怪物继续走
			Pve_Mgr.Instance().EnableAllMonsters();
			attacked_monster.GetComponent<PVE_State>().enabled = false;
		}
		// This local shadows the scene field and holds the role's scene id, used to restore that
		// map's background music.
		int scene = Person_RoleInfo.Instance().sceneID;
		TeleportAndTown teleport = QJFile.Instance().GetTeleport(scene);
		if (teleport != null)
		{
			string musicName = QJFile.Instance().getMusicName((int)teleport.id);
			AudioPlayerManager.playAudioByName(musicName, AudioPlayerManager.AudioType.BackGroundType, true);
		}
		if (battleType == 1)//开启奖励界面
		{
			// When ShowEggId is -1, an empty BattleGains is created if needed before UI 12 opens.
			// Otherwise UI 62 opens only when gains exist, and it is given the stored battleRound.
			if (Daily_HeroKillReward.ShowEggId == -1)
			{
				if (battleGain == null)
				{
					battleGain = new BattleGains();
				}
				MyUI_SceneMgr.Instance().OpenUI(12, true);
				
			}
			else if (battleGain != null)
			{
				MyUI_SceneMgr.Instance().OpenUI(62, true);
				if (Daily_HeroKillReward.Instance() != null)
				{
					Daily_HeroKillReward.Instance().battleRound = battleRound;
				}
			}
			
			if (battleGain != null)
			{
				if (Person_HeadValue.Instance() != null)
				{
					Person_HeadValue.Instance().SetExperience(Person_RoleInfo.Instance().experience, Person_RoleInfo.Instance().maxExperience);
				}
			}
			else if (isWin == 1)
			{
				MyUI_SceneMgr.Instance().OpenUI(12, true);
			}

			if (isWin == 1)
			{
				ChangeStrength.autoOpen = true;
			}
		}
		else if (battleType == 2)
		{
			if (MyUI_SceneMgr.Instance())
			{
				MyUI_SceneMgr.Instance().OpenUI(67, true);	
			}
			if (null != PVP_ChallengeOther.Instance())
			{
				PVP_ChallengeOther.Instance().openType = true;
			}
			if (Person_HeadValue.Instance() != null)
			{
				Person_HeadValue.Instance().SetExperience(Person_RoleInfo.Instance().experience, Person_RoleInfo.Instance().maxExperience);
			}
		}
		else if (battleType == 3)
		{
			if (Home_Ctr.IsAtHome())//达到logic里调用stop后的场景背景音乐
			{
				AudioPlayerManager.playAudioByName("SceneBg/Home#", AudioPlayerManager.AudioType.BackGroundType, true);
			}

			if (isWin == 0)
			{
				// The capture result depends on the owner saved before the fight: beating a
				// recorded owner frees the player, and any other win captures the opponent.
				if (!IsBattleSlaveOwner())//战斗的对方不是奴主，则提示已抓为奴隶
				{
					// The dialog handlers are passed by name as strings, so renaming DoGoHome or
					// CloseSlaveDialog also requires updating these literals.
					MyUI_SceneMgr.Instance().OpenDialog(Home_PrisionCtr.slaveName + "已被你抓为奴隶\n快回家让他工作吧", gameObject, "DoGoHome", "CloseSlaveDialog", "确定", "取消", false, false);
				}
				else
				{
					MyUI_SceneMgr.Instance().OpenDialog("你已经获得自由啦!");
				}
			}
			else if (isWin == 1)
			{
				MyUI_SceneMgr.Instance().OpenDialog("你的实力不足，没能抓获" + Home_PrisionCtr.slaveName + "\n再努力一下吧");

				//抓捕战斗失败则取消引导
				CancelGuide();
			}
		}
		else if (battleType == 4)
		{
			MyUI_SceneMgr.Instance().OpenUI(82, true);

			if (BattleTopUI.Instance() != null)
			{
				BattleTopUI.Instance().AutoOpenAfterBattle();
			}
		}
		else if (battleType == 6)
		{
			// A second type 6 branch, separate from the camera block above, opens UI 12 and
			// refreshes experience only on a win.
			if (isWin == 0)
			{
				MyUI_SceneMgr.Instance().OpenUI(12, true);
				if (Person_HeadValue.Instance() != null)
				{
					Person_HeadValue.Instance().SetExperience(Person_RoleInfo.Instance().experience, Person_RoleInfo.Instance().maxExperience);
				}
			}
		}

		if (Pve_Mgr.Instance() != null && Pve_Mgr.Instance().delay_changescene)//如果战斗连续地动山摇 则可能需要延时切场景
		{
			Pve_Mgr.Instance().SetMonstersDisable();
		}
		
		if (TreasureHuntMonster)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "您即将被传送出" + ShowSceneName.Instance().label.text);
			Invoke("GetOutFromTreasure", 3f);
		}
		
		if (Home_MainUI.Instance() != null && Home_Ctr.Instance() != null && Home_Ctr.Instance().gameObject.activeSelf) //战斗结束重新开启家园按钮
		{
			Home_MainUI.Instance().gameObject.SetActive(true);
		}
		
		//Reset Battle
		Reset ();
		
		// Cleared after IsBattleSlaveOwner has used it, so SaveTempSlaveOwner has to be called
		// again before each capture battle.
		tempSlaveOwner = null;
		
		//战斗奖励
		if (!MyUI_SceneMgr.Instance ().HasOpened(12))
		{
			BattleDelayDialog.Instance().ShowDelayDialog();
		}

		Battle_FightBuff hero_fightBuff = player.gameObject.GetComponent<Battle_FightBuff>();
		if (null != hero_fightBuff)
		{
			// sign becomes true for a player without a team, or for a player who leads their team.
			bool sign = false;
			if (Team_Mgr.Instance().IsHaveTeam())
			{
				if (Team_Mgr.Instance().IsLeader())
				{
					sign = true;
				}
			}
			else
			{
				sign = true;
			}
			if (sign)
			{
			}
		}

		
		// Frees assets left unreferenced by the destroyed scene and battle objects.
		Resources.UnloadUnusedAssets();
	}
	
	public static void DestroyBloodBar()
	{
		GameObject uiCamera = GameObject.FindGameObjectWithTag ("UICamera");

		if (uiCamera == null)
			return;

		// Destroy is deferred to the end of the frame, so childCount and the child indices stay
		// valid while the loop runs.
		int size =  uiCamera.transform.childCount;
		for (int i = 0; i < size; i++)
		{
			Destroy (uiCamera.transform.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Linear search by group and slot index; returns null when no spawned object matches.
	/// </summary>
	public Transform GetBatObj(int Group, int index)
	{
		for (int i=0; i<Objs.Count; i++)
		{
			if(Objs[i].GetComponent<Battle_Obj>().ObjGroup == Group 
			   && Objs[i].GetComponent<Battle_Obj>().ObjIndex == index)
			{
				return Objs[i];
			}
		}
		return null;
	}

	//开始战斗的角色
	public void SaveSelfUnit(PlayerInfo pinfo)
	{
		Group_self.Add(pinfo);
	}
	//邻国组
	public void SaveOtherUnit(PlayerInfo pinfo)
	{
		Group_enmy.Add(pinfo);
	}

	//怪物和玩家不在一组则交换
	public bool CorrectAllUnit()
	{
		//东方永夜抄的新手剧情任务优化
		TaskData task = TaskMgr.Instance().GetTaskByTaskID(1005);
		// No swap happens while task 1005 is accepted and incomplete, or when the local role is
		// already in Group_self. In every other case, including a role found in neither list, the
		// two lists are exchanged.
		if (task != null && !task.IsComplete && task.hasAccept)
		{
			return false;
		}

		//角色在镜头右
		for (int i = 0; i < Group_self.Count; i++)
		{
			if (Group_self[i].m_id == Person_RoleInfo.Instance().Id)
			{
				return false;	
			}
		}

		//角色在镜头左则替换队伍列表成员
		List<PlayerInfo> list = Group_self;
		Group_self = Group_enmy;
		Group_enmy = list;
		return true;
	}

	public void SetBatState(bool bStart)
	{
		BatStart = bStart;
	}

	public void Reset()
	{
		Group_self.Clear();
		Group_enmy.Clear();
		QueInfos.Clear();
	}
	
	public void CamerReset()
	{
		if (battle_camera)
		{
			battle_camera.GetComponent<CameraLookAt>().Reset();
		}
	}
	
	//设置被攻击的怪物对象
	public void SetAttackedM(Transform obj)
	{
		attacked_monster = obj;
	}
	
	public void SaveBefofBatInfo(RoundInfo info)
	{
		// Rounds are played in enqueue order, so the pre-battle round must be saved before the
		// regular rounds to end up at the head.
		if (info != null) 
		{
			QueInfos.Enqueue(info);
		}
	}
	public void SaveBatInfos(RoundInfo info)
	{
		if (info != null)
			QueInfos.Enqueue(info);
	}
	
	void StartFight()
	{
		i = 0;
		stepindex = 0;
	}
	void PlayBat(AckInfo ack_info)
	{
		//播放当前动作
		Transform obj =  GetBatObj(ack_info.Group, ack_info.Index);
		// An action whose actor was never spawned is skipped silently.
		if (null != obj)
		{
			obj.GetComponent<Battle_Obj>().m_ackinfo = ack_info;
			obj.GetComponent<Battle_Obj>().ReadyForNextBat();
		}
	}
	
	//获取当前目标对象
	Transform GetTar()
	{
		if(Targets.Count > 0)
		{
			return Targets[0];
		}
		return null;
	}
	//以防万一
	public int GetHp(int ngroup, int index)
	{
		// Group 0 searches the self list and any other value searches the enemy list; -100000 is
		// returned when no unit has that index.
		if(ngroup == 0)
		{
			for(int i=0; i<Group_self.Count; i++)
			{
				if(Group_self[i].m_index == index)
				{
					return Group_self[i].m_hp;
				}
			}
		}
		else
		{
			for(int i=0; i<Group_enmy.Count; i++)
			{
				if(Group_enmy[i].m_index == index)
				{
					return Group_enmy[i].m_hp;
				}
			}
		}
		return -100000;
	}
	
	//获取队伍当前Hp
	public int GetSelfCurTotalHp()
	{
		int sumHp = 0;
		for(int i=0; i<Group_self.Count; i++)
		{
			sumHp = sumHp + Group_self[i].m_hp;
		}
		// An empty list and a side with zero total hp both return -100000, e.g. members with 0 and
		// 0 hp.
		if(sumHp == 0)
		{
			return -100000;
		}
		return sumHp;
	}
	
	public int GetEnemyCurTotalHp()
	{
		int sumHp = 0;
		for(int i=0; i<Group_enmy.Count; i++)
		{
			sumHp = sumHp + Group_enmy[i].m_hp;
		}
		if(sumHp == 0)
		{
			return -100000;
		}
		return sumHp;
	}
	
	public int GetSelfMaxTotalHp()
	{
		int sumHp = 0;
		for(int i=0; i<Group_self.Count; i++)
		{
			sumHp = sumHp + Group_self[i].m_maxHp;
		}
		if(sumHp == 0)
		{
			return -100000;
		}
		return sumHp;
	}
	
	public int GetEnemyMaxTotalHp()
	{
		int sumHp = 0;
		for(int i=0; i<Group_enmy.Count; i++)
		{
			sumHp = sumHp + Group_enmy[i].m_maxHp;
		}
		if(sumHp == 0)
		{
			return -100000;
		}
		return sumHp;
	}

	public void SetIsWin(int isWin)
	{
		this.isWin = isWin;
	}
	
	public bool GetIsWin()
	{
		if (isWin == 0)
		{
			return true;
		}
		return false;
	}

	public int getIsWin()
	{
		return isWin;
	}
	
	//获取boss, 无则为空
	public Battle_Obj GetBoss()
	{
		for (int i=0; i<Objs.Count; i++)
		{
			MonsterType mtype = QJFile.Instance().GetMonsterType(Objs[i].GetComponent<Battle_Obj>().Id);

			if (mtype != null && mtype.isElite == 1)
			{
				return Objs[i].GetComponent<Battle_Obj>();
			}
		}
		return null;
	}

	//获取Myself
	public Battle_Obj GetMyself()
	{
		for (int i=0; i<Objs.Count; i++)
		{
			if (Objs[i].GetComponent<Battle_Obj>().ObjRoleId == Person_RoleInfo.Instance().Id)
			{
				return Objs[i].GetComponent<Battle_Obj>();
			}
		}
		return null;
	}

	public PlayerInfo GetFirstEnemey()
	{
		// Returns the enemy with the smallest slot index, e.g. indices 7, 3 and 5 give the unit at
		// 3. Throws when Group_enmy is empty.
		PlayerInfo player = Group_enmy[0];

		for (int i = 1; i < Group_enmy.Count; i++)
		{
			if (Group_enmy[i].m_index < player.m_index)
			{
				player = Group_enmy[i];
			}
		}

		return player;
	}
	
	//获取自己这边最后出手的角色的坐标
	public int GetMyselfLastIndex()
	{
		// Starts at -1, so an empty group returns -1; otherwise returns the highest slot index.
		int index = -1;
		for (int i=0; i<Group_self.Count; i++)
		{
			if (Group_self[i].m_index > index)
			{
				index = Group_self[i].m_index;
			}
		}
	
		return index;
	}
	
	//获取敌方这边最后出手的角色的坐标
	public int GetEnemyLastIndex()
	{
		int index = -1;
		for (int i=0; i<Group_enmy.Count; i++)
		{
			if (Group_enmy[i].m_index > index)
			{
				index = Group_enmy[i].m_index;
			}
		}
	
		return index;
	}
	
	public void SaveTempSlaveOwner()//战斗开启前记录
	{
		tempSlaveOwner = Home_PlayerDataManage.getInstance().getSlaveOwner(Person_RoleInfo.Instance().Id);
	}
	
	private bool IsBattleSlaveOwner()
	{
		long roleId = Person_RoleInfo.Instance().Id;
		// Returns true only when a recorded owner other than the local role appears among the
		// enemies.
		if (tempSlaveOwner == null || tempSlaveOwner.ownerId == roleId)//当前无主人，或主人是主角自己(猛虎自缚)，则不是战胜奴主
		{
			return false;
		}

		for (int i = 0; i < Group_enmy.Count; i++)
		{
			if (Group_enmy[i].m_id == tempSlaveOwner.ownerId)
			{
				return true;
			}
		}

		return false;
	}
	
	//以防万一
	public int IsEnemy(long id, int group)
	{
		// Returns 1 for an id in Group_enmy under BAT_OTHER and 0 for an id in Group_self under
		// BAT_SELF. Any other id or group returns -1.
		if(group == CGlobal.BAT_OTHER)
		{
			for(int i=0; i<Group_enmy.Count; i++)
			{
				if(id == Group_enmy[i].m_id)
				{
					return 1;
				}
			}
		}
		else if(group == CGlobal.BAT_SELF)
		{
			for(int i=0; i<Group_self.Count; i++)
			{
				if(id == Group_self[i].m_id)
				{
					return 0;
				}
			}			
		}
		return -1;
	}

	public bool IsGuidingHigh()
	{
		if (battleGuideIndex == 0)
		{
			return true;
		}
		return false;
	}

	public bool IsGuidingScale()
	{
		if (battleGuideIndex == 1)
		{
			return true;
		}
		return false;
	}

	public void OpenBattleScaleGuide()
	{
		// Advances the guide from UI 53 to UI 54, using the same Z placement as the first step.
		MyUI_SceneMgr.Instance().CloseUI(53);
		Transform ui = MyUI_SceneMgr.Instance().OpenUI(54, true);
		ui.localPosition = new Vector3(ui.localPosition.x, ui.localPosition.y, 990f);
		battleGuideIndex = 1;
	}

	public void StopBattleGuide()
	{
		// Acts only while UI 54 is open, and this is the only place the deferred GoBattle starts
		// after a guide. Closing UI 53 without reaching 54 never triggers it here.
		if (MyUI_SceneMgr.Instance().HasOpened(54))
		{
			MyUI_SceneMgr.Instance().CloseUI(54);
			TimeRec = true;
			battleGuideIndex = -1;
			GoBattle();
		}
	}

    void GetOutFromTreasure()
    {
        Sence_RequestServer.Instance().SenceChange(Person_RoleInfo.Instance().lastSceneID);
    }

	void DoGoHome()
	{
		if (Home_Ctr.IsAtSelfHome())//最后位置在家里，则只是关了对话框
		{
			CloseSlaveDialog();

			if (Home_PrisionUI.Instance() != null)
			{
				Home_PrisionUI.Instance().Close();
			}
		}
		else
		{
			CreateSecondaryUI.GoHome(Person_RoleInfo.Instance().Id, Person_RoleInfo.Instance().name, -1);
		}

		MyUI_SceneMgr.Instance().CloseUI(51);
	}
	
	void CloseSlaveDialog()
	{
		if (HomeUIGuide.Instance() != null && HomeUIGuide.Instance().guideId == RalmeviaGuideButtonID.HomeJianLaoGuide)
		{
			HomeUIGuide.Instance().ShowGainGuide();
		}
	}
	
	void CancelGuide()
	{
		if (HomeUIGuide.Instance() != null && HomeUIGuide.Instance().guideId == RalmeviaGuideButtonID.HomeJianLaoGuide)
		{
			HomeUIGuide.Instance().CancelGuide();
		}
	}

	/// <summary>
	/// 切换摄像机
	/// </summary>
	public void cameraMove()
	{
		GameObject gobj = Camera.main.gameObject;
		if( null == gobj )
		{
			return ;
		}

		// The component list is taken before the battle components are added, so only the camera's
		// existing scripts are disabled and the added ones stay enabled.
		MonoBehaviour[] monos = gobj.GetComponents<MonoBehaviour>();
		for( int i = 0; i < monos.Length ; ++i )
		{
			monos[i].enabled = false;
		}
		
		AudioRuntimeParameter param = gobj.AddComponent<AudioRuntimeParameter>();
		
		BattleCameraControl cameraControlMain = gobj.AddComponent<BattleCameraControl>();
		BattleCameraControl cameraControl = scene.GetComponentInChildren<BattleCameraControl>();
		// Settings are copied from the scene's own camera rig onto components added to the main
		// camera, which then moves to the rig's position.
		GlobalFunc.ComponmentCopy(cameraControl,cameraControlMain);
		
		MySmoothFollow f2Main = gobj.AddComponent<MySmoothFollow>();
		MySmoothFollow f2 = scene.GetComponentInChildren<MySmoothFollow>();
		GlobalFunc.ComponmentCopy(f2,f2Main);
		
		
		gobj.transform.position = cameraControl.transform.position;
		
		AudioSource[] sources = gobj.GetComponents<AudioSource>();
		// Audio sources are saved before being disabled so battleEndMoveCamera can restore them.
		AudioRuntimeParameter.Instance().SaveAllAudioSource(sources);
		foreach(AudioSource as1 in sources)
		{
			if( null == as1 )
				continue;
			as1.enabled = false;
		}
	}

	/// <summary>
	/// 切换战斗摄像机.
	/// </summary>
	public void battleEndMoveCamera()
	{
		GameObject gobj = Camera.main.gameObject;
		if( null != gobj )
		{
			AudioSource[] sources = gobj.GetComponents<AudioSource>();
			// Undoes cameraMove in reverse: it restores audio, removes the added components, then
			// re-enables every MonoBehaviour. That includes any that were already disabled before
			// the battle.
			AudioRuntimeParameter.Instance().RestoreAllAudioSource(sources);
			
			AudioRuntimeParameter param =gobj.GetComponent<AudioRuntimeParameter>();
			GameObject.Destroy(param);

			BattleCameraControl cameraControlMain = gobj.GetComponent<BattleCameraControl>();
			MySmoothFollow f2Main = gobj.GetComponent<MySmoothFollow>();
			GameObject.Destroy(cameraControlMain);
			GameObject.Destroy(f2Main);
			
			MonoBehaviour[] monos = gobj.GetComponents<MonoBehaviour>();
			
			for( int i = 0; i < monos.Length ; ++i )
			{
				monos[i].enabled = true;
			}
		}
	}
	/**********************************NativeFuncions**********************************
	*********function: get alive number                *********
	*********input     : no                                   *********
	*********output   : no                                   *********
	******************************************************************************/	
	private int GetAliveCount()
	{
		int num = 0;
		for (int i=0; i<Objs.Count; i++)
		{
			// Living means Battle_Obj.GetHp() is above zero; this count sets how many actions make
			// up one displayed round.
			if (Objs[i].GetComponent<Battle_Obj>().GetHp() > 0)
			{
				num++;
			}
		}
		return num;
	}
	
	public void SetHasBeforeRound(bool ifHas)
	{
		hasBeforeRound = ifHas;
	}
	
	public void NextQuene()
	{

		// An empty queue, or a head round with no actions, leaves everything unchanged.
		if(QueInfos.Count > 0)
		{
			RoundInfo info = QueInfos.Peek();
			if (info != null)
			{
			if (info.FightInfos.Count>0)
			{
			// Drops the action that just finished. If the round still has actions, the next one is
			// handed to every object.
			info.FightInfos.RemoveAt( 0 );

			if (info.FightInfos.Count > 0)
				{
					for (int i=0; i<Objs.Count; i++)
					{
						Objs[i].GetComponent<Battle_Obj>().SetAckInfo(info.FightInfos[0]);
					}
				}
			else 
				{
					// After a finished round, the counter ticks once the action count reaches the
					// number of living combatants. For example, with 3 alive and a count of 3,
					// SumRound goes from 50 to 49 and the count restarts at 0 before being
					// incremented to 1.
					QueInfos.Dequeue();
					if(QueInfos.Count > 0)
					{
						info = QueInfos.Peek();
						if ( info!=null && info.FightInfos.Count>0)
						{
						if (curRoundAckCount >= GetAliveCount())
						{
							Battle_Scene.Instance().bat_uiscene.SetRound(--SumRound);
							curRoundAckCount = 0;
						}
						if (info.FightInfos.Count>0)
						{
						for (int i=0; i<Objs.Count; i++)
						{
							Objs[i].GetComponent<Battle_Obj>().SetAckInfo(info.FightInfos[0]);
						}}
						}
						curRoundAckCount++;
					}
					else 
					{
						//适当延迟来确保当受击者播完受击动画之后再算进死亡数量，然后退出战斗
						Invoke("EndBattle",battleEndDelay);
					}
				}
			}}
		}
	}
	
	private float battleEndDelay = 0f;
	public void SetBattleEndDelay(float delay)
	{
		// The 2-second margin is added to every requested delay, e.g. 1.5 becomes 3.5.
		battleEndDelay = delay + 2;
	}
		
	public bool AllGoback()
	{
		for(int i=0; i<Objs.Count; i++)
		{
			Battle_Obj battleObj = Objs[i].GetComponent<Battle_Obj>();
			// Unity's Vector3 comparison is approximate, so tiny drift still counts as being home.
			// Any object away from its start position, or in a state other than idle, dead or
			// returning, makes this false; an empty Objs gives true.
			if(Objs[i].position != battleObj.initpos)
			{
				return false;
			}
			if(battleObj.PlayerState != Battle_Obj.STATE_IDLE
			   &&  battleObj.PlayerState != Battle_Obj.STATE_DEAD
			   &&  battleObj.PlayerState != Battle_Obj.STATE_RETURN)
			{
				return false;
			}
		}
		return true;
	}

	public void SetBattleRound(int count)
	{
		// Stored here and handed to Daily_HeroKillReward by EndBattle in the type 1 reward path.
		battleRound = count;
	}
}
