/*
 * A lazily created singleton keeps one list of skill and heart-technique entries and answers
 * queries on it: lookup by slot number or Id, counts of learned, equipped and specialized skills,
 * and upgrade checks. A skill counts as learned when its type is below 10000, its Id is not 1000
 * or 1001, and its CurLevel is nonzero; the bar slots are the numbers 1 to 5. Auto-equip and
 * auto-specialize change an entry by removing it, mutating it and appending it again, so each such
 * call reorders the list. Entries arrive through SaveSkillData and are dropped by clearForReset.
 * The upgrade checks read level, gold, skill points and item counts from other managers.
 */
using System.Collections.Generic;

public class Skill_Mgr
{
		//灵修(心法): 第一个心法格子的编号, 以及 judgeRise_Heart 返回的可升级状态
		public enum eLingXiu
		{
				eLingXiuSkill1 = 500,
				up_can_lingxiu = 4,
		}

		#region 静态函数与构造函数
		private static Skill_Mgr m_skillmgr;
		/// <summary>
		/// Every method reads entries as Skill_Dat; getAllSkills hands out this same list, so
		/// callers see every later change.
		/// </summary>
		private List<MyUI_SlotData> Skills = new List<MyUI_SlotData>();
		public Skill_Mgr()
		{
		}
		public static Skill_Mgr Instance()
		{
				if (m_skillmgr == null) {
						m_skillmgr = new Skill_Mgr ();
				}
				return m_skillmgr;
		}
		#endregion
		#region 根据ID获得技能帮助方法,包括心法

		/// <summary>
		/// Returns the first entry whose slots list contains the number, or null; one entry can
		/// hold several slot numbers.
		/// </summary>
		public MyUI_SlotData GetSkillData (int slot)
		{
				for (int i=0; i<Skills.Count; i++) {
						Skill_Dat skill = Skills [i] as Skill_Dat;
						for (int j=0; j<skill.slots.Count; j++) {

								if (skill.slots [j] == slot) {
										return Skills [i];
								}
						}
				}
				return null;
		}
		/// <summary>
		/// Matches on Id only, but the check sits inside the slot loop, so an entry with an empty
		/// slots list is never returned here, while GetSkillDataById does return it.
		/// </summary>
		public MyUI_SlotData getSkillById (int skillId)
		{
				for (int i=0; i<Skills.Count; i++) {
						Skill_Dat skill = Skills [i] as Skill_Dat;
						for (int j=0; j<skill.slots.Count; j++) {
								
								if (skill.Id == skillId) {
										return Skills [i];
								}
						}
				}
				return null;
		}
		#endregion
		//获得已学习的技能数量
		//统计已学习的技能,不包括0级技能和心法
		public int getStudyedSkillCount ()
		{
				int ret = 0;
				for (int i=0; i<Skills.Count; i++) {
						Skill_Dat skill = Skills [i] as Skill_Dat;
						// The type limit excludes heart techniques, Ids 1000 and 1001 are the
						// entries GetNormalDate returns, and level-0 skills are not yet learned.
						if (skill.type < 10000 && skill.Id != 1000 && skill.Id != 1001 && skill.CurLevel != 0) {
								ret++;
						}
				}
				return ret;
		}
		public bool isSkillEquip ()
		{
				//是否可以继续安装

				int skillSolt = Person_RoleInfo.Instance ().skillSlotCount;
				//统计已装备了的技能

				int equipCount = 0;
				//统计已学习的技能

				int studyCount = getStudyedSkillCount ();

				for (int i=0; i<Skills.Count; i++) {
						Skill_Dat skill = Skills [i] as Skill_Dat;
						if (skill.type < 10000 && skill.Id != 1000 && skill.Id != 1001 && skill.CurLevel != 0) {
								// Each bar slot 1 to 5 that a skill holds adds one, so a skill in
								// two bar slots counts twice.
								for (int j=1; j<=5; j++) {
										if (skill.slots.Contains (j)) {
												equipCount++;
										}
								}
						}
				}
				// Example: skillSlotCount 3, four learned, two equipped gives true; with three
				// equipped it gives false.
				if (equipCount < studyCount) {
						//剩余可装备的技能还有
						if (equipCount < skillSolt) {
								return true;
						}
				}
				return false;
		}

