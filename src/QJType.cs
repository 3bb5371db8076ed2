using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One line of NPC dialogue keyed by id.
/// </summary>
public class NpcTalk
{
    public int id;
    public string talk;
}

public class NpcType
{
    public int id;
    public string name;
    public string modelName;
    public string greet;
    public int imageId;
    public float modelScale;
}

public class MonsterType
{
    public int id;
    public string name;
    public string modelName;
    public float scale;
    public int isElite;
    public string attackSound;
    public string beattackSound;
}

public class UIName
{
    public int id;
    public string name;
}

public class StoryMessage
{
    public int id;
    public int animType;
    public string[] content;
}

/// <summary>
/// Groups the dungeons reachable through one NPC, from dungeon id to dungeon name.
/// </summary>
public class Transport
{
    public int npcID;
    public Dictionary<int, string> fubens = new Dictionary<int, string>();
    
}

/// <summary>
/// One row of the item table. Equipment and rune items also carry compiled script parts.
/// </summary>
public class FItem
{
    public int id;
    public string name;
    public int type;
    public int LevelReq;
    public string Clamp;
    public int LifeTime;
    public int MaxCount;
    public int SalePrice;
    public int Quality;
    public string Script;
    public int IconId;
    public int modelId;
    public string Descript;
    public string DescriptAttach;
    public int ClientType;
    public int EquipPos;

    public string sceneBuffEffect;

    /// <summary>
    /// Filled from the first '#' segment of Script; stays null when that segment is empty.
    /// </summary>
    public Item_Equip itemF = null; //前段码
    public Item_Equip itemM = null; //中段码
    public Item_Equip itemE = null; //后段码
    public int runeExp;             //符文经验

    /// <summary>
    /// -1 and empty strings mark fields the table did not fill.
    /// </summary>
    public FItem()
    {
        id = -1;
        LevelReq = -1  ;
        Clamp = string.Empty;
        LifeTime = -1;
        MaxCount = -1;
        SalePrice = -1;
        Quality = -1;
        EquipPos = -1;
        Script = string.Empty;
        IconId = -1;
        Descript = string.Empty;
        DescriptAttach = string.Empty;
        ClientType = -1;
        EquipPos = -1;

        sceneBuffEffect = string.Empty;
    }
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
public class Skill
{
	public int id;
    public int Attack_type;
    public string SkillAnim;
    public string AEffect;
    public string BAEffect;
    public string effectSound;
    public string skillName;

    public Skill()
    {
        id = -1;
        Attack_type = -1;
        SkillAnim = string.Empty;
        AEffect = string.Empty;
        BAEffect = string.Empty;
        effectSound = string.Empty;
    }
}
public class Buff
{
	public int id;
	public string EffectName;
    public string IconId;
    public int buffEffect;

    public Buff()
    {
        id = -1;
        EffectName = string.Empty;
        IconId = string.Empty;
        buffEffect = -1;
    }
}
/// <summary>
/// One military rank with the renown it requires, read from a three-column table.
/// </summary>
public class MilitaryRank
{
   private  int RankID;
   private string RankName;
   private int Renown; //声望

   public MilitaryRank(int id, string RankName, int Renown)
    {
        RankID = id;
        this.RankName = RankName;
        this.Renown = Renown;
    }
   public string GetMilitaryName()
   {
       return RankName;
   }

