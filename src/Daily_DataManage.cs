/*
 * Holds the daily-activity tables and the player's daily task state as a lazily created singleton.
 * Each table getter asks QJFile to load its named table when its collection is empty, and the add
 * methods fill the collections. Server updates enter through addDailyTask,
 * updateDailyTaskProgressCounts and updateDailyTaskEncourage. These change the DailyTaskPrototype
 * objects of allDailyTaskPrototype in place and file them by taskType: 1 daily, 2 and 6 chained, 3
 * treasure-map extra, 4 VIP, 5 timed rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public class Daily_DataManage {
	
	/// <summary>
	/// Created on the first getInstance call. The constructor is public, so separate instances can
	/// still be made.
	/// </summary>
	private static Daily_DataManage dailyDataManage;
	/// <summary>
	/// Keyed by levelRange, the upper level of a bracket. Each list holds that bracket's groups,
	/// one per weekDay entry.
	/// </summary>
	private Dictionary<int, List<DailyTaskGroupPrototype>> allDailyTaskGroupPrototype = new Dictionary<int, List<DailyTaskGroupPrototype>>();
	private Dictionary<int, DailyTaskPrototype> allDailyTaskPrototype = new Dictionary<int, DailyTaskPrototype>();
	private Dictionary<int, DailyLable> allDailyLable = new Dictionary<int, DailyLable>();
	/// <summary>
	/// Keyed by the multiple of five returned by getLevelInterval.
	/// </summary>
	private Dictionary<long, List<Daily_signInEncourage>> allSignInEncourage = new Dictionary<long, List<Daily_signInEncourage>>();
	private Dictionary<int, Daily_GemblingEncourage> allGemblingEncourage = new Dictionary<int, Daily_GemblingEncourage>();
	private Dictionary<int, DailyBossPrototype> allDailyBossPrototype = new Dictionary<int, DailyBossPrototype>();
	/// <summary>
	/// Keys pack ruleId and num into one long; see addDailyKeggInDirctionary.
	/// </summary>
	private Dictionary<long, DailyKegg> allDailyKeggs = new Dictionary<long, DailyKegg>();
	private Dictionary<long, DailyTreasureMapPrototype> allDailyTreasureMapPrototype = new Dictionary<long, DailyTreasureMapPrototype>();
	
	private List<RuneCoin> allRuneCoin = new List<RuneCoin>();
	
	/// <summary>
	/// Type 1 tasks for today, keyed by taskId. The values are the same objects stored in
	/// allDailyTaskPrototype.
	/// </summary>
	private Dictionary<int,DailyTaskPrototype> currentDailyTask = new Dictionary<int, DailyTaskPrototype> ();
	/// <summary>
	/// Type 2 chain tasks unlocked so far. Successors are added as predecessors are claimed or
	/// completed.
	/// </summary>
	private Dictionary<int,DailyTaskPrototype> huanXingTianShuDailyTask = new Dictionary<int, DailyTaskPrototype> ();
	/// <summary>
	/// Set together with xingHuanTaskId when a type 2 task reaches its target at player level 10 or
	/// above. Only clearAllDailyPlayerData resets both here.
	/// </summary>
	public bool xinghuanTaskComplete = false;
	public int xingHuanTaskId = -1;
	
	private Dictionary<int,DailyTaskPrototype> shangjinDailyTask = new Dictionary<int, DailyTaskPrototype> ();
	public bool shangjinTaskComplete = false;
	public int shangjinTaskId = -1;
	
	private DailyTaskPrototype treasureMapExtraTask;
	
	private int currentRuneLevel = 1;
	
	/// <summary>
	/// Type 5 timed-reward tasks, keyed by taskId.
	/// </summary>
	private Dictionary<int,DailyTaskPrototype> timerRewardDailyTasks = new Dictionary<int, DailyTaskPrototype> ();
	
	
	public Daily_DataManage(){
	}
	
	public static Daily_DataManage getInstance(){
		if (dailyDataManage == null) {
			dailyDataManage = new Daily_DataManage();
		}
		return dailyDataManage;
	}
	
	// 藏宝图数据加载
	public void addDailyTreasureMapPrototypeInDirctionary(DailyTreasureMapPrototype map){
		// The first map for a sceneId is kept, and later ones are ignored.
		if(!allDailyTreasureMapPrototype.ContainsKey(map.sceneId)){
			allDailyTreasureMapPrototype.Add(map.sceneId, map);	
		}
	}
	
	public List<DailyTreasureMapPrototype> getDailyTreasureMapPrototypesByLevel(int level){
		if(allDailyTreasureMapPrototype.Count <= 0){
			QJFile.Instance().loadTreasureMapData("treasure_map_prototype");
		}
		
		List<DailyTreasureMapPrototype> maps = new List<DailyTreasureMapPrototype>();
		foreach(KeyValuePair<long,DailyTreasureMapPrototype> map in allDailyTreasureMapPrototype){
			// Returns every map whose minimum level is at or below the given level.
			if(level >= map.Value.minLeve){
				maps.Add(map.Value);
			}
		}
		
		return maps;
	}
	
	public DailyTaskPrototype getTreasureMapExtraTaskPrototype(){
		return this.treasureMapExtraTask;
	}
	
	// 砸金蛋数据加载
	public void addDailyKeggInDirctionary(DailyKegg kegg){
		// ruleId fills the upper 32 bits and num is added below them. For example, ruleId 3 and
		// num 2 give 12884901890.
		long id = (((long)kegg.ruleId << 32) + kegg.num);
		if(!allDailyKeggs.ContainsKey(id)){
			allDailyKeggs.Add(id, kegg);	
		}
	}
	
	public DailyKegg getDailyKeggByIdAndNum(int id,int num){
		if(allDailyKeggs.Count <= 0){
			QJFile.Instance().loadDailyKegg("break_egg_rule");
		}
		// Packs the key exactly as addDailyKeggInDirctionary does, so the lookups match.
		long index = ((long) id << 32) + num;
		if(allDailyKeggs.ContainsKey(index)){
			return allDailyKeggs[index];
		}
		return null;
	}
	
	// 每日BOSS数据加载
	public void addDailyBossPrototypeInDirctionary(DailyBossPrototype boss){
		// Keyed by minLevel, so only the first boss entry per minimum level is kept.
		if(allDailyBossPrototype.ContainsKey(boss.minLevel) == false){
			allDailyBossPrototype.Add(boss.minLevel, boss);	
		}
	}
	
	public List<DailyBossPrototype> getDailyBossPrototypeByLevel(int level){
		if(allDailyBossPrototype.Count <= 0){
			QJFile.Instance().loadDailyBossPrototype("daily_boss_challenge");
		}
		
		List<DailyBossPrototype> bosses = new List<DailyBossPrototype>();
		
		foreach(KeyValuePair<int,DailyBossPrototype> boss in allDailyBossPrototype){
			int key = boss.Key;
			// Collects every entry whose minLevel is at or below the level, not just the highest
			// one.
			if(level >= key){
				bosses.Add(boss.Value);
			}
		}
		
		return bosses;
	}
	
	// 日常标签数据
	public void addDailyLableInDictionary(DailyLable lable){
		// Uses Add, so a repeated lableId throws instead of being skipped as in the other add
		// methods.
		allDailyLable.Add(lable.lableId, lable);
	}
	
	public DailyLable getDailyLableById(int lableId){
		if(allDailyLable.Count <= 0){
			QJFile.Instance().LoadDailyLableData("dailyLable");
		}
		
		if(allDailyLable.ContainsKey(lableId)){
			return allDailyLable[lableId];
		}
		return null;
	}
	
	/// <summary>
	/// Returns the stored dictionary itself, so a caller's changes alter this data.
	/// </summary>
	public Dictionary<int, DailyLable> getAllDailyLable(){
		if(allDailyLable.Count <= 0){
			QJFile.Instance().LoadDailyLableData("dailyLable");
		}
		return allDailyLable;
	}
	
	// 活动数据
	public void addDailyTaskGroupDataInDictionary(DailyTaskGroupPrototype taskGroupPrototype){
		if(allDailyTaskGroupPrototype.ContainsKey(taskGroupPrototype.levelRange)){
			allDailyTaskGroupPrototype[taskGroupPrototype.levelRange].Add(taskGroupPrototype);
		} else {
			List<DailyTaskGroupPrototype> groups = new List<DailyTaskGroupPrototype>();
			groups.Add(taskGroupPrototype);
			allDailyTaskGroupPrototype.Add(taskGroupPrototype.levelRange, groups);
		}
	}
	
	public void addDailyTaskPrototypeDataInDictionary(DailyTaskPrototype dailyTaskPrototype){
		// The first prototype for a taskId wins, and repeats are ignored.
		if(!allDailyTaskPrototype.ContainsKey(dailyTaskPrototype.taskId)){
			allDailyTaskPrototype.Add(dailyTaskPrototype.taskId, dailyTaskPrototype);
		}
	}
	
	public DailyTaskPrototype getDailyTaskPrototypeById(int taskId){
		if(allDailyTaskPrototype.Count <= 0){
			QJFile.Instance().LoadDailyTaskPrototypeData("dailyTask");
		}
		
		if(allDailyTaskPrototype.ContainsKey(taskId)){
			return allDailyTaskPrototype[taskId];
		}
		return null;
	}
	
	/// <summary>
	/// Does no lazy load and only finds tasks already placed in currentDailyTask.
	/// </summary>
	public DailyTaskPrototype getDailyTaskBytaskId(int taskId){
		if(currentDailyTask.ContainsKey(taskId)){
			return currentDailyTask[taskId];
		}
		return null;
	}
	
	public List<DailyTaskPrototype> getCurrentDailyTaskPrototype(){
		// Returns a new list, so removing from it leaves currentDailyTask unchanged.
		List<DailyTaskPrototype> taskPrototypes = new List<DailyTaskPrototype>();
		foreach(KeyValuePair<int,DailyTaskPrototype> taskPrototype in currentDailyTask){
			taskPrototypes.Add(taskPrototype.Value);
		}
		return taskPrototypes;
	}
	
	/// <summary>
	/// Turns a server record into local state and files the task by type. A server state of 0 maps
	/// to local 0 or 1 depending on progress; a server state of 1 maps to local 2 (claimed).
	/// </summary>
	public void addDailyTask(int id, int progressCounts, byte taskState, byte startLevel){
		if(allDailyTaskPrototype.Count <= 0){
			QJFile.Instance().LoadDailyTaskPrototypeData("dailyTask");
		}
		
		// The indexer throws if id is absent from the table. Because taskPrototype is the same
		// object as the table entry, every change below persists in allDailyTaskPrototype.
		DailyTaskPrototype taskInfo =  allDailyTaskPrototype[id];
		DailyTaskPrototype taskPrototype = taskInfo;
		
		taskPrototype.startLevel = startLevel;
		// With taskObjectCount 5: server state 0 and progress 3 gives state 0 and count 3.
		// Progress 5 gives state 1 with count clamped to 5. Server state 1 gives state 2. Any
		// other server state leaves state and count as they were.
		if(taskState == 0 && progressCounts < taskPrototype.taskObjectCount){
			taskPrototype.taskState = 0;
			
			if(taskPrototype.taskType == 1){
				if(taskPrototype.taskConditionType == 1){
					// For type 1 tasks with condition type 1, the server count is taken only while
					// the local count is still 0. A nonzero local count is kept.
					if(taskPrototype.taskCompleteCounts == 0){
						taskPrototype.taskCompleteCounts = progressCounts;
					}
				}else{
					taskPrototype.taskCompleteCounts = progressCounts;
				}
			}else{
				taskPrototype.taskCompleteCounts = progressCounts;
			}
			
		}else if(taskState == 0 && progressCounts >= taskPrototype.taskObjectCount){
			taskPrototype.taskState = 1;
			taskPrototype.taskCompleteCounts = taskPrototype.taskObjectCount;
		}else if(taskState == 1){
			taskPrototype.taskState = 2;
			taskPrototype.taskCompleteCounts = taskPrototype.taskObjectCount;
		}
		
		if(taskPrototype.taskType == 1){
			// Remove followed by Add replaces the entry under the same key.
			if(currentDailyTask.ContainsKey(taskPrototype.taskId)){
				currentDailyTask.Remove(taskPrototype.taskId);
				currentDailyTask.Add(taskPrototype.taskId, taskPrototype);
			}else{
				currentDailyTask.Add(taskPrototype.taskId, taskPrototype);
			}
			
			// Condition type 1 tasks also start Daily_TimeRefresh timing for this task.
			if(taskPrototype.taskConditionType == 1){
				Daily_TimeRefresh timeRefresh = Daily_TimeRefresh.getInstance();
				timeRefresh.startDailyTaskTiming(taskPrototype.taskId);
			}
		}else if(taskPrototype.taskType == 2){
			if(huanXingTianShuDailyTask.ContainsKey(taskPrototype.taskId)){
				huanXingTianShuDailyTask.Remove(taskPrototype.taskId);
				huanXingTianShuDailyTask.Add(taskPrototype.taskId, taskPrototype);
			}else{
				huanXingTianShuDailyTask.Add(taskPrototype.taskId, taskPrototype);
			}
		}else if(taskPrototype.taskType == 3){
			this.treasureMapExtraTask = taskPrototype;
		}else if(taskPrototype.taskType == 4){
			// Type 4 overrides the mapped state with the raw server state before passing the task
			// to VIP_DataManage.
			taskPrototype.taskState = taskState;
			VIP_DataManage.getInstance().addVIPEncourageTask(taskPrototype);
		}else if(taskPrototype.taskType == 5){
			if(this.timerRewardDailyTasks.ContainsKey(taskPrototype.taskId)){
				this.timerRewardDailyTasks.Remove(taskPrototype.taskId);
				this.timerRewardDailyTasks.Add(taskPrototype.taskId, taskPrototype);
			}else{
				this.timerRewardDailyTasks.Add(taskPrototype.taskId, taskPrototype);
			}
			// The timer runs for any state except 2 (claimed). The TimerReward component is added
			// to ShowSceneName's object when TimerReward.Instance() reports none.
			if(taskPrototype.taskState != 2)
			{
				if(!TimerReward.Instance())
				{
					ShowSceneName.Instance().gameObject.AddComponent<TimerReward>();
				}
				TimerReward.Instance().StartTimer();
			}
		}
		else if(taskPrototype.taskType == 6){
			if(this.shangjinDailyTask.ContainsKey(taskPrototype.taskId)){
				this.shangjinDailyTask.Remove(taskPrototype.taskId);
				this.shangjinDailyTask.Add(taskPrototype.taskId, taskPrototype);
			}else{
				this.shangjinDailyTask.Add(taskPrototype.taskId, taskPrototype);
			}
		}
	}
	
	/// <summary>
	/// Checks the collections in a fixed order (daily, type 2 chain, treasure map, type 6 chain),
	/// and the first match wins. Timed-reward tasks are not updated here.
	/// </summary>
	public void updateDailyTaskProgressCounts(int id,short progressCounts){
		
		if(currentDailyTask.ContainsKey(id)){
			DailyTaskPrototype prototype = currentDailyTask[id];
			prototype.taskCompleteCounts = progressCounts;
			
			// Reaching the target sets state 1, but falling below it never sets state 0 again.
			if(prototype.taskCompleteCounts >= prototype.taskObjectCount){
				prototype.taskState = 1;
			}	
		} else if(huanXingTianShuDailyTask.ContainsKey(id)){
			DailyTaskPrototype prototype = huanXingTianShuDailyTask[id];
			
			// Only tasks still in state 0 accept new counts. Finished or claimed tasks keep
			// theirs.
			if(prototype.taskState == 0){
				prototype.taskCompleteCounts = progressCounts;
				
				if(prototype.taskCompleteCounts >= prototype.taskObjectCount){
					prototype.taskState = 1;
				
					if(Person_RoleInfo.Instance().level >= 10){
					this.xinghuanTaskComplete = true;
					this.xingHuanTaskId = prototype.taskId;
					}
				}
			}
			
			if(Task_Main.Instance()!=null)
				Task_Main.Instance().UpdateXHDes();
		}else if(this.treasureMapExtraTask != null && this.treasureMapExtraTask.taskId == id){
			// Any progress message for the treasure-map task marks it ready, whatever the count.
			this.treasureMapExtraTask.taskState = 1;
		}else if(shangjinDailyTask.ContainsKey(id)){
			DailyTaskPrototype prototype = shangjinDailyTask[id];
			
			if(prototype.taskState == 0){
				prototype.taskCompleteCounts = progressCounts;
				
				if(prototype.taskCompleteCounts >= prototype.taskObjectCount){
					prototype.taskState = 1;
				
					if(Person_RoleInfo.Instance().level >= 10){
					this.shangjinTaskComplete = true;
					this.shangjinTaskId = prototype.taskId;
					}
				}
			}
			
			if(Task_Main.Instance()!=null)
				Task_Main.Instance().UpdateSJDes();
		}
	}
	
	/// <summary>
	/// Stores the server's state for the task. For the two chain types it also unlocks successor
	/// tasks.
	/// </summary>
	public void updateDailyTaskEncourage(int id,byte taskState){
		if(allDailyTaskPrototype.Count <= 0){
			QJFile.Instance().LoadDailyTaskPrototypeData("dailyTask");
		}
		
		if(currentDailyTask.ContainsKey(id)){
			DailyTaskPrototype prototype = currentDailyTask[id];
			prototype.taskState = taskState;
			currentDailyTask.Remove(id);
			currentDailyTask.Add(prototype.taskId, prototype);
		}
		else if(huanXingTianShuDailyTask.ContainsKey(id))
		{
			DailyTaskPrototype prototype = huanXingTianShuDailyTask[id];
			prototype.taskState = taskState;
			huanXingTianShuDailyTask.Remove(id);
			huanXingTianShuDailyTask.Add(prototype.taskId, prototype);
			
			Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
			List<DailyTaskPrototype> tempTask = new List<DailyTaskPrototype>();
			foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in allDailyTaskPrototype){
				// Candidates come from the player's dailyTaskGroupId, not from the group chosen in
				// updateDailyTask.
				if(dailyTaskPrototype.Value.taskType == 2 && dailyTaskPrototype.Value.taskGroupId.Contains(roleInfo.dailyTaskGroupId)){
					tempTask.Add(dailyTaskPrototype.Value);
				}
			}
		
			// The size check runs once before the loop, so several successors of the same task can
			// all be added at once. For example, 4 held tasks and 2 successors give 6.
			if(huanXingTianShuDailyTask.Count < 5){
				for(int i = 0 ; i < tempTask.Count ; i ++){
					if(tempTask[i].predecessorsDailyQuestId == id && !huanXingTianShuDailyTask.ContainsKey(tempTask[i].taskId)){
						huanXingTianShuDailyTask.Add(tempTask[i].taskId, tempTask[i]);
					}
				}
			}
		}else if(this.treasureMapExtraTask != null && this.treasureMapExtraTask.taskId == id){
			this.treasureMapExtraTask.taskState = taskState;
		}
		else if(this.timerRewardDailyTasks.ContainsKey(id))
		{
			DailyTaskPrototype prototype = this.timerRewardDailyTasks[id];
			prototype.taskState = taskState;
			this.timerRewardDailyTasks.Remove(id);
			this.timerRewardDailyTasks.Add(prototype.taskId, prototype);
		}
		else if(shangjinDailyTask.ContainsKey(id)){
			DailyTaskPrototype prototype = shangjinDailyTask[id];
			prototype.taskState = taskState;
			shangjinDailyTask.Remove(id);
			shangjinDailyTask.Add(prototype.taskId, prototype);
			
			Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
			List<DailyTaskPrototype> tempTask = new List<DailyTaskPrototype>();
			foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in allDailyTaskPrototype){
				if(dailyTaskPrototype.Value.taskType == 6 && dailyTaskPrototype.Value.taskGroupId.Contains(roleInfo.dailyTaskGroupId)){
					tempTask.Add(dailyTaskPrototype.Value);
				}
			}
		
			if(shangjinDailyTask.Count < 5){
				for(int i = 0 ; i < tempTask.Count ; i ++){
					if(tempTask[i].predecessorsDailyQuestId == id && !shangjinDailyTask.ContainsKey(tempTask[i].taskId)){
						shangjinDailyTask.Add(tempTask[i].taskId, tempTask[i]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds today's type 1, 2 and 6 collections from the player's level bracket and the current
	/// week day. The treasure-map and timed-reward tasks are left as they are.
	/// </summary>
	public void updateDailyTask(){
		if(allDailyTaskGroupPrototype.Count <= 0){
			QJFile.Instance().LoadDailyTaskGroupData("dailyTaskGroup");
		}
		if(allDailyTaskPrototype.Count <= 0){
			QJFile.Instance().LoadDailyTaskPrototypeData("dailyTask");
		}
		
		int levelRange = getLevelRange();
		byte weekDay = getCurrentWeekDay();
		
		List<DailyTaskGroupPrototype> taskGroups = allDailyTaskGroupPrototype[levelRange];
		int groupId = 0;
		// If several groups match the week day, the last one wins. If none match, groupId stays 0.
		foreach(DailyTaskGroupPrototype taskGroup in taskGroups){
			if(taskGroup.weekDay == weekDay){
				groupId = taskGroup.id;
			}
		}
		
		currentDailyTask.Clear();
		huanXingTianShuDailyTask.Clear();
		shangjinDailyTask.Clear();
		
		foreach(KeyValuePair<int,DailyTaskPrototype> keyValuePair in allDailyTaskPrototype){
			if(keyValuePair.Value.taskGroupId.Contains(groupId) && keyValuePair.Value.taskType == 1){
				currentDailyTask.Add(keyValuePair.Value.taskId, keyValuePair.Value);
			}
			else if(keyValuePair.Value.taskGroupId.Contains(groupId) && keyValuePair.Value.taskType == 2){
				huanXingTianShuDailyTask.Add(keyValuePair.Value.taskId, keyValuePair.Value);
			}else if(keyValuePair.Value.taskGroupId.Contains(groupId) && keyValuePair.Value.taskType == 6){
				shangjinDailyTask.Add(keyValuePair.Value.taskId, keyValuePair.Value);
			}
		}
	}
	
	
	/// <summary>
	/// Treats each key as the upper end of a bracket that starts just above the previous key, in
	/// enumeration order. Returns 0 when the level is above every key.
	/// </summary>
	private int getLevelRange(){
		if(allDailyTaskGroupPrototype.Count <= 0){
			QJFile.Instance().LoadDailyTaskGroupData("dailyTaskGroup");
		}
		
		Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
		int preTaskGroupKey = 0;
		
		foreach(KeyValuePair<int,List<DailyTaskGroupPrototype>> keyValuePair in allDailyTaskGroupPrototype){
			// With keys 20 then 40 and level 25, the first test fails (25 > 20) and the second
			// returns 40.
			if(roleInfo.level > preTaskGroupKey && roleInfo.level <= keyValuePair.Key){
				return keyValuePair.Key;
			}
			preTaskGroupKey = keyValuePair.Key;
		}
		return 0;
	}
	
	private byte getCurrentWeekDay(){
		// Uses server time and maps Monday to 1 through Sunday to 7, matching
		// DailyTaskGroupPrototype.weekDay.
		string strDateInfo = TimeControl.SwitchServerTime(CGlobal.SystemTime).DayOfWeek.ToString();
		switch(strDateInfo){
		case "Monday":
			return 1;
		case "Tuesday":
			return 2;
		case "Wednesday":
			return 3;
		case "Thursday":
			return 4;
		case "Friday":
			return 5;
		case "Saturday":
			return 6;
		case "Sunday":
			return 7;
		default:
			return 0;
		}
	}
	
	/*日签奖励数据*/
	public void addDailySignInEncourage(Daily_signInEncourage encourage){
		// Rewards are grouped by their level value, which widens into the long key.
		int level = encourage.level;
		if(allSignInEncourage.ContainsKey(level)){
			allSignInEncourage[level].Add(encourage);
		} else {
			List<Daily_signInEncourage> signInEncourages = new List<Daily_signInEncourage>();
			signInEncourages.Add(encourage);
			allSignInEncourage.Add(level, signInEncourages);
		}
	}
	
	public List<Daily_signInEncourage> getDailySignInEncourageByLevelAndCounts(int level){
		if(allSignInEncourage.Count <= 0){
			QJFile.Instance().loadSignInEncourageData("dateSign");
		}
		
		// Level 23 becomes key 25, and that key's whole list is returned. A missing key returns
		// null.
		int levelInterval = getLevelInterval(level);
		if(allSignInEncourage.ContainsKey(levelInterval)){
			return allSignInEncourage[levelInterval];
		}
		
		return null;
	}
	
	/// <summary>
	/// Rounds a level from 1 to 100 up to the next multiple of five, so 23 gives 25 and 25 stays
	/// 25. Level 0, negative levels and levels above 100 give 0.
	/// </summary>
	private int getLevelInterval(int level){
		if(level > 0 && level <= 5){
			return 5;
		} else if(level > 5 && level <= 10){
			return 10;
		} else if(level > 10 && level <= 15){
			return 15;
		} else if(level > 15 && level <= 20){
			return 20;
		} else if(level > 20 && level <= 25){
			return 25;
		} else if(level > 25 && level <= 30){
			return 30;
		} else if(level > 30 && level <= 35){
			return 35;
		} else if(level > 35 && level <= 40){
			return 40;
		} else if(level > 40 && level <= 45){
			return 45;
		} else if(level > 45 && level <= 50){
			return 50;
		} else if(level > 50 && level <= 55){
			return 55;
		} else if(level > 55 && level <= 60){
			return 60;
		} else if(level > 60 && level <= 65){
			return 65;
		} else if(level > 65 && level <= 70){
			return 70;
		} else if(level > 70 && level <= 75){
			return 75;
		} else if(level > 75 && level <= 80){
			return 80;
		} else if(level > 80 && level <= 85){
			return 85;
		} else if(level > 85 && level <= 90){
			return 90;
		} else if(level > 90 && level <= 95){
			return 95;
		} else if(level > 95 && level <= 100){
			return 100;
		}
		return 0;
	}
	
	/*赌博玩法奖励数据*/
	public void addDailyGemblingEncourage(Daily_GemblingEncourage encourage){
		// Uses Add, so a repeated id throws.
		allGemblingEncourage.Add((int)encourage.id, encourage);
	}
	
	public Daily_GemblingEncourage getDailyGemblingEncourageById(int id){
		if(allGemblingEncourage.Count <= 0){
			QJFile.Instance().loadGemblingEncourageData("tdbk");
		}
		
		if(allGemblingEncourage.ContainsKey(id)){
			return allGemblingEncourage[id];
		}
		
		return null;
	}
	
	public int getDailyGemblingEncourageCount(){
		// Called only to trigger the lazy load; its result is discarded.
		getDailyGemblingEncourageById(1);
		return allGemblingEncourage.Count;
	}
	
	//幸运之神  更新指定任务的完成状态
	public void updateXingHuanTianShuComplete(int id){
		if(huanXingTianShuDailyTask.ContainsKey(id)){
			DailyTaskPrototype prototype = huanXingTianShuDailyTask[id];
			prototype.taskState = 1;
			huanXingTianShuDailyTask.Remove(prototype.taskId);
			huanXingTianShuDailyTask.Add(prototype.taskId, prototype);
			Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
			List<DailyTaskPrototype> tempTask = new List<DailyTaskPrototype>();
			foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in allDailyTaskPrototype){
				if(dailyTaskPrototype.Value.taskType == 2 && dailyTaskPrototype.Value.taskGroupId.Contains(roleInfo.dailyTaskGroupId)){
					tempTask.Add(dailyTaskPrototype.Value);
				}
			}
		
			if(huanXingTianShuDailyTask.Count < 5){
				for(int i = 0 ; i < tempTask.Count ; i ++){
					// As in the reward path, a successor already in the list is skipped.
					if(tempTask[i].predecessorsDailyQuestId == id && !huanXingTianShuDailyTask.ContainsKey(tempTask[i].taskId)){
						huanXingTianShuDailyTask.Add(tempTask[i].taskId, tempTask[i]);
					}
				}
			}
		}	
	}
	
	//幸运之神 开始
	public void updateXingHuanTianShuStart(int id,byte result){
		if(huanXingTianShuDailyTask.ContainsKey(id)){
			DailyTaskPrototype prototype = huanXingTianShuDailyTask[id];
			// Only result 0 raises startLevel by one. Other results leave it unchanged.
			if(result == 0){
				prototype.startLevel ++;
			}
			huanXingTianShuDailyTask.Remove(prototype.taskId);
			huanXingTianShuDailyTask.Add(prototype.taskId, prototype);
		}
	}

	//幸运之神完成个数
	public int getXingHuanTianShuCounts(){
		return huanXingTianShuDailyTask.Count;
	}
	
	//获取当前可以做得活动
	public DailyTaskPrototype getCurrentXingHuanTianShuTask(){
		if(allDailyTaskPrototype.Count <= 0){
			QJFile.Instance().LoadDailyTaskPrototypeData("dailyTask");
		}
		
		// Near the end of the chain it returns the step before the final task. For example, with 6
		// chain tasks in total, holding 5 or more triggers this branch.
		if(huanXingTianShuDailyTask.Count >= GetXinghuanTotalCount() - 1){
			DailyTaskPrototype encourageDailyTask = getXingHuanTianShuEncourage();
			
			Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
			List<DailyTaskPrototype> tempTask = new List<DailyTaskPrototype>();
			foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in allDailyTaskPrototype){
				if(dailyTaskPrototype.Value.taskType == 2 && dailyTaskPrototype.Value.taskGroupId.Contains(roleInfo.dailyTaskGroupId)){
					tempTask.Add(dailyTaskPrototype.Value);
				}
			}
			for(int i = 0; i < tempTask.Count ; i ++){
				// Returns null if no task in the group is the final task's predecessor.
				if(tempTask[i].taskId == encourageDailyTask.predecessorsDailyQuestId){
					return tempTask[i];
				}
			}
		}else{
			// Otherwise it returns the first held task still in state 0.
			foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in huanXingTianShuDailyTask){
				DailyTaskPrototype prototype = dailyTaskPrototype.Value;
				if(prototype.taskState == 0){
					return prototype;
				}
			}
		}
		
		
		return null;
	}
	
	/// <summary>
	/// Finds the end of the player's type 2 chain, the task no other task names as predecessor. For
	/// chain A→B→C, A is named by B and B by C, so C is returned.
	/// </summary>
	public DailyTaskPrototype getXingHuanTianShuEncourage(){
		if(allDailyTaskPrototype.Count <= 0){
			QJFile.Instance().LoadDailyTaskPrototypeData("dailyTask");
		}
		Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
		List<DailyTaskPrototype> tempTask = new List<DailyTaskPrototype>();
		foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in allDailyTaskPrototype){
			if(dailyTaskPrototype.Value.taskType == 2 && dailyTaskPrototype.Value.taskGroupId.Contains(roleInfo.dailyTaskGroupId)){
				tempTask.Add(dailyTaskPrototype.Value);
			}
		}
		
		for(int i = 0 ; i < tempTask.Count ; i ++){
			DailyTaskPrototype tempTaskPrototype = tempTask[i];
			bool flag = true;
			foreach(DailyTaskPrototype otherPrototype in tempTask){
				if(otherPrototype.predecessorsDailyQuestId == tempTaskPrototype.taskId){
					flag = false;
					break;
				}
			}
			if(flag){
				return tempTaskPrototype;
			}
		}
		return null;
	}
	
	//获得一个已经完成的任务
	public DailyTaskPrototype getIsCompleteXingHuanTianShuTask(){
		foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in huanXingTianShuDailyTask){
			if(dailyTaskPrototype.Value.taskState == 1){
				return dailyTaskPrototype.Value;
			}
		}
		
		return null;
	}
	
	//幸运之神是否完成了所有任务
	public bool isXingHuanTianShuAllComplete(){
		// With fewer than 5 held tasks this returns true without looking at states.
		if(huanXingTianShuDailyTask.Count >= 5){
			foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in huanXingTianShuDailyTask){
				if(dailyTaskPrototype.Value.taskState == 0){
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Counts the type 2 tasks in the player's group. Unlike other readers, it does no lazy load.
	/// </summary>
	public int GetXinghuanTotalCount()
	{
		int totalCount = 0;
		foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in allDailyTaskPrototype){
			DailyTaskPrototype task = dailyTaskPrototype.Value;
			if(task.taskType == 2 && task.taskGroupId.Contains(Person_RoleInfo.Instance().dailyTaskGroupId)){
				totalCount ++;
			}
		}
		return totalCount;
	}
	
	//上进心 更新指定任务的完成状态
	public void UpdateShangjinComplete(int id){
		if(shangjinDailyTask.ContainsKey(id)){
			DailyTaskPrototype prototype = shangjinDailyTask[id];
			prototype.taskState = 1;
			shangjinDailyTask.Remove(prototype.taskId);
			shangjinDailyTask.Add(prototype.taskId, prototype);
			Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
			List<DailyTaskPrototype> tempTask = new List<DailyTaskPrototype>();
			foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in allDailyTaskPrototype){
				if(dailyTaskPrototype.Value.taskType == 6 && dailyTaskPrototype.Value.taskGroupId.Contains(roleInfo.dailyTaskGroupId)){
					tempTask.Add(dailyTaskPrototype.Value);
				}
			}
		
			if(shangjinDailyTask.Count < 5){
				for(int i = 0 ; i < tempTask.Count ; i ++){
					if(tempTask[i].predecessorsDailyQuestId == id && !shangjinDailyTask.ContainsKey(tempTask[i].taskId)){
						shangjinDailyTask.Add(tempTask[i].taskId, tempTask[i]);
					}
				}
			}
		}	
	}
	
	//上进心 开始
	public void UpdateShangjinStar(int id, byte starLevel)
	{
		if(shangjinDailyTask.ContainsKey(id))
		{
			DailyTaskPrototype prototype = shangjinDailyTask[id];
			// Unlike the type 2 version, this stores the given star level directly instead of
			// incrementing.
			prototype.startLevel = starLevel;
			shangjinDailyTask.Remove(prototype.taskId);
			shangjinDailyTask.Add(prototype.taskId, prototype);
		}
	}

	//上进心完成个数
	public int GetShangjinCounts()
	{
		return shangjinDailyTask.Count;
	}
	
	//获取当前可以做得活动
	public DailyTaskPrototype GetCurrentShangjinTask()
	{
		if(allDailyTaskPrototype.Count <= 0)
		{
			QJFile.Instance().LoadDailyTaskPrototypeData("dailyTask");
		}
		
		// Same end-of-chain rule as getCurrentXingHuanTianShuTask, applied to type 6 tasks.
		if(shangjinDailyTask.Count >= GetShangjinTotalCount() - 1)
		{
			DailyTaskPrototype encourageDailyTask = GetShangjinEncourage();
			
			Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
			List<DailyTaskPrototype> tempTask = new List<DailyTaskPrototype>();
			foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in allDailyTaskPrototype){
				if(dailyTaskPrototype.Value.taskType == 6 && dailyTaskPrototype.Value.taskGroupId.Contains(roleInfo.dailyTaskGroupId)){
					tempTask.Add(dailyTaskPrototype.Value);
				}
			}
			for(int i = 0; i < tempTask.Count ; i ++){
				if(tempTask[i].taskId == encourageDailyTask.predecessorsDailyQuestId){
					return tempTask[i];
				}
			}
		}
		else
		{
			foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in shangjinDailyTask)
			{
				DailyTaskPrototype prototype = dailyTaskPrototype.Value;
				if(prototype.taskState == 0)
				{
					return prototype;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the type 6 task that no other type 6 task in the group names as predecessor.
	/// </summary>
	public DailyTaskPrototype GetShangjinEncourage()
	{
		if(allDailyTaskPrototype.Count <= 0){
			QJFile.Instance().LoadDailyTaskPrototypeData("dailyTask");
		}
		Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
		List<DailyTaskPrototype> tempTask = new List<DailyTaskPrototype>();
		foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in allDailyTaskPrototype){
			if(dailyTaskPrototype.Value.taskType == 6 && dailyTaskPrototype.Value.taskGroupId.Contains(roleInfo.dailyTaskGroupId)){
				tempTask.Add(dailyTaskPrototype.Value);
			}
		}
		
		for(int i = 0 ; i < tempTask.Count ; i ++){
			DailyTaskPrototype tempTaskPrototype = tempTask[i];
			bool flag = true;
			foreach(DailyTaskPrototype otherPrototype in tempTask){
				if(otherPrototype.predecessorsDailyQuestId == tempTaskPrototype.taskId){
					flag = false;
					break;
				}
			}
			if(flag){
				return tempTaskPrototype;
			}
		}
		return null;
	}
	
	//获得一个已经完成的任务
	public DailyTaskPrototype GetIsCompleteShangjinTask()
	{
		foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in shangjinDailyTask)
		{
			if(dailyTaskPrototype.Value.taskState == 1)
			{
				return dailyTaskPrototype.Value;
			}
		}
		return null;
	}
	
	//上进心是否完成了所有任务
	public bool IsShangjinAllComplete()
	{
		// Also returns true whenever fewer than 5 tasks are held.
		if(shangjinDailyTask.Count >= 5)
		{
			foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in shangjinDailyTask)
			{
				if(dailyTaskPrototype.Value.taskState == 0)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	public int GetShangjinTotalCount()
	{
		int totalCount = 0;
		foreach(KeyValuePair<int,DailyTaskPrototype> dailyTaskPrototype in allDailyTaskPrototype){
			DailyTaskPrototype task = dailyTaskPrototype.Value;
			if(task.taskType == 6 && task.taskGroupId.Contains(Person_RoleInfo.Instance().dailyTaskGroupId)){
				totalCount ++;
			}
		}
		return totalCount;
	}
	
	////////////////////////符文押注数量////////////////////////////
	public int getCurrentRuneLevel(){
		return currentRuneLevel;
	}
	
	public void updateCurrentRuneLevel(int level){
		currentRuneLevel = level;
	}
	
	public void addRuneCoin(RuneCoin coin){
		allRuneCoin.Add(coin);
	}
	
	public RuneCoin getRuneCoinByNumber(int number){
		// Loads only when the list is empty, then finds the first coin with a matching number.
		if(allRuneCoin.Count == 0){
			QJFile.Instance().loadRuneCoin("fuwen_cost");
		}
		for(int i = 0 ; i < allRuneCoin.Count ; i ++){
			if(allRuneCoin[i].number == number){
				return allRuneCoin[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Drops the player state, the task table and the sign-in rewards by replacing the collections.
	/// Label, boss, egg, map, gambling and rune tables are kept.
	/// </summary>
	public void clearAllDailyPlayerData(){
		// Progress was written into the table's own entries, so the table is replaced and the next
		// getter loads fresh entries.
		this.allDailyTaskPrototype = new Dictionary<int, DailyTaskPrototype>();
		this.allSignInEncourage = new Dictionary<long, List<Daily_signInEncourage>>();
		currentDailyTask = new Dictionary<int, DailyTaskPrototype>();
		huanXingTianShuDailyTask = new Dictionary<int, DailyTaskPrototype>();
		shangjinDailyTask = new Dictionary<int, DailyTaskPrototype>();
		timerRewardDailyTasks = new Dictionary<int, DailyTaskPrototype>();
		this.treasureMapExtraTask = null;
		xinghuanTaskComplete = false;
		xingHuanTaskId = -1;
		
		shangjinTaskComplete = false;
		shangjinTaskId = -1;
		currentRuneLevel = 1;
		VIP_DataManage.getInstance().clearVIPTask();
		
		if(Daily_TimeRefresh.getInstance() != null){
			Daily_TimeRefresh.getInstance().clearAllPlayerDailyTime();
		}
	}
	
	/// <summary>
	/// Returns the first timed-reward task in enumeration order that is not yet claimed (state 2).
	/// </summary>
	public DailyTaskPrototype GetCurTimerRewardDailyTask()
	{
		foreach(int key in timerRewardDailyTasks.Keys)
		{
			DailyTaskPrototype prototype = timerRewardDailyTasks[key];
			if(prototype.taskState != 2)
			{
				return prototype;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Scans the keys for id, giving the same result as a key lookup.
	/// </summary>
	public DailyTaskPrototype GetTimerRewardDailyTaskById(int id)
	{
		foreach(int key in timerRewardDailyTasks.Keys)
		{
			DailyTaskPrototype prototype = timerRewardDailyTasks[key];
			if(key == id)
			{
				return prototype;
			}
		}
		return null;
	}
}