		//自动装备

		public void equipAllSkill ()
		{
				//可装备的技能栏数量

				int skillSolt = Person_RoleInfo.Instance ().skillSlotCount;
				//统计已装备了的技能

				int equipCount = 0;
				//统计已学习的技能

				int studyCount = getStudyedSkillCount ();
				//存储已学习但未装备的技能

				List<int> studyedList = new List<int> ();
				for (int i=0; i<Skills.Count; i++) {
						Skill_Dat skill = Skills [i] as Skill_Dat;
						// Entries with a negative UseType are skipped here but are still included
						// in studyCount.
						if (0 > skill.UseType) {
								continue;
						}
						if (skill.Id != 1000 && skill.Id != 1001 && skill.type < 10000 && skill.Id != 1000 && skill.Id != 1001 && skill.CurLevel != 0) {
								int temp = equipCount;
								for (int j=1; j<=5; j++) {
										if (skill.slots.Contains (j)) {
												equipCount++;
										}
								}
								// An unchanged count means the skill holds none of bar slots 1 to
								// 5, so it is queued for equipping.
								if (temp == equipCount) {
										studyedList.Add (skill.Id);
								}
						}
				}
				//未装备的已学习技能数量
				int num1 = studyCount - equipCount;
				//可安装的技能数量
				int num2 = skillSolt - equipCount;

				int maxNum = 0;
				// Takes the smaller of the two; the equal branch yields the same value. Example:
				// four learned, one equipped, three bar slots gives num1 3, num2 2, maxNum 2.
				if (num1 == num2) {
						maxNum = num1;
				} else {
						maxNum = num1 < num2 ? num1 : num2;
				}
				// Free bar numbers in ascending order.
				List<int> nullSlots = getNoEquipSkillSlotIndex ();
				
				int realCount = maxNum;
				if (studyedList.Count < maxNum) {
						realCount = studyedList.Count;
				}

				// The i-th queued skill gets the i-th free bar number, and its entry moves to the
				// end of Skills.
				for (int i=0; i<realCount; i++) {
						Skill_Dat skill = GetSkillDataById (studyedList [i]) as Skill_Dat;
						removeSkill (studyedList [i]);
						skill.slots.Add (nullSlots [i]);
						Skills.Add (skill);
				}

		}

		public bool isSkillSpecialist ()
		{
				//是否可以继续专精

				int skillPoint = Person_RoleInfo.Instance ().specialistPoint;
				//统计已专精的技能

				int specialCount = 0;
				//统计已装备的技能

				int equipCount = 0;

				for (int i=0; i<Skills.Count; i++) {
						Skill_Dat skill = Skills [i] as Skill_Dat;
						if (skill.type < 10000 && skill.Id != 1000 && skill.Id != 1001 && skill.CurLevel != 0) {
								if (skill.isSpecialize) {
										specialCount++;
								}
								for (int j=1; j<=5; j++) {
										if (skill.slots.Contains (j)) {
												equipCount++;
										}
								}
						}
				}
				// Example: two specialist points, one specialized, three equipped slots gives
				// true.
				if (specialCount < skillPoint) {
						//剩余可专精的点数还有
						if (specialCount < equipCount) {
								return true;
						}
				}
				return false;
		}

