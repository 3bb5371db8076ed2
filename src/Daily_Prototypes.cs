/*
 * Data holders filled by the table loaders and read by Daily_DataManage and the daily UI.
 * DailyTaskPrototype mixes table fields with per-player progress (taskCompleteCounts, taskState,
 * startLevel), which Daily_DataManage changes in place on the shared objects.
 */
using System.Collections.Generic;

public class Boss
{
    public int sceneId;
    public string name;
    public string icon;
}
public class DailyBossPrototype
{
    public int minLevel;
    public string chapterName;
    public List<Boss> bossSceneIdAndBossName = new List<Boss>();
}
/// <summary>
/// 每日任务Kegg
/// </summary>
public class DailyKegg
{
    /// <summary>
    /// 题目
    /// </summary>
    public int ruleId;
    /// <summary>
    /// 答对数量
    /// </summary>
    public int num;

    public Dictionary<int, int> encourageItems = new Dictionary<int, int>();
}
public class DailyLable
{
    public int lableId;
    public string lableName;
    public int lableIndex;
    public int lablePanel;
}
public class DailyTaskGroupPrototype
{
    public int id;
    /// <summary>
    /// Upper level of the bracket. getLevelRange uses it as the dictionary key.
    /// </summary>
    public int levelRange;
    /// <summary>
    /// 1 for Monday through 7 for Sunday, compared with getCurrentWeekDay.
    /// </summary>
    public int weekDay;
}
public class DailyTaskPrototype
{
    public int taskId;
    public string taskName;
    public int taskObjectCount;
    public int taskConditionType;
    public int taskType;
    public List<int> taskGroupId = new List<int>();
    /// <summary>
    /// Links chain tasks (types 2 and 6). A task with this id as predecessor is unlocked once this
    /// task is claimed or completed.
    /// </summary>
    public int predecessorsDailyQuestId;
    public int taskTargetId;
    public int taskTargetSceneId;
    public int encourageCoin;
    public int encourageDiamond;
    public int encourageExp;
    public int encourageWuhun;
    public int encourageLingxiu;
    public int cityIdInFb;
    public Dictionary<int, int> encourage = new Dictionary<int, int>();
    public int taskCompleteCounts;
    /// <summary>
    /// 0 in progress, 1 reward ready, 2 reward claimed, matching the stage constants in
    /// DailyActivity_Item.
    /// </summary>
    public byte taskState;
    public byte startLevel;
}
public class DailyTreasureMapPrototype
{
    public int sceneId;
    public string sceneName;
    public int minLeve;
    public string iconName;
    public string description;
}
