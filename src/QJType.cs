/*
 * Declares plain data records whose public fields hold rows from the game's data tables; none of
 * them has methods. Collection fields start as empty lists, so loaders can add to them straight
 * away. RewardCard is filled by QJFile.LoadCardReward, DailyLableModuleAndFunction holds
 * DailyTaskPrototype objects, and the other records only define field layouts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a module id with its daily tasks. The list exists from construction, so adding to it needs
/// no null check.
/// </summary>
public class DailyLableModuleAndFunction
{
    public int moduleId;                        //模块的id
    public List<DailyTaskPrototype> tasks = new List<DailyTaskPrototype>();                          //每条任务的描述
}

/// <summary>
/// One card reward: three groups, each an item id array and a count array matched by position, plus
/// one probability per group, as parsed from a CardReward row.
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

/// <summary>
/// monsterIcons and monsterIds are each kept as a single string rather than an array.
/// </summary>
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

/// <summary>
/// Ten monster id and count pairs are flattened into numbered fields; each id goes with the count
/// that has the same number.
/// </summary>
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

    /// <summary>
    /// The Init set holds seven pairs, three fewer than the set above, and pairs ids and counts by
    /// number in the same way.
    /// </summary>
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

/// <summary>
/// The same six fields as Summoning, but the two are separate types and cannot be used in place of
/// each other.
/// </summary>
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

/// <summary>
/// skills is one string, not a list.
/// </summary>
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

/// <summary>
/// The fields of Summoning_BossMessage plus leaderTaskRequire; the two remain separate types.
/// </summary>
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

/// <summary>
/// One row of stats for a level, with the role level it requires and the count and exp fields for
/// that level.
/// </summary>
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