		public List<int> specialistAllSkill ()
		{
				List<int> idList = new List<int> ();

				//专精点数

				int skillPoint = Person_RoleInfo.Instance ().specialistPoint;

				//统计已专精的技能

				int specialCount = 0;
				//统计已装备的技能

				int equipCount = 0;

				//用来存储已装备的技能
				List<int> tempList = new List<int> ();
				for (int i=0; i<Skills.Count; i++) {
						Skill_Dat skill = Skills [i] as Skill_Dat;
						if (skill.type < 10000 && skill.Id != 1000 && skill.Id != 1001 && skill.CurLevel != 0) {
								if (skill.isSpecialize) {
										specialCount++;
								}
								for (int j=1; j<=5; j++) {
										if (skill.slots.Contains (j)) {
												equipCount++;
												// An unspecialized skill is added once per bar slot it holds, so a
												// skill in two bar slots appears twice here.
												if (!skill.isSpecialize) {
														tempList.Add (skill.Id);
												}
										}
								}
						}
				}
				//剩余的专精点数
				int num1 = skillPoint - specialCount;
				//可专精的技能数量
				int num2 = equipCount - specialCount;
				
				// maxNum is the smaller of the remaining points and the equipped-but-unspecialized
				// count, then capped at the list length. Example: points 3, specialized 1,
				// equipped 2 gives num1 2, num2 1, maxNum 1.
				int maxNum = 0;
				if (num1 == num2) {
						maxNum = num1;
				} else {
						maxNum = num1 < num2 ? num1 : num2;
				}
				if (tempList.Count < maxNum) {
						maxNum = tempList.Count;
				}
				// Takes unspecialized equipped skills in list order; each is
				// moved to the list end and its Id returned.
				for (int i=0; i<maxNum; i++) {
						Skill_Dat skill = GetSkillDataById (tempList [i]) as Skill_Dat;
						removeSkill (tempList [i]);
						skill.isSpecialize = true;
						Skills.Add (skill);

						idList.Add (skill.Id);
				}
				// Ids of the skills specialized by this call.
				return idList;
		}


		public int getSpecialistedCount ()
		{
				int specialCount = 0;
				for (int i=0; i<Skills.Count; i++) {
						Skill_Dat skill = Skills [i] as Skill_Dat;
						// Applies the learned filter, unlike SpecializeNumber, which counts any
						// entry with isSpecialize set.
						if (skill.type < 10000 && skill.Id != 1000 && skill.Id != 1001 && skill.CurLevel != 0 && skill.isSpecialize) {
								specialCount++;
						}
				}
				return specialCount;
		}


		/// <summary>
		/// First Id match, with no condition on slots.
		/// </summary>
		public MyUI_SlotData GetSkillDataById (int id)
		{
				for (int i=0; i<Skills.Count; i++) {
						Skill_Dat skill = Skills [i] as Skill_Dat;
						if (skill.Id == id) {
								return Skills [i];
						}
				}
				return null;
		}

		public void SaveSkillData (MyUI_SlotData data)
		{
				// Appends without checking for duplicates; with an Id present twice,
				// GetSkillDataById finds the first entry while removeSkill removes the last.
				Skills.Add (data);
		}

		/**
		 * 判断技能是否可升级
		 */
		public int judgeRise (int slot)
		{
				// Returns 0 if upgradable, 1 if a required item is short, and 2 if there is no
				// entry, no next level, the level requirement is unmet or the next level exceeds
				// the maximum.
				Skill_Dat skill = GetSkillData (slot) as Skill_Dat;
				if (skill != null) {
						//升级后的技能
						Skill_Dat skill2 = skill.GetLevel (skill.CurLevel + 1);
						
						//如果小于最大等级,且武功统御达到
						if (skill2 != null && skill2.up_req_level <= Person_RoleInfo.Instance ().level
								&& skill2.level <= skill.GetMaxLevel ()) {
								//需求的道具数为0
								if (skill2.items.Count == 0) {
										// A next level that needs no items counts as upgradable.
										return 0;
								}
								
								//遍历升级需要的道具
								foreach (skillNeedItem skillItem in skill2.items) {
										//获得需求道具ID
										int skill2id = skillItem.id;
										//获得需求道具数量
										int number = skillItem.count;
										//获得玩家拥有的该道具
										Item itemSource = Item_Mgr.Instance ().GetItemByID (skill2id) as Item;
										
										// Ids 1000 and 1001 return 0 on the first item, before any
										// item count is checked.
										if (skill.Id == 1000 || skill.Id == 1001) {
												return 0;
										}
										//如果条下道具数量大于

										if (itemSource != null && itemSource.count >= number) {
												// An item is satisfied when the player owns at least
												// the required count; only then does the -1 test
												// below run.
												continue;
										}
										
										// Requirement rows with id or count -1 are ignored rather
										// than failing the check.
										if (skill2id == -1 || number == -1) {
												continue;
										}
										return 1;
								}
								return 0;
						}
				}
				//武学无法升级,已达到最高级
				return 2;
		}
	
