/*
 * Holds prototype tables for produce items, buildings, building levels, building expansions,
 * soldiers and soldier levels in one lazily created static instance. Loaders fill each dictionary
 * through the add methods, and getters read them back. The produce, building, building level and
 * expansion getters first ask QJFile to load their table when it is empty. Two-part lookups pack
 * an int id into the upper 32 bits of a long and a level into the lower bits.
 */
using System.Collections.Generic;
//这是一个Map下的单例，用于管理基础数据原型

public class Home_PrototypeDataManage
{
		/// <summary>
		/// This instance is created on the first getIntance call and kept for the rest of the run.
		/// </summary>
		private static Home_PrototypeDataManage homePrototypeDataManage;
		//产出物数据
		private Dictionary<int, Home_ProduceItemPrototype> allProduceItems = new Dictionary<int, Home_ProduceItemPrototype> ();
		//建筑相关数据
		private Dictionary<int, Home_BuildingPrototoype> allBuildingData = new Dictionary<int, Home_BuildingPrototoype> ();
		private Dictionary<long, Home_BuildingLevelPrototype> allBuildingLevelData = new Dictionary<long, Home_BuildingLevelPrototype> ();
		private Dictionary<long, Home_BuildingExpendPorototype> allBuildingExpendData = new Dictionary<long, Home_BuildingExpendPorototype> ();
		//士兵相关数据
		private Dictionary<int, Home_SoldierPrototype> allSoldierData = new Dictionary<int, Home_SoldierPrototype> ();
		private Dictionary<long, Home_SoldierLevelPrototype> allSoidierLevelData = new Dictionary<long, Home_SoldierLevelPrototype> ();


		public static Home_PrototypeDataManage getIntance ()
		{
				if (homePrototypeDataManage == null) {
						homePrototypeDataManage = new Home_PrototypeDataManage ();
				}
				return homePrototypeDataManage;
		}

		//添加产出品原型数据
		public void addProduceItemInDictionary (Home_ProduceItemPrototype produceItem)
		{
				// Dictionary.Add throws on a duplicate id, so each record can be added only once.
				allProduceItems.Add (produceItem.id, produceItem);
		}

		public Home_ProduceItemPrototype getProduceItemById (int id)
		{
				if (allProduceItems.Count <= 0) {
						// A load happens only when the table is empty. If an id is still missing
						// after that, the indexer throws KeyNotFoundException.
						QJFile.Instance().loadProduceItemPrototype("yard_products_prototype");
				}
				return allProduceItems [id];
		}

		//添加士兵晋级原型数据
		public void addSoidierLevelPrototype (Home_SoldierLevelPrototype soldierLevel)
		{
				int tmpId = soldierLevel.id;
				int tmpLevel = soldierLevel.level;

				// Example: id 3 and level 5 give 3 * 2^32 + 5 = 12884901893. A negative level
				// would borrow from the id part, so the keys assume that levels are not negative.
				long key = ((long)tmpId << 32) + tmpLevel;
				allSoidierLevelData.Add (key, soldierLevel);
		}

		public Home_SoldierLevelPrototype getSoldierLevelByIdAndLevel (int id, int level)
		{
				long key = ((long)id << 32) + level;
				// Unlike the building getters, this one never starts a load, so the soldier level
				// table must be filled beforehand.
				return allSoidierLevelData [key];
		}

		//添加士兵原型数据
		public void addSoldierPortotypeInDictionary (Home_SoldierPrototype soldierPrototype)
		{
				allSoldierData.Add (soldierPrototype.id, soldierPrototype);
		}

		public Home_SoldierPrototype getSoldierPrototypeById (int id)
		{
				return allSoldierData [id];
		}

		public Dictionary<int, Home_SoldierPrototype> getAllSoldiers ()
		{
				// This returns the live dictionary itself, so any change a caller makes also
				// changes this table.
				return allSoldierData;
		}

		//添加建筑拓展数据
		public void addBuildingExpendPrototypeInDictionary (Home_BuildingExpendPorototype buildingExpend)
		{
				int tmpid = buildingExpend.id;
				int tmpRoleLevel = buildingExpend.roleLevel;

				long key = ((long)tmpid << 32) + tmpRoleLevel;
				allBuildingExpendData.Add (key, buildingExpend);
		}

		public Home_BuildingExpendPorototype getBuildingExpendPrototypeByIdAndLevel (int id, int roleLevel)
		{
				if (allBuildingExpendData.Count <= 0) {
						QJFile.Instance().loadBuildingExpandData("buildExpand");
				}
				// The key is packed the same way as in the add method. The shift needs the long
				// cast, or the id would be shifted as an int.
				long key = ((long)id << 32) + roleLevel;
				return allBuildingExpendData [key];
		}

		//添加建筑晋级原型数据
		public void addBuildingLevelPrototypeInDictionary (Home_BuildingLevelPrototype buildingLevel)
		{
				int tmpid = buildingLevel.buildId;
				int tmpLevel = buildingLevel.level;
				long key = ((long)tmpid << 32) + tmpLevel;
				allBuildingLevelData.Add (key, buildingLevel);
		}

		public Home_BuildingLevelPrototype getBuildingLevelByIdAndLevel (int id, int level)
		{
				if (allBuildingLevelData.Count <= 0) {
						QJFile.Instance().loadBuildingLevelData("buildLevel");
				}
				long key = ((long)id << 32) + level;
				// This getter returns null for an unknown key, while the other getters throw.
				if (allBuildingLevelData.ContainsKey (key)) {
						return allBuildingLevelData [key];
				} else {
						return null;
				}
		}

		//添加建筑原型数据
		public void addBuildingPrototypeInDictionary (Home_BuildingPrototoype buildingPortotype)
		{
				allBuildingData.Add (buildingPortotype.id, buildingPortotype);
		}
		//根据ID获取一个建筑原型
		public Home_BuildingPrototoype getBuildingPrototypeByBuildingId (int buildingId)
		{
				if (allBuildingData.Count <= 0) {
						QJFile.Instance().loadBuildingPrototypeData("buildPototype");
				}
				return allBuildingData [buildingId];
		}
}
