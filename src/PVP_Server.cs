/*
 * Receives server messages and decodes the PVP-related ones for the matching UI or manager
 * singletons. OnRevMsg walks each content block and dispatches on Msg_Id. Every handler first
 * loads the block into the shared ReadData cursor with ChangeMessage, then reads fields in the
 * exact wire order. A missing or reordered read would shift every later field. Each target
 * singleton is null-checked, so a message that arrives while its UI is closed is still read
 * through but has no effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PVP_Server : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// The subscription pairs with the removal in OnDestroy. That removal checks for null
		// because the server may already be destroyed.
		Server.Instance().OnRev += OnRevMsg;
	}

	void OnDestroy()
	{
		if(null != Server.Instance())
		{
			Server.Instance().OnRev -= OnRevMsg;
		}
	}

	// Update is called once per frame
	void Update () 
	{	
	}


	void OnRevMsg(Msg msg)
	{
		for(int i =0 ;  i < msg.msg_content.Count; ++i)
		{
			switch(msg.msg_content[i].Msg_Id)
			{
			// A battle-start message. Existing manager data is cleared before the new units and
			// rounds are stored.
			case (int)CGlobal.MsgContentID.MSG_Other:
				if(null != Pvp_Mgr.Instance())
				{
					Pvp_Mgr.Instance().DataClear();
				}
				ReadData.Singleton().ChangeMessage(msg.msg_content[i].Msg_Content);
				// A leading 0 byte means the battle data follows. Any other value skips the whole
				// block.
				if(ReadData.Singleton().ReadByte() == 0)
				{
					// Group is read only to advance the cursor past it.
					int group  = (int)ReadData.Singleton().ReadByte();
					int myTeamNumber = (int)ReadData.Singleton().ReadByte();					
					for(int j = 0; j < myTeamNumber;++j)
					{
						int type = ReadData.Singleton().ReadByte();
						// Only type 0 units in the own team are stored, with id, clamp, name,
						// index, hp, mp, weapon and hat in that order.
						if(type == 0)
						{
							PlayerInfo info = new PlayerInfo();
							info.m_id = ReadData.Singleton().ReadLong();
							info.m_clamp = ReadData.Singleton().ReadByte();
							info.m_name = ReadData.Singleton().ReadString();
							info.m_index = ReadData.Singleton().ReadByte();
							info.m_hp = ReadData.Singleton().ReadInt();
							info.m_mp = ReadData.Singleton().ReadInt();
							info.m_weapon = ReadData.Singleton().ReadInt();
							info.m_hat = ReadData.Singleton().ReadInt();
							if(null != Pvp_Mgr.Instance())
							{
								Pvp_Mgr.Instance().SaveSelfUnit(info);
							}
						}
						else
						{
							QJ_Log.Instance().QJDebugLog("Server Error Battle Model");
						}
					}
					myTeamNumber = (int)ReadData.Singleton().ReadByte();
					for(int k = 0; k < myTeamNumber;++k)
					{
						int type = ReadData.Singleton().ReadByte();
						if(type == 0)
						{
							PlayerInfo info = new PlayerInfo();
							info.m_id = ReadData.Singleton().ReadLong();
							info.m_clamp = ReadData.Singleton().ReadByte();
							info.m_name = ReadData.Singleton().ReadString();
							info.m_index = ReadData.Singleton().ReadByte();
							info.m_hp = ReadData.Singleton().ReadInt();
							info.m_mp = ReadData.Singleton().ReadInt();
							info.m_weapon = ReadData.Singleton().ReadInt();
							info.m_hat = ReadData.Singleton().ReadInt();
							if(null != Pvp_Mgr.Instance())
							{
								Pvp_Mgr.Instance().SaveOtherUnit(info);
							}
						}
						else
						{
							PlayerInfo info = new PlayerInfo();
							info.m_name = ReadData.Singleton().ReadString();
							info.m_clamp = ReadData.Singleton().ReadByte();
							info.m_index = ReadData.Singleton().ReadByte();
							info.m_hp = ReadData.Singleton().ReadInt();
							info.m_mp = ReadData.Singleton().ReadInt();
							info.m_weapon = ReadData.Singleton().ReadInt();
							info.m_hat = ReadData.Singleton().ReadInt();
							if(null != Pvp_Mgr.Instance())
							{
								Pvp_Mgr.Instance().SaveOtherUnit(info);
							}
						}
					}
					if(null != Pvp_Mgr.Instance())
					{
						// The first round is always read. Each further round is preceded by a flag
						// byte of 1, and a 0 flag ends the list.
						Pvp_Mgr.Instance().SaveBatInfo(ReadBatInof());
					}

					while((int)ReadData.Singleton().ReadByte() == 1)
					{
						if(null != Pvp_Mgr.Instance())
						{
							Pvp_Mgr.Instance().SaveBatInfo(ReadBatInof());
						}
					}

					// The result byte follows the last round flag. StartBattle runs only after the
					// win type is set.
					int winType = (int)ReadData.Singleton().ReadByte();
					if(null != Pvp_Mgr.Instance())
					{
						Pvp_Mgr.Instance().SetIsWin(winType);
						Pvp_Mgr.Instance().StartBattle();
					}
				}
				break;
			case (int)CGlobal.MsgContentID.MSG_New_ChallengeInfo:
				ChallengeRoleInfo(msg.msg_content[i].Msg_Content);
				break;
			case (int)CGlobal.MsgContentID.MSG_Rank_ChallengeInfo:
				ChallengeRankRoleInfo(msg.msg_content[i].Msg_Content);
				break;
			case (int)CGlobal.MsgContentID.MSG_MultiSignUp:
				MultiSignUp(msg.msg_content[i].Msg_Content);
				break;
			case (int)CGlobal.MsgContentID.MSG_Bet:
				Bet(msg.msg_content[i].Msg_Content);
				break;
			case (int)CGlobal.MsgContentID.MSG_Observe:
				Observe(msg.msg_content[i].Msg_Content);
				break;
			case (int)CGlobal.MsgContentID.MSG_GetPrize:
				GetPrize(msg.msg_content[i].Msg_Content);
				break;
			case (int)CGlobal.MsgContentID.MSG_Match_Teams:
				MatchTeams(msg.msg_content[i].Msg_Content);
				break;
			}
		}
	}

	void ChallengeRoleInfo(byte[] message)//MSGID_QueryNewOmenRoleInfo
	{
		ReadData.Singleton().ChangeMessage(message);
		// The role count is read before Clean, so the cursor advances even when no challenge UI
		// exists.
		int count = ReadData.Singleton().ReadInt();		
		if(null != PVP_ChallengeOther.Instance())
		{
			PVP_ChallengeOther.Instance().Clean();
		}
		for( int i = 0; i < count; i++)
		{
			int rank = ReadData.Singleton().ReadInt();
			string name  = ReadData.Singleton().ReadString();
			byte head = ReadData.Singleton().ReadByte();
			int level = ReadData.Singleton().ReadInt();
			short profession = ReadData.Singleton().ReadShort();
			byte sex = ReadData.Singleton().ReadByte();
			byte isMagician = ReadData.Singleton().ReadByte();

			List<PVPEquipment> equipments = new List<PVPEquipment>();
			byte equipCount = ReadData.Singleton().ReadByte();
			for(int j = 0; j < equipCount; j++)
			{
				// In this message the equipment slot is a short. The rank variant reads it as an
				// int.
				int equipPos = (int)ReadData.Singleton().ReadShort();
				int equipId = ReadData.Singleton().ReadInt();
				PVPEquipment equipment = new PVPEquipment();
				equipment.equipPos = equipPos;
				equipment.equipId = equipId;
				equipments.Add(equipment);
			}
			if(null != PVP_ChallengeOther.Instance())
			{
				// This message carries no role id, so -1 is passed in its place.
				PVP_ChallengeOther.Instance().AddRoleInfo(rank, -1, name, head, level, profession, sex, isMagician, equipments);
			}
		}
		// The player's own index follows all role records. It is applied after the opponent list
		// is built.
		int index = ReadData.Singleton().ReadInt();;
		if(null != PVP_ChallengeOther.Instance())
		{
			PVP_ChallengeOther.Instance().CreateSingleOpponents();	
			PVP_ChallengeOther.Instance().SetMyIndex(index);

			// openType asks for the award panel once. It is reset before the panel is shown, using
			// the win result held by Battle_Ctr.
			if(PVP_ChallengeOther.Instance().openType)
			{
				PVP_ChallengeOther.Instance().openType =false;
				
				PVP_ChallengeOther.Instance().pvpAwardObject.SetActive(true);
				Transform temp = PVP_ChallengeOther.Instance().pvpAwardObject.transform;
				if(null != temp)
				{
					PVP_Award temp1 = temp.GetComponent<PVP_Award>() as PVP_Award;
					temp1.SetInfo(Battle_Ctr.Instance().getIsWin());
				}
			}
		}
	}

	void ChallengeRankRoleInfo(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		int count = ReadData.Singleton().ReadInt();		
		if(null != PVP_ChallengeOther.Instance())
		{
			PVP_ChallengeOther.Instance().Clean();
		}
		for(int i = 0; i < count; i++)
		{
			int rank = ReadData.Singleton().ReadInt();
			// Unlike ChallengeRoleInfo, each role here carries a long id before the name.
			long id = ReadData.Singleton().ReadLong();
			string name  = ReadData.Singleton().ReadString();
			byte head = ReadData.Singleton().ReadByte();
			int level = ReadData.Singleton().ReadInt();
			short profession = ReadData.Singleton().ReadShort();
			byte sex = ReadData.Singleton().ReadByte();
			byte isMagician = ReadData.Singleton().ReadByte();

			List<PVPEquipment> equipments = new List<PVPEquipment>();
			byte equipCount = ReadData.Singleton().ReadByte();
			for(int j = 0; j < equipCount; j++)
			{
				PVPEquipment equipment = new PVPEquipment();
				int equipPos = (int)ReadData.Singleton().ReadInt();
				equipment.equipPos = equipPos;

				int equipId = ReadData.Singleton().ReadInt();
				equipment.equipId = equipId;

				// Each equipment record reads a strength byte, then a counted list of attributes
				// (type byte, value short, max short), then a counted list of slot and id pairs.
				equipment.strengthCount = ReadData.Singleton().ReadByte();

				byte achaCount = ReadData.Singleton().ReadByte();
				for(int k = 0; k < achaCount; k++)
				{
					Achattri achTemp = new Achattri();
					achTemp.type =ReadData.Singleton().ReadByte();
					achTemp.nvalue = ReadData.Singleton().ReadShort();
					achTemp.maxValue = ReadData.Singleton().ReadShort();
					equipment.achattri.Add(achTemp);
				}
				byte fuwenCount = ReadData.Singleton().ReadByte();
				for(int k = 0; k < fuwenCount; k++)
				{
					Fuwen fuwenTemp = new Fuwen();

					fuwenTemp.slot =ReadData.Singleton().ReadByte(); 
					fuwenTemp.id = ReadData.Singleton().ReadInt();
					equipment.fuwen.Add(fuwenTemp);
				}
				equipments.Add(equipment);
			}
			if(null != PVP_ChallengeOther.Instance() )
			{
				PVP_ChallengeOther.Instance().AddRoleInfo(rank, id, name, head, level, profession, sex, isMagician, equipments);
			}
		}

		if(null != PVP_ChallengeOther.Instance())
		{
			PVP_ChallengeOther.Instance().CreateRankOpponents();	
		}
	}

	void MatchTeams(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);


		// The layout is stage byte, season short, then a counted list of captains, then a counted
		// list of teams.
		byte stage = ReadData.Singleton().ReadByte();
		short season = ReadData.Singleton().ReadShort();
		byte iteamCount = ReadData.Singleton().ReadByte(); 


		if(null != PVP_TeamVS.Instance())
		{
			PVP_TeamVS.Instance().Clean();
		}

		for(byte i = 0; i < iteamCount; i++)
		{
			long teamCaptainID = ReadData.Singleton().ReadLong();
			string captainName = ReadData.Singleton().ReadString();
			if(null != PVP_TeamVS.Instance())
			{
				// Captain slots are passed 1-based, so the first captain gets 1.
				PVP_TeamVS.Instance().AddIteam((byte)(i + 1), teamCaptainID,  captainName );
			}
		}


		byte teamCount= ReadData.Singleton().ReadByte();
		for(byte i = 0; i < teamCount; i++)
		{
			byte teamID = ReadData.Singleton().ReadByte();
			string teamName = ReadData.Singleton().ReadString();
			byte teamScore = ReadData.Singleton().ReadByte();

			if(null != PVP_TeamVS.Instance())
			{
				PVP_TeamVS.Instance().AddTeamMemberItem( teamID, teamName, teamScore);
			}
		}

		Debug.Log("currentStage" + stage);

		if(null != PVP_TeamVS.Instance())
		{
			// Stage is set before the member and team items are created. Season is set last.
			PVP_TeamVS.Instance().SetStage( stage);
			PVP_TeamVS.Instance().CreateTeamMemberItem();
			PVP_TeamVS.Instance().CreateTeamItem();	
			PVP_TeamVS.Instance().SetSeason(season);
		}
	}

	//回合信息
	RoundInfo ReadBatInof()
	{
		//回合信息
		RoundInfo info = new RoundInfo();
		List<AData> infos = new List<AData>();
		// Each record is preceded by a flag byte of 1, and a 0 flag ends the round.
		while((int)ReadData.Singleton().ReadByte() == 1)
		{
			AData data = new AData();
			data.Group = ReadData.Singleton().ReadByte();
			data.Index = ReadData.Singleton().ReadByte();
			data.HaveSour = ReadData.Singleton().ReadByte();
			// The source fields and depth are read only when HaveSour is 1. Otherwise they keep
			// their default values.
			if(data.HaveSour == 1)
			{
				data.SourGroup = ReadData.Singleton().ReadByte();
				data.SourIndex = ReadData.Singleton().ReadByte();
				data.SourType  = ReadData.Singleton().ReadByte();
				data.SourId = ReadData.Singleton().ReadInt();
				data.Depth = ReadData.Singleton().ReadByte();
			}
			data.Type = ReadData.Singleton().ReadByte();
			// Only types 1 to 6 read a payload. Any other type reads nothing more, and the next
			// byte is taken as the next flag.
			switch(data.Type)
			{
			case 1:
				{
					data.Hp_change = ReadData.Singleton().ReadInt();
				}break;
			case 2:
				{
					data.Mp_change = ReadData.Singleton().ReadInt();
				}break;
			case 3:
				{
					data.ABuff = ReadData.Singleton().ReadInt();
				}break;
			case 4:
				{
					data.Rbuff = ReadData.Singleton().ReadInt();
				}break;
			case 5:
				{
					data.damage = new DamageInfo();
					data.damage.Hit = ReadData.Singleton().ReadByte();
					// Crit and damage are present only on a hit.
					if(data.damage.Hit == 1)
					{
						data.damage.Crit = ReadData.Singleton().ReadByte();
						data.damage.Damage = ReadData.Singleton().ReadInt();
					}
				}break;
			case 6:
				{
					data.skill_id = ReadData.Singleton().ReadInt();
					data.Skill_Mp = ReadData.Singleton().ReadInt();
				}break;
			}
			infos.Add(data);
		}
		// The scan runs backwards so that RemoveAt does not shift records that have not been
		// visited yet. Roots are records with no source, depth 0 or a skill cast. They are added
		// to FightInfos in reverse order, and the sort below reorders them by depth.
		for(int i = infos.Count - 1;i >= 0;--i)
		{
			if(infos[i].HaveSour == 0)
			{
				AckInfo temp = new AckInfo();
				temp.Group = infos[i].Group;
				temp.Index = infos[i].Index;
				temp.Depth = infos[i].Depth;
				temp.Type = infos[i].Type;
				temp.Id = infos[i].skill_id;
				temp.parent = info;
				info.FightInfos.Add(temp);
				infos.RemoveAt(i);
			}
			else 
			if(infos[i].Depth == 0)
			{
				AckInfo temp = new AckInfo();
				temp.Group = infos[i].Group;
				temp.Index = infos[i].Index;
				temp.Depth = infos[i].Depth;
				temp.Type = infos[i].Type;
				temp.Id = CGlobal.QJ_NONE;
				temp.parent = info;
				info.FightInfos.Add(temp);
				infos.RemoveAt(i);
			}
			else 
				if(infos[i].Type == (int)CGlobal.Type.PERFORMSKILL)
			{
				AckInfo temp = new AckInfo();
				temp.Group = infos[i].Group;
				temp.Index = infos[i].Index;
				temp.Depth = infos[i].Depth;
				temp.Type = infos[i].Type;
				temp.Id = infos[i].skill_id;
				temp.parent = info;
				info.FightInfos.Add(temp);
				infos.RemoveAt(i);
			}
		}

		for(int i = 0;i < infos.Count;++i)
		{
			// Effects left in infos are attached to the root found by source group, source index,
			// source id and the depth one level above their own. Records whose type matches none
			// of the listed cases are dropped.
			AckInfo ackInfo = info.GetSource(infos[i].SourGroup,infos[i].SourIndex,infos[i].Depth - 1,infos[i].SourId);
			if(ackInfo != null)
			{
				switch(infos[i].Type)
				{
				case (int)CGlobal.Type.HPCHANGE:
					{
						Data_Hp temp = new Data_Hp();
						temp.m_group = infos[i].Group;
						temp.m_index = infos[i].Index;
						temp.m_value = infos[i].Hp_change;
						ackInfo.Hps.Add(temp);
					}break;
				case (int)CGlobal.Type.MPCHANGE:
					{
						Data_Mp temp = new Data_Mp();
						temp.m_group = infos[i].Group;
						temp.m_index = infos[i].Index;
						temp.m_value = infos[i].Mp_change;
						ackInfo.Mps.Add(temp);
					}break;
				case (int)CGlobal.Type.ADDBUFF:
					{
						Data_Abuff temp = new Data_Abuff();
						temp.m_group = infos[i].Group;
						temp.m_index = infos[i].Index;
						temp.m_value = infos[i].ABuff;
						ackInfo.AddBuffs.Add(temp);
					}break;
				case (int)CGlobal.Type.REMOVEBUFF:
					{
						Data_Rbuff temp = new Data_Rbuff();
						temp.m_group = infos[i].Group;
						temp.m_index = infos[i].Index;
						temp.m_value = infos[i].Rbuff;
						ackInfo.RemoveBuffs.Add(temp);
					}break;
				case (int)CGlobal.Type.DAMAGE:
					{
						Data_Damage temp = new Data_Damage();
						temp.m_group = infos[i].Group;
						temp.m_index = infos[i].Index;
						temp.Damage = infos[i].damage.Damage;
						temp.Crit = infos[i].damage.Crit;
						temp.Hit = infos[i].damage.Hit;
						ackInfo.Damages.Add(temp);
					}break;
				}
			}
			else
			{
				Debug.Log("Error!!!!!!! not fount fightInfo");
			}
		}


		// Swaps whenever FightInfos[i] is deeper than any later-scanned j, moving lower depths
		// toward the front; j starts at i + 1.
		for(int i = 0; i < info.FightInfos.Count; ++i)
		{
			for(int j = i + 1; j < info.FightInfos.Count; ++j)
			{
				if(info.FightInfos[i].Depth > info.FightInfos[j].Depth)
				{
					AckInfo temp = info.FightInfos[i];
					info.FightInfos[i] = info.FightInfos[j];
					info.FightInfos[j] = temp;
				}
			}
		}

		if(info.FightInfos.Count > 0)
		{
			return info;
		}

		return null;
	}


	void MultiSignUp(byte []message)
	{
		ReadData.Singleton().ChangeMessage(message);
		// Types 0 and 1 are passed to the mission UI as a result. Type 2 also carries the team
		// number and the id of the member who left.
		byte msgType = ReadData.Singleton().ReadByte();
		if(msgType == 0  || msgType == 1) //成功
		{
			if(null != missionGui.Instance())
			{
				missionGui.Instance().MultibackAll(msgType);
			}
		}
		else if(msgType == 2)//有队员退出
		{
			byte myTeamNumber = ReadData.Singleton().ReadByte();
			long memberId = ReadData.Singleton().ReadLong();
			// MultibackOne is called on the type, not the instance, so it needs no null check.
			missionGui.MultibackOne(myTeamNumber, memberId);
		}
	}


	void Bet(byte []message)
	{
		ReadData.Singleton().ChangeMessage(message);
		byte isSuccessBet = ReadData.Singleton().ReadByte();
		// 0 reports a successful bet and 1 reports a failed bet. Other values are ignored.
		if(isSuccessBet == 0  ) //成功
		{
			if(null != betGUI.Instance())
			{
				betGUI.Instance().playBetBack();
			}
		}
		else if(isSuccessBet == 1)//出错了，可能是没钱了
		{
			if(null != betGUI.Instance())
			{
				betGUI.Instance().playBetErrorBack();
			}
		}
	}

	void Observe(byte []message)
	{
		
		ReadData.Singleton().ChangeMessage(message);
		byte isSuccess = ReadData.Singleton().ReadByte();
		// 0 means records follow: a count byte, then per record a rank byte, a long id narrowed to
		// int, gold and diamond shorts, and a claim-state byte.
		if(isSuccess == 0)
		{
			byte sumCount = ReadData.Singleton().ReadByte();
			int [] rankNumber = new int [sumCount];
			int [] id = new int [sumCount];
			int [] goldNumber = new int[sumCount];
			int [] DiamondNumber = new int[sumCount];
			int [] canGet = new int[sumCount];
			for(int i = 0; i < sumCount; i++)
			{
				rankNumber[i] = (int)ReadData.Singleton().ReadByte();
				id[i] = (int)ReadData.Singleton().ReadLong();
				goldNumber[i] = (int)ReadData.Singleton().ReadShort();
				DiamondNumber[i] = (int)ReadData.Singleton().ReadShort();
				canGet[i] = (int)ReadData.Singleton().ReadByte();
			}
			if(null != AddRecord.Instance())
			{
				// The five arrays share one index per record, which matches what CreateLineItem
				// expects.
				AddRecord.Instance().CreateLineItem(sumCount, rankNumber, id, goldNumber, DiamondNumber, canGet);
			}
		}
		else//无投注记录
		{
		}
	}

	void GetPrize(byte []message)
	{
		ReadData.Singleton().ChangeMessage(message);
		int isSuccess = (int)ReadData.Singleton().ReadByte();
		// Only a 0 result triggers Back on the value UI. Any other result is ignored.
		if(isSuccess == 0)
		{
			if(null != setValue.Instance())
			{
				setValue.Instance().Back();
			}
		}
	}
}