		/**
	 * 判断心法是否可升级
	 */
		public int judgeRise_Heart (int slot)
		{
				// Codes: 4 upgradable, 1 not enough gold, 3 no next level or at maximum level, 2
				// no building or level requirement unmet, 5 not enough skill points; a missing
				// entry, missing current-level data or missing grid also falls through to 5.
				Skill_Dat skill = GetSkillData (slot) as Skill_Dat;
			
				if (skill != null) {

						//升级前的技能
						Skill_Dat skill1 = skill.GetLevel (skill.CurLevel);
						
						//升级后的技能
						Skill_Dat skill2 = skill.GetLevel (skill.CurLevel + 1);

						if (skill1 != null) {
								//如果小于最大等级,且武功统御达到
								if (skill2 != null) {
						
										//升级需求的晶源神馈

										if (skill2.up_req_uanbao <= Person_RoleInfo.Instance ().gold) {
												HeartSlot gsl = null;
												if (HeartGrid_Mgr.Instance () != null) {
														gsl = HeartGrid_Mgr.Instance ().GetGridById (skill.Id);
												}
												if (null != gsl) {
														if (skill.CurLevel < skill.GetMaxLevel ()) {
										
																Home_Building lxdB = Home_PlayerDataManage.getInstance ().getLingXiuDianBuilding ();
										
																//升级最新技能等级限制

																if (null != lxdB && skill2.up_req_level <= Person_RoleInfo.Instance ().level) {
																		// The skill-point cost shrinks as the building
																		// levels up. Example: up_req_lingxiu 220 with
																		// buildingLevel 10 gives 220 / 1.2 ≈ 183.3, floored
																		// to 183.
																		int roleshengwang = (int)UnityEngine.Mathf.Floor ((float)skill2.up_req_lingxiu / (1.1f + lxdB.buildingLevel * 0.01f));
												
																		if (roleshengwang <= Person_RoleInfo.Instance ().skillPoints) {
																				return 4;
																		} else {
																				
																				return 5;
																		}
												
												
																} else {
																		return 2;
																}
														} else {
																return 3;
														}
												}
										} else {
												return 1;
										}
										
								} else {
										return 3;
								}
						}
				}
				return 5;
		}
	
	
	
		/**
	 * 判断技能是否可安装
	 */
		public bool judgeEquipment (int slot)
		{
				Skill_Dat skill = GetSkillData (slot) as Skill_Dat;
				// Returns false only for a found entry whose slot count is not 2; an unknown slot
				// gives true.
				if (skill != null && skill.slots.Count != 2) {

						return false;
				}
				return true;
		}

		/**
		 * 判断技能是否可专精
		 */
		public bool judgeSpecialize (int slot)
		{
				Skill_Dat skill2 = GetSkillData (slot) as Skill_Dat;
				if (skill2 != null && skill2.isSpecialize) {
						return true;
				}
				return false;
		}
	
	
		/// <summary>
		/// Picks the slot of the nth skill that can be upgraded or is specialized, counting from 1.
		/// </summary>
		public void GetSkillSlotByRanking (int iRanking, ref int iSlot)
		{
				// Counts entries that qualify by their first slot, so every entry needs at least
				// one slot.
				int n = 0;
				for (int i=0; i<Skills.Count; i++) {
						Skill_Dat skill = Skills [i] as Skill_Dat;

						//取出还能升级的技能或者是专精后的技能
						if (judgeRise (skill.slots [0]) == 0 || judgeSpecialize (skill.slots [0])) {
								n = n + 1;
								if (iRanking == n) {
										for (int j=0; j<skill.slots.Count; j++) {

												//返回第一个装备位置（装备位置有两个）
												if (skill.slots [j] != 0) {
														iSlot = skill.slots [j];
														return;
												}
										}
								}
						}
				}
				// When fewer than iRanking entries qualify, the entry at position iRanking-1 is
				// used whether or not it qualifies.
				Skill_Dat lastSkill = Skills [iRanking - 1] as Skill_Dat;
				iSlot = lastSkill.slots [0];
		}
	
