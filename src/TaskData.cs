using System.Collections.Generic;

/// <summary>
/// One item reward entry: item id and how many of it are given.
/// </summary>
public class TaskItem
{
    public int itemID;
    public int itemCount;
}

/// <summary>
/// One objective of a quest; curCount is the progress counted against objCount, and type is what
/// TaskRangeDetect matches against its detectConditionType.
/// </summary>
public class TaskCondition
{
    /// <summary>
    /// id
    /// </summary>
    public int Id;
    /// <summary>
    /// 任务id
    /// </summary>
    public int QuestId;
    /// <summary>
    /// 任务类型
    /// </summary>
    public int type;
    /// <summary>
    /// 场景id
    /// </summary>
    public int SceneId;
    public int objId;
    public int objCount;
    /// <summary>
    /// 当前的个数
    /// </summary>
    public int curCount;
    public string Des;
}

public class TaskChapter
{
    public int chapterId;

    public string chaptername;

    public string chapterdes;
}

public class NpcName
{
    public int Id;
    public string Name;
}

public class MonsterName
{
    public int Id;
    public string Name;
}

/// <summary>
/// Static quest definition plus the player's progress flags; TaskMgr reads hasAccept, IsComplete
/// and IsHandOver to decide which lists a quest appears in.
/// </summary>
public class TaskData
{
    /// <summary>
    /// 任务id
    /// </summary>
    public int ID;
    /// <summary>
    /// 任务名
    /// </summary>
    public string taskName;
    /// <summary>
    /// 任务章节
    /// </summary>
    public int taskZJ;
    /// <summary>
    /// 接受任务场景ID
    /// </summary>
    public int beginSenceID;
    /// <summary>
    /// 接受任务NPCID
    /// </summary>
    public int BeginNpcId;
    /// <summary>
    /// 交任务场景ID
    /// </summary>
    public int endSenceId;
    /// <summary>
    /// 交任务NPCID
    /// </summary>
    public int EndNpcId;
    /// <summary>
    /// 接任务动画
    /// </summary>
    public int animationAccept;
    /// <summary>
    /// 交任务动画
    /// </summary>
    public int animationSubmit;
    /// <summary>
    /// 1、主线   2、支线
    /// </summary>
    public int Type;
    /// <summary>
    /// 前置任务
    /// </summary>
    public int previousTaskID;
    /// <summary>
    /// 等级范围
    /// </summary>
    public int minLevelLimit;
    /// <summary>
    /// Both level bounds are inclusive when filtering side quests.
    /// </summary>
    public int maxLevelLimit;
    /// <summary>
    /// 任务文本内容
    /// </summary>
    public string BeginDes;
    /// <summary>
    /// 交任务时的说明
    /// </summary>
    public string EndDes;
    public string taskTargetDes;
    /// <summary>
    /// 奖励
    /// </summary>
    public int awardGold;
    public int awardDiamond;
    public int awardExperience;
    /// <summary>
    /// A quest counts as in progress while hasAccept is true and IsHandOver is false.
    /// </summary>
    public bool hasAccept;
    /// <summary>
    /// 开启了哪个抽卡概率
    /// </summary>
    public int card_lottery_id;
    public bool IsComplete;
    public bool IsHandOver;

    /// <summary>
    /// acceptItemId and acceptItemCount are parallel lists, so entries at the same index belong
    /// together.
    /// </summary>
    public List<int> acceptItemId = new List<int>();
    public List<int> acceptItemCount = new List<int>();

    /// <summary>
    /// 任务目标
    /// </summary>
    public List<TaskCondition> conditions = new List<TaskCondition>();

    /// <summary>
    /// 道具奖励;
    /// </summary>
    public List<TaskItem> awardItems = new List<TaskItem>();
}

/// <summary>
/// Auto-path request; SceneId -1 makes StartAutoPath ignore it, and TargetPos is overwritten once a
/// target is found in the scene.
/// </summary>
public class TaskPathData
{
    public int SceneId;
    public UnityEngine.Vector3 TargetPos;
    public int TargetId;
    public int TaskId;
}
