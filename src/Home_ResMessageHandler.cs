/*
 * Dispatches the server's home-related replies and notices to one handler per message id. Each
 * handler decodes its payload field by field through the shared ReadData reader and writes the
 * results into the Home_PlayerDataManage store, the Home_BuildingUpQueue countdown list and
 * Person_RoleInfo. Start subscribes OnRevMsg to Server.Instance().OnRev and caches the two
 * singletons the handlers use. Each handler points ReadData at its own byte array with
 * ChangeMessage and then reads fields in the exact order the server writes them, so one read out
 * of place shifts every later field. Queue entries are keyed by sign: a building id for an
 * upgrade, its negative for a prison gain, the local role id for the owner's slave time, and -1000
 * to -1002 for the three recruit next-times.
 */
using UnityEngine;

public class Home_ResMessageHandler : MonoBehaviour {
	#region 建筑物返回消息处理
	/// <summary>
	/// Prototype id that homeInfo routes to the produce-land dictionary instead of the general
	/// building dictionary; produceAreaUp makes the same test with a literal 1, so the two must
	/// change together.
	/// </summary>
	const int BUILDING_TYPE_1=1;
	#endregion

	/// <summary>
	/// Length of a slave production run, added to CGlobal.SystemTime in slaveProduce to give
	/// prisonGainLastTime. The VIP value below is half of it and applies from VIP level 9 up.
	/// Example: at SystemTime 5000000 a normal run ends at 8600000 and a VIP run at 6800000.
	/// </summary>
	const int SLAVE_WORK_TIME=3600000;
	const int SLAVE_WORK_TIME_VIP=1800000;
	
	/// <summary>
	/// Filled in Start right after the OnRev subscription; the handlers use them without null
	/// checks.
	/// </summary>
	Home_PlayerDataManage homePlayerDataManage;
	Home_BuildingUpQueue buildingUpQueue;
	
	/// <summary>
	/// Registers OnRevMsg on the server's receive event and caches the two home singletons;
	/// OnDestroy removes the same delegate so a destroyed component is no longer called.
	/// </summary>
	void Start () {
		Server.Instance().OnRev += OnRevMsg;
		homePlayerDataManage=Home_PlayerDataManage.getInstance();
		buildingUpQueue=Home_BuildingUpQueue.getIntance();
	}
	
	/// <summary>
	/// The removal is skipped when Server.Instance() returns null.
	/// </summary>
	void OnDestroy(){
		if(null!=Server.Instance()){
			Server.Instance().OnRev -= OnRevMsg;
		}
	}

	/// <summary>
	/// Walks the Msg_Count entries of one packet in order and hands each entry's payload to the
	/// handler for its Msg_Id; ids with no case, such as 1229 and 1232, are passed over. Every
	/// handler rewinds the same ReadData singleton, so entries are decoded strictly one after
	/// another.
	/// </summary>
	private void OnRevMsg(Msg msg){
		for (int i = 0; i < msg.Msg_Count; i++){
			switch(msg.msg_content[i].Msg_Id){
				case 1201:
					homeInfo(msg.msg_content[i].Msg_Content);
					break;
				case 1202:
					buildingUp(msg.msg_content[i].Msg_Content);
					break;
				case 1203:
					reduceBuildingTime(msg.msg_content[i].Msg_Content);
					break;
				case 1204:
					buildingQueueUp(msg.msg_content[i].Msg_Content);
					break;
				case 1205:
					produceAreaUp(msg.msg_content[i].Msg_Content);
					break;
				case 1206:
					enlistSoldier(msg.msg_content[i].Msg_Content);
					// After recruiting (1206), wuhun conversion (1221) and star level-up (1225),
					// the id is also removed through CGlobal.removeMsgId; the other cases leave it
					// in place.
					CGlobal.removeMsgId(1206);
					break;
				case 1207:
					soldierUp(msg.msg_content[i].Msg_Content);
					break;
				case 1208:
					getAllSoldierInfo(msg.msg_content[i].Msg_Content);
					break;
				case 1209:
					upSoldierCounts(msg.msg_content[i].Msg_Content);
					break;
				case 1210:
					slaveProduce(msg.msg_content[i].Msg_Content);
					break;
				case 1211:
					getSlaveGain(msg.msg_content[i].Msg_Content);
					break;
				case 1212:
					addSlaveProduceSpeed(msg.msg_content[i].Msg_Content);
					break;
				case 1213:
					reseaseSlave(msg.msg_content[i].Msg_Content);
					break;
				case 1214:
					slaveRansom(msg.msg_content[i].Msg_Content);
					break;
				case 1215:
					prisonPlayers(msg.msg_content[i].Msg_Content);
					break;
				case 1216:
					prisonEnemys(msg.msg_content[i].Msg_Content);
					break;
				case 1217:
					prisonEnslave(msg.msg_content[i].Msg_Content);
					break;
				case 1218:
					slaveNotice(msg.msg_content[i].Msg_Content);
					break;
				case 1219:
					slaveFreeNotice(msg.msg_content[i].Msg_Content);
					break;
				case 1220:
					slaveRansomNotice(msg.msg_content[i].Msg_Content);
					break;
				case 1221:
					soldierChangeWuhun(msg.msg_content[i].Msg_Content);
					CGlobal.removeMsgId(1221);
					break;
				case 1222:
					soldierStudySkill(msg.msg_content[i].Msg_Content);
					break;
				case 1223:
					soldierSkillCount(msg.msg_content[i].Msg_Content);
					break;
				case 1224:
					equipSoldierCountChangeNotice(msg.msg_content[i].Msg_Content);
					break;
				case 1225:
					merStarLevelUp(msg.msg_content[i].Msg_Content);
					CGlobal.removeMsgId(1225);
					break;
				case 1226:
					merFeedLoyalty(msg.msg_content[i].Msg_Content);
					break;
				case 1227:
					merAttrChange(msg.msg_content[i].Msg_Content);
					break;
				case 1228:
					merZizhiRefresh(msg.msg_content[i].Msg_Content);
					break;
				case 1230:
					merWuhunChange(msg.msg_content[i].Msg_Content);
					break;
				case 1231:
					merLoyaltyChange(msg.msg_content[i].Msg_Content);
					break;
				case 1233:
					merDestroy(msg.msg_content[i].Msg_Content);
					break;
				case 1234:
					merUpPotential(msg.msg_content[i].Msg_Content);
					break;
				case 1235:
					OnMulitRecruit(msg.msg_content[i].Msg_Content);
					break;
			}
		}
	}
	