   public int GetRenown()
   {
       return Renown;
   }
}

/// <summary>
/// The scene ids, boss names and icons are parallel comma lists in the table, and pair up by
/// position.
/// </summary>
public class DailyBossPrototype
{
    public int minLevel;
    public string chapterName;              //章节名
    public List<Boss> bossSceneIdAndBossName = new List<Boss>();   //场景id和BossId
}

public class Boss 
{
    public int sceneId;         //场景id
    public string name;         //怪物名字
    public string icon;         //头像
}

public class DailyKegg
{
    public int ruleId;
    public int num;
    public Dictionary<int, int> encourageItems = new Dictionary<int, int>();
}

public class DailyTreasureMapPrototype
{
    public int sceneId;
    public string sceneName;
    public int minLeve;
    public string iconName;
    public string description;
}

public class DailyTaskPrototype
{
    public int taskId;
    public string taskName;
    public int taskObjectCount;
    public int taskConditionType;   
    public List<int> taskGroupId = new List<int>();
    public int taskType;
    public int predecessorsDailyQuestId;
    public int taskTargetId;
    public int taskTargetSceneId;
    public int encourageCoin;
    public int encourageDiamond;
    public int encourageExp;
    public int encourageWuhun;
    public int encourageLingxiu;
    /// <summary>
    /// Item id to count; a duplicate id in one row would throw.
    /// </summary>
    public Dictionary<int, int> encourage = new Dictionary<int, int>();
    public int cityIdInFb;
}

public class DailyTaskGroupPrototype
{
    public int id;
    public int levelRange;
    public int weekDay;
}

public class DailyLable
{
    public int lableId;
    public string lableName;
    public int lableIndex;
    public int lablePanel;
}

public class DailyLableModuleAndFunction
{
    public int moduleId;                        //模块的id
    public List<DailyTaskPrototype> tasks = new List<DailyTaskPrototype>();                          //每条任务的描述
}

public class Home_BuildingPrototoype
{
    public int id;
    public string name;
    public string model;
}

public class Home_SoldierPrototype
{
    public int id;
    public string name;
    public string model;
    public byte camp;

}

public class Home_SoldierLevelPrototype
{
    public int id;      // 两个字段组成主键 salider  id 和level
    public int level;   //士兵等级
    public int diamond; // 升级消耗钻石
    public int nextLevelPoint;

    public int mp;
    public int hp;
    public int atk;
    public int matk;
    public int def;
    public int mdef;
    public int hit;
    public int dodge;
    public int avoid;
    public int crit;
    public Dictionary<int, int> skill = new Dictionary<int, int>();
}

public class Home_BuildingLevelPrototype
{
    public int buildId;     //建筑id
    public int level;
    public int coin;        //升级消耗的银币
    public int diamond;     //升级消耗的钻石
    public int upgradeTime; //升级所要花费的时间
    public int requireRoleLevel;    //升级建筑需要玩家等级
    public string description;
}

public class Home_ProduceItemPrototype
{
    public int id;
    public string name;
    public byte produceType;
    public byte origin;
    public int count;       // <= 99 每次消耗的原料
    public Int64 requestTime;

    public string icon; // icon 图片
    public string model_1;  //  model 模型
    public string model_2;  //  model 模型
    public string model_3;  //  model 模型
    public string describe; //  describe 描述
}

/// <summary>
/// One skill at one level; ID and level together pick a row.
/// </summary>
public class FSkill
{
	public int ID;					//Index/number private
	public int level;				//1/number
	public string name;			//'疾走'/string	private
	/// <summary>
	/// A comma list of camp ids.
	/// </summary>
	public string career;			//19/string
	public int rate;				//升级成功率/number
	public int needPlayerLevel;		//升级所需玩家等级/number
	public int needMoney;			//升级所需元宝/number
	public int needLingXiu;			//升级所需灵修/number
	/// <summary>
	/// Only pairs whose id and count are both real values are kept.
	/// </summary>
	public List<skillNeedItem> needItems = new List<skillNeedItem>();			//升级所需物品 id,count/string
	public int costMP;				//学习及升级所消耗的mp/number
	public int imageId;				//image index/number
	public string describleLevel;	//提升描述_等级/string
	public string describleSpecialize;	///string
	public int category;	//type	/number
	public string attackRange;	//攻击范围/line/string
	public string skillResults;	//技能结果 其他描述/string
	public int skillType;	//技能类型/number
	public int order;		//序号 升级的顺序/number
	public List<skillNeedPreSkill> needSkills = new List<skillNeedPreSkill>();		//前置技能  id,level/string
}
public class TaskChapter
{
    public int chapterId;//无用
    public string chaptername;//章节名   
    public string chapterdes;//增加章节描述
}
public class TaskCondition
{
    public int Id;//无用
    public int QuestId;
    public int type;//条件类型
    public int SceneId;
    public int objId;
    public int objCount;
    public string Des;
}
/// <summary>
/// One quest row. Level limits and award fields come straight from the table, in its column order.
/// </summary>
public class TaskData
{
    public int ID;//任务ID
    public string taskName;//任务名
    public int taskZJ;//任务章节id
    public int beginSenceID;//无用
    public int BeginNpcId;
    public string BeginDes;
    public int endSenceId;//无用
    public int EndNpcId;
    public string EndDes;
    public int animationAccept;//无用
    public int animationSubmit;//无用
    public int Type;//是否是可休闲做或者是必须做1休闲
    public int previousTaskID;//前置任务
    public int minLevelLimit;//任务适应最小等级
    public int maxLevelLimit;//任务适应的最大等级
    public string taskTargetDes;
    public int awardGold;
    public int awardDiamond;
    public int awardExperience;
    public int card_lottery_id;//可以抽卡的id
    public List<TaskItem> awardItems = new List<TaskItem>();
    public List<TaskCondition> conditions = new List<TaskCondition>();
    public List<int> acceptItemId = new List<int>();//领取任务给你的 道具
    public List<int> acceptItemCount = new List<int>();
    
