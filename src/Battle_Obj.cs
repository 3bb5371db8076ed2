/*
 * Drives one combatant in a turn-based battle through a state machine in Update that runs every
 * frame. The combatant attacks, moves if needed, plays its skill animation, walks back to where it
 * started and then hands control back to Battle_Ctr. SetAckInfo stores the turn's AckInfo and
 * starts this sequence when the AckInfo's group and index match this object. DoOnAttack applies
 * that AckInfo's buffs, damage and hp changes to each target through the target's own Do_ methods.
 * Those methods clamp Hp and Mp, update the floating bar made by CrBlood and the scene's side
 * totals, and spawn numbers and effects. Start records the home position and rotation that the
 * return walk needs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Battle_Obj : QJBase
{
	
	public float wait = 1.0f;
	
	//QUEUE state
	//move to target object
	public static int STATE_MOVETO = 1;
	//return to init state
	public static int STATE_RETURN = 2;
	//do nothing just stand there
	public static int STATE_IDLE = 3;
	//dead
	public static int STATE_DEAD = 4;
	//attack
	public static int STATE_ACK = 5;
	//be damaged
	public static int STATE_BEDAMAGE = 6;
	//be damaged wait until stand on screen
	public static int STATE_BEDAMAGE_WAIT = 7;
	//attack object wait until stand on screen
	public static int STATE_ACK_WAIT = 8;
	//attack until end
	public static int STATE_ACK_END = 9;
	public static int STATE_NONE = 10;
	
	private const int PLAYER_ATTACK_SOUND = 3;
	
	private static int ATTACK_NEAR = 1;
	public float MoveSpeed;
	private int Group;
	
	private int Index;
	
	/// <summary>
	/// Set through ObjState and by Idle and Dead with CGlobal constants. It is separate from
	/// PlayerState, which is what Update reads.
	/// </summary>
	private int State;
	
	public int Id;

	private int AttackDamage;
	
	private long roleid;
	public string name;
	private Battle_Ctr Bat_ctr;
	
	private Quaternion initrotation;
	internal Vector3 initpos;
	
	private int pve_index;
	private bool Inbattle;
	private bool IsDead;
	private bool IsCrit;
	private FightBackInfo FbInfo;
	private int AEffectId;
	private int BEffectId;
	private int FightState;
	private int Hp;
	private int MaxHp;
	private int Mp;
	private int MaxMp;
	
	private Data_Damage damageinfo;
	private int FightCount;
	private Vector3 GroupCenter;
	
	public Vector3 EffectOffset = new Vector3(0,0,0);
	private bool IsMove;
	private Transform Tar;
	public Transform ShifaBone;
	
	public Transform anchorBottom;
	public Transform anchorMiddle;
	public Transform anchorTop;
	internal AckInfo m_ackinfo;
	internal Transform m_target;
	/// <summary>
	/// Replaced as a whole by SaveTars, which clears the list before copying the array in.
	/// </summary>
	private List<Transform> Target = new List<Transform>();
	private float TimeDamage;
	private float TimeAck;
	private float InvokeTime;
	/// <summary>
	/// The state that Update switches on each frame. Other Battle_Obj instances also write it when
	/// they hit this one, setting it to STATE_BEDAMAGE_WAIT.
	/// </summary>
	internal int PlayerState = STATE_IDLE;
	private bool ToNext;
	private bool isdead;
	private bool isacked;
	
	private MonsterType monster;
	
	private bool BatListen;
	private bool ReturnListen;
	private Skill skill;
	private Transform AckTarget;
	
	/// <summary>
	/// Floating UI bar returned by UIFollow in CrBlood. It stays null if no UIFollow existed at
	/// that time, so most uses check it first.
	/// </summary>
	private Transform blood;
	private Transform MoveTarget;
	/// <summary>
	/// The AckInfo from the latest SetAckInfo call. It is stored even when this object is not the
	/// actor, because EffectPlay and AttackEffect look up the skill from it.
	/// </summary>
	private AckInfo cur_info;
	
	/// <summary>
	/// Spawned buff effect objects, parented to this transform, with at most one per buff effect
	/// name.
	/// </summary>
	private List<Transform> Buffs = new List<Transform>();
	
	
	
	public void SetFightState (int state){
		FightState = state;
	}
	
	public void SetHpChange (int change){
		Hp += change;
	}
	
	public int GetHp(){
		return Hp;
	}
	
	public void SetCurHp (int hp){
		Hp = hp;
	}
	
	public void SetMaxHp (int hp){
		MaxHp = hp;
	}
	
	public void SetMpChange (int change){
		// Assigns Mp directly instead of adding to it, unlike SetHpChange.
		Mp = change;
	}
	
	public void SetMaxMp (int mp){
		// Setting the maximum also refills Mp to that maximum.
		MaxMp = mp;
		Mp = mp;
	}
	public void SetDamageInfo(Data_Damage info){
		damageinfo = info;
	}
	
	public void SaveTars(Transform[] tars){
		Target.Clear();
		Target.AddRange(tars);
	}
	
	public void SetGroupCenter(Vector3 pos){
		GroupCenter = pos;
	}
	public Vector3 GetGroupCenter(){
		return GroupCenter;
	}
 
	/// <summary>
	/// Applies one damage entry to this object. Damage is added to Hp, so a negative value hurts
	/// and a positive value heals. A hit plays a hurt voice, clamps Hp to the range 0 to MaxHp and
	/// handles death at 0. It then refreshes the bar and the side total and shows a number, or the
	/// "baoji" text if the hit is a crit. A miss only shows the "shanbi" text.
	/// </summary>
	private void Do_Damage(Data_Damage info){
		
		// 1 hit 0 miss
		if (info.Hit == 1){
			
			string sound_name = null;
			// Ids 1 to 4 pick a voice line; Random.Range with ints excludes its upper bound, so
			// the suffix is 1, 2 or 3, giving names such as "PlayerVoice/SL_beattack02". Any other
			// Id uses the monster's sound if SetMonster supplied one.
			switch (Id){
			case 1:
				sound_name = "PlayerVoice/SL_beattack0" + UnityEngine.Random.Range(1, 4);
				break;
			case 2:
				sound_name = "PlayerVoice/BH_beattack0" + UnityEngine.Random.Range(1, 4);
				break;
			case 3:
				sound_name = "PlayerVoice/PL_beattack0" + UnityEngine.Random.Range(1, 4);
				break;
			case 4:
				sound_name = "PlayerVoice/ZN_beattack0" + UnityEngine.Random.Range(1, 4);
				break;
			default:
				if(monster != null)
				{
					sound_name = "MonsterVoice/"+monster.beattackSound;
				}
				break;
			}
			
			if(sound_name != null)
			{
				AudioPlayerManager.playAudioByName(sound_name, AudioPlayerManager.AudioType.EffectType, false);
			}
			
			//change hp
			int curHp = Hp;
			Hp += info.Damage;
			
			
			if (Hp > MaxHp){
				Hp = MaxHp;
			}
			
			else if (Hp <= 0){
				Hp = 0;
				PlayerState = STATE_DEAD;
				animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_DEAD]);
				// The bar exists only if CrBlood created it.
				if (null != blood){
					blood.GetComponent<ShowDifBar>().GoDisappear();
				}
				RemoveAllBuff();
			}
			
			// Everything below needs the scene's camera and UI, so outside a battle scene only Hp
			// and death are updated.
			if (Battle_Scene.Instance() == null) {
	            return;
	        }
			
			//set blood state
			if (null != blood){
			    // Bar fill is the Hp fraction; for example, 30 out of 120 gives 0.25.
			    blood.GetComponent<UIPosConvert>().BarBlood.GetComponent<ProgressAnim>().CurValue = (float)Hp/(float)MaxHp;
				
				//change the left and right side of blood
				int blood_type = Battle_Ctr.Instance().IsEnemy(ObjRoleId, Group);
				// IsEnemy returns 0 for this side, 1 for the other side and -1 for neither. The
				// delta passed on is the real change after clamping: at 90/100 a heal of +30
				// reports 10, and at 20 Hp a hit of -50 reports -20.
				switch (blood_type){
					//self 
					case 0:
						BloodValueProgress temp_bloodvaluleue_self=Battle_Scene.Instance().bat_uiscene.transform.GetComponent<BloodValueProgress>();
						if(Hp==MaxHp)
						{
							temp_bloodvaluleue_self.ChangeSelfBloodValue(MaxHp-curHp);
						}
						else if(Hp==0)
						{
							temp_bloodvaluleue_self.ChangeSelfBloodValue(-curHp);
						}
						else
						{
							temp_bloodvaluleue_self.ChangeSelfBloodValue(info.Damage);
						}
						
					    break;
					//enemy
					case 1:
					    BloodValueProgress temp_bloodvalue_enemy=Battle_Scene.Instance().bat_uiscene.transform.GetComponent<BloodValueProgress>();
						if(Hp==MaxHp)
						{
							temp_bloodvalue_enemy.ChangeEnemyBloodValue(MaxHp-curHp);
						}
						else if(Hp==0)
						{
							temp_bloodvalue_enemy.ChangeEnemyBloodValue(-curHp);
						}
						else
						{
							temp_bloodvalue_enemy.ChangeEnemyBloodValue(info.Damage);
						}
						// Only enemy hits also put this object's name into the scene UI.
						Battle_Scene.Instance().bat_uiscene.ChangeEnemeyName(this.name);
					    break;
					//error type
					case -1:
					    break;
				}
			}
			
			 //crit
			if (info.Crit == 1){
				// The text goes toward the screen side the unit stands on: false when the unit is
				// left of the screen's center, true when it is to the right.
				if ((Battle_Scene.Instance().m_camera.WorldToScreenPoint(transform.position).x < (Screen.width/2)))
				{
					MyUI_SceneMgr.Instance().BatStrShow("baoji", transform.position,false,info.Damage);
				}
				else
				{
					MyUI_SceneMgr.Instance().BatStrShow("baoji", transform.position,true,info.Damage);
				}
			}
			
			//hp change
			else{
				if ((Battle_Scene.Instance().m_camera.WorldToScreenPoint(transform.position).x < (Screen.width/2)))
				{
					MyUI_SceneMgr.Instance().BatNumShow(info.Damage, transform.position,false);
				}
				else
				{
					MyUI_SceneMgr.Instance().BatNumShow(info.Damage, transform.position,true);
				}
			}
		}
		//miss
		else{
			if ((Battle_Scene.Instance().m_camera.WorldToScreenPoint(transform.position).x < (Screen.width/2)))
			{
				MyUI_SceneMgr.Instance().BatStrShow("shanbi", transform.position,false,0);
			}
			else
			{
				MyUI_SceneMgr.Instance().BatStrShow("shanbi", transform.position,true,0);
			}
		}
	}
	
	/// <summary>
	/// Same Hp clamping, death handling, bar and side-total updates as Do_Damage, but with no hit,
	/// miss or crit check. There is also no voice and no enemy name update, and the raw hp_change
	/// is always shown as a number.
	/// </summary>
	private void Do_HpChange(int hp_change){
		int curpHp=Hp;
		Hp += hp_change;
		if (Hp > MaxHp){
			Hp = MaxHp;
		}
		
		else if (Hp <= 0){
			Hp = 0;
			PlayerState = STATE_DEAD;
			animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_DEAD]);
			if (null != blood){
				blood.GetComponent<ShowDifBar>().GoDisappear();
			}
			RemoveAllBuff();
		}
		if (Battle_Scene.Instance() == null) {
            return;
        }
		
		//set blood state
		if (null != blood){
		    blood.GetComponent<UIPosConvert>().BarBlood.GetComponent<ProgressAnim>().CurValue = (float)Hp/(float)MaxHp;
			
			//change the left and right side of blood
			int blood_type = Battle_Ctr.Instance().IsEnemy(ObjRoleId, Group);
			switch (blood_type){
				
				//self 
				case 0:
					BloodValueProgress temp_bloodvalue_self=Battle_Scene.Instance().bat_uiscene.transform.GetComponent<BloodValueProgress>();
					if(Hp==MaxHp)
					{
						temp_bloodvalue_self.ChangeSelfBloodValue(MaxHp-curpHp);
					}
					else if(Hp==0)
					{
						temp_bloodvalue_self.ChangeSelfBloodValue(-curpHp);
					}
					else
					{
						temp_bloodvalue_self.ChangeSelfBloodValue(hp_change);
					}
				    break;
				//enemy
				case 1:
				     BloodValueProgress temp_bloodvalue_enemy=Battle_Scene.Instance().bat_uiscene.transform.GetComponent<BloodValueProgress>();
					if(Hp==MaxHp)
					{
						temp_bloodvalue_enemy.ChangeEnemyBloodValue(MaxHp-curpHp);
					}
					else if(Hp==0)
					{
						temp_bloodvalue_enemy.ChangeEnemyBloodValue(-curpHp);
					}
					else
					{
						temp_bloodvalue_enemy.ChangeEnemyBloodValue(hp_change);
					}
				    break;
				//error type
				case -1:
				    break;
			}
		}
		//hp change
		if ((Battle_Scene.Instance().m_camera.WorldToScreenPoint(transform.position).x < (Screen.width/2)))
		{
			MyUI_SceneMgr.Instance().BatNumShow(hp_change, transform.position,false);
		}
		else
		{
			MyUI_SceneMgr.Instance().BatNumShow(hp_change, transform.position,true);
		}
	}
	
	/// <summary>
	/// Clamps Mp to the range 0 to MaxMp. It touches no bar, and only shows the change as a number
	/// with the extra flag set to false.
	/// </summary>
	private void Do_MpChange(int mp_change){
		Mp += mp_change;
		if (Mp > MaxMp){
			Mp = MaxMp;
		}
		
		else if (Mp <= 0){
			Mp = 0;
		}
		if (Battle_Scene.Instance() == null) {
            return;
        }
		if ((Battle_Scene.Instance().m_camera.WorldToScreenPoint(transform.position).x < (Screen.width/2)))
		{
			MyUI_SceneMgr.Instance().BatNumShow(mp_change, transform.position,false,false);
		}
		else
		{
			MyUI_SceneMgr.Instance().BatNumShow(mp_change, transform.position,false,true);
		}
	}
	
	private GameObject GetBuffPrefab(string name)
	{
		string path = "EBuff/" + name;
		GameObject obj= Resources.Load(path, typeof(GameObject)) as GameObject;
		return obj;
	}
	
	/// <summary>
	/// Looks up the buff and ignores it if an effect object with the same EffectName is already
	/// attached, so repeated adds neither stack nor add a second icon. The prefab is spawned at the
	/// anchor its Battle_Buff names and parented here so it follows this object. The bar icon is
	/// added even when no prefab loads.
	/// </summary>
	private void Do_AddBuff(int buff){
		
		Buff buff_info = QJFile.Instance().GetBuff (buff);
		if(buff_info == null)
		{
			return;
		}
		//second add buff
		for(int i=0; i<Buffs.Count; i++)
		{
			if(Buffs[i].GetComponent<Battle_Buff>().BuffName == buff_info.EffectName)
			{
				return;
			}
		}
		GameObject obj_buff = GetBuffPrefab(buff_info.EffectName);
		if(null != obj_buff)
		{
			Transform obj = Transform.Instantiate(obj_buff.transform, 
												GetCreateAnchor(obj_buff.GetComponent<Battle_Buff>().createPos).position,
												GetEffectRotation()) as Transform;
			if(null != obj)
			{						
				obj.parent = transform;
				Buffs.Add(obj);
			}
		}
		blood.GetComponent<BuffShowCtr>().AddBuff(buff_info.IconId, buff_info.buffEffect);
	}
	
	/// <summary>
	/// Removes the bar icon first, then destroys only the first attached effect whose name matches,
	/// because of the break.
	/// </summary>
	private void Do_RemoveBuff(int buff){
		
		Buff buff_info = QJFile.Instance().GetBuff (buff);
		if(buff_info == null)
		{
			return;
		}
		
		blood.GetComponent<BuffShowCtr>().RemoveBuff(buff_info.IconId, buff_info.buffEffect);
		
		for(int i=0; i<Buffs.Count; i++)
		{
			if(Buffs[i].GetComponent<Battle_Buff>().BuffName == buff_info.EffectName)
			{
				Transform temp_obj=Buffs[i];
				Buffs.RemoveAt(i);
				Destroy(temp_obj.gameObject);
				break;
			}
		}
	}
	
	private void RemoveAllBuff()
	{
		// Walks backward so RemoveAt never shifts an entry that has not been visited yet.
		for(int i=Buffs.Count-1; i>=0; i--)
		{
			Transform temp_obj=Buffs[i];
			Buffs.RemoveAt(i);
			Destroy(temp_obj.gameObject);
		}
	}
	
	//when attack, call
	private void OnAttack(string Ids)
	{
		
		// An attached, single-target effect is spawned here and given every damage target. It
		// returns before DoOnAttack, so in that case this call does not apply the AckInfo's
		// results. Every other effect type falls through to DoOnAttack, and EffectPlay on each
		// target spawns it.
		Transform NEffect = GetEffectPrefab(skill.BAEffect) as Transform;
		if (NEffect){
			Battle_Effect EffectScript = NEffect.GetComponent<Battle_Effect>();
			if (EffectScript && EffectScript.IsAttach && !EffectScript.Qungong){
				Transform clone=Transform.Instantiate(NEffect, GetCreateAnchor(EffectScript.createPos).position
											, GetEffectRotation()) as Transform;
				EffectScript = clone.GetComponent<Battle_Effect>();
				// The battle end waits for the effect's DestroyTime.
				Battle_Ctr.Instance().SetBattleEndDelay(EffectScript.DestroyTime);
				
				EffectScript.InvokeEffect();
				
				for (int i=0;i<cur_info.Damages.Count;i++)
				{
					Data_Damage cur_item=cur_info.Damages[i];
					
					Transform cur_obj = Battle_Ctr.Instance().GetBatObj(cur_item.m_group,cur_item.m_index);
					if (null != cur_obj){
						
						EffectScript.SetTarget(gameObject, cur_obj, GetCreateAnchor(EffectScript.createPos).position);
					}
				}
				
				return;
			}
		}
		
		DoOnAttack ();
		
	}
	
	//when attack, do
	public void DoOnAttack()
	{
		bool isanim = false;
		
		for (int i=0;i<cur_info.AddBuffs.Count;i++)
		{
			Data_Abuff cur_item=cur_info.AddBuffs[i];
			
			Transform cur_obj = Battle_Ctr.Instance().GetBatObj(cur_item.m_group,cur_item.m_index);
			Battle_Obj objcontrol = cur_obj.GetComponent<Battle_Obj>();
			objcontrol.Do_AddBuff(cur_item.m_value);
			objcontrol.EffectPlay();
			
			// A buff only makes a target flinch when the target is on the other group and not
			// dead.
			if(Group != objcontrol.Group && objcontrol.PlayerState != STATE_DEAD ){
				cur_obj.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_BEATTACK]);
				objcontrol.PlayerState = STATE_BEDAMAGE_WAIT;
			}
			isanim = true;
		}
		
		for (int i=0;i<cur_info.RemoveBuffs.Count;i++)
		{
			Data_Rbuff cur_item=cur_info.RemoveBuffs[i];
			
			Battle_Obj cur_obj = Battle_Ctr.Instance().GetBatObj (cur_item.m_group,cur_item.m_index).GetComponent<Battle_Obj>();
			cur_obj.Do_RemoveBuff(cur_item.m_value);
		}
		
		//Damages play
		for (int i=0;i<cur_info.Damages.Count;i++)
		{
			Data_Damage cur_item=cur_info.Damages[i];
			
			
			Transform cur_obj = Battle_Ctr.Instance().GetBatObj(cur_item.m_group,cur_item.m_index);
			if (null != cur_obj){
				Battle_Obj objcontrol = cur_obj.GetComponent<Battle_Obj>();
				objcontrol.Do_Damage(cur_item);
				objcontrol.EffectPlay();
				
				isanim = true;
				
				// The dead check runs after Do_Damage, so a killing hit leaves the target in
				// STATE_DEAD instead of the flinch wait.
				if(cur_item.Hit == 1 && objcontrol.PlayerState != STATE_DEAD ){
					cur_obj.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_BEATTACK]);
					objcontrol.PlayerState = STATE_BEDAMAGE_WAIT;
				}
				
			}
		}
		
		
		for (int i=0;i<cur_info.Hps.Count;i++)
		{
			Data_Hp cur_item=cur_info.Hps[i];
			
			
			Transform cur_obj = Battle_Ctr.Instance().GetBatObj (cur_item.m_group,cur_item.m_index);
			Battle_Obj objcontrol = cur_obj.GetComponent<Battle_Obj>();
			objcontrol.Do_HpChange (cur_item.m_value);
			
			// isanim stops a second EffectPlay on a target that already got one in this loop.
			// Without buffs or damage and with an Id other than 7, each hp target gets exactly one
			// effect from the check below.
			if(cur_info.Id == 7)
			{
				objcontrol.EffectPlay();
				
				isanim = true;
			}
			
			if (!isanim)
			{
				objcontrol.EffectPlay();
			}
		}
	}
	
	
	private void AckNext(){
	}
	
	
	private void Update(){
		
		//idle 
		if(PlayerState == STATE_IDLE){
			
			
			if (Hp > 0){
				animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE]);
			}
		}
		
		//be damaged
		else if(PlayerState == STATE_BEDAMAGE){
			
			if(animation.IsPlaying(CGlobal.ANIMA_NAME[CGlobal.ANIMA_BEATTACK]) == false){
				
				PlayerState = STATE_IDLE;
			}
		}
		
		else if(PlayerState == STATE_BEDAMAGE_WAIT){
			
			if(animation.IsPlaying(CGlobal.ANIMA_NAME[CGlobal.ANIMA_BEATTACK]) == true){
				
				PlayerState = STATE_BEDAMAGE;
			}
		}
		
		else if (PlayerState == STATE_RETURN){
			
			//move back to the init position, then restore the init direction
			if(initpos != transform.position)
			{
				transform.LookAt(initpos);
				transform.position = Vector3.MoveTowards(transform.position, initpos, Time.deltaTime * MoveSpeed);
				//moving back animation
				AnimaPlay.PlayAnima(CGlobal.ANIMA_RUN,animation);
			}
			else
			{
				transform.rotation=initrotation;
				if (Battle_Ctr.Instance().AllGoback()){
					PlayerState = STATE_IDLE;
					Battle_Ctr.Instance().NextQuene();
				}
			}
		}
		
		else if (PlayerState == STATE_MOVETO){
			if (null != MoveTarget){
				if (!collider.bounds.Intersects(MoveTarget.collider.bounds)){
					transform.position = Vector3.MoveTowards(transform.position, MoveTarget.position, Time.deltaTime * MoveSpeed);
					animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_RUN]);
					
					return;
				}
			}
			
			//stop moving and start attack anim
			animation.Stop ();
			SkillPlay (cur_info.Id, skill);
			
		}
		
		else if (PlayerState == STATE_DEAD){
			return;
		}
		
		//start attack and wait until attack is over
		else if (PlayerState == STATE_ACK){
			
			skill = QJFile.Instance().GetSkillInfo(cur_info.Id);
			if (skill != null){
				
				//if near attack, move first
				if (skill.Attack_type == CGlobal.ATTACK_NEAR){
					//get target
					if(cur_info.Damages.Count > 0){
						Data_Damage cur_item = cur_info.Damages[0];
						MoveTarget = Battle_Ctr.Instance().GetBatObj(cur_item.m_group, cur_item.m_index);
					}
					else if(cur_info.Hps.Count > 0){
						for(int i=0;i<cur_info.Hps.Count;i++)
						{
							Data_Hp cur_item=cur_info.Hps[i];
							//check if himself,  then move next
							MoveTarget = Battle_Ctr.Instance().GetBatObj(cur_item.m_group, cur_item.m_index);
							if(MoveTarget != transform)
							{
								break;
							}
							
						}
					}
					//moving
					PlayerState = STATE_MOVETO;
					
				}
				//no need to move, play attack anim directly
				else {
                    SkillPlay(cur_info.Id, skill);
                }
            } else {
                if (cur_info.Hps.Count > 0) {
                    Data_Hp cur_item = cur_info.Hps[0];
                    Do_HpChange(cur_item.m_value);

                }
				
				if (cur_info.RemoveBuffs.Count > 0) {
                    Data_Rbuff cur_item = cur_info.RemoveBuffs[0];
                    Do_RemoveBuff(cur_item.m_value);

                }
				//set back
				PlayerState = STATE_RETURN;
			}
		}
		else if (PlayerState == STATE_ACK_WAIT){
			//attack anim is beginning
			if (animation.IsPlaying(skill.SkillAnim)){
				PlayerState = STATE_ACK_END;
			}
		}
		//attack anim is end, set return and the return to the original position
		else if (PlayerState == STATE_ACK_END){
			//attack anim is end
			if (!animation.IsPlaying(skill.SkillAnim)){
				PlayerState = STATE_RETURN;
			}
		}
	}
	
	
	/// <summary>
	/// Starts the skill clip on layer 1, above the base-layer clips such as idle and run, and plays
	/// it once so that its end can be detected. It also shows the skill's name and leaves the
	/// object in STATE_ACK_WAIT.
	/// </summary>
	private void SkillPlay (int id, Skill cur_skill){
		
		animation.CrossFade(cur_skill.SkillAnim);
		
		skillmove(cur_skill.id);
		
		animation[cur_skill.SkillAnim].wrapMode = WrapMode.Once;
		animation[cur_skill.SkillAnim].layer = 1;
		PlayerState = STATE_ACK_WAIT;
	}

	
	
	/// <summary>
	/// Resets the per-turn flags and goes back to idle, unless the object is dead.
	/// </summary>
	void ReadyNext (){
		if (STATE_DEAD != PlayerState){
			PlayerState = STATE_IDLE;
		}
		BatListen = true;
		ReturnListen = true;
		isacked = false;
	}
	
	//skill effect name to show in bottom left or right
	void skillmove (int skill_id)
	{
		if (Battle_Scene.Instance() == null) {
	        return;
	    }
		//not attack or hurt
		if(skill_id != 1000 && skill_id != 1001) { 
			Skill temp_skill = QJFile.Instance().GetSkillInfo (skill_id);
			if(null != temp_skill){
				//left
				if(Group == 0) {
					Battle_Scene.Instance().bat_uiscene.SkillLeft (skill_id, temp_skill.skillName);
				}
				else{
					Battle_Scene.Instance().bat_uiscene.SkillRight (skill_id, temp_skill.skillName);
				}
			}
		}
	}
	
	void DoIdle(){
		if (STATE_DEAD != PlayerState){
			animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE]);
		}
	}
	
	void DoEnd(){
		if (STATE_DEAD != PlayerState){
			animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE]);
		}
	}
	
	/// <summary>
	/// The bar belongs to the UIFollow hierarchy, not to this object, so it is destroyed by hand
	/// here along with any buff objects that remain.
	/// </summary>
	private void OnDestroy() {
		if(null != blood)
		{
			Destroy(blood.gameObject);
		}
		for(int i = Buffs.Count-1; i>=0; i--){
			if(null != Buffs[i])
				Destroy(Buffs[i].gameObject);
		}
		Buffs.Clear();
    }
	
	
	private UnityEngine.Object GetEffectPrefab(string id){
		string path = "Effect/" + id;
		UnityEngine.Object obj = Resources.Load(path, typeof(Transform));
		return obj; 
	}
	
	//play from anim
	private void AttackEffect(){
		// Plays the attack voice for Ids 1 to 4, in the same way as the hurt voices. Other objects
		// use the monster's attack sound only for skills 1000 and 1001. The skill's own sound
		// always plays afterward.
		skill = QJFile.Instance().GetSkillInfo(cur_info.Id);
		string attack_sound_name = null;
		switch (Id){
			case 1:
				attack_sound_name += "PlayerVoice/SL_attack0" + UnityEngine.Random.Range(1, 4);
				break;
			case 2:
				attack_sound_name += "PlayerVoice/BH_attack0" + UnityEngine.Random.Range(1, 4);
				break;
			case 3:
				attack_sound_name += "PlayerVoice/PL_attack0" + UnityEngine.Random.Range(1, 4);
				break;
			case 4:
				attack_sound_name += "PlayerVoice/ZN_attack0" + UnityEngine.Random.Range(1, 4);
				break;
			default:
				//monster
				if(skill.id == 1000 || skill.id == 1001)
				{
					if(monster != null)
					{
						attack_sound_name = "MonsterVoice/"+monster.attackSound;
					}
				}
				
				break;
		}
		
		if(attack_sound_name != null)
		{
			AudioPlayerManager.playAudioByName(attack_sound_name, AudioPlayerManager.AudioType.EffectType, false);
		}
		//play skill sound
		AudioPlayerManager.playAudioByName("Snd_Skill/"+skill.effectSound,AudioPlayerManager.AudioType.EffectType, false);
	}
	
	//play from anim
	private void BeAttackEffect(){
	}
	
	//play effect
	private void EffectPlay(){
		
		skill = QJFile.Instance().GetSkillInfo(cur_info.Id);
		if(skill == null){
			return;
		}
		UnityEngine.Object NEffect = GetEffectPrefab(skill.BAEffect);
		if(null == NEffect){
			return;
		}
		
		Transform temp_transobj=NEffect as Transform;
		if (temp_transobj)
		{
			Battle_Effect EffectScript = temp_transobj.GetComponent<Battle_Effect>();
			if(null != EffectScript)
			{
				if (EffectScript.IsAttach){
					return;
				}
	            Battle_Ctr.Instance().SetBattleEndDelay(0);
	            if (EffectScript.Qungong) {
	                Vector3 center = Battle_Ctr.Instance().GetCenterPos(Group);
	                Transform clone = Transform.Instantiate(NEffect, center, GetEffectRotation()) as Transform;
	                clone.GetComponent<Battle_Effect>().InvokeEffect();
	            } else {
	                Transform clone = Transform.Instantiate(NEffect, 
													GetCreateAnchor(EffectScript.createPos).position, 
													GetEffectRotation()) as Transform;
	                clone.GetComponent<Battle_Effect>().InvokeEffect();
	            }
			}
		}
	}
	
	/// <summary>
	/// Group 0 effects are turned 180 degrees about Y; every other group uses the identity
	/// rotation.
	/// </summary>
	private Quaternion GetEffectRotation(){
		Quaternion rotation = Quaternion.identity;
		if(Group==0)
		{
			rotation = Quaternion.Euler(0, 180, 0);
		}
		return rotation;
	}
	

	//create blood bar
	public void CrBlood(int type, float sliderValue){
		if(null == UIFollow.Instance())
			return;
		
		blood = UIFollow.Instance().CrFollowUI(transform);
		
		blood.GetComponent<UIPosConvert>().Name.text = this.name;
		
		blood.GetComponent<ShowDifBar>().ShowBar(type);
		
		ProgressAnim temp_proanim=blood.GetComponent<UIPosConvert>().BarBlood.GetComponent<ProgressAnim>();
		temp_proanim.progress.sliderValue = sliderValue;
		temp_proanim.CurValue =  sliderValue;
	}
	
	
	public int ObjGroup{
		get {    
			return  Group;   
		}
		set {    
			Group = value;  
		}     
	}
	
	public int ObjIndex{
		get{
			return Index;
		}	
		set{
			Index = value;
		}
	}
	
	public int ObjState{
		get {    
			return  State;   
		}
		set {    
			State = value;  
		}     
	}
	
	public int ObjAttackDamage{
		get {    
			return  AttackDamage;   
		}
		set {    
			AttackDamage = value;  
		}     
	}
	
	public long ObjRoleId{
		get {    
			return  roleid;   
		}
		set {    
			roleid = value;  
		}     
	}
	
	public string ObjName{
		get {    
			return name;   
		}
		set {    
			name = value;  
		}
	}
	
	public bool ObjInBattle{
		get{
			return Inbattle;
		}
		set{
			Inbattle = value;
		}
	}
	
	public bool ObjDead{
		get{
			return IsDead;
		}
		set{
			IsDead = value;
		}
	}
	
	public bool ObjCrit{
		get {    
			return  IsCrit;   
		}
		set {    
			IsCrit = value;  
		}     
	}
	
	//set index
	public void SetPveIndex(int index){
		pve_index = index;
	}
	
	//get index
	public int GetPveIndex(){
		return pve_index;
	}
	
	public void SaveEffectId(int id){
		
	}
	
	//idle status
	public void Idle(){
		State = CGlobal.STATE_IDLE;
		if (animation){
			animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE]);
		}
	}
	//dead status
	public void Dead(){
		State = CGlobal.STATE_DEAD;
		if (animation){
			animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_DEAD]);
		}	
	}

	
	/// <summary>
	/// The saved position and rotation are the home that STATE_RETURN walks back to. Playing the
	/// hurt and death clips once is what lets the IsPlaying checks in Update see them end.
	/// </summary>
	void Start(){
		//save init rotation
		initrotation = transform.rotation;
		
		initpos = transform.position;
		
		animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_BEATTACK]].wrapMode = WrapMode.Once;
		animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_DEAD]].wrapMode = WrapMode.Once;
		animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_SKILLENEMY]].wrapMode = WrapMode.Once;
		animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_SKILLFRIENT]].wrapMode = WrapMode.Once;
	}
	
	
	public void Clear ()
	{
		damageinfo = null;
	}

	
	public void ReadyForNextBat(){
		//check now is attack or return
		BatNext ();
	}
	
	
	//next attack
	private void BatNext (){
		//check if dead
		if (STATE_DEAD != PlayerState){
			PlayerState = STATE_ACK;
		}
		//dead immediatly
		else{
			m_ackinfo.PlayEnd = true;
			Battle_Ctr.Instance().NextStep();
		}
	}
	
	//set next attack info
	public void SetAckInfo (AckInfo info){
		
		cur_info = info;
		if (cur_info != null && cur_info.Group == Group && cur_info.Index == Index){
			PlayerState = STATE_ACK;
		}
	}
	
	public void SetMonster (MonsterType monster){
		this.monster = monster;
	}
	
	/// <summary>
	/// Any anchor value outside Bottom, Middle and Top yields null.
	/// </summary>
	private Transform GetCreateAnchor(Battle_Effect.CreateAnchor anchor)
	{
		switch(anchor)
		{
		case Battle_Effect.CreateAnchor.Bottom:
			return anchorBottom;
		case Battle_Effect.CreateAnchor.Middle:
			return anchorMiddle;
		case Battle_Effect.CreateAnchor.Top:
			return anchorTop;
		}
		return null;
	}
}