		public bool judgeGrayIcon (int slot)
		{
				Skill_Dat skill2 = GetSkillData (slot) as Skill_Dat;
			
				if (skill2 != null) {
						
						//当前等级的技能
						Skill_Dat skill = skill2.GetLevel (skill2.CurLevel);
						// True when the data for the current level is the level-0 record.
						if (skill != null && skill.level == 0) {

								return true;

						}
				}
				return false;
		}
	
		//清空所有技能的专精标识
		public void clearSpecialize ()
		{
				foreach (MyUI_SlotData slot in Skills) {
						Skill_Dat skl = slot as Skill_Dat;
						if (skl != null) {
								skl.isSpecialize = false;
						}
				}
		}

		public int SpecializeNumber ()
		{
				int specializeNum = 0;
				foreach (MyUI_SlotData slot in Skills) {
						Skill_Dat skl = slot as Skill_Dat;
						if (skl != null && skl.isSpecialize) {
								specializeNum = specializeNum + 1;
						}
				}
				return specializeNum;
		}
	
		/**
		 * 获取技能列表当中心法的数量
		 */
		public int GetMaxHeart ()
		{
				int count = 0;
				foreach (MyUI_SlotData slot in Skills) {
						Skill_Dat skl = slot as Skill_Dat;
						// Tests Id against 10000, whereas the learned filter elsewhere tests type.
						if (skl != null && skl.Id >= 10000) {
								count = count + 1;
						}
				}
				return count;
		}

		//获取相应使用类型的技能数据
		public List<Skill_Dat> GetSkillsMyTypeDate (int type)
		{
				List<Skill_Dat> typeSkillList = new List<Skill_Dat> ();
				foreach (MyUI_SlotData skillData in Skills) {
						Skill_Dat skl = skillData as Skill_Dat;
						// Filters on UseType; GetSkillsByType filters on realType instead.
						if (skl != null && skl.UseType == type) {
								typeSkillList.Add (skl);
						}
				}
				return typeSkillList;
		}

		public Skill_Dat GetNormalDate ()
		{
				foreach (MyUI_SlotData slot in Skills) {
						Skill_Dat skl = slot as Skill_Dat;
						// Returns the first entry with Id 1000 or 1001.
						if (skl.Id == 1000 || skl.Id == 1001) {
								return skl;
						}
				}
				return null;
		}
	
		//移除指定ID的技能
		public void removeSkill (int id)
		{
				int i = -1;
				// Keeps overwriting the index, so only the last entry with that Id is removed.
				for (int j=0; j<Skills.Count; j++) {
						Skill_Dat d = Skills [j] as Skill_Dat;
						if (d.Id == id) {
								i = j;
						}
				}
				if (i != -1) {
						Skills.RemoveAt (i);
				}
		}
	
		/**
		 * 获得玩家所有技能列表
		 */
		public List<MyUI_SlotData> getAllSkills ()
		{
				return Skills;
		}


		//获得未装备的技能栏位置

		public List<int> getNoEquipSkillSlotIndex ()
		{
				List<int> indexList = new List<int> ();
				// Each bar number is added, then removed if any learned skill holds it. Example:
				// learned skills in slots 2 and 4 give [1, 3, 5].
				for (int i=1; i<6; i++) {
						indexList.Add (i);
						for (int j=0; j<Skills.Count; j++) {
								Skill_Dat skill = Skills [j] as Skill_Dat;
								if (skill.type < 10000 && skill.Id != 1000 && skill.Id != 1001 && skill.CurLevel != 0 && skill.slots.Contains (i)) {
										indexList.Remove (i);
								}
						}
				}
				return indexList;

		}

		//判断学习的技能是否可升级

