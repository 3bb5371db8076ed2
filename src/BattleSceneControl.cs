/*
 * Builds a test battle from two text resources and starts it: Awake sets the AutoUpdate paths and
 * the static instance, then Start loads unit records from PeopleInfo and hands each to b_ctr.
 * Start then splits RoundInfo into tokens and calls ReadBatInof repeatedly. Each call consumes one
 * round through the shared cursor roundIndex, turns it into a RoundInfo tree and appends a
 * readable dump to the shared string ss. ReadPlayerInfo runs before the rounds because the dump
 * reads hit points back through b_ctr.GetHp. Once every round is parsed, ss is written to
 * BattleLog.txt, the scene is created, and StartBattle is invoked one second later.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Callback signatures used elsewhere; nothing in BattleSceneControl invokes any of them.
/// </summary>
public delegate void CopyComplete();
public delegate void LoadDressOver();

public delegate void DropComplete(GameObject obj1, GameObject obj2);

public delegate void PressCallBack(GameObject obj1);
public delegate void LoadAssertSuccess(WWW www);
public delegate void UpdateComplete();
/// <summary>
/// 滚轮回调函数
/// </summary>
public delegate void ScrollCallBack(int curIndex);

public interface QlCode
{
    void call();
}

public interface QlFunction
{
    void run(Environment env, List<object> args);
}

public interface QlFunctionDict
{
    QlFunction getFunction(string s);
}

public enum PersonStatus
{
    InFuBen,
    IsHaveTeam,
}

/// <summary>
/// 新手指引类型
/// </summary>
public enum RalmeviaGuideButtonID
{
    /// <summary>
    /// Member values are implicit and sequential from None = 0, so inserting or reordering a member
    /// shifts the number of every member after it, which matters wherever these values are stored
    /// or compared as integers.
    /// </summary>
    None,
    MengDongGuide,
    QianLiFuGuide,
    SkillFirstGuide,
    FightGuide,
    SkillUpGradeGuide,
    HomeWineGuide,
    ZhenFaGuide,
    ZhuangBeiGuide,
    QiangHuaGuide,
    LeiTaiGuide,
    MercernarySecondGuide,
    FubenFirstGuide,
    HomeLingXiuGuide,
    HomeJianLaoGuide,
    XingHuanGuide,
    XiangQianFirstGuide,
    FubenSecondGuide,
    DuanjiGuide,
    HeroKillGuide,
    FubenThirdGuide,
    QiangHuaSecondGuide,
    XunBaoGuide,
    XiangQianSecondGuide,
    FubenFourGuide,
    ChongZhuGuide,
    MercernaryThirdGuide,
    UpgradeMercenaryGuide,
    AresListGuide,
    DragonTrialGuide,
    FenvitecGuide,
    AddZhenfaPosGuide1,
    FuwenComposeGuide,
    ShangjinGuide,
    SamsaraGuide,
    FubenFiveGuide,
    FubenSixGuide,
    FubenSevenGuide,
    FubenEightGuide,
    FubenNineGuide,
    FubenTenGuide,
    FubenElevenGuide,
    FubenTwelveGuide,
    FubenThirteenGuide,
    FubenFourteenGuide,
    FubenFifteenGuide,
    FubenSixteenGuide,
    FubenSeventeenGuide,
    RefreshMerZizhiGuide,
    FeedMerGenguGuide,
    DecomposeGuide,
    AddZhenfaPosGuide2,
    PotentialMerGuide,
    SkillChartGuide,
    ZhuJieMian_ZhaoMu,
    JoyshakeGuide,
}


/// <summary>
/// Scene singleton that drives the test battle, reachable through Instance() between its Awake and
/// OnDestroy.
/// </summary>
public class BattleSceneControl : MonoBehaviour
{
    /// <summary>
    /// Width of one RoundInfo record in tokens: 0 Group, 1 Index, 2 HaveSour, 3 to 7 source fields,
    /// 8 Type, 9 Hp, 10 Mp, 11 ABuff, 12 Rbuff, 13 Hit, 14 Crit, 15 Damage, 16 skill id, 17 skill
    /// Mp.
    /// </summary>
    private const int infoCol = 18;
    public Battle_Ctr b_ctr;

    /// <summary>
    /// Flat token array of RoundInfo; ReadBatInof addresses it only through roundIndex plus column
    /// offsets.
    /// </summary>
    private string[] battleInfo;
    static private BattleSceneControl mInstance = null;
	/// <summary>
	/// Splitting on line breaks and tabs with RemoveEmptyEntries turns a tab-separated sheet into
	/// one flat token list; an empty cell is dropped rather than kept, so every later token in the
	/// file moves one position earlier. Spaces are not delimiters, so a name with spaces stays one
	/// token.
	/// </summary>
	private char[] delimiterChars = { '\n', '\r', '\t'};
    /// <summary>
    /// Log text accumulated across every ReadBatInof call and written out once at the end of Start.
    /// </summary>
    private string ss = string.Empty;
    /// <summary>
    /// Shared read cursor into battleInfo; starting at 18 skips the first record-wide row, and each
    /// ReadBatInof call advances it past the round it consumed.
    /// </summary>
    private int roundIndex = 18;
	public BattleSceneControl()
	{
	}
	/// <summary>
	/// Returns the instance stored by the most recent Awake, or null before any Awake and after
	/// OnDestroy.
	/// </summary>
	static public BattleSceneControl Instance()
	{
		return mInstance;
	}
	void Awake()
	{
        AutoUpdate.tableFilePath = Application.persistentDataPath + "/87/table/";
        AutoUpdate.versionFilePath = Application.persistentDataPath + "/87/version.txt";
		// A later Awake on another instance replaces this reference.
		mInstance = this;
	}
	void OnDestroy()
	{
		mInstance = null;
	}
    /// <summary>
    /// Loads a TextAsset from Resources and returns its tokens, or null when no TextAsset of that
    /// name is found.
    /// </summary>
    string[] LoadFile(string filename)
    {
		if (filename == "test123")
		{
			string path = Application.dataPath;
			path += "/" + filename + ".txt";
			string result = System.IO.File.ReadAllText(path);
			
		}
		
        TextAsset tx = Resources.Load(filename) as TextAsset;
        if (tx == null)
        {
            return null;
        }
        string[] arry = tx.text.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
        return arry;
		

    }
    
    
    /// <summary>
    /// Runs the whole Start sequence again with roundIndex and ss holding the values they already
    /// have.
    /// </summary>
    public void ReStart()
    {
        Start();
    }

    void Start()
    {
        Person_RoleInfo.Instance().sceneID = 100;
        //初始化玩家角色(先手动的测试的时候把数据整理下到xls中)
        ReadPlayerInfo();
        //初始化战斗信息
        battleInfo = LoadFile("RoundInfo");
        // Each ReadBatInof call advances roundIndex by at least one record while roundIndex is
        // inside the array, either past a data row or past a -1 terminator, so this loop always
        // moves forward and ends once the cursor passes the end.
        while (roundIndex < battleInfo.Length)
        {
            ReadBatInof();
        }
        
        // The log is written only here, after all rounds are parsed, because ss is filled inside
        // ReadBatInof.
        string desPath = Application.dataPath;
        desPath = desPath + "\\BattleLog.txt";
        System.IO.File.WriteAllText(desPath, string.Empty);
        System.IO.File.WriteAllText(desPath, ss);
        // Units and rounds have already been handed to b_ctr at this point.
        b_ctr.CreateScene(1, true);
        // Invoke finds the method by its name string, so renaming StartBattle would silently stop
        // the battle from starting.
        Invoke("StartBattle", 1f);
    }
    void StartBattle()
    {
        b_ctr.StartBattle();
    }
    /// <summary>
    /// Reads PeopleInfo as records of 8 tokens: 0 side, 1 zhiye, 2 id, 3 level, 4 name, 5 support,
    /// 6 maxHp, 7 maxMp. The loop starts at Percol, so the first 8 tokens are skipped as a header;
    /// with 24 tokens, records start at 8 and 16.
    /// </summary>
    void ReadPlayerInfo()
    {
        int Percol = 8;
        string[] sf = LoadFile("PeopleInfo");
        // Records whose side is neither 0 nor 1, or whose zhiye is outside 0 to 2, are read past
        // without creating a unit; a non-numeric token in a parsed column throws FormatException.
        for (int i = Percol; i < sf.Length; i = i + Percol)
        {
            int offsetRow = 0;
            //0---我方上阵  1---敌方
            int type = int.Parse(sf[i + offsetRow]);
            offsetRow++;
            
            //我方上阵
            if (type == 0)
            {
                // zhiye picks the constructor arguments and is also passed through as the ninth
                // argument (0, 1 or 2).
                int zhiye = int.Parse(sf[i + offsetRow]);
                offsetRow++;
                PlayerInfo playerInfo = null;
                switch (zhiye)
                {
                    case 0:
                        {
                            int id = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int level = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            string name = sf[i + offsetRow];
                            offsetRow ++;
                            int support = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxHp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxMp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            playerInfo = new PlayerInfo
                                (id, level, name, support, false, maxHp, maxHp, maxMp, 0,string.Empty,1f);
                            // Own-side units go to SaveSelfUnit; the enemy branch below differs
                            // only in calling SaveOtherUnit.
                            b_ctr.SaveSelfUnit(playerInfo);
                            break;
                        }
                    case 1:
                        {
                            int id = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            // zhiye 1 skips the level column, so the level in the file is ignored
                            // and CGlobal.QJ_NONE is passed in its place, together with true for
                            // the boolean argument.
                            offsetRow ++;
                            string name = sf[i + offsetRow];
                            offsetRow ++;
                            int support = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxHp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxMp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;

                            playerInfo = new PlayerInfo
                                (id, CGlobal.QJ_NONE, name, support, true, maxHp, maxHp, maxMp, 1,string.Empty,1f);
                            b_ctr.SaveSelfUnit(playerInfo);
                            break;
                        }
                    case 2:
                        {
                            int id = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int level = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            string name = sf[i +offsetRow];
                            offsetRow ++;
                            int support = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxHp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxMp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            playerInfo = new PlayerInfo
                                (id, level, name, support, false, maxHp, maxHp, maxMp, 2,string.Empty,1f);
                            b_ctr.SaveSelfUnit(playerInfo);
                            break;
                        }
                }
            }
            else if (type == 1)
            {
                int zhiye = int.Parse(sf[i + offsetRow]);
                offsetRow ++;
                PlayerInfo playerInfo = null;
                switch (zhiye)
                {
                    case 0:
                        {

                            int id = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int level = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            string name = sf[i + offsetRow];
                            offsetRow ++;
                            int support = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxHp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxMp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            playerInfo = new PlayerInfo
                                (id, level, name, support, false, maxHp, maxHp, maxMp, 0,string.Empty,1f);
                            b_ctr.SaveOtherUnit(playerInfo);
                            break;
                        }
                    case 1:
                        {
                            int id = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            offsetRow ++;
                            string name = sf[i + offsetRow];
                            offsetRow ++;
                            int support = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxHp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxMp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;

                            playerInfo = new PlayerInfo
                                (id, CGlobal.QJ_NONE, name, support, true, maxHp, maxHp, maxMp, 1,string.Empty,1f);
                            b_ctr.SaveOtherUnit(playerInfo);
                            break;
                        }
                    case 2:
                        {
                            int id = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int level = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            string name = sf[i + offsetRow];
                            offsetRow ++;
                            int support = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxHp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;
                            int maxMp = int.Parse(sf[i + offsetRow]);
                            offsetRow ++;

                            playerInfo = new PlayerInfo
                                (id, level, name, support, false, maxHp, maxHp, maxMp, 2,string.Empty,1f);
                            b_ctr.SaveOtherUnit(playerInfo);
                            break;
                        }
                }
            }
        }
    }
    /// <summary>
    /// Parses one round of RoundInfo into AData records, then builds a RoundInfo in three passes:
    /// records that start an action become AckInfo entries, remaining records attach to a parent
    /// entry as effects, and entries are reordered by Depth. It then appends a dump of the round to
    /// ss and saves the round in b_ctr if it holds any entries.
    /// </summary>
    void ReadBatInof()
    {
        
        List<AData> data = new List<AData>();
       

        // Reads one 18-token record per step starting at roundIndex, moving roundIndex along with
        // i.
        for (int i = roundIndex; i < battleInfo.Length; i = i + infoCol)
        {
            
            // A -1 in the Group column marks the end of the round; roundIndex moves past that
            // whole row so the next call starts at the first record of the following round.
            if (int.Parse(battleInfo[i]) == -1)
            {

                i = i + infoCol;
                roundIndex = roundIndex + infoCol;
                break;
            }

            AData map = new AData();
            int offsetRow = 0;
            // byte.Parse accepts 0 to 255 and throws OverflowException otherwise, so the -1
            // terminator must be caught before this line.
            map.Group = byte.Parse(battleInfo[i + offsetRow]);
            offsetRow++;
            map.Index = byte.Parse(battleInfo[i + offsetRow]);
            offsetRow++;
            map.HaveSour = byte.Parse(battleInfo[i + offsetRow]);
            offsetRow++;
            // With HaveSour 1 the five source columns are read; otherwise they are skipped and the
            // source fields keep their defaults.
            if (map.HaveSour == 1)
            {
                map.SourGroup = byte.Parse(battleInfo[i + offsetRow]);
                offsetRow++;
                map.SourIndex = byte.Parse(battleInfo[i + offsetRow]);
                offsetRow++;
                map.SourType = byte.Parse(battleInfo[i + offsetRow]);
                offsetRow++;
                map.SourId = int.Parse(battleInfo[i + offsetRow]);
                offsetRow++;
                map.Depth = byte.Parse(battleInfo[i + offsetRow]);
                offsetRow++;
            }
            else
            {
                offsetRow = offsetRow + 5;
            }
            // Type chooses which single payload column is read; the offsets skip the unused
            // columns so each payload sits at a fixed column. For Type 3, the offset is 9 after
            // Type and +2 lands on column 11, ABuff.
            map.Type = byte.Parse(battleInfo[i + offsetRow]);
            offsetRow++;
            switch (map.Type)
            {
                case 1:
                    map.Hp_change = int.Parse(battleInfo[i + offsetRow]);
                    offsetRow++;
                    break;
                case 2:
                    offsetRow++;
                    map.Mp_change = int.Parse(battleInfo[i + offsetRow]);
                    offsetRow++;
                    break;
                case 3:
                    offsetRow = offsetRow + 2;
                    map.ABuff = int.Parse(battleInfo[i + offsetRow]);
                    offsetRow++;
                    break;
                case 4:
                    offsetRow = offsetRow + 3;
                    map.Rbuff = int.Parse(battleInfo[i + offsetRow]);
                    offsetRow++;
                    break;
                case 5:
                    offsetRow = offsetRow + 4;
                    map.damage = new DamageInfo();
                    map.damage.Hit = byte.Parse(battleInfo[i + offsetRow]);
                    offsetRow++;
                    // A miss (Hit other than 1) leaves Crit and Damage at their defaults, and
                    // columns 14 and 15 are not read.
                    if (map.damage.Hit == 1)
                    {
                        map.damage.Crit = byte.Parse(battleInfo[i + offsetRow]);
                        offsetRow++;
                        map.damage.Damage = int.Parse(battleInfo[i + offsetRow]);
                        offsetRow++;
                    }
                    
                    break;
                case 6:
                    {
                        // Type 6 starts at column 16 for the skill id and 17 for its Mp cost. A
                        // Type outside 1 to 6 reads no payload, but the record is still added
                        // below.
                        offsetRow = offsetRow + 7;
                        map.skill_id = int.Parse(battleInfo[i + offsetRow]);
                        offsetRow++;
                        map.Skill_Mp = int.Parse(battleInfo[i + offsetRow]);
                        offsetRow++;
                        break;
                    }
            }
            data.Add(map);
            roundIndex = roundIndex + infoCol;
        }

        RoundInfo roundInfo = new RoundInfo();
        //将所有使用技能的信息先保存下来
        for (int i = data.Count - 1; i >= 0; i--)
        {
            // A record with no source starts an action with its skill id, carrying its own damage
            // when it has a Type 5 payload.
            if (data[i].HaveSour == 0)
            {
                AckInfo ackInfo = new AckInfo();
                ackInfo.Group = data[i].Group;
                ackInfo.Index = data[i].Index;
                ackInfo.Depth = data[i].Depth;
                ackInfo.Type = data[i].Type;
                ackInfo.Id = data[i].skill_id;
                ackInfo.parent = roundInfo;
                roundInfo.FightInfos.Add(ackInfo);
                if (data[i].damage != null)
                {
                    Data_Damage _data = new Data_Damage();
                    _data.m_group = data[i].Group;
                    _data.m_index = data[i].Index;
                    _data.Damage = data[i].damage.Damage;
                    _data.Crit = data[i].damage.Crit;
                    _data.Hit = data[i].damage.Hit;
                    ackInfo.Damages.Add(_data);
                }
                data.RemoveAt(i);
            }
            else if (data[i].Depth == 0)
            {
                AckInfo ackInfo = new AckInfo();
                ackInfo.Group = data[i].Group;
                ackInfo.Index = data[i].Index;
                ackInfo.Depth = data[i].Depth;
                ackInfo.Type = data[i].Type;
                ackInfo.Id = CGlobal.QJ_NONE;
                ackInfo.parent = roundInfo;
                roundInfo.FightInfos.Add(ackInfo);
                data.RemoveAt(i);
            }
            else if (data[i].Type == 6)
            {
                AckInfo ackInfo = new AckInfo();
                ackInfo.Group = data[i].Group;
                ackInfo.Index = data[i].Index;
                ackInfo.Depth = data[i].Depth;
                ackInfo.Type = data[i].Type;
                ackInfo.Id = data[i].skill_id;
                ackInfo.parent = roundInfo;
                roundInfo.FightInfos.Add(ackInfo);
                data.RemoveAt(i);
            }
        }
        // Every record left over is an effect. Its parent is looked up by source side, slot and id
        // at one level shallower, so a Depth 2 effect queries Depth 1.
        for (int i = 0; i < data.Count; i++)
        {
            AckInfo ackInfo = roundInfo.GetSource(data[i].SourGroup, data[i].SourIndex, data[i].Depth - 1, data[i].SourId);
            if (ackInfo != null)
            {
                // Type 6 records were all removed above, so only payload types 1 to 5 reach this
                // switch; any other type is dropped without a message.
                switch (data[i].Type)
                {
                    case 1:
                        {
                            Data_Hp _data = new Data_Hp();
                            _data.m_group = data[i].Group;
                            _data.m_index = data[i].Index;
                            _data.m_value = data[i].Hp_change;
                            ackInfo.Hps.Add(_data);
                            break;
                        }
                    case 2:
                        {
                            Data_Mp _data = new Data_Mp();
                            _data.m_group = data[i].Group;
                            _data.m_index = data[i].Index;
                            _data.m_value = data[i].Mp_change;
                            ackInfo.Mps.Add(_data);
                            break;
                        }
                    case 3:
                        {
                            Data_Abuff _data = new Data_Abuff();
                            _data.m_group = data[i].Group;
                            _data.m_index = data[i].Index;
                            _data.m_value = data[i].ABuff;
                            ackInfo.AddBuffs.Add(_data);
                            break;
                        }
                    case 4:
                        {
                            Data_Rbuff _data = new Data_Rbuff();
                            _data.m_group = data[i].Group;
                            _data.m_index = data[i].Index;
                            _data.m_value = data[i].Rbuff;
                            ackInfo.RemoveBuffs.Add(_data);
                            break;
                        }
                    case 5:
                        {
                            Data_Damage _data = new Data_Damage();
                            _data.m_group = data[i].Group;
                            _data.m_index = data[i].Index;
                            _data.Damage = data[i].damage.Damage;
                            _data.Crit = data[i].damage.Crit;
                            _data.Hit = data[i].damage.Hit;
                            ackInfo.Damages.Add(_data);
                            break;
                        }
                }
            }
            else
            {
                // An effect whose parent is not found is only printed and is not kept in the
                // round.
                print("Error!!!!!!! not fount fightInfo");
            }
        }

        //FightInfo buff和HP/MP的Depth要对应用出技能的Depth，将数据格式化
        for (int i = 0; i < roundInfo.FightInfos.Count; i++)
        {
            // This pass moves shallower Depth entries toward the front. j starts after i, so each
            // index i ends up holding the minimum Depth of the entries from i onward. It is not a
            // stable sort.
            for (int j = i + 1; j < roundInfo.FightInfos.Count; j++)
            {
                if (roundInfo.FightInfos[i].Depth > roundInfo.FightInfos[j].Depth)
                {
                    AckInfo fightInfo = roundInfo.FightInfos[i];
                    roundInfo.FightInfos[i] = roundInfo.FightInfos[j];
                    roundInfo.FightInfos[j] = fightInfo;
                }
            }
        }
        for (int i = 0; i < roundInfo.FightInfos.Count; i++)
        {
            // Group 0 is logged as Friend and every other value as Enmy.
            if (roundInfo.FightInfos[i].Group == 0)
            {
                ss = ss + "\nFriend: " + roundInfo.FightInfos[i].Index.ToString();
            }
            else
            {
                ss = ss + "\nEnmy: " + roundInfo.FightInfos[i].Index.ToString();
            }
            // Depth-0 entries that have a source log CGlobal.QJ_NONE here.
            ss = ss + "  Use Skill: " + roundInfo.FightInfos[i].Id.ToString();
            for (int j = 0; j < roundInfo.FightInfos[i].AddBuffs.Count; j++)
            {
                ss = ss + "\nTarget zhenying:" + roundInfo.FightInfos[i].AddBuffs[j].m_group.ToString();
                ss = ss + "\nTarget pos:" + roundInfo.FightInfos[i].AddBuffs[j].m_index.ToString();
                ss = ss + "\nTarget Buff:" + roundInfo.FightInfos[i].AddBuffs[j].m_value.ToString();
            }
            for (int j = 0; j < roundInfo.FightInfos[i].Hps.Count; j++)
            {
                ss = ss + "\nTarget zhenying:" + roundInfo.FightInfos[i].Hps[j].m_group.ToString();
                ss = ss + "\nTarget pos:" + roundInfo.FightInfos[i].Hps[j].m_index.ToString();
                ss = ss + "\nTarget Hp:" + roundInfo.FightInfos[i].Hps[j].m_value.ToString();
                // The logged blood is only a display value, GetHp plus the change; nothing is
                // written back. With GetHp 500 and m_value -120 the line shows 380.
                int currentHp = b_ctr.GetHp(roundInfo.FightInfos[i].Hps[j].m_group, roundInfo.FightInfos[i].Hps[j].m_index);
                currentHp = currentHp + roundInfo.FightInfos[i].Hps[j].m_value;
                ss = ss + "\nCurrent Blood:" + currentHp.ToString();
            }
            for (int j = 0; j < roundInfo.FightInfos[i].Mps.Count; j++)
            {
                ss = ss + "\nTarget zhenying:" + roundInfo.FightInfos[i].Mps[j].m_group.ToString();
                ss = ss + "\nTarget pos:" + roundInfo.FightInfos[i].Mps[j].m_index.ToString();
                ss = ss + "\nTarget Mp:" + roundInfo.FightInfos[i].Mps[j].m_value.ToString();
            }
            for (int j = 0; j < roundInfo.FightInfos[i].RemoveBuffs.Count; j++)
            {
                ss = ss + "\nTarget zhenying:" + roundInfo.FightInfos[i].RemoveBuffs[j].m_group.ToString();
                ss = ss + "\nTarget pos:" + roundInfo.FightInfos[i].RemoveBuffs[j].m_index.ToString();
                ss = ss + "\nTarget RemoveBuff:" + roundInfo.FightInfos[i].RemoveBuffs[j].m_value.ToString();
            }
            for (int j = 0; j < roundInfo.FightInfos[i].Damages.Count; j++)
            {
                ss = ss + "\nTarget zhenying:" + roundInfo.FightInfos[i].Damages[j].m_group.ToString();
                ss = ss + "\nTarget pos:" + roundInfo.FightInfos[i].Damages[j].m_index.ToString();
                ss = ss + "\nTarget Damage:" + roundInfo.FightInfos[i].Damages[j].Damage.ToString();
                int currentHp = b_ctr.GetHp(roundInfo.FightInfos[i].Damages[j].m_group, roundInfo.FightInfos[i].Damages[j].m_index);
                // Damage is added, not subtracted, so the logged blood goes down only when Damage
                // is stored negative; a Damage of -80 on 500 shows 420.
                currentHp = currentHp + roundInfo.FightInfos[i].Damages[j].Damage;
                ss = ss + "\nCurrent Blood:" + currentHp.ToString();
            }
            // Appended after each action entry, so a round with three entries logs this line three
            // times.
            ss += "\nRound Over!!!\n";
        }
        // A round that is only a -1 row, or whose records are all dropped, has no entries and is
        // not passed to b_ctr.
        if (roundInfo.FightInfos.Count > 0)
        {
            b_ctr.SaveBefofBatInfo(roundInfo);
        }
    }


    
}
