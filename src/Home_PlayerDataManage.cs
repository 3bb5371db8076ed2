/*
 * Holds the home state kept on the client in one shared instance that is created on first use. It
 * stores the local player's buildings, farmland, soldier types, soldier units, enemy lists and
 * slave owner, plus a second set of buildings, farmland and slave owner for a home being visited.
 * Methods that take a player id compare it with Person_RoleInfo's id to choose which set to read
 * or write, so the role info must be loaded before those calls. Most updates replace an entry by
 * removing it and adding it again under the same key. A list of message ids per building records
 * pending notices.
 */
using UnityEngine;
using System.Collections.Generic;
using Games.GlobeDefine;

public class Home_PlayerDataManage {
	
	/// <summary>
	/// Backing field for getInstance. It stays null until the first call.
	/// </summary>
	private static Home_PlayerDataManage homePlayerDataManage;
	
	/**
	 * 监牢的原型id
	 */
	public const int BUILE_PRISON_PROTOTYPEID 					= 4;
	
	
	// 玩家拥有的建筑
	private Dictionary<long,Home_Building> allBuildings  		= new Dictionary<long, Home_Building>();
	//玩家拥有的奴隶
	private SlaveOwner slaveOwner;
	
	//自己的农田
	private Dictionary<long,Home_Building> allProduceLands 		= new Dictionary<long, Home_Building>();
	
	/// <summary>
	/// Only clearAllHomePlayerData in this class writes it, resetting it to 0.
	/// </summary>
	public long roleId;
	//已掌握的兵
	private Dictionary<int,Home_Soldier> allSoldierData				= new Dictionary<int, Home_Soldier>();
	private List<Enemy> allEnemys 								= new List<Enemy>();
	/// <summary>
	/// getAllCanSalves and getAllEnemys return these lists directly, so callers' changes reach the
	/// stored data.
	/// </summary>
	private List<Enemy> allCanSalves							= new List<Enemy>();
	
	/// <summary>
	/// Soldier units keyed by their own id, unlike allSoldierData, which is keyed by prototype id.
	/// matrixIndex on each entry holds its formation slot.
	/// </summary>
	private Dictionary<long, Home_SoldierInfo> allSoldiers = new Dictionary<long, Home_SoldierInfo>();
	
	/***************************************以下存储的是别人家园信息*************************************************/
	// 其他玩家的建筑
	private Dictionary<long,Home_Building> otherPlayerBuildings 	= new Dictionary<long, Home_Building>();
	// 其他玩家的奴隶
	private SlaveOwner otherPlayerSlaveOwner;
	//别人的农田
	private Dictionary<long,Home_Building> otherPlayerProduceLands 	= new Dictionary<long, Home_Building>();
	
	/// <summary>
	/// Maps a building id to its recorded message ids. A key exists only while its list is
	/// non-empty, because removeBuildingMsgId drops lists that become empty.
	/// </summary>
	private Dictionary<long, List<int>> buildingMsgRecord = new Dictionary<long, List<int>>();
	
	 
	/**
	*
	* 获取单例
	*
	*/
	public static Home_PlayerDataManage getInstance()
	{
		if(homePlayerDataManage == null)
		{
			homePlayerDataManage = new Home_PlayerDataManage ();
		}
		
		return homePlayerDataManage;
	}
	
	public void addSoldierInDictionary(Home_SoldierInfo soldier) {
		// Dictionary.Add throws if a soldier with the same id is already stored. updateSoldierInfo
		// replaces an entry instead.
		allSoldiers.Add(soldier.id, soldier);
	}
	
	public Home_SoldierInfo getSoldierById(long id) {
		if(allSoldiers.ContainsKey(id)) {
			return allSoldiers[id];
		} else {
			return null;
		}
	}
	
	public void updateFormationIndex(long soldierId, int formationIndex) {
		// The indexer throws KeyNotFoundException for an unknown soldierId, so the soldier must be
		// added first.
		Home_SoldierInfo tmpSoldier = allSoldiers[soldierId];
		tmpSoldier.matrixIndex = formationIndex;
		updateSoldierInfo(tmpSoldier);
	}
	
