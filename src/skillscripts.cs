/*
 * Plain data holders for skill definitions and NPC lines: an FSkill carries its level, name,
 * trigger rate, level, money and mana costs, icon, texts and type, with needItems giving required
 * item ids and counts and needSkills giving prerequisite skill ids and levels.
 */
using System.Collections.Generic;

/// <summary>
/// Has no access modifier, so it is internal to its assembly, unlike the public classes here.
/// </summary>
class NpcTalk
{
	public int id;
	public string talk;
}

public class skillNeedItem
{
	public int id;
	public int count;
};

public class skillNeedPreSkill
{
	public int id;
	public int level;
};

public class FSkill
{
    public int ID;
    public int level;                                                                                                   // 技能等级
    public string name;                                                                                                 // 技能名称
    public string career;                                                                                               //职业
    public int rate;                                                                                                    //触发概率
    public int needPlayerLevel;                                                                                         // 所需玩家等级
    public int needMoney;                                                                                               // 所需银币
    public int needLingXiu;                                                                                                // 所需灵袖
    /// <summary>
    /// Both requirement lists start empty rather than null, so callers can add to them or loop over
    /// them without a null check.
    /// </summary>
    public List<skillNeedItem> needItems = new List<skillNeedItem>();
    public List<skillNeedPreSkill> needSkills = new List<skillNeedPreSkill>();
    public int costMP;                                                                                                    // 消耗法力值
    public int imageId;                                                                                                 // 技能图标
	public string describleLevel;
	public string describleSpecialize;
	public int skillType ;//技能类型
	public string attackRange;//技能作用范围
	public string skillResults;//技能效果
	/// <summary>
	/// Category and order are plain integers with no meaning fixed by this class.
	/// </summary>
	public int category;
 	public int order;
}