		public bool skillLevelUp (int id)
		{
				// Makes the same checks as judgeRise but looks the skill up by Id and returns true
				// where judgeRise would return 0.
				Skill_Dat skill3 = getSkillById (id) as Skill_Dat;
				//升级前的技能
				if (skill3 != null) {

						Skill_Dat skill2 = skill3.GetLevel (skill3.CurLevel + 1);


						//如果小于最大等级,且武功统御达到
						if (skill2 != null && skill2.up_req_level <= Person_RoleInfo.Instance ().level
								&& skill2.level <= skill3.GetMaxLevel ()) {
								//需求的道具数为0
								if (skill2.items.Count == 0) {
										return true;
								}
								
								//遍历升级需要的道具
								foreach (skillNeedItem skillItem in skill2.items) {
										//获得需求道具ID
										int skill2id = skillItem.id;
										//获得需求道具数量
										int number = skillItem.count;
										//获得玩家拥有的该道具
										Item itemSource = Item_Mgr.Instance ().GetItemByID (skill2id) as Item;
										
										if (skill3.Id == 1000 || skill3.Id == 1001) {
												return true;
										}
										//如果条下道具数量大于

										if (itemSource != null && itemSource.count >= number) {
												continue;
										}
										
										if (skill2id == -1 || number == -1) {
												continue;
										}
										return false;
								}
								return true;
						}
				}
				//武学无法升级,已达到最高级
				return false;

		}
		public bool xinfaUpLevel (int id)
		{
				// The boolean form of judgeRise_Heart, looked up by Id; it returns true only where
				// that method would return 4, and it checks the level requirement before looking
				// up the building.
				Skill_Dat skill3 = getSkillById (id) as Skill_Dat;
				
				if (skill3 != null) {
						
						//升级前的技能
						Skill_Dat skill1 = skill3.GetLevel (skill3.CurLevel);
						
						//升级后的技能
						Skill_Dat skill2 = skill3.GetLevel (skill3.CurLevel + 1);
						
						if (skill1 != null) {
								//如果小于最大等级,且武功统御达到
								if (skill2 != null) {
										
										//升级需求的晶源神馈
										
										if (skill2.up_req_uanbao <= Person_RoleInfo.Instance ().gold) {
												HeartSlot gsl = null;
												if (HeartGrid_Mgr.Instance () != null) {
														gsl = HeartGrid_Mgr.Instance ().GetGridById (skill3.Id);
												}
												if (null != gsl) {
														if (skill3.CurLevel < skill3.GetMaxLevel ()) {
																
																//升级最新技能等级限制
																
																if (skill2.up_req_level <= Person_RoleInfo.Instance ().level) {
																		Home_Building lxdB = Home_PlayerDataManage.getInstance ().getLingXiuDianBuilding ();
																		if (null == lxdB) {
																				return false;
																		}
														
																		int roleshengwang = (int)UnityEngine.Mathf.Floor ((float)skill2.up_req_lingxiu / (1.1f + lxdB.buildingLevel * 0.01f));
														
																		if (roleshengwang <= Person_RoleInfo.Instance ().skillPoints) {
																				return true;
																		} else {
																				return false;
																		}
														
																} else {
																		return false;
																}
														} else {
																return false;
														}
												}
										} else {
												return false;
										}
										
								} else {
										return false;
								}
						}
				}
				return false;
		}

		//获取某个type的技能
		public List<Skill_Dat> GetSkillsByType (int _type)
		{
				List<Skill_Dat> skills = new List<Skill_Dat> ();
				foreach (MyUI_SlotData data in Skills) {
						Skill_Dat dat = data as Skill_Dat;
						if (dat != null && dat.realType == _type) {
								skills.Add (dat);
						}
				}
				return skills;
		}

		//判断技能是不是已满级
		public bool isMaxLevel (Skill_Dat _dat)
		{
				int maxLevel = _dat.GetMaxLevel ();
				// A CurLevel at or above the maximum counts as maxed.
				if (_dat.CurLevel < maxLevel) {
						return false;
				}
				return true;
		}

		public void clearForReset ()
		{
				// Empties the list but keeps the singleton instance.
				Skills.Clear ();
		}
}