    /// <summary>
    /// Resets the scalars to -1 or empty, and clears the award and condition lists.
    /// </summary>
    public void init()
    {
        ID = -1;
        taskName = string.Empty;
        taskZJ = -1;
        beginSenceID = -1;
        BeginNpcId = -1;
        BeginDes = string.Empty;
        endSenceId = -1;
        EndNpcId = -1;
        EndDes = string.Empty;
        animationAccept = -1;
        animationSubmit = -1;
        Type = -1;
        previousTaskID = -1;
        taskTargetDes = string.Empty;
        awardGold = -1;
        awardDiamond = -1;
        awardExperience = -1;
        card_lottery_id = -1;
        awardItems.Clear();
        conditions.Clear();
    }
}
public class TaskItem
{
    public int itemID;
    public int itemCount;
}
/// <summary>
/// Three reward groups, each with parallel id and count arrays and one probability.
/// </summary>
public class RewardCard
{
    public int id;
    public int[] group_1_item_id;
    public int[] group_1_item_count;
    public int[] group_2_item_id;
    public int[] group_2_item_count;
    public int[] group_3_item_id;
    public int[] group_3_item_count;
    public int group_1_probability;
    public int group_2_probability;
    public int group_3_probability;
}

public class PVPMulitaryReward
{
    public int rank;
    public int coin;
    public int diamond;
    public int exp;
    public int[] itemIds;
    public int[] itemCounts;
}

public class PVPRankingReward
{
    public int ranking;
    public int coin;
    public int diamond;
    public int exp;
    public int[] itemIds;
    public int[] itemCounts;
}

public class GuideCs
{
    public int taskId;
    public int npcId;
    public int sceneId;
}

/// <summary>
/// One scene or teleport row; ralateNpc_ID stays -1 when no NPC owns a dungeon with this
/// teleportId.
/// </summary>
public class TeleportAndTown
{
    public int id;
    public int town;
    public int type;
    public int teleportId;
    public string sceneName;
    public int roleLevel;
    public int needEnergy;
    public string sceneRealName;
    public int restrict;
    public int script;
    public int sceneOpenTime;
    public int sceneCloseTime;
    public byte enterTime;
    public byte enterParty;
    public string sceneTitle;
    public string describe;
    public int loadId;
    public int ralateNpc_ID =-1;
    public int SceneRoleHighestLevel;
    /// <summary>
    /// Clamp 1 to 4 maps to the items whose Clamp lists it.
    /// </summary>
    public Dictionary<int, List<int>> items = new Dictionary<int, List<int>>();
}

public class RalmeviaGuide
{
    public int id;
    public int taskId;
    public RalmeviaGuideButtonID buttonId;
    public int functionId;
    public string[] helpInfors;
}

public class Commodity
{
    public int id;
    public int itemId;
    public int itemCount;
    public string name;
    public byte type;
}

public class CommodityPrice
{
    public int id;
    public int countIndex;
    public int diamond;
}

public class CommodityDailyMaxCount
{
    public int id;
    public int vipLevel;
    public int maxCount;
}

/// <summary>
/// One row per clamp value, stored by position, so clamp 1 is the first row.
/// </summary>
public class ModelInfor
{
    public int clamp;
    public float nameOffset;
    public float idleRate;
    public float runRate;
    public float attackRate;
    public float beAttackRate;
    public float selfConjureRate;
    public float enemyConjureRate;
    public float spAttack1Rate;
    public float spAttack2Rate;
    public float winRate;
    public float deadRate;
    public float danceRate;
    public float provokeRate;
    public float workRate;
    public float buffOffset;
}

/// <summary>
/// channelId 0 rows are the fallback used when a channel has none of its own.
/// </summary>
public class RechargePrice
{
    public int id;
    public string name;
    public int diamondCount;
    public int donateDiamondCount;
    public float price;
    public int channelId;
    public string productId;
}

public class VIP_LevelPrototype
{
    public int vipLevel;
    public int nextLevelNeedMonkey;
}

public class RuneCoin
{
    public int number;          //用于抽取符文次数；
    public int needCoin;        //消耗的银币数；
    public int needDiamond;     //消耗的钻石数；
    public int moduleId;         //依然激活的索引ID；
    public int functionIsOpen;
}

public class BattleTop_WinEncourage
{
    public int winTime;                                 //冠军的次数；
    public Dictionary<int, int> encourageItem = new Dictionary<int,int>();    //具体的冠军奖励的物品；
}

public class BattleTop_RankEncourage
{
    public int rank;                                    //排名
    public Dictionary<int, int> items = new Dictionary<int, int>();           //具体的物品；
}

public class FTimeLimitMission
{
    public string name;
    public string iconName;
    public int level;
    public string desc;
    public long[] times;
    public int type;
    public int uiId;
    public int targetSceneId;
    public int targetNpcId;
}

public class BagExpend
{
    public int bagCount;//当前数量;
    public int nextBagCount;//下一个的数量
    public int needDiamond;//消耗的钻石数量
}

public class SceneSmelting
{
    public int id;
    public string sceneName;
    public string describle;
    public string icon;
    public int minLevel;
    public string monsterIcons;
    public string monsterIds;
}

public class SmeltingMonster
{
    public int id;
    public string name;
    public string useMsg;
    public string monsterModel;
    public string icon;
    public float scale;
    public int minLevel;
    public int exp;
}

public class SmeltingMap
{
    public int id;
    public int sceneId;
    public string sceneName;
    public string cameraName;