	public void updateSoliderFormationIndex(byte formationIndex) {
		long id = -1;
		// Scans every soldier. If several hold this slot, the last one enumerated wins and only
		// that one is cleared.
		foreach(KeyValuePair<long, Home_SoldierInfo> item in allSoldiers) {
			if(item.Value.matrixIndex == formationIndex) {
				id = item.Key;
			}
		}
		// An id of -1 means no soldier held the slot, so nothing changes.
		if(id != -1) {
			Home_SoldierInfo tmpSoldier = allSoldiers[id];
			// Setting the slot to QJ_NONE takes the soldier out of the formation.
			tmpSoldier.matrixIndex = CGlobal.QJ_NONE;
			updateSoldierInfo(tmpSoldier);
		}
	}
	
	public void updateSoldierInfo(Home_SoldierInfo soldier) {
		// Removing and then adding acts as an upsert. Remove does nothing for a missing key, so
		// this also inserts new soldiers.
		allSoldiers.Remove(soldier.id);
		allSoldiers.Add(soldier.id, soldier);
	}
	
	public void clearAllSoldierInfo() {
		allSoldiers.Clear();
	}
	
	public void removeSoldierById(long id) {
		allSoldiers.Remove(id);
	}
	
	public List<Home_SoldierInfo> getAllSoldierInfos() {
		// Returns a new list in dictionary enumeration order, so callers can change it without
		// touching the stored soldiers.
		List<Home_SoldierInfo> ret = new List<Home_SoldierInfo>();
		foreach(KeyValuePair<long, Home_SoldierInfo> item in allSoldiers) {
			ret.Add(item.Value);
		}

		return ret;
	} 
	
	public Home_SoldierInfo getHome_SoldierInfoByFormationIndex(int formationIndex) {
		// Returns the first match in enumeration order, or null when no soldier holds the slot.
		foreach(KeyValuePair<long, Home_SoldierInfo> item in allSoldiers) {
			if(item.Value.matrixIndex == formationIndex) {
				return item.Value;
			}
		}
		
		return null;
	}
	
	
	public void setSlaveOwner(long id, SlaveOwner owner) {
		// Any id other than the local player's counts as the visited home, which keeps one owner
		// at a time.
		long playerId = Person_RoleInfo.Instance().Id;
		if(playerId == id){
			this.slaveOwner = owner;
		}else{
			this.otherPlayerSlaveOwner = owner;
		}
	}
	
	public SlaveOwner getSlaveOwner(long id) {
		long playerId = Person_RoleInfo.Instance().Id;
		if(playerId == id){
			return this.slaveOwner;
		}else{
			return this.otherPlayerSlaveOwner;
		}
	}
	
	public void addCanSalves(Enemy enemy)
	{
		this.allCanSalves.Add(enemy);
	}
	
	public List<Enemy> getAllCanSalves()
	{
		return this.allCanSalves;
	}
	
	public void clearCanSlave()
	{
		this.allCanSalves.Clear();
	}
	
	public void addEnemy(Enemy enemy)
	{
		this.allEnemys.Add(enemy);
	}
	
	public List<Enemy> getAllEnemys()
	{
		return this.allEnemys;
	}
	
	public void clearAllEnemy()
	{
		this.allEnemys.Clear();
	}
	
	
	public void addBuildingInDictionary(long id,Home_Building building)
	{
		// Add throws if that playerBuildingId is already stored on the chosen side.
		// updateBuildingData replaces entries only for the local player.
		long playerId = Person_RoleInfo.Instance().Id;
		if(playerId == id){
			this.allBuildings.Add(building.playerBuildingId,building);
		}else{
			this.otherPlayerBuildings.Add(building.playerBuildingId,building);
		}
	}
	
	/**
	*
	* 通过playerBuildingId获取buliding
	* @param playerBuildingId
	*
	*/
	
