/*
 * Listens for server messages and sends each content to a handler chosen by its message id. A
 * battle packet (401) is read field by field from the shared ReadData reader into units, rounds,
 * win state and gains on Battle_Ctr, and then the scene is created. If a battle is still loaded,
 * that battle is ended and the same message is replayed after a delay. Message 424 updates the
 * level and win/fail counts of known players. In the editor the raw packet and a text log are
 * written under dataPath.
 */
using UnityEngine;
using System.Collections.Generic;

public class Battle_Server : QJBase
{
	Server m_server;
	public Battle_Ctr b_ctr;

	AckInfo ack_info;
	/// <summary>
	/// Digit table for toHex; index 0–15 gives that hex digit.
	/// </summary>
	string[] HEX_DICT = {"0", "1", "2", "3", "4", "5", "6", "7",
					     "8", "9", "A", "B", "C", "D", "E", "F"}; 
	
	/// <summary>
	/// Text log built up by startBattle and ReadBatInof; in the editor it is written to
	/// BattleLog.txt.
	/// </summary>
	string ss = string.Empty;
	/// <summary>
	/// Set from CorrectAllUnit; when true, every side value read from the stream is flipped 0↔1 and
	/// the win state is inverted.
	/// </summary>
	bool exchangePos = false;
	bool isEditor = false;
	string path;

	Msg NewMsg = null;