    public string desc;
    public int lessPlayerLev;
    public int gotExp;

    public int monsterId_1;
    public int monsterCount_1;
    public int monsterId_2;
    public int monsterCount_2;
    public int monsterId_3;
    public int monsterCount_3;
    public int monsterId_4;
    public int monsterCount_4;
    public int monsterId_5;
    public int monsterCount_5;
    public int monsterId_6;
    public int monsterCount_6;
    public int monsterId_7;
    public int monsterCount_7;
    public int monsterId_8;
    public int monsterCount_8;
    public int monsterId_9;
    public int monsterCount_9;
    public int monsterId_10;
    public int monsterCount_10;

    public int monsterIdInit_1;
    public int monsterCountInit_1;
    public int monsterIdInit_2;
    public int monsterCountInit_2;
    public int monsterIdInit_3;
    public int monsterCountInit_3;
    public int monsterIdInit_4;
    public int monsterCountInit_4;
    public int monsterIdInit_5;
    public int monsterCountInit_5;
    public int monsterIdInit_6;
    public int monsterCountInit_6;
    public int monsterIdInit_7;
    public int monsterCountInit_7;
}


public class SpellBook
{
    public int id;
    public int playerLevRequire;
    public int skillLevRequire;
    public int preSpellbookRequire;
    public int skillPointsRequire;
    public int skillPointsRewardAdd;
}

public class BooksProducer
{
    public int id;
    public string bookName;
    public string location;
    public string landmark;
    public string build;
    public string des;
}

public class SpellBook_BossLeader
{
    public int id;
    public int guideId;
    public int areaDescriptionId;
    public int areaMessageStart;
    public int areaMessageSuccess;
    public int areaMessageFail;
}

public class Trader
{
    public int id;
    public int pageIDRequired;
    public string skills;
}

public class Summoning
{
    public int id;
    public int playerLevRequire;
    public int skillLevRequire;
    public int preSpellbookRequire;
    public int skillPointsRequire;
    public int skillPointsRewardAdd;
}

public class Summoning_BossMessage
{
    public int id;
    public int summoningRequire;
    public int unionBattleRequire;
    public int areaDescriptionId;
    public int summoningPreAreaMessage;
    public int unionBattleSuccess;
    public int unionBattleFail;
    public int battleLeastTime;
    public int battleMostTime;
    public string battleDescription;
}

public class Summoning_Guide
{
    public int id;
    public int guideId;
    public int areaDescriptionId;
    public int areaMessageSuccess;
    public int areaMessageFail;
}

public class Summoning_BossCombat
{
    public int id;
    public int summoningRequire;
    public int unionBattleRequire;
    public int areaDescriptionId;
    public int summoningPreAreaMessage;
    public int unionBattleSuccess;
    public int unionBattleFail;
    public int battleLeastTime;
    public int battleMostTime;
    public string battleDescription;
    public int leaderTaskRequire;
}

public class Trade
{
    public int id;
    public string name;
    public string bookName;
    public int bookContent;
    public int skillID;
    public int skillLevel;
}

public class UnlockPrototype
{
    public int id;
    public int type;
    public int lockedLevel;
    public int SpellbookId;
    public int PlayerLevel;
}

public class Summoning_BossType
{
    public int id;
    public int time;
    public int monsterCount;
    public int probabilityMonster;
}

public class SmeltingType
{
    public int id;
    public int type;
    public int sceneType;
    public int normalCount;
    public int normalDiamond;
    public int normalExp;
    public int exclusiveCount;
    public int exclusiveDiamond;
    public int exclusiveExp;
}

public class SmeltingLevel
{
    public int id;
    public int level;
    public int count;
    public int exp;
    public int needRolelevel;
    public int attack;
    public int hp;
    public int magicAttack;
    public int defend;
    public int magicDefend;
    public int hit;
    public int dodge;
}

public class SmeltingPosition
{
    public int id;
    public int level;
    public int position;
    public int monsterSelfID;
}

public class SmeltingOpen
{
    public int id;
    public int monlevel;
    public int monmax;
    public int reduceexp;
}

public class FastFunction
{
    public int id;
    public int type;
    public string name;
    public int starLevel;
    public int openLevel;
    public int functionType;
    public int uiId;
    public int targetSceneId;
    public int targetNpcId;
    public string description;
}

/// <summary>
/// canGetReward is always reset to false when the row loads.
/// </summary>
public class LimitTimeActivity
{
    public int id;
    public long beginTime;
    public long endTime;
    public Dictionary<int, int> itemDic = new Dictionary<int, int>();
    public float chargeAmount;
    public string description;
    public bool canGetReward = false;
}

public class ChargeAward
{
    public int id;
    public int chargeAmount;
    public Dictionary<int, int> items = new Dictionary<int, int>();
    public string description;
}

public class RuneComposite
{
    public int id;
    public int exp;
    public int maxProbability;
    public int composedId;
}

public class RuneCompositeItem
{
    public int id;
    public int type;
    public int probability;
}

public class MerLevelUpExp
{
    public int level;
    public int wuhunCount;
}

public class GenguAddItem
{
    public int id;
    public int probability;
}

/// <summary>
/// vipLevel is kept as text from after the '#' in the source cell.
/// </summary>
public class RechargeJsInfor
{
    public int id;
    public int posIndex;
    public string name;
    public int imageIndex;
    public string vipLevel;
    public string title;
    public string content;
}