	public Home_Building getBuildingByPlayerBuildingIdInDictionary(long playerBuildingId)
	{
		// Looks only at the local player's buildings. Visited homes are read through
		// getAllBuildingData.
		if(this.allBuildings.ContainsKey(playerBuildingId))
		{
			return this.allBuildings[playerBuildingId];
		}
		
		return null;
	}
	
	/**
	*
	* 更新单个building数据
	* @param newBuilding需要更新数据的building对象
	*
	*/
	public void updateBuildingData(Home_Building building)
	{
		// Upsert into the local player's buildings only. A building that is not yet stored is
		// simply added.
		this.allBuildings.Remove(building.playerBuildingId);
		this.allBuildings.Add(building.playerBuildingId,building);
	}
	
	/**
	*
	* 获取自己的所有房屋信息（key：playerBuildingId； value：Home_Building）
	*
	*/
	public Dictionary<long,Home_Building> getAllBuildingData(long id)
	{
		
		long playerId = Person_RoleInfo.Instance().Id;
		if(playerId == id){
			return this.allBuildings;
		}else{
			return this.otherPlayerBuildings;
		}	
		
	}

	/**
 	* 更行监牢的状态
 	*/
    public void updatePrisonBuildingState(int playerBuildingId, int state)
    {
        // The int id converts to the long key. Ids that are not present are ignored, and a found
        // entry gets the new prisonState and is stored back under the same key.
        if (this.allBuildings.ContainsKey(playerBuildingId))
        {
            Home_Building bui = allBuildings[playerBuildingId];
            bui.prisonState = state;
            this.allBuildings.Remove(playerBuildingId);
            this.allBuildings.Add(playerBuildingId, bui);
        }
    }
	
      
	
	public Home_Building getJiuGuanBuilding()
	{
		foreach (KeyValuePair<long, Home_Building> item in this.allBuildings) {
			// Returns the first building with prototype id 3 in enumeration order, or null if
			// there is none.
			if(item.Value.buildingPortotypeId	==	3)
			{
				return item.Value;
			}
		}
		return null;
	}
	
	// 获取领袖殿的建筑
	public Home_Building getLingXiuDianBuilding()
	{
		// Uses the same scan as getJiuGuanBuilding, with prototype id 8.
		foreach (KeyValuePair<long, Home_Building> item in this.allBuildings) {
			if(item.Value.buildingPortotypeId	==	8)
			{
				return item.Value;
			}
		}
		return null;
	}
	
	/**
	* 获取自己或别人家园的所有监牢
	*/
	public List<Home_Building> getPrisonBuilding(long id)
	{
		// Filters the local set when id is the local player's and the visited set otherwise. The
		// result is an empty list when no building has the prison prototype id.
		List<Home_Building> prisons = new List<Home_Building>();
		if(Person_RoleInfo.Instance().Id == id)
		{
			foreach (KeyValuePair<long, Home_Building> item in this.allBuildings) {
				if(item.Value.buildingPortotypeId == BUILE_PRISON_PROTOTYPEID)
				{
					prisons.Add(item.Value);
				}
			}
			return prisons;
		}
		
		foreach (KeyValuePair<long, Home_Building> item in this.otherPlayerBuildings) {
			if(item.Value.buildingPortotypeId == BUILE_PRISON_PROTOTYPEID)
			{
				prisons.Add(item.Value);
			}
		}
		return prisons;
	}

	/**
	* 判断是否存在所要查找的building
	*
	*/
	public bool buildingIdInDictionary(long playerbuildingId)
	{
		if(this.allBuildings.ContainsKey(playerbuildingId))
		{
			return true;
		}
		
		return false;
	}
	
	/**
	* 清空其它玩家家园数据
	*/
	public void clearOtherPlayerBuilding()
	{
		// Clears only the visited home's buildings, farmland and owner. Home_PrisionCtr calls this
		// when it is disabled.
		this.otherPlayerBuildings.Clear();
		this.otherPlayerSlaveOwner	=	null;
		this.otherPlayerProduceLands.Clear();
	}
	
