/*
 * Schedules the clearing of finished slave dispatches while in the player's own home.
 * setBuildingId works out the time until the building's salveEndTime and replaces any earlier
 * pending call with an Invoke of homeRefurbish at that moment. homeRefurbish then resets each
 * expired prison building and reinitialises Home_PrisionCtr.
 */
using Protocol;
using System.Collections.Generic;
using UnityEngine;



//建筑物生产监狱BUILDING
public class Home_PrisionUpdate : MonoBehaviour
{
		//玩家建筑物id
		private long buildingId;
	
		/// <summary>
		/// Times are in milliseconds. For example, an end 4500 ms after the current system time
		/// schedules homeRefurbish in 4.5 seconds. Outside the own home, nothing is scheduled.
		/// </summary>
		public void setBuildingId (long id)
		{
				if (Home_Ctr.IsAtSelfHome ()) {
						buildingId = id; 
						Home_Building building = Home_PlayerDataManage.getInstance ().getBuildingByPlayerBuildingIdInDictionary (buildingId);
						//判断是否是结束时间 大于零 和 大于当前系统时间	
						if (building.salveEndTime != 0 && building.salveEndTime > CGlobal.SystemTime) { 
								//放一个滞后函数用别的函数停掉它
								CancelInvoke ("homeRefurbish");
								//判断当前时间转换成差距时间
								long diffTime = building.salveEndTime - CGlobal.SystemTime;
								//差距时间转换成 float 秒
								float sec = diffTime / 1000f;
								//启动这个滞后函数
								Invoke ("homeRefurbish", sec);
						}
				}
		}
	
		/// <summary>
		/// Resets every building in the player's prison list whose end time is below the current
		/// time, including those with salveEndTime 0.
		/// </summary>
		void homeRefurbish ()
		{
				//获取玩家id
				long playerId = Person_RoleInfo.Instance ().Id;
				//通过方法获取玩家开启的可救监狱放在集合里
				List<Home_Building> jailList = Home_PlayerDataManage.getInstance ().getPrisonBuilding (playerId);
				//把这个集合循环，通过下标获取其中一个玩家自己的监狱
				for (int i = 0; i < jailList.Count; i++) {
						//判断结束时间 小于当前系统时间
						if (jailList [i].salveEndTime < CGlobal.SystemTime) {
								//循环结束后赋值 清除数据
								Home_Building bu = jailList [i];
								//清除监狱时间队列
								if (bu.prisonGainLastTime != CGlobal.QJ_NONE) {
										// The queue entry for a prison gain is stored under the
										// negated building id.
										Home_BuildingUpQueue.getIntance ().removeBuildingQueue (- (bu.playerBuildingId));
								}
								//赋值状态：可派遣
								bu.prisonState = 0;
								//初始派遣IDL
								bu.salveId = CGlobal.QJ_NONE;
								//初始派遣等级
								bu.salevLevel = CGlobal.QJ_NONE;
								//初始派遣名称
								bu.salveName = string.Empty;
								//按派遣人阵营
								bu.camp = CGlobal.QJ_NONE;
								//从监狱里开始时间，用来计算时长和金币
								bu.prisonGainLastTime = CGlobal.QJ_NONE;
								//清空派遣完成获得的物品信息集合
								bu.equipInfo.Clear ();
								//产出的模型
								bu.gainItemType = CGlobal.QJ_NONE;
								//派遣完成时间
								bu.salveEndTime = 0L;
								//最后保存清除后的数据。
								Home_PlayerDataManage.getInstance ().updateBuildingData (bu);
						}
				}
				//这里判断如果在自己家中，就给监狱数据管理类二重巩固，
				if (Home_Ctr.IsAtSelfHome ()) {
						Home_PrisionCtr.Instance ().Init ();
				}
		 
		
		}
}