	/// <summary>
	/// Subscribes OnRevMsg to the Server component on the object tagged Server; OnDestroy removes
	/// the subscription.
	/// </summary>
	void Start()
	{
		m_server = GameObject.FindWithTag("Server").GetComponent<Server>();
		m_server.OnRev += OnRevMsg;
		isEditor = Application.isEditor;
		path = Application.dataPath; 
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.F12))
		{
		}
	}
	
	Msg testmsg = new Msg();
	/// <summary>
	/// Handles each content of the message in turn; an exception in one content is logged and the
	/// loop goes on with the next.
	/// </summary>
	private void OnRevMsg(Msg msg)
	{
		for (int i = 0; i < msg.msg_content.Count; i++)
		{
			try
			{
				switch (msg.msg_content[i].Msg_Id)
				{
				case 401:					//发送战斗数据
					// The player state is set before either branch, so it applies whether the
					// battle starts now or later.
					GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().Mystate = CGlobal.STATE_ATTACK;
					// A non-empty own group means a battle is still loaded: the message is stored,
					// the battle ended, and ReadyFight scheduled once after 2 s unless already
					// pending, so repeated 401s share one timer and the latest message replaces
					// NewMsg.
					if(Battle_Ctr.Instance().Group_self.Count != 0)
					{
						NewMsg = msg;
						Battle_Ctr.Instance().EndBattle();
						if(!IsInvoking("ReadyFight"))
							Invoke("ReadyFight",2f);
					}
					else
					{
						testmsg = msg;
						startBattle(msg.msg_content[i].Msg_Content);
					}
					break;
				case 422:
					ReceivedDLDEnd(msg.msg_content[i].Msg_Content);
					break;
				case 424:
					ChangeDLDWinFailCount(msg.msg_content[i].Msg_Content);
					break;
				}
			}
			catch
			{
				QJ_Log.Instance().QJDebugLog("Battle Msg Error!!!");
			}
		}
	}

	/// <summary>
	/// Replays the stored message only once the own group has been cleared; the whole message is
	/// dispatched again, so every content in it is handled a second time. If the group is still
	/// filled, NewMsg stays stored and no new timer is set.
	/// </summary>
	void ReadyFight()
	{
		if(NewMsg != null && Battle_Ctr.Instance().Group_self.Count <= 0)
		{
			OnRevMsg(NewMsg);
			NewMsg = null;
			CancelInvoke("ReadyFight");
		}
	}

	public void SendMsg(MsgContent msg)
	{
		m_server.SendMessages(msg);
	}
	
	/// <summary>
	/// Parses a battle packet strictly in wire order; every read advances the shared reader, so
	/// adding, removing or reordering a read shifts every later field. Only the intro-0 branch
	/// reads units, rounds and gains and builds the scene.
	/// </summary>
	public void startBattle(byte[] message)
	{
		PVE_State.readyBattle = false;
		
		// Loads the payload into the reader; this must come before any Read call below.
		ReadData.Singleton().ChangeMessage(message);
		// In the editor the raw bytes are dumped as spaced hex, e.g. bytes 0x01 0xAF become "01 AF
		// ". ss is also reset here, so the log holds only this battle.
		if (isEditor == true)
		{
			string ss1 = string.Empty;
			ss = string.Empty;
			string sPath = path;
			sPath += "\\Fightinfos.bin";
			for ( int i = 0; i < message.Length; i++ )
			{
				ss1 += toHex(message[i]);
			}
			System.IO.File.WriteAllText (sPath, string.Empty);
			System.IO.File.WriteAllText (sPath, ss1);  
		}
		
		// Wire order: battle type, animation flag, intro byte, then for intro 0 the boss slot, own
		// units, other units, round count, rounds, win state and gains.
		Battle_Ctr.Instance().battleType = ReadData.Singleton().ReadByte();
		Battle_Ctr.Instance().SaveTempSlaveOwner();
		bool have_mov = true;
		// Zero means no animation; any other value keeps have_mov true, and it is passed on to
		// CreateScene at the end.
		if (ReadData.Singleton().ReadByte() == 0)
			have_mov = false;//无动画
		byte b_info_come_mov = ReadData.Singleton().ReadByte();//战斗开始动画
		// Only a 0 here leads to the rest of the parse and to scene creation; any other value
		// returns with the remaining bytes unread.
		if (b_info_come_mov == 0)//有战斗开始动画
		{
			b_ctr.Reset();
			
			// The slot byte selects a monster transform; a null result is skipped.
			int nPos = ReadData.Singleton().ReadByte();

			Transform bossTrans = Pve_Mgr.Instance().GetMonsterByIndex(nPos);
			if (null != bossTrans)
			{
				Battle_Ctr.Instance().SetAttackedM(bossTrans);
			}
			
			// Own-side unit count, then one record per unit whose layout depends on its leading
			// type byte; a type other than 0–2 consumes only that byte.
			int nGroupFlag = ReadData.Singleton().ReadByte();
			for (int i = 0; i < nGroupFlag; i++)
			{
				// The 9th PlayerInfo argument mirrors this type (0, 1 or 2), and the 5th is true
				// only for type 1.
				int mem_type = ReadData.Singleton().ReadByte();
				if (0 == mem_type)
				{
					// Type 0 layout: long id, birth byte, name, slot, HP, rage, attack, defence,
					// then six equipment ints that are copied onto PlayerInfo after construction.
					long playerId = ReadData.Singleton().ReadLong();
					int birth_ = ReadData.Singleton().ReadByte();
					string curr_name = ReadData.Singleton().ReadString();
					int pos = ReadData.Singleton().ReadByte();
					int m_hp = ReadData.Singleton().ReadInt();
					int m_mp = ReadData.Singleton().ReadInt();
					ss += "\nFriend " + pos.ToString() + " HP:" + m_hp.ToString();
					int attack = ReadData.Singleton().ReadInt();
					int defence = ReadData.Singleton().ReadInt();
					int m_weapon = ReadData.Singleton().ReadInt();
					int m_hat = ReadData.Singleton().ReadInt();
					int m_fashion = ReadData.Singleton().ReadInt();
					int m_chest = ReadData.Singleton().ReadInt();
					int m_leg = ReadData.Singleton().ReadInt();
					int m_shoes = ReadData.Singleton().ReadInt();
					PlayerInfo p_info1 = new PlayerInfo(playerId, birth_, curr_name, pos, false, m_hp, m_mp, attack, 
						                               0, string.Empty, 1f);
					p_info1.m_weapon = m_weapon;
					p_info1.m_hat = m_hat;
					p_info1.m_fashion = m_fashion;
					p_info1.m_chest = m_chest;
					p_info1.m_leg = m_leg;
					p_info1.m_shoes = m_shoes;
					b_ctr.SaveSelfUnit(p_info1);
				}
				else if (1 == mem_type)
				{
					// Type 1 layout: int id, slot, HP, rage, attack, defence; the name comes from
					// QJFile and is empty when the id has no entry.
					int mon_id = ReadData.Singleton().ReadInt();
					int pos = ReadData.Singleton().ReadByte();
					int m_hp = ReadData.Singleton().ReadInt();
					int m_mp = ReadData.Singleton().ReadInt();
					ss += "\nFriend " + pos.ToString() + " HP:" + m_hp.ToString();
					int attack = ReadData.Singleton().ReadInt();
					int defence = ReadData.Singleton().ReadInt();
					MonsterType mon_type = QJFile.Instance().GetMonsterType(mon_id);
					if(mon_type != null)
					{
						PlayerInfo p_info1 = new PlayerInfo((long)mon_id, CGlobal.QJ_NONE, mon_type.name, pos, true, m_hp, m_mp, attack, 
					                               1, string.Empty, 1f);
						b_ctr.SaveSelfUnit(p_info1);
					}
					else
					{
						PlayerInfo p_info1 = new PlayerInfo((long)mon_id, CGlobal.QJ_NONE, string.Empty, pos, true, m_hp, m_mp, attack,
						                                    1, string.Empty, 1f);
						b_ctr.SaveSelfUnit(p_info1);
					}
				}
				else if (2 == mem_type)
				{
					// Type 2 layout: long id, name, grade byte, resource name, float scale, slot,
					// HP, rage, attack, defence; resource name and scale go to the constructor,
					// and grade is set afterwards.
					long playerId = ReadData.Singleton().ReadLong();
					string curr_name = ReadData.Singleton().ReadString();
					byte grade = ReadData.Singleton().ReadByte();
					string res_name = ReadData.Singleton().ReadString();
					float scale = ReadData.Singleton().ReadFloat();
					int pos = ReadData.Singleton().ReadByte();
					int m_hp = ReadData.Singleton().ReadInt();
					int m_mp = ReadData.Singleton().ReadInt();
					int attack = ReadData.Singleton().ReadInt();
					int defence = ReadData.Singleton().ReadInt();
					PlayerInfo pi = new PlayerInfo (playerId, CGlobal.QJ_NONE, curr_name, pos, false, m_hp, m_mp, attack, 
						                                  2, res_name, scale);
					pi.m_grade = grade;
					b_ctr.SaveSelfUnit(pi);
				}
			}
			
			// The other side uses the same three layouts but is saved through SaveOtherUnit; if a
			// layout changes, both loops must be kept in step.
			int nGroupFlag_other = ReadData.Singleton().ReadByte();
			for (int i = 0; i < nGroupFlag_other; i++)
			{
				int mem_type = ReadData.Singleton().ReadByte();
				if (0 == mem_type)
				{
					long playerId = ReadData.Singleton().ReadLong();
					int birth_ = ReadData.Singleton().ReadByte();
					string curr_name = ReadData.Singleton().ReadString();
					int pos = ReadData.Singleton().ReadByte();
					int m_hp = ReadData.Singleton().ReadInt();
					int m_mp = ReadData.Singleton().ReadInt();
					ss += "\nEnmy " + pos.ToString() + " HP:" + m_hp.ToString();
					int attack = ReadData.Singleton().ReadInt();
					int defence = ReadData.Singleton().ReadInt();
					int m_weapon = ReadData.Singleton().ReadInt();
					int m_hat = ReadData.Singleton().ReadInt();
					int m_fashion = ReadData.Singleton().ReadInt();
					int m_chest = ReadData.Singleton().ReadInt();
					int m_leg = ReadData.Singleton().ReadInt();
					int m_shoes = ReadData.Singleton().ReadInt();
					PlayerInfo p_info1 = new PlayerInfo(playerId, birth_, curr_name, pos, false, m_hp, m_mp, attack,
					                                    0, string.Empty, 1f);
					p_info1.m_weapon = m_weapon;
					p_info1.m_hat = m_hat;
					p_info1.m_fashion = m_fashion;
					p_info1.m_chest = m_chest;
					p_info1.m_leg = m_leg;
					p_info1.m_shoes = m_shoes;
					b_ctr.SaveOtherUnit(p_info1);
				}
				else if (1 == mem_type)
				{
					int mon_id = ReadData.Singleton().ReadInt();
					int pos = ReadData.Singleton().ReadByte();
					int m_hp = ReadData.Singleton().ReadInt();
					int m_mp = ReadData.Singleton().ReadInt();
					ss += "\nEnmy " + pos.ToString() + " HP:" + m_hp.ToString();
					int attack = ReadData.Singleton().ReadInt();
					int defence = ReadData.Singleton().ReadInt();
					MonsterType mon_type = QJFile.Instance().GetMonsterType(mon_id);
					if(mon_type != null)
					{
						PlayerInfo p_info1 = new PlayerInfo((long)mon_id, CGlobal.QJ_NONE, mon_type.name, pos, true, m_hp, m_mp, attack,
					                                    1, string.Empty, 1f);
						b_ctr.SaveOtherUnit(p_info1);
					}
					else
					{
						PlayerInfo p_info1 = new PlayerInfo((long)mon_id, CGlobal.QJ_NONE, string.Empty, pos, true, m_hp, m_mp, attack,
					                                    1, string.Empty, 1f);
						b_ctr.SaveOtherUnit(p_info1);
					}
				}
				else if (2 == mem_type)
				{
					long playerId = ReadData.Singleton().ReadLong();
					string curr_name = ReadData.Singleton().ReadString();
					byte grade = ReadData.Singleton().ReadByte();
					string res_name = ReadData.Singleton().ReadString();
					float scale = ReadData.Singleton().ReadFloat();
					int pos = ReadData.Singleton().ReadByte();
					int m_hp = ReadData.Singleton().ReadInt();
					int m_mp = ReadData.Singleton().ReadInt();
					int attack = ReadData.Singleton().ReadInt();
					int defence = ReadData.Singleton().ReadInt();
					PlayerInfo pi = new PlayerInfo (playerId, CGlobal.QJ_NONE, curr_name, pos, false, m_hp, m_mp, attack, 
					                             	2, res_name, scale);
					pi.m_grade = grade;
					b_ctr.SaveOtherUnit(pi);
				}
			}
			
			b_ctr.SetBattleRound (ReadData.Singleton().ReadInt());
			
			// Must run after both sides are saved and before any round is read, because
			// ReadBatInof flips side values by exchangePos.
			exchangePos = b_ctr.CorrectAllUnit();
			
			// The first round has no leading flag byte and is read unconditionally; HasBeforeRound
			// becomes true only if that round produced at least one entry.
			b_ctr.SetHasBeforeRound(false);
			
			RoundInfo r_info = ReadBatInof();
			if (r_info != null)
			{
				b_ctr.SaveBatInfos(r_info);
				b_ctr.SetHasBeforeRound(true);
			}
			
			// Each further round is preceded by a 1 byte; any other value ends the list.
			while (ReadData.Singleton().ReadByte() == 1)
			{
				b_ctr.SaveBatInfos( ReadBatInof() );
			}
			
			// ss now holds the unit lines and every round's log lines.
			if (isEditor == true)
			{
				string sPath = path;
				sPath += "\\BattleLog.txt";
				System.IO.File.WriteAllText(sPath, string.Empty);
				System.IO.File.WriteAllText(sPath, ss);               
			}
			
			// Values above 1 are clamped to 1, and with exchangePos 1 and 0 swap; e.g. byte 2
			// becomes 1, then 0 when the sides were exchanged.
			int winState = ReadData.Singleton().ReadByte();
			if (winState > 1)
			{
				winState = 1;
			}
			
			if (exchangePos)
			{
				if (winState == 1)
				{
					winState = 0;
				}
				else if (winState == 0)
				{
					winState = 1;
				}
			}
			
			b_ctr.SetIsWin(winState);
			
			//从协议中取出奖励的金币和物品
			byte missionGains = ReadData.Singleton().ReadByte();
			// Gains follow only when this byte is 0: renown, experience, level-up byte, gold, soul
			// count, item-count byte, then that many id/count int pairs; e.g. a count of 2 reads
			// four more ints.
			if (missionGains == 0)
			{
				BattleGains battleGains = new BattleGains();
				
				//声望和经验
				int renown = ReadData.Singleton().ReadInt();
				battleGains.renown = renown;
				
				int experience = ReadData.Singleton().ReadInt();
				battleGains.experience = experience;
				
				//是否升级
				byte upLevel = ReadData.Singleton().ReadByte();
				battleGains.upGrade = upLevel;
				
				//金币
				int gold = ReadData.Singleton().ReadInt();
				battleGains.gold = gold;
				
				//杀怪吞噬到的武魂个数
				int wuhunCount = ReadData.Singleton().ReadInt();
				battleGains.wuhunCount = wuhunCount;
				
				//获得的道具个数
				byte tempCount = ReadData.Singleton().ReadByte();
				battleGains.itemCount = tempCount;
				
				for (int i=0; i<tempCount; i++)
				{
					//道具ID
					int itemId = ReadData.Singleton().ReadInt();
					//道具数量
					int itemCount = ReadData.Singleton().ReadInt();
					battleGains.AddItem(itemId, itemCount);
				}
				
				//设置战斗完成后要得到的奖励信息
				b_ctr.SetBattleGains(battleGains);
			}
			
			// Scene creation comes last and relies on every Save/Set call above having run.
			b_ctr.CreateScene(1, have_mov);
		}
	}
	
	/// <summary>
	/// Builds one round in three passes: it reads the flagged records into AData, creates top-level
	/// entries, then attaches each effect to its parent entry. It returns null when no entry was
	/// created.
	/// </summary>
	private RoundInfo ReadBatInof()
	{
		RoundInfo r_info = new RoundInfo();
		
		List<AData> ackList = new List<AData>();				//临时数据集合
		// Each record is preceded by a 1 byte. Source fields appear only when HaveSour is 1. The
		// payload after the type byte is one int for types 1–4; for type 5 a hit byte, with crit
		// and damage only on a hit; two ints for type 6; nothing for other types.
		while (ReadData.Singleton().ReadByte() == 1)
		{
			AData data = new AData();
			data.Group = ReadData.Singleton().ReadByte();		//target阵营
			// Side 0 becomes 1 and 1 becomes 0; the source side below is flipped the same way, so
			// parent lookups still match.
			if (exchangePos == true)
			    data.Group = 1 - data.Group;
			data.Index = ReadData.Singleton().ReadByte();		//target位置
			data.HaveSour = ReadData.Singleton().ReadByte();	//是否有攻击源
			
			if (data.HaveSour == 1)
			{
				data.SourGroup = ReadData.Singleton().ReadByte();//source阵营 
				if (exchangePos == true)
				    data.SourGroup = 1 - data.SourGroup;
				data.SourIndex = ReadData.Singleton().ReadByte();//source位置
				data.SourType = ReadData.Singleton().ReadByte();//source类型
				data.SourId = ReadData.Singleton().ReadInt();	//source技能id
				data.Depth = ReadData.Singleton().ReadByte(); //技能深度
			}
			data.Type = ReadData.Singleton().ReadByte();		//类型
			switch (data.Type)
			{
			case 1:
				data.Hp_change = ReadData.Singleton().ReadInt();//生命值改变量
				break;
			case 2:
				data.Mp_change = ReadData.Singleton().ReadInt();//怒气改变量
				break;
			case 3:
				data.ABuff = ReadData.Singleton().ReadInt();	//Buff ID
				break;
			case 4:
				data.Rbuff = ReadData.Singleton().ReadInt();	//BuffId
				break;
			case 5:
				data.damage = new DamageInfo();
				data.damage.Hit = ReadData.Singleton().ReadByte();
				if (data.damage.Hit == 1)
				{
					data.damage.Crit = ReadData.Singleton().ReadByte();
					data.damage.Damage = ReadData.Singleton().ReadInt();
				}
				break;
			case 6:
				data.skill_id = ReadData.Singleton().ReadInt();
				data.Skill_Mp = ReadData.Singleton().ReadInt();
				break;
			}
			ackList.Add(data);
		}
		
		//先创建主动Buff及技能
		for (int i=0; i<ackList.Count; i++)
		{
			AckInfo ack = new AckInfo();
			// First pass: records with no source or at depth 0 become standalone entries, but only
			// for types 1, 2 and 4; types 3 and 5 at this level create none.
			if (ackList[i].HaveSour == 0 || (ackList[i].HaveSour == 1 && ackList[i].Depth == 0))
			{
				ack.Group = ackList[i].Group;
				ack.Index = ackList[i].Index;
				ack.Depth = ackList[i].Depth;
				ack.Type = ackList[i].Type;
				ack.parent = r_info;
				
				if (ackList[i].Type == 1)
				{
					Data_Hp hp_info = new Data_Hp();
					hp_info.m_group = ackList[i].Group;
					hp_info.m_index = ackList[i].Index;
					hp_info.m_value = ackList[i].Hp_change;
					ack.Hps.Add(hp_info);
					r_info.FightInfos.Add(ack);
				} else if (ackList[i].Type == 2)
				{
					Data_Mp mp_info = new Data_Mp();
					mp_info.m_group = ackList[i].Group;
					mp_info.m_index = ackList[i].Index;
					mp_info.m_value = ackList[i].Mp_change;
					ack.Mps.Add(mp_info);
					r_info.FightInfos.Add(ack);
				} else if (ackList[i].Type == 4)
				{
					Data_Rbuff rbuff_info = new Data_Rbuff();
					rbuff_info.m_group = ackList[i].Group;
					rbuff_info.m_index = ackList[i].Index;
					rbuff_info.m_value = ackList[i].Rbuff;
					ack.RemoveBuffs.Add(rbuff_info);
					r_info.FightInfos.Add(ack);
				}
			}
			
			// Skill records (6, 7) always become entries keyed by their target side and slot,
			// depth and skill id; these are the parents that later effects point to. A depth-0
			// type-6 record passes both checks but is added only here.
			if ( ackList[i].Type == 6 || ackList[i].Type == 7)
			{
				ack.Group = ackList[i].Group;
				ack.Index = ackList[i].Index;
				ack.Id = ackList[i].skill_id;
				ack.Depth = ackList[i].Depth;
				r_info.FightInfos.Add(ack);
			}
		}
		
		// Second pass: an effect at depth d joins the entry whose side, slot and id equal its
		// source side, slot and skill id and whose depth is d−1. For example, damage with source
		// 0/2, skill 5001 and depth 2 joins the skill-5001 entry at side 0, slot 2, depth 1.
		// Source-less records look for depth −1 and attach nowhere, so standalone entries are not
		// added twice.
		for (int k = 0; k < ackList.Count; k++)
		{
			AckInfo ack = r_info.GetSource(ackList[k].SourGroup, ackList[k].SourIndex, ackList[k].Depth - 1, ackList[k].SourId);
			if (ack != null)
			{
				switch (ackList[k].Type)
				{
				case 1:					//生命值改变量
					Data_Hp hp_info = new Data_Hp();
					hp_info.m_group = ackList[k].Group;
					hp_info.m_index = ackList[k].Index;
					hp_info.m_value = ackList[k].Hp_change;
					ack.Hps.Add(hp_info);
					break;
				case 2:					//怒气改变量
					Data_Mp mp_info = new Data_Mp();
					mp_info.m_group = ackList[k].Group;
					mp_info.m_index = ackList[k].Index;
					mp_info.m_value = ackList[k].Mp_change;
					ack.Mps.Add(mp_info);
					break;
				case 3:					//Buff ID
					Data_Abuff abuff_info = new Data_Abuff();
					abuff_info.m_group = ackList[k].Group;
					abuff_info.m_index = ackList[k].Index;
					abuff_info.m_value = ackList[k].ABuff;
					ack.AddBuffs.Add(abuff_info);
					break;
				case 4:					//BuffId
					Data_Rbuff rbuff_info = new Data_Rbuff();
					rbuff_info.m_group = ackList[k].Group;
					rbuff_info.m_index = ackList[k].Index;
					rbuff_info.m_value = ackList[k].Rbuff;
					ack.RemoveBuffs.Add(rbuff_info);
					break;
				case 5:					//伤害信息
					Data_Damage dmg_info = new Data_Damage();
					dmg_info.m_group = ackList[k].Group;
					dmg_info.m_index = ackList[k].Index;
					// Every type-5 record got a DamageInfo in the read pass, so damage is non-null
					// here.
					dmg_info.Damage = ackList[k].damage.Damage;
					dmg_info.Crit = ackList[k].damage.Crit;
					dmg_info.Hit = ackList[k].damage.Hit;
					ack.Damages.Add(dmg_info);
					break;
				}
			}
		}
		
		// Log pass: each entry and its effects are appended to ss. "Current Blood" is b_ctr.GetHp
		// plus the effect value; e.g. HP 500 with a change of −120 prints 380.
		for (int i = 0; i < r_info.FightInfos.Count; i++)
		{
			if (r_info.FightInfos[i].Group == 0)
			{
				ss += "\nFriend: " + r_info.FightInfos[i].Index.ToString();
			}
			else
			{
				ss += "\nEnmy: " + r_info.FightInfos[i].Index.ToString();
			}
			ss += "  Use Skill: " + r_info.FightInfos[i].Id.ToString();
			
			for (int j = 0; j < r_info.FightInfos[i].AddBuffs.Count; j++)
			{
				ss += "\nTarget zhenying:" + r_info.FightInfos[i].AddBuffs[j].m_group.ToString();
				ss += "\nTarget pos:" + r_info.FightInfos[i].AddBuffs[j].m_index.ToString();
				ss += "\nTarget Buff:" + r_info.FightInfos[i].AddBuffs[j].m_value.ToString();
			}
			
			for (int j = 0; j < r_info.FightInfos[i].Hps.Count; j++)
			{
				ss += "\nTarget zhenying:" + r_info.FightInfos[i].Hps[j].m_group.ToString();
				ss += "\nTarget pos:" + r_info.FightInfos[i].Hps[j].m_index.ToString();
				ss += "\nTarget Hp:" + r_info.FightInfos[i].Hps[j].m_value.ToString();
				
				int sB = b_ctr.GetHp(r_info.FightInfos[i].Hps[j].m_group, r_info.FightInfos[i].Hps[j].m_index);
				sB += r_info.FightInfos[i].Hps[j].m_value;
				ss += "\nCurrent Blood:" + sB.ToString();
			}
			
			for (int j = 0; j < r_info.FightInfos[i].Mps.Count; j++)
			{
				ss += "\nTarget zhenying:" + r_info.FightInfos[i].Mps[j].m_group.ToString();
				ss += "\nTarget pos:" + r_info.FightInfos[i].Mps[j].m_index.ToString();
				ss += "\nTarget Mp:" + r_info.FightInfos[i].Mps[j].m_value.ToString();
			}
			
			for (int j = 0; j < r_info.FightInfos[i].RemoveBuffs.Count; j++)
			{
				ss += "\nTarget zhenying:" + r_info.FightInfos[i].RemoveBuffs[j].m_group.ToString();
				ss += "\nTarget pos:" + r_info.FightInfos[i].RemoveBuffs[j].m_index.ToString();
				ss += "\nTarget RemoveBuff:" + r_info.FightInfos[i].RemoveBuffs[j].m_value.ToString();
			}
			
			for (int j = 0; j < r_info.FightInfos[i].Damages.Count; j++)
			{
				ss += "\nTarget zhenying:" + r_info.FightInfos[i].Damages[j].m_group.ToString();
				ss += "\nTarget pos:" + r_info.FightInfos[i].Damages[j].m_index.ToString();
				ss += "\nTarget Damage:" + r_info.FightInfos[i].Damages[j].Damage.ToString();
				
				int sB = b_ctr.GetHp(r_info.FightInfos[i].Damages[j].m_group, r_info.FightInfos[i].Damages[j].m_index);
				sB += r_info.FightInfos[i].Damages[j].Damage;
				ss += "\nCurrent Blood:" + sB.ToString();
			}
			ss += "\nRound Over!!!\n";
		}
		
		// Returning null for an empty round is what leaves HasBeforeRound false in startBattle.
		if (r_info.FightInfos.Count > 0)
			return r_info;
		return null;
	}

	/// <summary>
	/// High nibble then low nibble, followed by a space; e.g. 0x3C gives "3C ".
	/// </summary>
	string toHex(byte b)
	{
		string ss = string.Empty;
		ss += HEX_DICT[(b >> 4) & 0xF];
		ss += HEX_DICT[b & 0xF];
		ss += " ";
		return ss;
	}
	
	/// <summary>
	/// Loads the 422 payload into the shared reader and reads its leading player id.
	/// </summary>
	private void ReceivedDLDEnd(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		long playerId = ReadData.Singleton().ReadLong();
	}
	
	/// <summary>
	/// Reads a count byte, then for each player an id, name, short level, and win and fail counts.
	/// Every field is read even when the player is not found, so later records stay aligned.
	/// </summary>
	private void ChangeDLDWinFailCount(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		byte count = ReadData.Singleton().ReadByte();
		for(int i=0;i<count;i++)
		{
			long playerId = ReadData.Singleton().ReadLong();
			string curr_name = ReadData.Singleton().ReadString();
			short level = ReadData.Singleton().ReadShort();
			int winCount = ReadData.Singleton().ReadInt();
			int failCount = ReadData.Singleton().ReadInt();
			Player target = Pve_Mgr.Instance().GetPlayerById(playerId);
			if(null != target)
			{
				target.SetLevel(level);
				target.winCount = winCount;
				target.failCount = failCount;
			}
		}
		// The UI refresh runs only outside a battle and only when the manager instance exists.
		if(!GlobalFunc.IsInBattle() && null != DLDUIManager.Instance())
		{
			DLDUIManager.Instance().RefreshUI();
		}
	}
	
	/// <summary>
	/// Removes the handler added in Start; the null check covers m_server never having been set.
	/// </summary>
	void OnDestroy()
	{
		if(null != m_server)
		{
			m_server.OnRev -= OnRevMsg;
		}
	}
}