	#region 家园主界面
	/// <summary>
	/// Rebuilds one home from a full snapshot: the owner's role id, the building list, then an
	/// optional slave-owner block. It handles both the local player's home and a visited one, and
	/// the tests of receRoleId against rolId decide which caches are wiped, whether countdowns are
	/// queued and whether another home is loaded.
	/// </summary>
	void homeInfo(byte[] message){
		//先清除上一个家园的信息
		homePlayerDataManage.clearOtherPlayerBuilding();
		ReadData.Singleton().ChangeMessage(message);
		// rolId is the local player; receRoleId says whose home the packet describes.
		long rolId=Person_RoleInfo.Instance().Id;
		long receRoleId=ReadData.Singleton().ReadLong();
		// Only a snapshot of the local home wipes the player's own buildings and countdowns. A
		// visited home leaves them untouched here and replaces only the data cleared by
		// clearOtherPlayerBuilding above.
		if(receRoleId==rolId){
			homePlayerDataManage.clearAllPlayerBulidingData();
			//清除列表中的该家园的建筑倒计时时间信息
			buildingUpQueue.clearBuildings();
		}
		homePlayerDataManage.roleId=receRoleId;
		//家园的其他信息
		byte buildingNum = ReadData.Singleton().ReadByte();
		// buildingNum is a byte, so a snapshot carries at most 255 buildings. Each record is
		// prototype id, building id, level and end time, followed by a prison flag.
		for ( int i=0;i<buildingNum;i++){
			Home_Building building=new Home_Building();
			int buildingPrototypeId=ReadData.Singleton().ReadInt();
			building.buildingPortotypeId=buildingPrototypeId;
			long playerBuildingId=ReadData.Singleton().ReadLong();
			building.playerBuildingId=playerBuildingId;
			short buildingLevel=ReadData.Singleton().ReadShort();
			building.buildingLevel=buildingLevel;
			long buildingTime=ReadData.Singleton().ReadLong();
			building.buildingTime=buildingTime;
			byte prison=ReadData.Singleton().ReadByte();
			// Prison flag 0 is followed by a slave record: id, level, name, camp, six equip ids,
			// end time and prison state. Flag 1, or any other value, adds nothing more.
			if(prison==0){
				long salveId=ReadData.Singleton().ReadLong();
				building.salveId=salveId;
				short salveLevel=ReadData.Singleton().ReadShort();
				building.salevLevel=salveLevel;
				string salveName=ReadData.Singleton().ReadString();
				building.salveName=salveName;
				byte camp=ReadData.Singleton().ReadByte();
				building.camp=camp;
				// pos is decremented before each assignment, so the six equip slots get positions
				// -1 through -6 in read order; the same pattern recurs for every equip block
				// below.
				int pos=0;
				for(int m=0;m<6;m++){
					Equiped e=new Equiped();
					pos--;
					e.pos=pos;
					int equipId=ReadData.Singleton().ReadInt();
					e.equipId=equipId;
					building.equipInfo.Add(e);
				}
				long tmpW=ReadData.Singleton().ReadLong();
				building.salveEndTime=tmpW;
				byte pState=ReadData.Singleton().ReadByte();
				building.prisonState=pState;
				// State 2 is followed by a gain end time and an item type, and state 3 by an item
				// type only; other states add nothing.
				if(pState==2){
					long gainLastTime=ReadData.Singleton().ReadLong();
					building.prisonGainLastTime=gainLastTime;
					building.gainItemType=ReadData.Singleton().ReadInt();
				}else if(pState==3){
					building.gainItemType=ReadData.Singleton().ReadInt();
				}
			}else if(prison==1){
			}
			
			//属性叠加
			if(buildingPrototypeId==BUILDING_TYPE_1){
				//生产用地类型
				homePlayerDataManage.addProduceLandInDictionary(receRoleId,building);
			}else {
				homePlayerDataManage.addBuildingInDictionary(receRoleId,building);
			}
			//建筑升级队列信息
			if(receRoleId==rolId){
				// Countdowns are queued only for the local home. An upgrade whose end is still
				// after CGlobal.SystemTime goes under the building id, and a gain time goes under
				// the negated id so both can coexist. Example: building 42 uses key 42 for its
				// upgrade and -42 for its gain. Here buildingTime is compared as an absolute time,
				// while later handlers receive relative times.
				if(buildingTime>CGlobal.SystemTime){
					buildingUpQueue.addBuildingTime(playerBuildingId,buildingTime);
				}
				if(building.prisonGainLastTime!=CGlobal.QJ_NONE){
					buildingUpQueue.addBuildingTime(-playerBuildingId,building.prisonGainLastTime);
				}
			}
		}
		
		//奴隶信息
		byte ownerExist=ReadData.Singleton().ReadByte();
		// The owner block is present only when the flag is 1. It holds owner id, name, level,
		// camp, six equip ids and the slave time.
		if(ownerExist==1){
			SlaveOwner owner=new SlaveOwner();
			long ownerId=ReadData.Singleton().ReadLong();
			owner.ownerId=ownerId;
			string ownerName=ReadData.Singleton().ReadString();
			owner.ownerName=ownerName;
			short ownerLevel=ReadData.Singleton().ReadShort();
			owner.ownerLevel=ownerLevel;
			byte ownerCamp=ReadData.Singleton().ReadByte();
			owner.ownerCamp=ownerCamp;
			int pos=0;
			for(int i=0;i<6;i++){
				Equiped e=new Equiped();
				pos--;
				e.equipId=ReadData.Singleton().ReadInt();
				e.pos=pos;
				owner.equips.Add(e);
			}
			//奴役剩余时间
			long oTime=ReadData.Singleton().ReadLong();
			owner.slaveTime=oTime;
			// For the local home, the owner's slave time is queued under the local role id;
			// slaveNotice uses the same key.
			if(rolId==receRoleId){
				buildingUpQueue.addBuildingTime(rolId,oTime);
			}
			homePlayerDataManage.setSlaveOwner(receRoleId,owner);
		}
		// For someone else's home, Home_ChCtr state is set only after that home's data has been
		// stored: Home_Ctr.homeOwnerId gets the owner and Home_Ctr.LoadHome is called.
		if(receRoleId!=rolId){
			Home_Ctr.homeOwnerId=receRoleId;
			Home_Ctr.LoadHome();
		}
		// Runs for every snapshot, own or visited.
		Home_PrisionCtr.ShowMasterHead();
	}
	#endregion
	#region 建筑物升级信息处理
	//升级建筑
	void buildingUp(byte[] message){
		// Reply to a building upgrade. On result 0 the packet gives building id, new level and
		// remaining time. The building must already be in the dictionary, because the lookup
		// result is used directly. Result 1 changes nothing.
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==0){
			long playerBuildingId=ReadData.Singleton().ReadLong();
			short upLevel=ReadData.Singleton().ReadShort();
			long lastTime=ReadData.Singleton().ReadLong();
			Home_Building building=homePlayerDataManage.getBuildingByPlayerBuildingIdInDictionary(playerBuildingId);
			building.buildingLevel=upLevel;
			// The server sends the time remaining, and adding CGlobal.SystemTime turns it into an
			// absolute end. Example: lastTime 60000 at SystemTime 900000 gives buildingTime
			// 960000.
			building.buildingTime=lastTime+CGlobal.SystemTime;
			homePlayerDataManage.updateBuildingData(building);
			// With zero remaining time the end equals now, so no countdown is queued.
			if(0!=lastTime){
				buildingUpQueue.addBuildingTime(playerBuildingId,building.buildingTime);
			}
			//界面刷新建筑列表
			if(null!=Home_BuildingList.Instance()){
				Home_BuildingList.Instance().ChangeBuildingListInfo();
			}
			//界面刷新酒馆信息
			if(null!=Home_WineUI.Instance()){
				Home_WineUI.Instance().UpdateWineInfor();
			}
			if(null!=HeartGui.Instance()){
				HeartGui.Instance().updateLingXiuDianBuilding();
			}

			if(null!=Home_PrisionUI.Instance()){
				Home_PrisionUI.Instance().SetPrisionBuildingData(building);
			}
			// Home_Ctr and Home_MainUI are touched only while the player is in their own home.
			if(Home_Ctr.IsAtSelfHome()){
				Home_Ctr.Instance().UpdateBuildingNames();
				Home_MainUI.Instance().ReShowBuildUpQueue();
			}
			// Clears the pending mark stored under this building id and message id 1202.
			Home_PlayerDataManage.getInstance().removeBuildingMsgId(playerBuildingId,1202);
			if(null!=Home_PrisionCtr.Instance()){
				Home_PrisionCtr.Instance().Init();
			}
			// Opens UI 10 with text built from the prototype's name, looked up by the building's
			// prototype id, and the new level.
			MyUI_SceneMgr.Instance().OpenUI(10,Home_PrototypeDataManage.getIntance().getBuildingPrototypeByBuildingId(building.buildingPortotypeId).name+"升级到LV."+upLevel);
			
		}else if(result==1){
		}
	}
	//建筑物的耗时减少
	void reduceBuildingTime(byte[] message){
		// Reply to speeding up a building. It uses the same relative-to-absolute rule as
		// buildingUp, but updates the existing queue entry instead of adding one. Result 1 only
		// logs.
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==0){
			long playerBuildingId=ReadData.Singleton().ReadLong();
			long lastTime=ReadData.Singleton().ReadLong();
			Home_Building building=homePlayerDataManage.getBuildingByPlayerBuildingIdInDictionary(playerBuildingId);
			building.buildingTime=lastTime+CGlobal.SystemTime;
			homePlayerDataManage.updateBuildingData(building);
			buildingUpQueue.updateBuildingTime(playerBuildingId,building.buildingTime);
			if(null!=HeartGui.Instance()){
				HeartGui.Instance().updateLingXiuDianBuilding();
			}
			//界面刷新酒馆信息
			if(null!=Home_WineUI.Instance()){
				Home_WineUI.Instance().UpdateWineInfor();
			}

			if(Home_Ctr.IsAtSelfHome()){
				Home_MainUI.Instance().ReShowBuildUpQueue();
			}
			Home_PlayerDataManage.getInstance().removeBuildingMsgId(playerBuildingId,1203);
		}else if(result==1){
			Debug.Log("建筑加速 钻石不足");
		}
	}
	//建造队列加一
	void buildingQueueUp(byte[] message){
		// Reply to buying one more build-queue slot; on result 0 the local count grows by one.
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==0){
			Person_RoleInfo person=Person_RoleInfo.Instance();
			// The cast narrows the int sum back to a byte; in the default unchecked context 255 +
			// 1 wraps to 0.
			person.buildingUpQueueCounts=(byte)(person.buildingUpQueueCounts+1);
			if(Home_Ctr.IsAtSelfHome()){
				Home_MainUI.Instance().ReShowBuildUpQueue();
			}
		}else if(result==1){
		}
	}
	//购买生产用地
	void produceAreaUp(byte[] message){
		// Reply to buying production land. The new building carries only prototype id, building id
		// and level, and is always filed under the local role id.
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==0){
			Home_Building building=new Home_Building();
			int buildingPrototypeId=ReadData.Singleton().ReadInt();
			building.buildingPortotypeId=buildingPrototypeId;
			long playerBuildingId=ReadData.Singleton().ReadLong();
			building.playerBuildingId=playerBuildingId;
			short lvl=ReadData.Singleton().ReadShort();
			building.buildingLevel=lvl;
			
			// Same test as BUILDING_TYPE_1 in homeInfo: prototype 1 goes to the produce-land
			// dictionary and anything else to the general one.
			if(buildingPrototypeId==1){
				long localRoleId=Person_RoleInfo.Instance().Id;
				homePlayerDataManage.addProduceLandInDictionary(localRoleId,building);
			}else{
				long localR=Person_RoleInfo.Instance().Id;
				homePlayerDataManage.addBuildingInDictionary(localR,building);
			}
			
		}else {
		}
	}
	//佣兵招募
	void enlistSoldier(byte[] message){
		// Reply to a single recruit. On success a free recruit first restarts the next-time of its
		// recruit type, then the new mercenary's record is read and stored. The jiuGuan marks at
		// the end are cleared whatever the result.
		ReadData.Singleton().ChangeMessage(message);
		byte receResult=ReadData.Singleton().ReadByte();
		if(0==receResult){
			byte recruitType=ReadData.Singleton().ReadByte();
			byte isFreeRecruit = ReadData.Singleton().ReadByte();
			// When the flag is not 1, the record is read directly and no next-time changes.
			if(isFreeRecruit == 1){
				// Type 1 keeps a count. It is decremented, and a next-time is queued under -1000
				// only while the count stays nonzero. Example: 3 becomes 2 and a countdown starts;
				// 1 becomes 0 and none is queued. Types 2 and 3 always queue theirs, under -1001
				// and -1002.
				if(recruitType==1){
					Person_RoleInfo.Instance().generalRecruitCount--;
					if(Person_RoleInfo.Instance().generalRecruitCount!=0)
					{
						Person_RoleInfo.Instance().generalRecruitNextTime=CGlobal.SystemTime+Home_SoldierInfo.GetGeteralRecruitTime();
						Home_BuildingUpQueue.getIntance().addBuildingTime(-1000,Person_RoleInfo.Instance().generalRecruitNextTime);
					}
				}else if(recruitType==2){
					Person_RoleInfo.Instance().goodRecruitNextTime=CGlobal.SystemTime+Home_SoldierInfo.GetGoodRecruitTime();
					Home_BuildingUpQueue.getIntance().addBuildingTime(-1001,Person_RoleInfo.Instance().goodRecruitNextTime);
				}else if(recruitType==3){
					Person_RoleInfo.Instance().bestRecruitNextTime=CGlobal.SystemTime+Home_SoldierInfo.GetBestRecruitTime();
					Home_BuildingUpQueue.getIntance().addBuildingTime(-1002,Person_RoleInfo.Instance().bestRecruitNextTime);
				}
			}
			Home_SoldierInfo soldierInfo=new Home_SoldierInfo();
			soldierInfo.id=ReadData.Singleton().ReadLong();
			// Level is not on the wire here and is fixed at 1. matrixIndex and wuhun are also
			// absent, although getAllSoldierInfo's records carry them. The remaining reads must
			// keep this exact order.
			soldierInfo.level=1;
			soldierInfo.grade=ReadData.Singleton().ReadByte();
			soldierInfo.hp=ReadData.Singleton().ReadInt();
			soldierInfo.atk=ReadData.Singleton().ReadInt();
			soldierInfo.def=ReadData.Singleton().ReadInt();
			soldierInfo.matk=ReadData.Singleton().ReadInt();
			soldierInfo.mdef=ReadData.Singleton().ReadInt();
			soldierInfo.upHp=ReadData.Singleton().ReadInt();
			soldierInfo.upAtk=ReadData.Singleton().ReadInt();
			soldierInfo.upDef=ReadData.Singleton().ReadInt();
			soldierInfo.upMatk=ReadData.Singleton().ReadInt();
			soldierInfo.upMdef=ReadData.Singleton().ReadInt();	
			soldierInfo.zizhiHp=ReadData.Singleton().ReadInt();
			soldierInfo.zizhiAtk=ReadData.Singleton().ReadInt();
			soldierInfo.zizhiDef=ReadData.Singleton().ReadInt();
			soldierInfo.zizhiMatk=ReadData.Singleton().ReadInt();
			soldierInfo.zizhiMdef=ReadData.Singleton().ReadInt();
			soldierInfo.starLevel=ReadData.Singleton().ReadByte();
			soldierInfo.gengu=ReadData.Singleton().ReadInt();
			soldierInfo.loyalty=ReadData.Singleton().ReadInt();
			soldierInfo.mainSkillId=ReadData.Singleton().ReadInt();
			soldierInfo.mainSkillLevel=ReadData.Singleton().ReadShort();
			soldierInfo.subSkillId=ReadData.Singleton().ReadInt();
			soldierInfo.specialAttr=ReadData.Singleton().ReadByte();
			soldierInfo.model=ReadData.Singleton().ReadString();
			soldierInfo.name=ReadData.Singleton().ReadString();
			soldierInfo.scale=ReadData.Singleton().ReadFloat();
			soldierInfo.UiScale=ReadData.Singleton().ReadFloat();
			soldierInfo.deadLine=ReadData.Singleton().ReadLong();
			soldierInfo.potentialArg=ReadData.Singleton().ReadFloat();
			soldierInfo.hpPotential=ReadData.Singleton().ReadInt();
			soldierInfo.atkPotential=ReadData.Singleton().ReadInt();
			soldierInfo.matkPotential=ReadData.Singleton().ReadInt();
			soldierInfo.defPotential=ReadData.Singleton().ReadInt();
			soldierInfo.mdefPotential=ReadData.Singleton().ReadInt();
			homePlayerDataManage.addSoldierInDictionary(soldierInfo);
			if(Home_WineUI.Instance()){
				Home_WineUI.Instance().UpdateRecruitInfor();
				Home_WineUI.Instance().ShowRecruitMerInfor(soldierInfo);
			}
		}else if(receResult==1){
		}
		
		// Clears three marks under message id 1206, derived from the jiuGuan building id as id*10,
		// id*10+1 and id*10+2. Example: id 7 clears keys 70, 71 and 72.
		Home_Building jiuGuandata=Home_PlayerDataManage.getInstance().getJiuGuanBuilding();
		long jiuguanId=jiuGuandata.playerBuildingId;
		
		Home_PlayerDataManage.getInstance().removeBuildingMsgId(jiuguanId*10,1206);
		Home_PlayerDataManage.getInstance().removeBuildingMsgId(jiuguanId*10+1,1206);
		Home_PlayerDataManage.getInstance().removeBuildingMsgId(jiuguanId*10+2,1206);
	}
	//佣兵升级
	void soldierUp(byte[] message){
		// Reply to a mercenary upgrade. Only result 1 opens a dialog, and the mark under the
		// jiuGuan building id and 1207 is cleared in every case.
		ReadData.Singleton().ChangeMessage(message);
		byte receResult=ReadData.Singleton().ReadByte();
		if(receResult==1){
			MyUI_SceneMgr.Instance().OpenDialog("武魂数量不足,无法升级");
		}
		Home_Building jiuGuanBuilding=Home_PlayerDataManage.getInstance().getJiuGuanBuilding();
		Home_PlayerDataManage.getInstance().removeBuildingMsgId(jiuGuanBuilding.playerBuildingId,1207);
	}
	//获取所有佣兵信息
	void getAllSoldierInfo(byte[] message){
		// Replaces the whole mercenary list. The cache is cleared even before the reader is set,
		// and then an int count of full records follows.
		homePlayerDataManage.clearAllSoldierInfo();
		ReadData.Singleton().ChangeMessage(message);
		int soldierNum=ReadData.Singleton().ReadInt();
		for(int i=0;i<soldierNum;i++){
			Home_SoldierInfo soldierInfo=new Home_SoldierInfo();
			soldierInfo.id=ReadData.Singleton().ReadLong();
			soldierInfo.matrixIndex = ReadData.Singleton().ReadByte();
			soldierInfo.level=ReadData.Singleton().ReadShort();
			soldierInfo.grade=ReadData.Singleton().ReadByte();
			soldierInfo.hp=ReadData.Singleton().ReadInt();
			soldierInfo.atk=ReadData.Singleton().ReadInt();
			soldierInfo.def=ReadData.Singleton().ReadInt();
			soldierInfo.matk=ReadData.Singleton().ReadInt();
			soldierInfo.mdef=ReadData.Singleton().ReadInt();
			soldierInfo.upHp=ReadData.Singleton().ReadInt();
			soldierInfo.upAtk=ReadData.Singleton().ReadInt();
			soldierInfo.upDef=ReadData.Singleton().ReadInt();
			soldierInfo.upMatk=ReadData.Singleton().ReadInt();
			soldierInfo.upMdef=ReadData.Singleton().ReadInt();	
			soldierInfo.zizhiHp=ReadData.Singleton().ReadInt();
			soldierInfo.zizhiAtk=ReadData.Singleton().ReadInt();
			soldierInfo.zizhiDef=ReadData.Singleton().ReadInt();
			soldierInfo.zizhiMatk=ReadData.Singleton().ReadInt();
			soldierInfo.zizhiMdef=ReadData.Singleton().ReadInt();
			soldierInfo.starLevel=ReadData.Singleton().ReadByte();
			soldierInfo.gengu=ReadData.Singleton().ReadInt();
			soldierInfo.loyalty=ReadData.Singleton().ReadInt();
			soldierInfo.mainSkillId=ReadData.Singleton().ReadInt();
			soldierInfo.mainSkillLevel=ReadData.Singleton().ReadShort();
			soldierInfo.subSkillId=ReadData.Singleton().ReadInt();
			soldierInfo.specialAttr=ReadData.Singleton().ReadByte();
			soldierInfo.wuhun=ReadData.Singleton().ReadInt();
			soldierInfo.model=ReadData.Singleton().ReadString();
			soldierInfo.name=ReadData.Singleton().ReadString();
			soldierInfo.scale=ReadData.Singleton().ReadFloat();
			soldierInfo.UiScale=ReadData.Singleton().ReadFloat();
			soldierInfo.deadLine=ReadData.Singleton().ReadLong();
			soldierInfo.potentialArg=ReadData.Singleton().ReadFloat();
			soldierInfo.hpPotential=ReadData.Singleton().ReadInt();
			soldierInfo.atkPotential=ReadData.Singleton().ReadInt();
			soldierInfo.matkPotential=ReadData.Singleton().ReadInt();
			soldierInfo.defPotential=ReadData.Singleton().ReadInt();
			soldierInfo.mdefPotential=ReadData.Singleton().ReadInt();
			// An index above 9 or below 0 is replaced by CGlobal.QJ_NONE, so only 0 to 9 are kept
			// as a matrixIndex.
			if(soldierInfo.matrixIndex>9 || soldierInfo.matrixIndex<0){
				soldierInfo.matrixIndex = CGlobal.QJ_NONE;
			}
			homePlayerDataManage.addSoldierInDictionary(soldierInfo);
		}
		// Only when TeamControl exists in its mercenary mode does it reselect the player's
		// matrixID against the fresh list.
		if(null!=TeamControl.Instance() && TeamControl.Instance().teamType==TeamControl.TeamType.MercernaryType){
			TeamControl.Instance().SelectedMerceryFormationIndex(Person_RoleInfo.Instance().matrixID);
		}
	}
	//扩展佣兵位置
	void upSoldierCounts(byte[] message){
		// Reply to expanding mercenary slots. Result 0 stores the total sent by the server rather
		// than adding one, and result 1 opens a dialog.
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==0){
			byte haveSoldierCounts=ReadData.Singleton().ReadByte();
			Person_RoleInfo personInfo=Person_RoleInfo.Instance();
			personInfo.haveSoldierCounts=haveSoldierCounts;
			if(null!=TeamControl.Instance()){
				TeamControl.Instance().UpdateMerCount();
			}
		}else if(result==1){
			MyUI_SceneMgr.Instance().OpenDialog("钻石数量不足");
		}
	}
	//奴隶生产
	void slaveProduce(byte[] message){
		// Reply to starting slave production. The packet names only the product type; the building
		// comes from the prison currently selected in Home_PrisionCtr, so that selection must
		// still be the one the request was made for.
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==0){
			int productType=ReadData.Singleton().ReadInt();
			Home_Building building=Home_PrisionCtr.Instance().GetCurrentScelectedPrision();
			building.prisonState=2;
			// The end time is computed locally from CGlobal.SystemTime. VIP level 9 and above use
			// SLAVE_WORK_TIME_VIP.
			if(VIP_DataManage.getInstance().getPlayerVIPLevel()>=9){
				building.prisonGainLastTime=CGlobal.SystemTime+SLAVE_WORK_TIME_VIP;
			}else {
				building.prisonGainLastTime=CGlobal.SystemTime+SLAVE_WORK_TIME;
			}
			building.gainItemType=productType;
			homePlayerDataManage.updateBuildingData(building);
			// Queued under the negated building id, the same key homeInfo uses for a gain time.
			buildingUpQueue.addBuildingTime(-building.playerBuildingId,building.prisonGainLastTime);
		}
	}
	//奴隶生产结果
	void getSlaveGain(byte[] message){
		// Reply to collecting slave production. On result 0 the prison timer is cancelled, the
		// building returns to state 1 and its negative-key countdown is removed. Results 1 and 2
		// open messages about the temporary bag and a full bag.
		ReadData.Singleton().ChangeMessage(message);
		byte gainResult=ReadData.Singleton().ReadByte();
		if(gainResult==0){
			//清除定时器
			if(null!=Home_PrisionCtr.Instance()){
				Home_PrisionCtr.Instance().cancelUpdateTime();
			}
			long roleId=Person_RoleInfo.Instance().Id;
			int itemId=ReadData.Singleton().ReadInt();
			long playerBuildingId=ReadData.Singleton().ReadLong();
			Home_Building building=homePlayerDataManage.getBuildingByPlayerBuildingIdInDictionary(playerBuildingId);
			building.prisonState=1;
			buildingUpQueue.removeBuildingQueue(-building.playerBuildingId);
			homePlayerDataManage.updateBuildingData(building);
			
			//奖励道具数量
			int resNum=ReadData.Singleton().ReadInt();
			if(resNum>0){
				int costType=ReadData.Singleton().ReadInt();
				//这里是银两或道具的概念，如果costType=2，就是金币类=银两，如果不是2，就是其他道具
			}
			if(null!=Home_PrisionCtr.Instance()){
				Home_PrisionCtr.Instance().Init();
			}
		}else if(gainResult==1){
			MyUI_SceneMgr.Instance().OpenUI(10,"临时背包内有道具，请整理。");
	    }else if(gainResult==2){
			MyUI_SceneMgr.Instance().OpenUI(10,"背包已满，请整理。");
	    }
		// When HOME_SLAVE_PRODUCE_AWARD is not -1, it is used as the key for clearing mark 1211
		// and then reset to -1. This runs for every result code.
		if(Home_SendMessageHandler.HOME_SLAVE_PRODUCE_AWARD!=-1)
		{
			Home_PlayerDataManage.getInstance().removeBuildingMsgId(Home_SendMessageHandler.HOME_SLAVE_PRODUCE_AWARD,1211);
			Home_SendMessageHandler.HOME_SLAVE_PRODUCE_AWARD=-1;
		}
		
	}
	//奴隶工作时间增加
	void addSlaveProduceSpeed(byte[] message){
		// Reply to speeding up slave work. The relative time is made absolute with
		// CGlobal.SystemTime, the building moves to state 3 and its negative-key entry is updated.
		// An unknown building id is skipped, but Home_PrisionCtr is reinitialised anyway.
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==0){
			if(null!=Home_PrisionCtr.Instance()){
				Home_PrisionCtr.Instance().cancelUpdateTime();
			}
			long lastTime=ReadData.Singleton().ReadLong();
			long playerBuildingId=ReadData.Singleton().ReadLong();
			Home_Building building=homePlayerDataManage.getBuildingByPlayerBuildingIdInDictionary(playerBuildingId);
			if(null!=building){
				building.prisonGainLastTime=lastTime+CGlobal.SystemTime;
				building.prisonState=3;
				homePlayerDataManage.updateBuildingData(building);
				buildingUpQueue.updateBuildingTime(-playerBuildingId,building.prisonGainLastTime);
			}
			if(null!=Home_PrisionCtr.Instance()){
				Home_PrisionCtr.Instance().Init();
			}
		}else if(result==1){
		}
	}
	//释放奴隶
	void reseaseSlave(byte[] message){
		// Clears the slave from the prison building named by the id. State goes to 0 and the slave
		// fields are emptied. The negative-key countdown is dropped only when prisonGainLastTime
		// is not QJ_NONE.
		ReadData.Singleton().ChangeMessage(message);
		//该建筑ID
		long playerBuildingId=ReadData.Singleton().ReadLong();
		Home_Building building=homePlayerDataManage.getBuildingByPlayerBuildingIdInDictionary(playerBuildingId);
		if(null!=building){
			if(building.prisonGainLastTime!=CGlobal.QJ_NONE){
				buildingUpQueue.removeBuildingQueue(-building.playerBuildingId);
			}
			building.prisonState=0;
			building.salevLevel=CGlobal.QJ_NONE;
			building.salveName=string.Empty;
			building.camp=CGlobal.QJ_NONE;
			building.equipInfo.Clear();
			building.gainItemType=CGlobal.QJ_NONE;
			homePlayerDataManage.updateBuildingData(building);
			if(null!=Home_PrisionCtr.Instance()){
				Home_PrisionCtr.Instance().Init();
			}
		}
	}
	//赎身
	void slaveRansom(byte[] message){
		// Reply to the local player's ransom. Result 0 drops the owner record and the master head
		// and calls setSlaveAim(false). Result 2 opens a delayed dialog through BattleDelayDialog,
		// and result 1 does nothing.
		ReadData.Singleton().ChangeMessage(message);
		byte roleRes=ReadData.Singleton().ReadByte();
		if(0==roleRes){
			long localRoleId=Person_RoleInfo.Instance().Id;
			homePlayerDataManage.setSlaveOwner(localRoleId,null);
			Home_PrisionCtr.UnShowMasterHead();
			if(Home_Ctr.IsAtSelfHome()){
				Home_PrisionCtr.Instance().Init();
			}
			if(null!=Home_MainUI.Instance()){
				Home_MainUI.Instance().setSlaveAim(false);
			}
		}else if(roleRes==1){
		}else if(roleRes==2){
			BattleDelayDialog.Instance().DelayDialog("战斗失败，未能赎身\n请再接再厉");
		}
	}
	//获取监牢可抓捕的玩家
	void prisonPlayers(byte[] message){
		// Replaces the list of players that can be enslaved. After the cache is cleared, a byte
		// count (at most 255) of id, name, level and camp records is read, and the prison UI
		// regrids if it is open.
		ReadData.Singleton().ChangeMessage(message);
		homePlayerDataManage.clearCanSlave();
		byte res=ReadData.Singleton().ReadByte();
		for(int i=0;i<res;i++){
			Enemy enemy=new Enemy();
			long roleId=ReadData.Singleton().ReadLong();
			enemy.id=roleId;
			string roleName=ReadData.Singleton().ReadString();
			enemy.name=roleName;
			short rLevel=ReadData.Singleton().ReadShort();
			enemy.level=rLevel;
			byte rCamp=ReadData.Singleton().ReadByte();
			enemy.camp=rCamp;
			homePlayerDataManage.addCanSalves(enemy);
		}
		if(null!=Home_PrisionUI.Instance()){
			Home_PrisionUI.Instance().GridAvailablePlayers();
		}
	}
	//获取监牢的敌人
	void prisonEnemys(byte[] message){
		// Same record layout as prisonPlayers, but stored in the enemy list.
		ReadData.Singleton().ChangeMessage(message);
		homePlayerDataManage.clearAllEnemy();
		byte res=ReadData.Singleton().ReadByte();
		for(int i=0;i<res;i++){
			Enemy enemy=new Enemy();
			long roleId=ReadData.Singleton().ReadLong();
			enemy.id=roleId;
			string roleName=ReadData.Singleton().ReadString();
			enemy.name=roleName;
			short rLevel=ReadData.Singleton().ReadShort();
			enemy.level=rLevel;
			byte rCamp=ReadData.Singleton().ReadByte();
			enemy.camp=rCamp;
			homePlayerDataManage.addEnemy(enemy);
		}
		if(null!=Home_PrisionUI.Instance()){
			Home_PrisionUI.Instance().GridEnemies();
		}
	}
	//奴役玩家
	void prisonEnslave(byte[] message){
		// Reply to enslaving a player. On result 0 the prison timer is cancelled and the slave's
		// id, name, level, camp, six equips and end time are written into the named building at
		// state 1. Name comes before level here, the reverse of the slave record in homeInfo.
		ReadData.Singleton().ChangeMessage(message);
		byte res=ReadData.Singleton().ReadByte();
		if(0==res){
			if(null!=Home_PrisionCtr.Instance()){
				Home_PrisionCtr.Instance().cancelUpdateTime();	
			}
			long bId=ReadData.Singleton().ReadLong();
			Home_Building building=homePlayerDataManage.getBuildingByPlayerBuildingIdInDictionary(bId);
			// When the building id is unknown, the rest of the payload stays unread and nothing is
			// refreshed.
			if(null!=building){
				long salveId=ReadData.Singleton().ReadLong();
				building.salveId=salveId;
				string salveName=ReadData.Singleton().ReadString();
				building.salveName=salveName;
				short rLevel=ReadData.Singleton().ReadShort();
				building.salevLevel=rLevel;
				byte rCamp=ReadData.Singleton().ReadByte();
				building.camp=rCamp;
				building.prisonState=1;
				int pos=0;
				for(int i=0;i<6;i++){
					Equiped e=new Equiped();
					int equipId=ReadData.Singleton().ReadInt();
					e.equipId=equipId;
					pos--;
					e.pos=pos;
					building.equipInfo.Add(e);
				}
				long dTime=ReadData.Singleton().ReadLong();
				building.salveEndTime=dTime;
				homePlayerDataManage.updateBuildingData(building);
				if(null!=Home_PrisionUI.Instance()){
					Home_PrisionUI.Instance().Close();	
				}

				if(null!=Home_PrisionCtr.Instance()){
					Home_PrisionCtr.Instance().Init();	
				}
			}
		}else if(res==1){
		}else if(res==2){
			// Results 2 to 4 open dialogs about the level gap, a target already taken and a full
			// prison; result 1 does nothing.
			MyUI_SceneMgr.Instance().OpenDialog("您与对方等级差距过大，\n不能进行奴役");
		}else if(res==3){
			MyUI_SceneMgr.Instance().OpenDialog("该玩家已被别人奴役");
		}else if(res==4){
			MyUI_SceneMgr.Instance().OpenDialog("家园的监牢已经满了\n不能再贪心了");
		}
	}
	//当前主人被抢夺通知
	void slaveNotice(byte[] message){
		// Notice that the local player has a new owner. Only result 1 carries data: owner id,
		// name, level, camp, six equips and the slave time, in the same layout as homeInfo's owner
		// block.
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==1){
			SlaveOwner owner=new SlaveOwner();
			long roleId=ReadData.Singleton().ReadLong();
			owner.ownerId=roleId;
			string roleName=ReadData.Singleton().ReadString();
			owner.ownerName=roleName;
			short rLevel=ReadData.Singleton().ReadShort();
			owner.ownerLevel=rLevel;
			byte userCamp=ReadData.Singleton().ReadByte();
			owner.ownerCamp=userCamp;
			int pos=0;
			for(int i=0;i<6;i++){
				Equiped e=new Equiped();
				pos--;
				e.equipId=ReadData.Singleton().ReadInt();
				e.pos=pos;
				owner.equips.Add(e);
			}
			long sTime=ReadData.Singleton().ReadLong();
			owner.slaveTime=sTime;
			long roleLocalId=Person_RoleInfo.Instance().Id;
			homePlayerDataManage.setSlaveOwner(roleLocalId,owner);
			// Queued under the local role id, the key homeInfo uses for the same time, so the
			// value is treated as absolute.
			buildingUpQueue.addBuildingTime(roleLocalId,sTime);
			Home_PrisionCtr.ShowMasterHead();
			if(Home_Ctr.IsAtSelfHome()){
				Home_PrisionCtr.Instance().ShowMaster();
			}
			
			if(null != Home_MainUI.Instance())
			{
				Home_MainUI.Instance().setSlaveAim(true);
			}
		}
	}
	//当前主人释放
	void slaveFreeNotice(byte[] message){
		// Notice that the local player's owner let them go. It clears the local role's owner
		// record and the master head and calls setSlaveAim(false).
		ReadData.Singleton().ChangeMessage(message);
		long roleId=ReadData.Singleton().ReadLong();
		long preRoleId=Person_RoleInfo.Instance().Id;
		homePlayerDataManage.setSlaveOwner(preRoleId,null);
		Home_PrisionCtr.UnShowMasterHead();
		if(null!=Home_MainUI.Instance()){
			Home_MainUI.Instance().setSlaveAim(false);
		}
	}
	//赎身完成，奴隶被释放
	void slaveRansomNotice(byte[] message){
		// Notice that a slave in one of the player's prisons bought freedom. It resets the same
		// fields as reseaseSlave and also sets prisonGainLastTime to QJ_NONE and salveEndTime to
		// 0. Home_PrisionCtr is reinitialised only at the player's own home.
		ReadData.Singleton().ChangeMessage(message);
		long playerBuildingId=ReadData.Singleton().ReadLong();
		Home_Building building=homePlayerDataManage.getBuildingByPlayerBuildingIdInDictionary(playerBuildingId);
		if(null!=building){
			if(building.prisonGainLastTime!=CGlobal.QJ_NONE){
				buildingUpQueue.removeBuildingQueue(-building.playerBuildingId);
			}
			building.prisonState=0;
			building.salevLevel=CGlobal.QJ_NONE;
			building.salveName=string.Empty;
			building.camp=CGlobal.QJ_NONE;
			building.prisonGainLastTime=CGlobal.QJ_NONE;
			building.equipInfo.Clear();
			building.gainItemType=CGlobal.QJ_NONE;
			building.salveEndTime=0;
			homePlayerDataManage.updateBuildingData(building);
			if(Home_Ctr.IsAtSelfHome()){
				Home_PrisionCtr.Instance().Init();
			}
		}
	}
	#endregion
	#region 佣兵信息处理
	/// <summary>
	/// Reply to converting a mercenary to wuhun. Result 0 changes nothing here, and any other
	/// result only logs.
	/// </summary>
	void soldierChangeWuhun(byte[] message){
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==0){
		}else{
			Debug.Log("阵上佣兵不可以转换为武魂");
		}
	}
	/// <summary>
	/// Reply to learning a sub skill. On result 0 the cached subSkillId is replaced, and the
	/// mercenary UI is told to update that soldier even when the id is not cached.
	/// </summary>
	void soldierStudySkill(byte[] message){
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==0){
			long soldierId=ReadData.Singleton().ReadLong();
			int subSkillId=ReadData.Singleton().ReadInt();
			Home_SoldierInfo soldierInfo=homePlayerDataManage.getSoldierById(soldierId);
			if(null!=soldierInfo){
				soldierInfo.subSkillId=subSkillId;
				homePlayerDataManage.updateSoldierInfo(soldierInfo);
			}
			if(Home_MercenaryUI.Instance()){
				Home_MercenaryUI.Instance().UpdateSubSkill(soldierId);
			}
		}else if(result==1){
		}
	}
	/// <summary>
	/// On result 0, the cached soldier is passed back to updateSoldierInfo without any field
	/// changed; only its id is read.
	/// </summary>
	void soldierSkillCount(byte[] message){
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==0){
			long soldierId=ReadData.Singleton().ReadLong();
			Home_SoldierInfo soldierInfo=homePlayerDataManage.getSoldierById(soldierId);
			if(null!=soldierInfo){
				homePlayerDataManage.updateSoldierInfo(soldierInfo);
			}
		}else if(result==1){
		}
	}
	/// <summary>
	/// Carries the new slot total as a byte. It is stored as sent and shown by TeamControl if that
	/// exists.
	/// </summary>
	void equipSoldierCountChangeNotice(byte[] message){
		ReadData.Singleton().ChangeMessage(message);
		int count=ReadData.Singleton().ReadByte();
		Person_RoleInfo.Instance().haveSoldierCounts=count;
		if(null!=TeamControl.Instance()){
			TeamControl.Instance().UpdateMerCount();
		}
	}
	//佣兵升星
	void merStarLevelUp(byte[] message){
		// The new gengu value arrives before the soldier id. startAim gets true when the value
		// differs from the cached one and false when it is equal. The comparison must run before
		// gengu is overwritten.
		ReadData.Singleton().ChangeMessage(message);
		int stlId=ReadData.Singleton().ReadInt();
		long soldierId=ReadData.Singleton().ReadLong();
		Home_SoldierInfo soldierInfo=homePlayerDataManage.getSoldierById(soldierId);
		if(null!=soldierInfo){
			if(SuccessAim.getInstance()){
				SuccessAim.getInstance().startAim(soldierInfo.gengu==stlId?false:true);
			}
			soldierInfo.gengu=stlId;
			homePlayerDataManage.updateSoldierInfo(soldierInfo);
		}
		if(Home_MercenaryUI.Instance()){
			Home_MercenaryUI.Instance().UpdateGengu();
		}
	}
	//佣兵亲密度喂食
	void merFeedLoyalty(byte[] message){
		// The loyalty value arrives before the soldier id and replaces the cached loyalty
		// outright.
		ReadData.Singleton().ChangeMessage(message);
		int loyalty=ReadData.Singleton().ReadInt();
		long mId=ReadData.Singleton().ReadLong();
		Home_SoldierInfo soldierInfo=homePlayerDataManage.getSoldierById(mId);
		if(null!=soldierInfo){
			soldierInfo.loyalty=loyalty;		
			homePlayerDataManage.updateSoldierInfo(soldierInfo);	
		}
		if(Home_MercenaryUI.Instance()){
			Home_MercenaryUI.Instance().UpdateLoyalty();
		}
	}
	//佣兵属性改变
	void merAttrChange(byte[] message){
		// Full stat refresh for one mercenary. Here matk comes before def in both stat groups,
		// whereas the soldier records elsewhere put def first. Every field is read before the
		// lookup, so an unknown id still consumes the whole payload.
		ReadData.Singleton().ChangeMessage(message);
		long mId=ReadData.Singleton().ReadLong();
		short level=ReadData.Singleton().ReadShort();
		int wuhun=ReadData.Singleton().ReadInt();
		int hp=ReadData.Singleton().ReadInt();
		int atk=ReadData.Singleton().ReadInt();
		int matk=ReadData.Singleton().ReadInt();
		int def=ReadData.Singleton().ReadInt();
		int mdef=ReadData.Singleton().ReadInt();
		int zizhiHp=ReadData.Singleton().ReadInt();
		int zizhiAtk=ReadData.Singleton().ReadInt();
		int zizhiMatk=ReadData.Singleton().ReadInt();
		int zizhiDef=ReadData.Singleton().ReadInt();
		int zizhiMdef=ReadData.Singleton().ReadInt();
		int starLevel=ReadData.Singleton().ReadByte();
		int gengu=ReadData.Singleton().ReadInt();
		int loyalty=ReadData.Singleton().ReadInt();
		Home_SoldierInfo soldierInfo=homePlayerDataManage.getSoldierById(mId);
		if(null!=soldierInfo){
			soldierInfo.level=level;
			soldierInfo.wuhun=wuhun;
			soldierInfo.hp=hp;
			soldierInfo.atk=atk;
			soldierInfo.matk=matk;
			soldierInfo.def=def;
			soldierInfo.mdef=mdef;
			soldierInfo.zizhiHp=zizhiHp;
			soldierInfo.zizhiAtk=zizhiAtk;
			soldierInfo.zizhiMatk=zizhiMatk;
			soldierInfo.zizhiDef=zizhiDef;
			soldierInfo.zizhiMdef=zizhiMdef;
			soldierInfo.starLevel=starLevel;
			soldierInfo.gengu=gengu;
			soldierInfo.loyalty=loyalty;
			homePlayerDataManage.updateSoldierInfo(soldierInfo);
		}
		if(Home_MercenaryUI.Instance()){
			Home_MercenaryUI.Instance().UpdateUI();
		}
	}
	//佣兵资质刷新
	void merZizhiRefresh(byte[] message){
		// Results 1 and 2 only log. On result 0 the five new zizhi values, read as hp, atk, matk,
		// def and mdef, replace the cached ones. The previous values go to ShowZizhiOkCancel in
		// hp, atk, def, matk, mdef order.
		ReadData.Singleton().ChangeMessage(message);
		byte result=ReadData.Singleton().ReadByte();
		if(result==1){
			Debug.Log("元宝不足");
		}else if(result==2){
			Debug.Log("钻石不足");
		}else if(result==0){
			long mId=ReadData.Singleton().ReadLong();
			int refreshZizhiHp=ReadData.Singleton().ReadInt();
			int refreshZizhiAtk=ReadData.Singleton().ReadInt();
			int refreshZizhiMatk=ReadData.Singleton().ReadInt();
			int refreshZizhiDef=ReadData.Singleton().ReadInt();
			int refreshZizhiMdef=ReadData.Singleton().ReadInt();
			// When the soldier is not cached, the old values stay 0 and ShowZizhiOkCancel is still
			// called with them.
			int oldZizhiHp=0;
			int oldZizhiAtk=0;
			int oldZizhiDef=0;
			int oldZizhiMatk=0;
			int oldZizhiMdef=0;
			Home_SoldierInfo soldierInfo=homePlayerDataManage.getSoldierById(mId);
			if(null!=soldierInfo){
				oldZizhiHp=soldierInfo.zizhiHp;
				oldZizhiAtk=soldierInfo.zizhiAtk;
				oldZizhiDef=soldierInfo.zizhiDef;
				oldZizhiMatk=soldierInfo.zizhiMatk;
				oldZizhiMdef=soldierInfo.zizhiMdef;
				soldierInfo.zizhiHp=refreshZizhiHp;
				soldierInfo.zizhiAtk=refreshZizhiAtk;
				soldierInfo.zizhiMatk=refreshZizhiMatk;
				soldierInfo.zizhiDef=refreshZizhiDef;
				soldierInfo.zizhiMdef=refreshZizhiMdef;
				homePlayerDataManage.updateSoldierInfo(soldierInfo);
			}
			if(Home_MercenaryUI.Instance()){
				Home_MercenaryUI.Instance().ShowZizhiOkCancel(mId,oldZizhiHp,oldZizhiAtk,oldZizhiDef,oldZizhiMatk,oldZizhiMdef);
			}
		}
	}
	//武魂数量改变
	void merWuhunChange(byte[] message){
		// Batch of wuhun deltas. Each value is added to the soldier's current count rather than
		// assigned. Example: 10 with a delta of -3 becomes 7. Unknown ids are skipped.
		ReadData.Singleton().ChangeMessage(message);
		int count=ReadData.Singleton().ReadInt();
		for(int i=0;i<count;i++){
			long mId=ReadData.Singleton().ReadLong();
			int wuhun=ReadData.Singleton().ReadInt();
			Home_SoldierInfo soldierInfo=homePlayerDataManage.getSoldierById(mId);
			if(null!=soldierInfo){
				soldierInfo.wuhun=soldierInfo.wuhun+wuhun;
				homePlayerDataManage.updateSoldierInfo(soldierInfo);
			}
		}
	}
	//佣兵亲密改变
	void merLoyaltyChange(byte[] message){
		// Batch of loyalty deltas. needNotice keeps the threshold from the last soldier in the
		// batch whose change crossed 80 or 50 downward, and the tip is shown once after the loop.
		ReadData.Singleton().ChangeMessage(message);
		int mCount=ReadData.Singleton().ReadInt();
		int needNotice=-1;
		for(int i=0;i<mCount;i++){
			long mId=ReadData.Singleton().ReadLong();
			int loyalty=ReadData.Singleton().ReadInt();
			Home_SoldierInfo soldierInfo=homePlayerDataManage.getSoldierById(mId);
			if(null!=soldierInfo){
				// 80 is tested first, so a drop across both thresholds picks 80. Example: 85 with
				// -40 lands at 45 and gives 80; 60 with -15 gives 50; 85 with -3 gives none. A
				// rise never triggers a notice.
				if(soldierInfo.loyalty>=80 && soldierInfo.loyalty+loyalty<80){
					needNotice=80;
				}else if(soldierInfo.loyalty>=50 && soldierInfo.loyalty+loyalty<50){
					needNotice=50;
				}
				soldierInfo.loyalty=soldierInfo.loyalty+loyalty;
				homePlayerDataManage.updateSoldierInfo(soldierInfo);
			}
			// The UI refresh runs once per entry, including ids missing from the cache.
			if(Home_MercenaryUI.Instance()){
				Home_MercenaryUI.Instance().UpdateLoyalty(mId);
			}
		}
		if(needNotice!=-1)
		{
			ZhuJieMianGuide.Instance().ShowMerLoyaltyTip(needNotice,33,false);
		}
	}
	//佣兵解散
	void merDestroy(byte[] message){
		// Removes a mercenary by id. TeamControl refreshes only when Team_Mgr reports no team.
		ReadData.Singleton().ChangeMessage(message);
		long mId=ReadData.Singleton().ReadLong();
		homePlayerDataManage.removeSoldierById(mId);
		//其他界面，也需要刷新
		if(null!=TeamControl.Instance() && !Team_Mgr.Instance().IsHaveTeam()){
			TeamControl.Instance().Refresh();
		}
		if(Home_MercenaryUI.Instance()){
			Home_MercenaryUI.Instance().DeleteLeftListMer(mId);
		}
	}
	//佣兵提升潜力值
	void merUpPotential(byte[] message){
		// Reply to raising a potential. upType selects the field: 1 hp, 2 atk, 3 def, 4 matk, 5
		// mdef; any other value changes nothing. upValue is added to the stored value. The success
		// flag only feeds the UI effect, shown while the potential panel is active. Results 1 and
		// 2 open messages.
		ReadData.Singleton().ChangeMessage(message);
		byte result = ReadData.Singleton().ReadByte();
		if(result == 0){
			long merId = ReadData.Singleton().ReadLong();
			int upType = ReadData.Singleton().ReadByte();
			int upValue = ReadData.Singleton().ReadInt();
			byte success = ReadData.Singleton().ReadByte();
			bool isSuccess;
			if(success == 1)
				isSuccess = true;
			else
				isSuccess = false;
			Home_SoldierInfo sinfo = Home_PlayerDataManage.getInstance().getSoldierById(merId);
			switch(upType){
			case 1:
				sinfo.hpPotential+=upValue;
				break;
			case 2:
				sinfo.atkPotential+=upValue;
				break;
			case 3:
				sinfo.defPotential+=upValue;
				break;
			case 4:
				sinfo.matkPotential+=upValue;
				break;
			case 5:
				sinfo.mdefPotential+=upValue;
				break;
			}
			if(Home_MercenaryUI.Instance() != null 
				&& Home_MercenaryUI.Instance().merPotentialPanel.activeSelf){
					//播放成功特效
					Home_MercenaryUI.Instance().AddedPotential(upType,upValue,isSuccess);
			}
		}else if(result == 1){
			MyUI_SceneMgr.Instance().OpenUI(10,"道具不足");
		}else if(result == 2){
			MyUI_SceneMgr.Instance().OpenUI(10,"潜力值已达到最大");
		}
		
		
	}
	
	/// <summary>
	/// Reply to a multi recruit. Result 1 opens a message and returns. Result 0 reads an int count
	/// of records in enlistSoldier's layout and stores each one, keeping them in read order. No
	/// free-recruit fields come before the records, and no jiuGuan marks are cleared.
	/// </summary>
	void OnMulitRecruit(byte[] message){
		ReadData.Singleton().ChangeMessage(message);
		byte receResult=ReadData.Singleton().ReadByte();
		if(1 == receResult ){
			MyUI_SceneMgr.Instance().OpenUI(10,"钻石不足");
			return;
		}
		if(0 == receResult){
			int soldierCount = ReadData.Singleton().ReadInt();
			System.Collections.Generic.List<Home_SoldierInfo> merList = new System.Collections.Generic.List<Home_SoldierInfo>();
			for(int i=0;i<soldierCount;++i){
				Home_SoldierInfo soldierInfo=new Home_SoldierInfo();
				soldierInfo.id=ReadData.Singleton().ReadLong();
				soldierInfo.level=1;
				soldierInfo.grade=ReadData.Singleton().ReadByte();
				soldierInfo.hp=ReadData.Singleton().ReadInt();
				soldierInfo.atk=ReadData.Singleton().ReadInt();
				soldierInfo.def=ReadData.Singleton().ReadInt();
				soldierInfo.matk=ReadData.Singleton().ReadInt();
				soldierInfo.mdef=ReadData.Singleton().ReadInt();
				soldierInfo.upHp=ReadData.Singleton().ReadInt();
				soldierInfo.upAtk=ReadData.Singleton().ReadInt();
				soldierInfo.upDef=ReadData.Singleton().ReadInt();
				soldierInfo.upMatk=ReadData.Singleton().ReadInt();
				soldierInfo.upMdef=ReadData.Singleton().ReadInt();	
				soldierInfo.zizhiHp=ReadData.Singleton().ReadInt();
				soldierInfo.zizhiAtk=ReadData.Singleton().ReadInt();
				soldierInfo.zizhiDef=ReadData.Singleton().ReadInt();
				soldierInfo.zizhiMatk=ReadData.Singleton().ReadInt();
				soldierInfo.zizhiMdef=ReadData.Singleton().ReadInt();
				soldierInfo.starLevel=ReadData.Singleton().ReadByte();
				soldierInfo.gengu=ReadData.Singleton().ReadInt();
				soldierInfo.loyalty=ReadData.Singleton().ReadInt();
				soldierInfo.mainSkillId=ReadData.Singleton().ReadInt();
				soldierInfo.mainSkillLevel=ReadData.Singleton().ReadShort();
				soldierInfo.subSkillId=ReadData.Singleton().ReadInt();
				soldierInfo.specialAttr=ReadData.Singleton().ReadByte();
				soldierInfo.model=ReadData.Singleton().ReadString();
				soldierInfo.name=ReadData.Singleton().ReadString();
				soldierInfo.scale=ReadData.Singleton().ReadFloat();
				soldierInfo.UiScale=ReadData.Singleton().ReadFloat();
				soldierInfo.deadLine=ReadData.Singleton().ReadLong();
				soldierInfo.potentialArg=ReadData.Singleton().ReadFloat();
				soldierInfo.hpPotential=ReadData.Singleton().ReadInt();
				soldierInfo.atkPotential=ReadData.Singleton().ReadInt();
				soldierInfo.matkPotential=ReadData.Singleton().ReadInt();
				soldierInfo.defPotential=ReadData.Singleton().ReadInt();
				soldierInfo.mdefPotential=ReadData.Singleton().ReadInt();
				homePlayerDataManage.addSoldierInDictionary(soldierInfo);
				merList.Add(soldierInfo);
			}
			
			// Every UI except the main one is closed before UI 108 opens. Its Home_MultiRecruit
			// component receives the new soldiers in read order.
			MyUI_SceneMgr.Instance().CloseUIExceptMainUI();
			Transform obj=MyUI_SceneMgr.Instance().OpenUI(108, true);
			Home_MultiRecruit multiRecruit = obj.GetComponent<Home_MultiRecruit>();
			multiRecruit.InitUIWithData(merList);
			
		}
		
		
	}
	
	#endregion
}