	/**
	* 增加农田
	*/
	public void addProduceLandInDictionary(long id, Home_Building building)
	{
		long playerId = Person_RoleInfo.Instance().Id;
		if(playerId == id){
			// Farmland that is already stored is skipped here, while addBuildingInDictionary
			// throws on the same case.
			if(!this.allProduceLands.ContainsKey(building.playerBuildingId))
			{
				this.allProduceLands.Add(building.playerBuildingId,building);
			}
		}else{
			if(!this.otherPlayerProduceLands.ContainsKey(building.playerBuildingId))
			{
				this.otherPlayerProduceLands.Add(building.playerBuildingId,building);
			}
		}
	}
	
	/**
	*
	* 通过playerBuildingId获取ProduceLand
	* @param playerBuildingId
	*
	*/
	
	public Home_Building getProduceLandByPlayerBuildingIdInDictionary(long playerBuildingId)
	{
		// Looks only at the local player's farmland.
		if(this.allProduceLands.ContainsKey(playerBuildingId))
		{
			return this.allProduceLands[playerBuildingId];
		}
		
		return null;
	}
	
	/**
	*
	* 更新单个ProduceLand数据
	* @param newProduceLand需要更新数据的building对象
	*
	*/
	public void updateProduceLandData(Home_Building building)
	{
		// Upsert into the local player's farmland, even when the entry was added for another
		// player's id.
		this.allProduceLands.Remove(building.playerBuildingId);
		this.allProduceLands.Add(building.playerBuildingId,building);
	}
	
	/**
	*
	* 获取自己所有的农田信息（key：playerBuildingId； value：Home_Building）
	*
	*/
	public Dictionary<long,Home_Building> getAllProduceLands(long id)
	{
		long playerId = Person_RoleInfo.Instance().Id;
		if(playerId == id){
			return this.allProduceLands;
		}else{
			return this.otherPlayerProduceLands;
		}
		
	}
	
	public List<Home_Building> getBuildingsByBuildProttoypeId(int building)
	{
		List<Home_Building> buildings = new List<Home_Building>();
		// Filters only the local player's buildings. Returns an empty list when nothing matches.
		foreach (KeyValuePair<long, Home_Building> item in this.allBuildings) {
			if(item.Value.buildingPortotypeId == building)
			{
				buildings.Add(item.Value);
			}
		}
		return buildings;
	}
	
	/**
	*
	* 添加兵种
	* @param soldier
	*
	*/
	public void addSoldierInDictionary(Home_Soldier soldier)
	{
		// Keyed by prototype id, so there is one entry per soldier type. A repeat throws, while
		// updateSoldier replaces.
		this.allSoldierData.Add(soldier.soldierPrototypeId,soldier);
	}
	
	public void removeSoldierInDictionary(int soldierId)
	{
		// Removing a prototype id that is not stored does nothing.
		this.allSoldierData.Remove(soldierId);
	}
	
	/**
	*
	* 更新兵种
	* @soldier
	* @param 更新的兵种
	*
	*/
	public void updateSoldier(Home_Soldier soldier)
	{
		this.allSoldierData.Remove(soldier.soldierPrototypeId);
		this.allSoldierData.Add(soldier.soldierPrototypeId,soldier);
	}
	
	/**
	*
	* 通过soldierPortotypeId获取兵种
	*
	*/
	public Home_Soldier getSoldierBySoldierIdInDictionary(int soldierId)
	{
		if(this.allSoldierData.ContainsKey(soldierId))
		{
			return this.allSoldierData[soldierId];
		}
		return null;
	}
	
	/**
	*
	* 获取所有兵种
	*
	*/
	public Dictionary<int,Home_Soldier> getAllSoldierData()
	{
		// Returns the live dictionary, not a copy.
		return this.allSoldierData;
	}
	
	/**
	*
	* 通过兵种Portotypeid获取兵种是否存在
	*
	*/
	public bool soldierInDictionaryById(int soldierPortotypeId)
	{
		if(this.allSoldierData.ContainsKey(soldierPortotypeId))
		{
			return true;
		}
		return false;
	}
	
	
	/**
	*
	* 清除自己家园所有building和农田数据
	*
	*/
	public void clearAllPlayerBulidingData()
	{
		// Soldiers, enemies, the slave owner and message records are left as they are.
		this.allBuildings.Clear();
		this.allProduceLands.Clear();
	}
	
