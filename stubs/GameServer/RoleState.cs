// Stand-in for the game server (not rebuilt): everything the stand-in keeps about one role.
using System.Collections.Generic;

/// <summary>
/// One item of a role: in the bag (pos >= 0) or worn (pos -1 hat .. -6 shoes, CGlobal.ITEM_TYPE_EQUIP_*).
/// </summary>
public partial class BagItem
{
    public int ItemId;
    public int Count;
    public int Pos;

    public BagItem(int itemId, int count, int pos)
    {
        ItemId = itemId;
        Count = count;
        Pos = pos;
    }
}

/// <summary>
/// The per-role state. Attributes are computed from the camp (the values of Resources roleSelect)
/// and the level.
/// </summary>
public partial class RoleState
{
    //main city: teleport row 1 (MainCity02)
    public const int MainCitySceneId = 1;
    public const int MaxLevel = 99;

    public long Id;
    public string Account;
    public byte Camp;
    public string Name;
    public short Level = 1;
    public int Exp;

    public int SceneId = MainCitySceneId;
    public float X = 10f;
    public float Y = 10f;

    public int Gold = 1000;
    public int Diamond = 100;
    public short Energy = 100;
    public int Renown;
    public byte Rank;
    public int BattleTimes;
    public int BattleWins;
    public short RemainChallenge = 10;
    public int SkillPoints;
    public int Wuhun;
    public byte SkillSlotCount = 1;
    public byte SpecialistPoint;
    public byte VipLevel;
    public int VipMoney;

    public short BagSlots = 12;
    public List<BagItem> Items = new List<BagItem>();
    // skill id -> level
    public Dictionary<int, short> Skills = new Dictionary<int, short>();
    // task id -> last completion time (ms)
    public Dictionary<int, long> DoneTasks = new Dictionary<int, long>();
    // task id -> (condition id -> progress)
    public Dictionary<int, Dictionary<int, byte>> AcceptedTasks = new Dictionary<int, Dictionary<int, byte>>();

    // force (力道), inforce (内力), agility (身法), endurance (筋骨) by camp 1..4, as in roleSelect
    static readonly int[,] campBase = new int[,] { { 30, 15, 20, 35 }, { 15, 35, 30, 20 }, { 10, 40, 25, 25 }, { 35, 15, 30, 20 } };

    public RoleState(long id, string account, byte camp, string name)
    {
        Id = id;
        Account = account;
        Camp = camp;
        Name = name;
        // 金疮药 ×5; the common attack and the camp's first skill (StudySkill)
        Items.Add(new BagItem(101, 5, 1));
        Skills[1000] = 1;
        Skills[10001 + camp * 100] = 1;
    }

    int Base(int column)
    {
        return campBase[Camp - 1, column] + (Level - 1) * 2;
    }

    public short Force { get { return (short)Base(0); } }
    public short Inforce { get { return (short)Base(1); } }
    public short Agility { get { return (short)Base(2); } }
    public short Endurance { get { return (short)Base(3); } }
    public short Spirit { get { return (short)(10 + Level); } }

    public int MaxHP { get { return Endurance * 10 + Level * 20; } }
    public int MaxMP { get { return Inforce * 5 + Level * 10; } }
    public int OutAttack { get { return Force * 2; } }
    public int OutDefence { get { return Endurance; } }
    public int InAttack { get { return Inforce * 2; } }
    public int InDefence { get { return Agility; } }

    //-1 at the top level, as Person_RoleInfo.Initis expects
    public int MaxExp
    {
        get { return Level >= MaxLevel ? -1 : Level * 100; }
    }

    //whether this much experience reaches the next level (what a battle's gains tell before GiveExp)
    public bool ReachesNextLevel(int exp)
    {
        return MaxExp != -1 && Exp + exp >= MaxExp;
    }

    //worn item in a slot (-1..-6), 0 for none
    public int Worn(int pos)
    {
        foreach (BagItem item in Items)
        {
            if (item.Pos == pos)
            {
                return item.ItemId;
            }
        }
        return 0;
    }
}