	/**
	*
	* 清楚自己的兵种数据
	* 
	*/
	public void clearAllSoldierData()
	{
		this.allSoldierData.Clear();
	}
	
	/**
	* 判断building是否包含该message
	*   建筑升级ID：-1
	*   建筑产出ID：-2
	*   建筑-1位置id建筑升级（302）
	* @param buildingId 建筑ID
	* @param msgId 消息ID
	* 
	*/
	public bool buildingMsgContains(long buildingId,int msgId)
	{
		if(this.buildingMsgRecord.ContainsKey(buildingId))
		{
			return (this.buildingMsgRecord[buildingId].Contains(msgId))? true : false;
		}
		return false;
	}
	
	/**
	* 判断该id是否有message记录
	* @param id 建筑ID
	* 
	*/
	public bool idContains(long id)
	{
		if(this.buildingMsgRecord.ContainsKey(id))
		{
			return true;
		}
		return false;
	}
	
	/**
	*添加BuildingMsgId
	*   建筑升级ID：-1
	*   建筑产出ID：-2
	*   建筑-1位置id建筑升级（302）
	* @param buildingId
	* @param msgId
	*
	*/
	public void addBuildingMsgRecord(long buildingId,int msgId)
	{
		// The first id for a building creates its list, and later ids are added only if absent, so
		// each list holds distinct ids. Example: add(7,-1), add(7,-1), add(7,-2) leaves building 7
		// with [-1,-2].
		if(!this.buildingMsgRecord.ContainsKey(buildingId))
		{
			List<int> buildingMsgId = new List<int>();
			buildingMsgId.Add(msgId);
			this.buildingMsgRecord.Add(buildingId,buildingMsgId);
		}
		else
		{
			if(!this.buildingMsgRecord[buildingId].Contains(msgId))
			{
				this.buildingMsgRecord[buildingId].Add(msgId);
			}
		}
	}
	
	/**
	*移除BuildingMsgId
	*   建筑升级ID：-1
	*   建筑产出ID：-2
	*   建筑-1位置id建筑升级（302）
	* @param buildingId
	* @param msgId
	*
	*/
	public void removeBuildingMsgId(long buildingId,int msgId)
	{
		if(this.buildingMsgRecord.ContainsKey(buildingId))
		{
			List<int> buildingMsgId = this.buildingMsgRecord[buildingId];
			if(buildingMsgId.Contains(msgId))
			{
				buildingMsgId.Remove(msgId);
			}
			// Removing the last id deletes the building key, so idContains turns false. Continuing
			// the example, removing -1 and then -2 from building 7 drops key 7.
			if(buildingMsgId.Count == 0)
			{
				this.buildingMsgRecord.Remove(buildingId);
			}
		}
	}
	
	/**
	*清空BuildingMsgRecor中信息
	*
	*/
	public void clearBuildingMsg()
	{
		this.buildingMsgRecord.Clear();
	}
	
	/**
	*
	* 清空HomePlayerData数据
	*
	*/ 
	public void clearAllHomePlayerData()
	{
		// New collections are assigned instead of clearing the old ones, so lists and dictionaries
		// handed out earlier by the getters keep their old contents.
		this.allBuildings 					= new Dictionary<long, Home_Building>();
		this.slaveOwner						= null;
		this.allProduceLands 				= new Dictionary<long, Home_Building>();
		this.allSoldierData					= new Dictionary<int, Home_Soldier>();
		this.allEnemys 						= new List<Enemy>();
		this.allCanSalves					= new List<Enemy>();
		this.roleId							= 0;
		this.allSoldiers 					= new Dictionary<long, Home_SoldierInfo>();
		this.otherPlayerBuildings 			= new Dictionary<long, Home_Building>();
		this.otherPlayerProduceLands 		= new Dictionary<long, Home_Building>();
		this.otherPlayerSlaveOwner	=	null;
		this.buildingMsgRecord				= new Dictionary<long, List<int>>();
	}
}
