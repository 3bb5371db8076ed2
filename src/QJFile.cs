/*
 * Loads the game's tab-separated data tables into memory and answers lookups on them through one
 * shared instance. LoadFile reads a table either from the update directory, decoded, or from
 * bundled Resources, and flattens it into one cell array. Each Load method walks that array a
 * fixed number of cells per row and parses the fields into typed records. Records stay in this
 * object's caches or go to managers such as TaskMgr and Daily_DataManage. The constructor loads
 * the startup tables in an order where later steps depend on earlier ones, and many getters load
 * their table when its cache is empty. Lookups are linear scans that return the first match, or
 * null, an empty string or -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Globalization;
/// <summary>
/// 技能文件中技能的类型 
/// </summary>
public class QJFile
{
    /// <summary>
    /// Skill-type codes, two consecutive values per camp prefix, running from 1 to 8.
    /// FSkill.skillType from the study-skill table is parsed as an int, so a caller that passes one
    /// of these to getSkillsByCampIdAndSkillType is matched against that parsed number.
    /// </summary>
    public const int CAMP_SHAOLIN_SKILLTYPE_LUOSHA = 1;
    public const int CAMP_SHAOLIN_SKILLTYPE_JINGANG = 2;
    public const int CAMP_BAIHUA_SKILLTYPE_QINGYIN = 3;
    public const int CAMP_BAIHUA_SKILLTYPE_MOYUN = 4;
    public const int CAMP_PENGLAI_SKILLTYPE_QIANKUN = 5;
    public const int CAMP_PENGLAI_SKILLTYPE_FANZHOU = 6;
    public const int CAMP_ZHONGNAN_SKILLTYPE_JIANDOU = 7;
    public const int CAMP_ZHONGNAN_SKILLTYPE_XIAOYAO = 8;

    /// <summary>
    /// Cells per row for the tables below. A loader's outer index steps by its constant while its
    /// inner body reads that many cells. If a table gains or loses a column, the constant must
    /// change with it, or every later row is read shifted by the difference. Where a loader starts
    /// its index at the constant instead of zero, the first row is a header and gets skipped.
    /// </summary>
    private const int SkillCol = 7;
    private const int dailyTaskBossCol = 5;
    private const int taskKeggCol = 4;
    private const int taskMapCol = 5;
    private const int taskGroupCol = 3;
    private const int buildExpndCol = 3;
    private const int gemblingEncourageCol = 7;
    private const int signInEncourageCol = 13;
    private const int buildingPrototypeCol = 3;
    private const int soldierPrototypeCol = 4;
    private const int soldierLevelCol = 16;
    private const int buildLevel = 7;
    private const int taskLableCol = 4;
    private const int taskPrototypeCol = 17;
    private const int taskdataCol = 24;
    private const int taskconditionCol = 7;
    private const int taskchapterCol = 3;
    private const int npcnameCol = 2;
    private const int monsternameCol = 2;
    private const int UINAME_COL = 2;
    private const int STORYMSG_COL = 3;
    private const int CONSTANTTABLE_COL = 2;
    private const int GUIDE_CHUANSONG_COL = 3;
    private const int RALMEVIA_GUIDE_COL = 5;
    private const int COMMODITY_PRICE_COL = 3;
    private const int COMMODITY_COL = 5;
    private const int MODEL_INFOR_COL = 16;
    private const int RECHARGE_PRICE_COL = 7;
    private const int ACTIVITY_COL = 10;
    private const int LIMIT_TIME_ACTIVITY_COL = 7;
    private const int VIP_LEVEL_COL = 2;
    private const int VIP_COL = 11;
    private const int RUNECOIN_COL = 4;
    private const int BATTLETOP_WIN_ENCOURAGE_COL = 3;
    private const int BATTLETOP_RANK_ENCOURAGE_COL = 3;
    private const int BAG_EXPEND_COL = 3;
    private const int BOSSBAT_RANK_ENCOURAGE_COL = 3;
    private const int RECHARGE_JS_INFOR_COL = 6;

    /// <summary>
    /// Shared instance built by Instance(). ClearQjFile_Data sets it back to null, so the next
    /// Instance() call builds a new object and parses every startup table again.
    /// </summary>
    static QJFile Myfile = null;
    /// <summary>
    /// Newline, carriage return and tab all count as cell separators, and the split drops empty
    /// entries. A table therefore becomes one flat sequence of cells with no row markers, and rows
    /// are recovered only by counting cells. A truly empty value would vanish and shift the rest of
    /// its row, so an empty value has to be written as a quoted '' to keep its place; LoadFile
    /// turns it into -1.
    /// </summary>
    private char[] delimiterChars = new char[] { '\n', '\r', '\t' };
    /// <summary>
    /// Caches for tables parsed by this class. Each starts empty. Getters that load lazily treat a
    /// count of zero as "not yet loaded", so a table whose file yields no rows is parsed again on
    /// every such call.
    /// </summary>
    List<NpcTalk> NpcTalks = new List<NpcTalk>();
    List<Skill> Skills = new List<Skill>();
    List<Buff> Buffs = new List<Buff>();
    List<FItem> FItems = new List<FItem>();
    List<FSkill> Fskills = new List<FSkill>();
    List<MilitaryRank> m_militarys = new List<MilitaryRank>();
    List<TeleportAndTown> teleportTown = new List<TeleportAndTown>();
    List<NpcType> npcTypes = new List<NpcType>();
    List<MonsterType> monsterTypes = new List<MonsterType>();
    List<UIName> UINames = new List<UIName>();
    List<StoryMessage> storyMessages = new List<StoryMessage>();
    List<RalmeviaGuide> ralmeviaGuides = new List<RalmeviaGuide>();
    List<PVPMulitaryReward> pvpMulitaryRewards = new List<PVPMulitaryReward>();
    List<PVPRankingReward> pvpRankingRewards = new List<PVPRankingReward>();
    /// <summary>
    /// Maps scene id to music name. loadSceneMusic keeps the first row for an id and ignores later
    /// duplicates.
    /// </summary>
    Dictionary<int, string> sceneMusic = new Dictionary<int, string>();
    List<Commodity> commodities = new List<Commodity>();
    List<CommodityPrice> commodityPrices = new List<CommodityPrice>();
    List<CommodityDailyMaxCount> commodityDailyMaxCounts = new List<CommodityDailyMaxCount>();

    List<ModelInfor> modelInfors = new List<ModelInfor>();

    List<RechargePrice> rechargePrices = new List<RechargePrice>();

    List<Transport> transports = new List<Transport>();
    List<RuneComposite> runeComposites = new List<RuneComposite>();
    List<RuneCompositeItem> runeCompositeItems = new List<RuneCompositeItem>();
    List<MerLevelUpExp> merLevelUpExps = new List<MerLevelUpExp>();
    List<GenguAddItem> genguAddItems = new List<GenguAddItem>();
    List<BossBat_RankEncourage> bossBatRankEcrgs = new List<BossBat_RankEncourage>();
    /// <summary>
    /// Rows of charge_activity_prototype grouped by their id, each list in file order. Filled the
    /// first time GetRechargeJsInforDic finds it empty.
    /// </summary>
    Dictionary<int, List<RechargeJsInfor>> rechargeJsInforDic = new Dictionary<int, List<RechargeJsInfor>>();

    /// <summary>
    /// Raw key-to-string pairs from constant_table. Values become ints only when read through
    /// getConstantTableValue. Because the field is public, outside code can read it before anything
    /// has loaded it, and it is then simply empty.
    /// </summary>
    public Dictionary<string, string> constantTable = new Dictionary<string, string>();
    /// <summary>
    /// Bag expansion rows keyed by the current bag size they start from, so one lookup gives the
    /// next step from that size.
    /// </summary>
    Dictionary<int, BagExpend> allBagExpend = new Dictionary<int, BagExpend>();

    List<FastFunction> fastFunctions = new List<FastFunction>();
    List<FTimeLimitMission> timeLimitMissions = new List<FTimeLimitMission>();

    /// <summary>
    /// Column counts for more tables. TIME_LIMIT_MISSION_KEY_COUNT must equal the nine cells
    /// loadTimeLimitMissions reads per row. CARD_REWARD_COL is also the number of header cells
    /// LoadCardReward skips at the start of its table.
    /// </summary>
    private int CARD_REWARD_COL = 10;
    private int LOADING_REMIND_COL = 2;
    private int PVP_MILITARY_REWARD_COL = 6;
    private int PVP_RANKING_REWARD_COL = 6;
    private int PRODUCEITEM_OBJECT_COUNT = 11;
    private int SCENE_MUSIC = 2;
    private int FAST_FUNCTION_COL = 10;
    private int COMMODITY_DAILY_MAX_COUNT_COL = 3;
    private int TIME_LIMIT_MISSION_KEY_COUNT = 9;
    private int Charge_Award_COL = 5;
    private int RUNE_COMPOSITE_COL = 4;
    private int RUNE_COMPOSITE_ITEM_COL = 3;
    private int MER_LEVEL_UP_EXP_COL = 2;
    private int GENGU_ADD_ITEM_COL = 2;

    /// <summary>
    /// Runs Init at once, so the first Instance() call pays for parsing every startup table plus
    /// anything those loads pull in lazily.
    /// </summary>
    public QJFile()
    {
        Init();
    }

    /// <summary>
    /// Cache for GetUpdateText. Null means the text has not been found yet, so a missing asset is
    /// looked up again on every call.
    /// </summary>
    public static String TextUps = null;

    /// <summary>
    /// Startup loads. Several steps depend on earlier ones in this sequence, as noted at those
    /// steps.
    /// </summary>
    void Init()
    {
        // Each task row also collects its conditions through GetConditionDes. On first use that
        // loads quest_condition, and filling in condition text can in turn load npc_name,
        // monster_name and the Items table.
        LoadTaskData("quest_prototype");
        LoadFubenInfo("fuben");
        // Must follow LoadFubenInfo, because each teleport takes its related NPC from the
        // transports built there. Teleports that list entry items may also trigger the Items table
        // load through GetFItem.
        LoadTeleport("teleport");       //加载传送门的数据
        LoadPVPMulitaryReward("daily_pvp_rank_encourage_prototype");
        LoadPVPRankingReward("daily_pvp_ranking_encourage_prototype");
        LoadLocalBattle.getInstance().loadLocalBattleData();
        loadSceneMusic("music");
        // The commodity and commodity price tables are loaded only here. GetCommodityById,
        // GetCommodityByItemId and GetCommodityPriceListById never load them themselves.
        LoadCommodity("commodity_prototype");
        LoadCommodityPrices("commodity_prices_prototype");
        // GetModelInfor, GetRechargePrice and GetRechargeList also rely on these two startup loads
        // rather than loading on demand.
        LoadModelInfor("modelInfor");
        LoadRechargePrice("rechargePrice");
        // Must come before LoadLimitTimeActivity and loadChargeAward. Those look up their target
        // activities in Activity_DataManage and load nothing when the activity is absent.
        loadActivity("activity");
        loadChargeAward("charge_award_prototype");
        LoadLimitTimeActivity("limitTimeActivity");
    }
    /// <summary>
    /// 拼接更新文字;
    /// </summary>
    /// <returns></returns>
    public static String GetUpdateText()
    {
        // Loads the TextUpdate text asset once and returns the cached string. If the asset does
        // not exist it returns null and tries again on the next call.
        if (TextUps == null)
        {
            TextAsset txtUp = Resources.Load("TextUpdate") as TextAsset;
            if (null != txtUp)
            {
                
                TextUps = txtUp.text;
            }
        }
        return TextUps;
    }

    #region 传送门的数据
    /// <summary>
    /// 加载副本信息数据
    /// </summary>
    /// <param name="fileName"></param>
    void LoadFubenInfo(String fileName)
    {
        // Fuben rows have four cells: dungeon id, dungeon name, owning NPC id and icon name. Every
        // row files its dungeon under a Transport for its NPC, and some rows also register a
        // DungeonPrototype.
        int Col = 4;
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; )
        {
            // New objects are made per row. trans is kept only when no Transport for the same NPC
            // exists yet; otherwise it is discarded.
            Transport trans = new Transport();
            DungeonPrototype tempDungeonPrototype = new DungeonPrototype();
            // The body reads all four cells in one pass, advancing i after each field. The outer
            // index then moves on by Col.
            for (int i = 0; i < CGlobal.FILE_NPCTACK; i++)
            {
                int dungeonId = int.Parse(documents[index + i]);
                tempDungeonPrototype.dungeonId = dungeonId;
                i++;
                string fubenName = documents[index + i];
                tempDungeonPrototype.dungeonName = fubenName;
                i++;
                // The NPC column doubles as a marker. The value -1, which is also what an empty
                // quoted cell becomes, selects the rows checked further down for dungeon
                // registration.
                trans.npcID = int.Parse(documents[index + i]);
                int isBigChapter = trans.npcID;
                i++;
                tempDungeonPrototype.dungeonIcon = documents[index + i];
                i++;
                bool isHavingNpc = false;
                Transport ttt = null;
                // Searches all transports built so far, so rows for the same NPC need not be
                // adjacent. Their dungeons accumulate on the first Transport created for that NPC.
                foreach (Transport t in transports)
                {
                    if (t.npcID == trans.npcID)
                    {
                        isHavingNpc = true;
                        ttt = t;
                        break;
                    }
                }
                if (isHavingNpc)
                {
                    // fubens is keyed by dungeon id with the dungeon name as value. LoadTeleport
                    // later searches these keys for each teleportId.
                    ttt.fubens.Add(dungeonId, fubenName);
                }
                else {
                    trans.fubens.Add(dungeonId,fubenName);
                    transports.Add(trans);
                }
                // Only rows whose NPC cell is -1 and whose icon is real become dungeon prototypes.
                // Example: rows (101, A, -1, ic1) and (102, B, -1, '') both go to the Transport
                // for NPC -1. Only 101 is registered, because 102's empty icon arrived as "-1".
                if (isBigChapter == -1  && tempDungeonPrototype.dungeonIcon != "-1") 
                {
                    PrototypeManage.getInstance().addDungeonPrototype(tempDungeonPrototype);
                }
            }
            index = index + Col;
        }
    }

    /// <summary>
    /// Returns the Transport grouping every dungeon of the given NPC, or null when no fuben row
    /// named that NPC.
    /// </summary>
    public Transport GetTransportByNpcID(int npc_ID)
    {
        foreach (Transport transport in transports)
        {
            if(transport.npcID == npc_ID)return transport;
        }
        return null;
    }

    /// <summary>
    /// Returns the first teleport row whose teleportId equals the argument. Use
    /// getTeleportPrototypeById when several rows share that id.
    /// </summary>
    public TeleportAndTown GetTeleTownBycategoryId(int categoryID)
    {
        foreach (TeleportAndTown tt in teleportTown)
        {
            if (tt.teleportId == categoryID)
            {
                return tt;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects every teleport row with the given teleportId, in file order. The list is new on
    /// each call and empty when nothing matches.
    /// </summary>
    public List<TeleportAndTown> getTeleportPrototypeById(int id)
    {
        List<TeleportAndTown> tempTeleportPrototypes = new List<TeleportAndTown>();
        foreach (TeleportAndTown tt in teleportTown)
        {
            if (tt.teleportId == id)
            {
                tempTeleportPrototypes.Add(tt);
            }
        }
        return tempTeleportPrototypes;
    }

    #endregion


    /// <summary>
    /// Returns a table's cells as one flat array. The downloaded copy (tableFilePath plus the name
    /// plus .txt) is used only when both it and the version file at AutoUpdate.versionFilePath
    /// exist; it is read as UTF-8 and passed through EncodeAndDecode.DecodeString. Otherwise the
    /// bundled Resources asset of the same name is used, and null is returned when that is absent
    /// too.
    /// </summary>
    private string[] LoadFile(String filename)
    {
        string VersionDataFilePath = AutoUpdate.versionFilePath;
        string tableFilePath = AutoUpdate.tableFilePath + filename+".txt";
        FileInfo VerFileInfo = new FileInfo(VersionDataFilePath);
        FileInfo tableFileInfo = new FileInfo(tableFilePath);
        string _content = string.Empty;
        // Requiring the version file as well means a table file present without it is ignored in
        // favour of the bundled copy.
        if (VerFileInfo.Exists && tableFileInfo.Exists)
        {
            _content = File.ReadAllText(tableFilePath, System.Text.Encoding.UTF8);
            _content = EncodeAndDecode.DecodeString(_content);
        }
        else
        {
            TextAsset txt = Resources.Load(filename) as TextAsset;
            if (txt == null)
            {
                return null;
            }
            _content = txt.text;
        }

        // Example: a file holding 1, tab, 'x', newline, 2, tab, '' yields the four cells 1, 'x', 2
        // and '' before unquoting.
        string[] documents = _content.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < documents.Length; i++)
        {
            string s = documents[i];
            // A cell that starts with a single quote loses its first and last characters, so 'abc'
            // becomes abc. A quote pair with nothing between becomes "-1", which is the value
            // parsers here compare against to detect empty fields. Cells without a leading quote
            // are kept as they are, including any commas or quotes inside them.
            if (s.StartsWith("'"))
            {
                s = s.Substring(1, s.Length - 2);
                if (s.Equals(string.Empty))
                {
                    s = "-1";
                }
            }
            documents[i] = s;
        }
        return documents;
    }
    /// <summary>
    /// Military rank rows have three cells: rank id, name and renown required. Ranks are appended
    /// in file order, and GetMilitaryName and GetRenown later index them by position, not by id.
    /// </summary>
    void LoadMilitaryRank(String fileName)
    {
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; index += 3)
        {
            // A row that fails to parse, such as a header row or an incomplete last row, is
            // dropped without notice, and the loop moves three cells on.
            try
            {
                int RankID = int.Parse(documents[index]);
                int renownRequired = int.Parse(documents[index + 2]);
                MilitaryRank _rank = new MilitaryRank(RankID, documents[index + 1], renownRequired);
                m_militarys.Add(_rank);
            }
            catch
            {
            }
        }
    }
    /// <summary>
    /// Loads MilitartyRank on first use and returns the name at position rank minus 1, so the
    /// file's rows must be ranks 1 to 12 in order. Ranks outside 1 to 12 give null. Example: rank 3
    /// reads the third parsed row, whatever id it stores.
    /// </summary>
    public string GetMilitaryName(int rank)
    {
        if (m_militarys.Count <= 0)
        {
            LoadMilitaryRank("MilitartyRank");
        }
        if (rank >= 1 && rank <= 12)
        {
            return m_militarys[rank - 1].GetMilitaryName();
        }
        return null;
    }

    /// <summary>
    /// The same positional lookup as GetMilitaryName, but it returns the renown required, and
    /// CGlobal.QJ_NONE for ranks outside 1 to 12.
    /// </summary>
    public int GetRenown(int rank)
    {
        if (m_militarys.Count <= 0)
        {
            LoadMilitaryRank("MilitartyRank");
        }
        if (rank >= 1 && rank <= 12)
        {
            return m_militarys[rank - 1].GetRenown();
        }
        return CGlobal.QJ_NONE;
    }
    //解析NPC说话的文件
    // id 内容
    void LoadNpcTalk(String filename)
    {
        // NPC talk rows are an id and a text. Reading starts after the first CGlobal.FILE_NPCTACK
        // cells, skipping the header row. Each pass of the inner body reads two cells and appends
        // the record.
        string[] documents = LoadFile(filename);
        for (int i = CGlobal.FILE_NPCTACK; i < documents.Length; )
        {
            NpcTalk tempTalk = new NpcTalk();
            for (int j = 0; j < CGlobal.FILE_NPCTACK; j++)
            {
                tempTalk.id = int.Parse(documents[i + j]);         //填写ID
                j++;
                tempTalk.talk = documents[i + j];                  //对话内容
                j++;
                NpcTalks.Add(tempTalk);                          //添加到集合
            }
            i = i + CGlobal.FILE_NPCTACK;
        }
    }

    void LoadTask(String fileName)
    {
        string[] documents = LoadFile(fileName);
        int Col = 21;
        for (int i = Col; i < documents.Length; )
        {
            TaskData task = new TaskData();
            for (int j = 0; j < Col; j++)
            {
                task.ID = int.Parse(documents[i + j]);         //填写ID
            }
            i = i + CGlobal.FILE_NPCTACK;
        }
    }

    /// <summary>
    /// Linear search by id that returns the text, or an empty string on a miss. It does not load
    /// the talk table itself, so it only finds entries after LoadNpcTalk has run.
    /// </summary>
    public string GetNpcTalk(int id)
    {
        for (int i = 0; i < NpcTalks.Count; i++)
        {
            if (id == NpcTalks[i].id)
            {
                return NpcTalks[i].talk;
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Skill rows have seven cells: id, attack type, animation name, two effect names, skill name
    /// and sound. The inner for loop makes only one pass: the body advances j after each of the
    /// seven reads, so the loop's own increment takes j past Col. Most loaders below share this
    /// shape. The method is public and appends, so a second call adds every skill again.
    /// </summary>
    public void LoadSkill(String filename)
    {
        int Col = 7;//技能文件的 列
        string[] documents = LoadFile(filename);
        for (int i = 0; i < documents.Length; i += Col)
        {
            Skill _skill = new Skill();
            for (int j = 0; j < Col; j++)
            {
                _skill.id = int.Parse(documents[i + j]);               //填写ID
                j++;
                _skill.Attack_type = int.Parse(documents[i + j]);      //填写技能类型
                j++;
                _skill.SkillAnim = documents[i + j];                   //技能动画资源名称
                j++;
                _skill.AEffect = documents[i + j];                     //	对象行为表现
                j++;
                _skill.BAEffect = documents[i + j];                    //	对象行为表现
                j++;
                _skill.skillName = documents[i + j];                   //	技能名称
                j++;
                _skill.effectSound = documents[i + j];                //	技能音效
                j++;
                Skills.Add(_skill);
            }
        }
    }

    /// <summary>
    /// Creates the shared instance on the first call, which runs Init. ClearQjFile_Data resets it,
    /// so the next call starts from scratch.
    /// </summary>
    public static QJFile Instance()
    {
        if (Myfile == null)
        {
            Myfile = new QJFile();
        }
        return Myfile;
    }

    //技能动作等
    public Skill GetSkillInfo(int id)
    {
        // Loads the Skill table when the list is empty, then returns the first skill with a
        // matching id, or null.
        if (Skills.Count <= 0)
        {
            LoadSkill("Skill");
        }
        for (int i = 0; i < Skills.Count; i++)
        {
            if (id == Skills[i].id)
            {
                return Skills[i];
            }
        }
        return null;
    }
    //加载Buff
    void LoadBuff(String filename)
    {
        // Buff rows span CGlobal.FILE_BUFF cells, of which the body reads four: id, effect name,
        // icon name and an int effect value. The outer index advances by FILE_BUFF whatever the
        // number of reads.
        string[] documents = LoadFile(filename);
        for (int i = 0; i < documents.Length; )
        {
            Buff tempBuff = new Buff();
            for (int j = 0; j < CGlobal.FILE_BUFF; j++)
            {
                tempBuff.id = int.Parse(documents[i + j]);              //ID
                j++;
                tempBuff.EffectName = documents[i + j];                 //名字
                j++;
                tempBuff.IconId = documents[i + j];                    //Icon
                j++;
                tempBuff.buffEffect = int.Parse(documents[i + j]);     // 效果
                j++;
                Buffs.Add(tempBuff);
            }
            i = i + CGlobal.FILE_BUFF;
        }
    }

    /// <summary>
    /// Loads the buff table on first use and returns the first buff with the id, or null.
    /// </summary>
    public Buff GetBuff(int id)
    {
        if (Buffs.Count <= 0)
        {
            LoadBuff("buff");
        }
        for (int i = 0; i < Buffs.Count; i++)
        {
            if (id == Buffs[i].id)
            {
                return Buffs[i];
            }
        }
        return null;
    }
    //道具文件解析
    void LoadItems(String filename)
    {
        // Items load in two stages. First, each row of CGlobal.FILE_ITEM cells fills eighteen
        // FItem fields. Then every equipment or rune item has its Script cell compiled:
        // surrounding double quotes are removed, the text is split on '#', and up to three parts
        // become the front, middle and end effect objects.
        string[] documents = LoadFile(filename);
        for (int i = 0; i < documents.Length; )
        {
            FItem tempItems = new FItem();
            for (int j = 0; j < CGlobal.FILE_ITEM; j++)
            {
                tempItems.id = int.Parse(documents[i + j]);
                j++;
                tempItems.name = documents[i + j];
                j++;
                tempItems.type = int.Parse(documents[i + j]);
                j++;
                tempItems.LevelReq = int.Parse(documents[i + j]);
                j++;
                tempItems.Clamp = documents[i + j];
                j++;
                tempItems.LifeTime = int.Parse(documents[i + j]);
                j++;
                tempItems.MaxCount = int.Parse(documents[i + j]);
                j++;
                tempItems.SalePrice = int.Parse(documents[i + j]);
                j++;
                tempItems.Quality = int.Parse(documents[i + j]);
                j++;
                tempItems.EquipPos = int.Parse(documents[i + j]);
                j++;
                tempItems.Script = documents[i + j];
                j++;
                tempItems.IconId = int.Parse(documents[i + j]);
                j++;
                tempItems.modelId = int.Parse(documents[i + j]);
                j++;
                tempItems.Descript = documents[i + j];
                j++;
                tempItems.DescriptAttach = documents[i + j];
                j++;
                tempItems.ClientType = int.Parse(documents[i + j]);
                j++;
                tempItems.sceneBuffEffect = documents[i + j];
                j++;
                tempItems.runeExp = int.Parse(documents[i + j]);
                j++;
                FItems.Add(tempItems);
            }
            i = i + CGlobal.FILE_ITEM;
        }
        // Only ITEM_EQUIP and ITEM_FUWEN items have their scripts compiled. Every other type keeps
        // Script as raw text and leaves itemF, itemM and itemE unset.
        for (int i = 0; i < FItems.Count; i++)
        {
            if (FItems[i].type == (int)CGlobal.ITEM_TYPE.ITEM_EQUIP)
            {
                // Strips one leading and one trailing double quote if present. Single quotes were
                // already handled by LoadFile.
                if (FItems[i].Script[0] == '"')
                    FItems[i].Script = FItems[i].Script.Remove(0, 1);
                if (FItems[i].Script[FItems[i].Script.Length - 1] == '"')
                    FItems[i].Script = FItems[i].Script.Remove(FItems[i].Script.Length - 1, 1);
                // Example: a script of "A##C" becomes A##C and splits into A, empty, C. Part 0
                // builds itemF from A, the empty part creates no itemM, and part 2 builds itemE
                // from C. Parts after the third are ignored.
                string[] scriptParts = FItems[i].Script.Split('#');
                for (int j = 0; j < scriptParts.Length; j++)
                {
                    if (scriptParts[j] != string.Empty)
                    {
                        if (j == 0)
                        {
                            FItems[i].itemF = new Item_Equip();
                            // Each function list's static cur_obj is pointed at the new object
                            // just before its compile call. The pairings must stay together:
                            // FuntionListFront with ScripCompFirst, FuntionList with ScripCompMid,
                            // and FuntionListNext with ScripCompEnd.
                            FuntionListFront.cur_obj = FItems[i].itemF;
                            GlobalFunc.ScripCompFirst(scriptParts[j],FItems[i].name);
                        }
                        else if (j == 1)
                        {
                            FItems[i].itemM = new Item_Equip();
                            FuntionList.cur_obj = FItems[i].itemM;
                            GlobalFunc.ScripCompMid(scriptParts[j],FItems[i].name);
                        }
                        else if (j == 2)
                        {
                            FItems[i].itemE = new Item_Equip();
                            FuntionListNext.cur_obj = FItems[i].itemE;
                            GlobalFunc.ScripCompEnd(scriptParts[j], FItems[i].name);
                        }
                    }
                }
                
            }
            else if (FItems[i].type == (int)CGlobal.ITEM_TYPE.ITEM_FUWEN)
            {
                // Rune items use the same three-part split as equipment but build Item_Fuwen
                // objects.
                if (FItems[i].Script[0] == '"')
                    FItems[i].Script = FItems[i].Script.Remove(0, 1);
                if (FItems[i].Script[FItems[i].Script.Length - 1] == '"')
                    FItems[i].Script = FItems[i].Script.Remove(FItems[i].Script.Length - 1, 1);
                string[] scriptParts = FItems[i].Script.Split('#');
                for (int j = 0; j < scriptParts.Length; j++)
                {
                    if (scriptParts[j] != string.Empty)
                    {
                        if (j == 0)
                        {
                            FItems[i].itemF = new Item_Fuwen();
                            FuntionListFront.cur_obj = FItems[i].itemF;
                            GlobalFunc.ScripCompFirst(scriptParts[j],FItems[i].name);
                        }
                        else if (j == 1)
                        {
                            FItems[i].itemM = new Item_Fuwen();
                            FuntionList.cur_obj = FItems[i].itemM;
                            GlobalFunc.ScripCompMid(scriptParts[j],FItems[i].name);
                        }
                        else if (j == 2)
                        {
                            FItems[i].itemE = new Item_Fuwen();
                            FuntionListNext.cur_obj = FItems[i].itemE;
                            GlobalFunc.ScripCompEnd(scriptParts[j], FItems[i].name);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the Items table, including script compilation, on first use, and returns the first
    /// item with the id, or null. LoadTaskCondition and LoadTeleport call this too, so either can
    /// trigger the item load.
    /// </summary>
    public FItem GetFItem(int id)
    {
        if (FItems.Count <= 0)
        {
            LoadItems("Items");
        }
        for (int i = 0; i < FItems.Count; i++)
        {
            if (id == FItems[i].id)
            {
                return FItems[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Builds a new Item_Equip from the cached FItem, copying level, name, id, icon name and slot.
    /// Every non-empty '#' part of the script is then compiled with ScripCompMid into this one
    /// object, whereas LoadItems spreads the parts over three objects. Returns null for items that
    /// are not equipment.
    /// </summary>
    public Item_Equip GetBaseEquip(int id)
    {
        FItem fitem = GetFItem(id);
        if (fitem.type != (int)CGlobal.ITEM_TYPE.ITEM_EQUIP)
        {
            return null;
        }
        Item_Equip equip = new Item_Equip();

        equip.EquipLevel = fitem.LevelReq;
        equip.Name = fitem.name;
        equip.Id = fitem.id;
        // Appending an empty string turns the int icon id into its decimal text; for example, 1203
        // becomes "1203".
        equip.iconName = fitem.IconId + string.Empty;
        equip.EquipSlot = fitem.EquipPos;
        // The quote strip writes its result back to the cached FItem's Script.
        if (fitem.Script[0] == '"')
            fitem.Script = fitem.Script.Remove(0, 1);
        if (fitem.Script[fitem.Script.Length - 1] == '"')
            fitem.Script = fitem.Script.Remove(fitem.Script.Length - 1, 1);
        string[] documents = fitem.Script.Split('#');
        // cur_obj is set once before the loop, so every compiled part adds to the same equip.
        FuntionList.cur_obj = equip;
        for (int j = 0; j < documents.Length; j++)
        {
            if (documents[j] != string.Empty)
            {
                GlobalFunc.ScripCompMid(documents[j], fitem.name);
            }
        }
        return equip;
    }
    /// <summary>
    /// Study skill rows span CGlobal.FILE_STUDY_SKILL cells, of which the body reads twenty-one.
    /// These include two pairs of comma lists: required items with counts, and prerequisite skills
    /// with levels. Every row's FSkill is appended, so several rows may share an ID with different
    /// levels.
    /// </summary>
    public void LoadStudySkills(String filename)
    {
        string[] documents = LoadFile(filename);
        for (int index = 0; index < documents.Length; )
        {
            FSkill FSkill = new FSkill();
            for (int i = 0; i < CGlobal.FILE_STUDY_SKILL; i++)
            {
                FSkill.ID = int.Parse(documents[index + i]);
                i++;
                FSkill.level = int.Parse(documents[index + i]);
                i++;
                FSkill.name = documents[index + i];
                i++;
                FSkill.career = documents[index + i];
                i++;
                FSkill.rate = int.Parse(documents[index + i]);
                i++;
                FSkill.needPlayerLevel = int.Parse(documents[index + i]);
                i++;
                FSkill.needMoney = int.Parse(documents[index + i]);
                i++;
                FSkill.needLingXiu = int.Parse(documents[index + i]);
                i++;
                string needItems = documents[index + i];
                i++;
                string needItemCounts = documents[index + i];
                i++;
                // Item ids and counts pair up by position. A pair is skipped when either entry is
                // the literal text '' or parses to -1. Example: ids "101,-1" with counts "2,5"
                // keep only item 101 with count 2. A wholly empty cell arrives as "-1" and adds
                // nothing.
                string[] items = needItems.Split(',');
                string[] itemCounts = needItemCounts.Split(',');
                for (int j = 0; j < items.Length; j++)
                {
                    if(items[j].Equals("''") || itemCounts[j].Equals("''"))
                        continue;
                    int itemId = int.Parse(items[j]);
                    int itemCount = int.Parse(itemCounts[j]);
                    if (itemId != -1 && itemCount != -1)
                    {
                        skillNeedItem sni = new skillNeedItem();
                        sni.id = itemId;
                        sni.count = itemCount;
                        FSkill.needItems.Add(sni);
                    }
                }
                // Reading resumes at the cell after the counts list, because i was already
                // advanced past both list cells.
                FSkill.costMP = int.Parse(documents[index + i]);
                i++;
                FSkill.imageId = int.Parse(documents[index + i]);
                i++;
                FSkill.describleLevel = documents[index + i];
                i++;
                FSkill.describleSpecialize = documents[index + i];
                i++;
                FSkill.category = int.Parse(documents[index + i]);
                i++;
                FSkill.attackRange = documents[index + i];
                i++;
                FSkill.skillResults = documents[index + i];
                i++;
                FSkill.skillType = int.Parse(documents[index + i]);
                i++;
                FSkill.order = int.Parse(documents[index + i]);
                i++;
                string needSkillIds = documents[index + i];
                i++;
                string needSkillLevels = documents[index + i];
                i++;
                // Prerequisite skills use the same pairing and skip rules as the required items.
                string[] ids = needSkillIds.Split(',');
                string[] levels = needSkillLevels.Split(',');
                for (int j = 0; j < ids.Length; j++)
                {
                    if(ids[j].Equals("''") || levels[j].Equals("''"))
                        continue;
                    int skillId = int.Parse(ids[j]);
                    int skillLevel = int.Parse(levels[j]);
                    if (skillId != -1 && skillLevel != -1)
                    {
                        skillNeedPreSkill nps = new skillNeedPreSkill();
                        nps.id = skillId;
                        nps.level = skillLevel;
                        FSkill.needSkills.Add(nps);
                    }
                }
                Fskills.Add(FSkill);
            }
            index = index + CGlobal.FILE_STUDY_SKILL;
        }
    }

    /// <summary>
    /// Loads StudySkill on first use and returns the first row with the ID, whatever level that row
    /// holds. Use getFskillByIdAndLevel for a specific level.
    /// </summary>
    public FSkill GetFSkill(int id)
    {
        if (Fskills.Count <= 0)
        {
            LoadStudySkills("StudySkill");
        }
        for (int i = 0; i < Fskills.Count; i++)
        {
            if (id == Fskills[i].ID)
            {
                return Fskills[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Loads StudySkill on first use and returns the row matching both ID and level, or null.
    /// </summary>
    public FSkill getFskillByIdAndLevel(int id,int level)
    {
        if (Fskills.Count <= 0)
        {
            LoadStudySkills("StudySkill");
        }
        for (int i = 0; i < Fskills.Count; i++)
        {
            if (id == Fskills[i].ID && level == Fskills[i].level)
            {
                return Fskills[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Collects skills whose comma-separated career list contains CGlobal.SCHOOLIDS.MERCENARY. It
    /// reads Fskills as they are, without loading, so it returns an empty list until something has
    /// loaded StudySkill. A non-numeric career entry makes int.Parse throw out of this method.
    /// </summary>
    public List<FSkill> getSoldierSkill()
    {
        List<FSkill> temp = new List<FSkill>();
        foreach (FSkill fs in Fskills)
        {
            List<int> cs = new List<int>();
            string[] camps = fs.career.Split(',');
            for (int i = 0; i < camps.Length; i++)
            {
                cs.Add(int.Parse(camps[i]));
            }
            if (cs.Contains((int)CGlobal.SCHOOLIDS.MERCENARY))
                temp.Add(fs);
        }
        return temp;
    }

    /// <summary>
    /// 获取我的阵营能学习的技能数据
    /// </summary>
    /// <returns></returns>
    public FSkill[] GetMyCampData()
    {
        // Loads StudySkill on first use, keeps skills whose career list contains the player's camp
        // from Person_RoleInfo, and returns them sorted by ID.
        if (Fskills.Count <= 0)
        {
            LoadStudySkills("StudySkill");
        }
        List<FSkill> list = new List<FSkill>();
        foreach (FSkill fs in Fskills)
        {
            // A null entry ends the scan, so skills after it are never examined.
            if (fs == null)
                break;
            string[] camps = ReadCareer(fs.career);
            // A parse failure drops only the rest of that skill's careers. If the camp already
            // matched earlier in the list, the skill stays included. A camp listed twice adds the
            // skill twice.
            try
            {
                for (int i = 0; i < camps.Length; i++)
                {
                    int camp = int.Parse(camps[i]);
                    if (camp == Person_RoleInfo.Instance().camp)
                    {
                        list.Add(fs);
                    }
                }
            }
            catch
            {
            }
        }
        FSkill[] nf = list.ToArray();
        int len = nf.Length;
        // Bubble sort ascending by ID. Swapping only when the left ID is strictly greater keeps
        // rows with equal IDs, such as the levels of one skill, in file order. Example: IDs 5, 3,
        // 5 come out as 3, 5, 5.
        for (int i = len; i > 0; --i)
        {
            for (int j = 0; j < i - 1; ++j)
            {
                if (nf[j].ID > nf[j + 1].ID)
                {
                    FSkill temp = nf[j];
                    nf[j] = nf[j + 1];
                    nf[j + 1] = temp;
                }
            }
        }
        return nf;
    }

    /// <summary>
    /// Narrows GetMyCampData's result, which follows the player's camp, to skills with an ID below
    /// 10000 and the given skillType. The ID order of that result is kept.
    /// </summary>
    public List<FSkill> getSkillsByCampIdAndSkillType(int campId, int skillType)
    {
        List<FSkill> tempList = new List<FSkill>();
        FSkill[] skills = GetMyCampData();
        foreach (FSkill skill in skills)
        {
            if (skill.ID < 10000)
            {
                if(skill.skillType == skillType)
                    tempList.Add(skill);
            }
        }
        return tempList;
    }

    /// <summary>
    /// Splits a career cell on commas. The values stay strings, and the caller parses them.
    /// </summary>
    private string [] ReadCareer(string careers)
    {
        string[] curr = careers.Split(',');
        return curr;
    }

    #region 日常活动的数据
    /// <summary>
    /// 副本数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadDailyBossPrototype(string fileName)
    {
        // Boss rows have five cells: minimum level, chapter name, and three comma lists (scene
        // ids, boss names, boss icons) that line up by position. Each position becomes one Boss.
        // Example: scenes "11,12", names "A,B" and icons "a,b" give bosses (11, A, a) and (12, B,
        // b). The names and icons lists must be at least as long as the scene list.
        Daily_DataManage dailyDataManage = Daily_DataManage.getInstance();
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; index += 5)
        {
            DailyBossPrototype dbp = new DailyBossPrototype();
            for (int i = 0; i < 5; i++)
            {
                dbp.minLevel = int.Parse(documents[index + i]);
                i++;
                dbp.chapterName = documents[index + i];
                i++;
                string sceneIDs = documents[index + i];
                i++;
                string bossNames = documents[index + i];
                i++;
                string bossIcons = documents[index + i];
                i++;

                string[] tsceneId = sceneIDs.Split(',');
                string[] tsceneName = bossNames.Split(',');
                string[] tsceneIcon = bossIcons.Split(',');
                for (int j = 0; j < tsceneId.Length; j++)
                {
                    Boss boss = new Boss();
                    boss.sceneId = int.Parse(tsceneId[j]);
                    boss.name = tsceneName[j];
                    boss.icon = tsceneIcon[j];
                    dbp.bossSceneIdAndBossName.Add(boss);
                }
            }
            // The finished prototype goes to Daily_DataManage; nothing is kept on this object.
            dailyDataManage.addDailyBossPrototypeInDirctionary(dbp);
        }
    }
    /// <summary>
    /// 加载日常活动砸金蛋的数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadDailyKegg(string fileName)
    {
        // Rows have four cells: rule id, num, then item ids and item counts paired by position
        // into encourageItems. Each row is registered with Daily_DataManage.
        Daily_DataManage dailyDataManage = Daily_DataManage.getInstance();
        string[] documents = LoadFile(fileName);
        for (int index = 0;index < documents.Length; index += 4)
        {
            DailyKegg dailyKegg = new DailyKegg();
            for (int i = 0; i < 4; i++)
            {
                dailyKegg.ruleId = int.Parse(documents[index + i]);
                i++;
                dailyKegg.num = int.Parse(documents[index + i]);
                i++;
                string itemId = documents[index + i];
                i++;
                string itemCount = documents[index + i];
                i++;
                string[] itemIds = itemId.Split(',');
                string[] itemCounts = itemCount.Split(',');
                for (int j = 0; j < itemIds.Length; j++)
                {
                    int tempItemId = int.Parse(itemIds[j]);
                    int tempItemCount = int.Parse(itemCounts[j]);
                    dailyKegg.encourageItems.Add(tempItemId, tempItemCount);
                }
            }
            dailyDataManage.addDailyKeggInDirctionary(dailyKegg);
        }   
    }
    /// <summary>
    /// 加载藏宝图详细数据
    /// </summary>
    /// <param name="fileName">数据文件名</param>
    public void loadTreasureMapData(string fileName)
    {
        // Treasure map rows have five cells: scene id, scene name, minimum level, icon name and
        // description. Each row is registered with Daily_DataManage.
        Daily_DataManage dailyDataManage = Daily_DataManage.getInstance();
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; index += 5)
        {
            DailyTreasureMapPrototype dailyTreasureMapPrototype = new DailyTreasureMapPrototype();
            for (int i = 0; i < 5; i++)
            {
                dailyTreasureMapPrototype.sceneId = int.Parse(documents[index + i]);
                i++;
                dailyTreasureMapPrototype.sceneName = documents[index + i];
                i++;
                dailyTreasureMapPrototype.minLeve = int.Parse(documents[index + i]);
                i++;
                dailyTreasureMapPrototype.iconName = documents[index + i];
                i++;
                dailyTreasureMapPrototype.description = documents[index + i];
            }
            dailyDataManage.addDailyTreasureMapPrototypeInDirctionary(dailyTreasureMapPrototype);
        }
    }

    /// <summary>
    /// 加载日常任务主界面 任务组的数据
    /// </summary>
    /// <param name="fileName"></param>
    public void LoadDailyTaskGroupData(string fileName)
    {
        // Task group rows have three cells: id, level range and week day. Each row becomes a
        // DailyTaskGroupPrototype for Daily_DataManage.
        Daily_DataManage dailyDataManage = Daily_DataManage.getInstance();
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; index += 3)
        {
            DailyTaskGroupPrototype dailyTaskGroupPrototype = new DailyTaskGroupPrototype();
            for (int i = 0; i < 3; i++)
            {
                dailyTaskGroupPrototype.id = int.Parse(documents[index + i]);
                i++;
                dailyTaskGroupPrototype.levelRange = int.Parse(documents[index + i]);
                i++;
                dailyTaskGroupPrototype.weekDay = int.Parse(documents[index + i]);
            }
            dailyDataManage.addDailyTaskGroupDataInDictionary(dailyTaskGroupPrototype);
        }
    }

    /// <summary>
    /// 加载建筑扩建数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadBuildingExpandData(string fileName)
    {
        // Expansion rows have buildExpndCol cells: id, role level and maximum count. The index
        // starts at buildExpndCol, skipping the header row. maxCounts is parsed as a byte, so it
        // must lie between 0 and 255.
        Home_PrototypeDataManage homePrototypeDataManage = Home_PrototypeDataManage.getIntance();
        string[] documents = LoadFile(fileName);
        for (int index = buildExpndCol; index < documents.Length; index += buildExpndCol)
        {
            Home_BuildingExpendPorototype buildingExpend = new Home_BuildingExpendPorototype();
            for (int i = 0; i < buildExpndCol; i++)
            {
                buildingExpend.id = int.Parse(documents[index + i]);
                i++;
                buildingExpend.roleLevel = int.Parse(documents[index + i]);
                i++;
                buildingExpend.maxCounts = byte.Parse(documents[index + i]);
            }
            homePrototypeDataManage.addBuildingExpendPrototypeInDictionary(buildingExpend);
        }
    }

    /// <summary>
    /// 加载赌博奖励数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadGemblingEncourageData(string fileName)
    {
        // Gambling reward rows have seven cells: a byte id, probability, item id, item count,
        // coin, diamond and exp. The index moves on by gemblingEncourageCol after the row is
        // parsed and before it is registered.
        Daily_DataManage dailyDataManage = Daily_DataManage.getInstance();
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; )
        {
            Daily_GemblingEncourage gemblingEncourage = new Daily_GemblingEncourage();
            for (int i = 0; i < gemblingEncourageCol; i++)
            {
                gemblingEncourage.id = byte.Parse(documents[index + i]);
                i++;
                gemblingEncourage.probability = int.Parse(documents[index + i]);
                i++;
                gemblingEncourage.itemId = int.Parse(documents[index + i]);
                i++;
                gemblingEncourage.itemCount = int.Parse(documents[index + i]);
                i++;
                gemblingEncourage.coin = int.Parse(documents[index + i]);
                i++;
                gemblingEncourage.diamond = int.Parse(documents[index + i]);
                i++;
                gemblingEncourage.exp = int.Parse(documents[index + i]);
            }
            index += gemblingEncourageCol;
            dailyDataManage.addDailyGemblingEncourage(gemblingEncourage);
        }
    }

    /// <summary>
    /// 加载签到奖励数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadSignInEncourageData(string fileName)
    {
        // Sign-in rows have thirteen cells: level, signInCounts and allEncourage (both bytes),
        // item ids and counts, coin, diamond and exp. After those come the VIP item lists, VIP
        // coin, VIP diamond and VIP exp.
        Daily_DataManage dailyDataManage = Daily_DataManage.getInstance();
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; )
        {
            Daily_signInEncourage signInEncourage = new Daily_signInEncourage();
            for (int i = 0; i < signInEncourageCol; i++)
            {
                signInEncourage.level = int.Parse(documents[index + i]);
                i++;
                signInEncourage.signInCounts = byte.Parse(documents[index + i]);
                i++;
                signInEncourage.allEncourage = byte.Parse(documents[index + i]);
                i++;
                string itemId = documents[index + i];
                i++;
                string itemCount = documents[index + i];
                i++;
                // Item ids and counts pair by position and are added as id with count. The VIP
                // lists below follow the same rule.
                string[] itemIds = itemId.Split(',');
                string[] itemCounts = itemCount.Split(',');
                for (int j = 0; j < itemIds.Length; j++)
                {
                    int tempItemId = int.Parse(itemIds[j]);
                    int tempItemCount = int.Parse(itemCounts[j]);
                    signInEncourage.items.Add(tempItemId, tempItemCount);
                }
                signInEncourage.coin = int.Parse(documents[index + i]);
                i++;
                signInEncourage.diamond = int.Parse(documents[index + i]);
                i++;
                signInEncourage.exp = int.Parse(documents[index + i]);
                i++;
                string vipItemId = documents[index + i];
                i++;
                string vipItemCount = documents[index + i];
                i++;
                string[] vipItemIds = vipItemId.Split(',');
                string[] vipItemCounts = vipItemCount.Split(',');
                for (int j = 0; j < vipItemIds.Length; j++)
                {
                    int tempItemId = int.Parse(vipItemIds[j]);
                    int tempItemCount = int.Parse(vipItemCounts[j]);
                    signInEncourage.vipItems.Add(tempItemId, tempItemCount);
                }
                signInEncourage.vipCoin = int.Parse(documents[index + i]);
                i++;
                signInEncourage.vipDiamond = int.Parse(documents[index + i]);
                i++;
                signInEncourage.vipExp = int.Parse(documents[index + i]);
            }
            index += signInEncourageCol;
            dailyDataManage.addDailySignInEncourage(signInEncourage);
        }
    }

    /// <summary>
    /// 加载建筑原型数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadBuildingPrototypeData(string fileName)
    {
        // Building prototype rows have three cells (id, name and model) and are registered with
        // Home_PrototypeDataManage.
        Home_PrototypeDataManage homePrototypeDataManage = Home_PrototypeDataManage.getIntance();
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; index += buildingPrototypeCol)
        {
            Home_BuildingPrototoype building = new Home_BuildingPrototoype();
            for (int i = 0; i < buildingPrototypeCol; i++)
            {
                building.id = int.Parse(documents[index + i]);
                i++;
                building.name = documents[index + i];
                i++;
                building.model = documents[index + i];
            }
            homePrototypeDataManage.addBuildingPrototypeInDictionary(building);
        }
    }

    /// <summary>
    /// 加载士兵原型数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadSoldierPrototypeData(string fileName)
    {
        // Soldier prototype rows have four cells: id, name, model and camp, with camp parsed as a
        // byte.
        Home_PrototypeDataManage homePrototypeDataManage = Home_PrototypeDataManage.getIntance();
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; index += soldierPrototypeCol)
        {
            Home_SoldierPrototype soldier = new Home_SoldierPrototype();
            for (int i = 0; i < soldierPrototypeCol; i++)
            {
                soldier.id = int.Parse(documents[index + i]);
                i++;
                soldier.name = documents[index + i];
                i++;
                soldier.model = documents[index + i];
                i++;
                soldier.camp = byte.Parse(documents[index + i]);
            }
            homePrototypeDataManage.addSoldierPortotypeInDictionary(soldier);
        }
    }

    /// <summary>
    /// 加载士兵等级数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadSoldierLevelPrototypeData(string fileName)
    {
        // Soldier level rows have sixteen cells: id, level, diamond, points to the next level, ten
        // combat stats from mp to crit, and the skill id and skill level lists. The two lists pair
        // by position into soldierLevel.skill.
        Home_PrototypeDataManage homePrototypeDataManage = Home_PrototypeDataManage.getIntance();
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; index += soldierLevelCol)
        {
            Home_SoldierLevelPrototype soldierLevel = new Home_SoldierLevelPrototype();
            for (int i = 0; i < soldierLevelCol; i++)
            {
                soldierLevel.id = int.Parse(documents[index + i]);
                i++;
                soldierLevel.level = int.Parse(documents[index + i]);
                i++;
                soldierLevel.diamond = int.Parse(documents[index + i]);
                i++;
                soldierLevel.nextLevelPoint = int.Parse(documents[index + i]);
                i++;
                soldierLevel.mp = int.Parse(documents[index + i]);
                i++;
                soldierLevel.hp = int.Parse(documents[index + i]);
                i++;
                soldierLevel.atk = int.Parse(documents[index + i]);
                i++;
                soldierLevel.matk = int.Parse(documents[index + i]);
                i++;
                soldierLevel.def = int.Parse(documents[index + i]);
                i++;
                soldierLevel.mdef = int.Parse(documents[index + i]);
                i++;
                soldierLevel.hit = int.Parse(documents[index + i]);
                i++;
                soldierLevel.dodge = int.Parse(documents[index + i]);
                i++;
                soldierLevel.avoid = int.Parse(documents[index + i]);
                i++;
                soldierLevel.crit = int.Parse(documents[index + i]);
                i++;
                string skillId = documents[index + i];
                i++;
                string skillLevel = documents[index + i];
                i++;
                string[] skillIds = skillId.Split(',');
                string[] skillLevels = skillLevel.Split(',');
                for (int j = 0; j < skillIds.Length; j++)
                {
                    int tempSkillId = int.Parse(skillIds[j]);
                    int tempSkillLevel = int.Parse(skillLevels[j]);
                    soldierLevel.skill.Add(tempSkillId, tempSkillLevel);
                }
            }
            homePrototypeDataManage.addSoidierLevelPrototype(soldierLevel);
        }
    }

    /// <summary>
    /// 加载建筑等级数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadBuildingLevelData(string fileName)
    {
        // Building level rows have seven cells: building id, level, coin, diamond, required role
        // level, description and upgrade time.
        Home_PrototypeDataManage homePrototypeDataManage = Home_PrototypeDataManage.getIntance();
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; index += buildLevel)
        {
            Home_BuildingLevelPrototype buildingLevel = new Home_BuildingLevelPrototype();
            for (int i = 0; i < buildLevel; i++)
            {
                buildingLevel.buildId = int.Parse(documents[index + i]);
                i++;
                buildingLevel.level = int.Parse(documents[index + i]);
                i++;
                buildingLevel.coin = int.Parse(documents[index + i]);
                i++;
                buildingLevel.diamond = int.Parse(documents[index + i]);
                i++;
                buildingLevel.requireRoleLevel = int.Parse(documents[index + i]);
                i++;
                buildingLevel.description = documents[index + i];
                i++;
                buildingLevel.upgradeTime = int.Parse(documents[index + i]);
            }
            homePrototypeDataManage.addBuildingLevelPrototypeInDictionary(buildingLevel);
        }
    }

    /// <summary>
    /// 加载日常任务的标题数据
    /// </summary>
    /// <param name="fileName"></param>
    public void LoadDailyLableData(string fileName)
    {
        // Label rows have four cells: id, name, index and panel. Reading starts at the fifth cell,
        // skipping the header row.
        Daily_DataManage dailyDataManage = Daily_DataManage.getInstance();
        string[] documents = LoadFile(fileName);
        int startIndex = 4;
        for (int index = startIndex; index < documents.Length; index += 4)
        {
            DailyLable dailyLable = new DailyLable();
            for (int i = 0; i < 4; i++)
            {
                dailyLable.lableId = int.Parse(documents[index + i]);
                i++;
                dailyLable.lableName = documents[index + i];
                i++;
                dailyLable.lableIndex = int.Parse(documents[index + i]);
                i++;
                dailyLable.lablePanel = int.Parse(documents[index + i]);
            }
            dailyDataManage.addDailyLableInDictionary(dailyLable);
        }
    }
    /// <summary>
    /// 加载日常任务的数据 和每个模块所对应的任务；
    /// </summary>
    /// <param name="fileName">表格文件的名称</param>
    public void LoadDailyTaskPrototypeData(string fileName)
    {
        // Daily task rows have seventeen cells. Two of them are expanded into collections: the
        // task group id list, and the reward item ids with their counts.
        Daily_DataManage dailyDataManage = Daily_DataManage.getInstance();
        string[] documents = LoadFile(fileName);
        for(int index = 0; index < documents.Length; index += taskPrototypeCol)
        {
            DailyTaskPrototype dailyTaskPrototype = new DailyTaskPrototype();
            for (int i = 0; i < taskPrototypeCol; i++)
            {
                dailyTaskPrototype.taskId = int.Parse(documents[index + i]);
                i++;
                dailyTaskPrototype.taskName = documents[index + i];
                i++;
                dailyTaskPrototype.taskObjectCount = int.Parse(documents[index + i]);
                i++;
                dailyTaskPrototype.taskConditionType = int.Parse(documents[index + i]);
                i++;
                string taskGroupId = documents[index + i];
                i++;
                // A task can belong to several groups; each comma entry becomes one group id.
                string[] groupIds = taskGroupId.Split(',');
                for (int j = 0; j < groupIds.Length;j++)
                {
                    int groupId = int.Parse(groupIds[j]);
                    dailyTaskPrototype.taskGroupId.Add(groupId);
                }
                dailyTaskPrototype.taskType = int.Parse(documents[index + i]);
                i++;
                dailyTaskPrototype.predecessorsDailyQuestId = int.Parse(documents[index + i]);
                i++;
                dailyTaskPrototype.taskTargetId = int.Parse(documents[index + i]);
                i++;
                dailyTaskPrototype.taskTargetSceneId = int.Parse(documents[index + i]);
                i++;
                dailyTaskPrototype.encourageCoin = int.Parse(documents[index + i]);
                i++;
                dailyTaskPrototype.encourageDiamond = int.Parse(documents[index + i]);
                i++;
                dailyTaskPrototype.encourageExp = int.Parse(documents[index + i]);
                i++;
                dailyTaskPrototype.encourageWuhun = int.Parse(documents[index + i]);
                i++;
                dailyTaskPrototype.encourageLingxiu = int.Parse(documents[index + i]);
                i++;
                string encourageId = documents[index + i]; //道具
                i++;
                string encourageCount = documents[index + i]; //道具数
                i++;
                string[] encourgeIds = encourageId.Split(',');
                string[] encourgeCounts = encourageCount.Split(',');
                // Reward pairs with an empty side are skipped. For example, a trailing comma such
                // as "101," with "2," yields only item 101 with count 2.
                for (int j = 0; j < encourgeIds.Length; j++)
                {
                    if(!encourgeIds[j].Equals(string.Empty)&&!encourgeCounts[j].Equals(string.Empty))
                    {
                    int curId = int.Parse(encourgeIds[j]);
                    int curCount = int.Parse(encourgeCounts[j]);
                    dailyTaskPrototype.encourage.Add(curId, curCount);
                    }
                }
                dailyTaskPrototype.cityIdInFb = int.Parse(documents[index + i]);
            }
            dailyDataManage.addDailyTaskPrototypeDataInDictionary(dailyTaskPrototype);
        }
    }
    #endregion

    /// <summary>
    /// Main task rows have twenty-four cells. Each TaskData gets reward items from an id list and a
    /// count list, conditions from the quest_condition table, and accept-item ids and counts. It is
    /// then handed to TaskMgr; nothing is kept on this object.
    /// </summary>
    public void LoadTaskData(String filename)
    {
        string[] documents = LoadFile(filename);
        int  Col = 24;
        for (int i = 0; i < documents.Length; i += Col)
        {
            TaskData temp = new TaskData();
            for (int j = 0; j < Col; j++)
            {
                temp.ID = int.Parse(documents[i + j]);//任务ID
                j++;
                temp.taskName = documents[i + j];//任务名 这个没用了  显示用章节名
                j++;
                temp.taskZJ = int.Parse(documents[i + j]);//章节名
                j++;
                temp.beginSenceID = int.Parse(documents[i + j]);//无用
                j++;
                temp.BeginNpcId = int.Parse(documents[i + j]);//接任务的Npc
                j++;
                temp.endSenceId = int.Parse(documents[i + j]);//无用
                j++;
                temp.EndNpcId = int.Parse(documents[i + j]);//交任务的Npc
                j++;
                temp.animationAccept = int.Parse(documents[i + j]);//无用
                j++;
                temp.animationSubmit = int.Parse(documents[i + j]);//无用
                j++;
                temp.Type = int.Parse(documents[i + j]);//无用  是否可以休闲任务
                j++;
                temp.previousTaskID = int.Parse(documents[i + j]);//前置任务
                j++;
                temp.minLevelLimit = int.Parse(documents[i + j]);//等级限制 下限
                j++;
                temp.maxLevelLimit = int.Parse(documents[i + j]);//等级限制 上限
                j++;
                temp.BeginDes = documents[i + j];//接任务的对白
                j++;
                temp.EndDes = documents[i + j];//完成任务的对白
                j++;
                temp.taskTargetDes = documents[i + j];//任务目标描述
                j++;
                temp.awardGold = int.Parse(documents[i + j]); //银币奖励
                j++;
                temp.awardDiamond = int.Parse(documents[i + j]); //钻石
                j++;
                temp.awardExperience = int.Parse(documents[i + j]); //奖励经验
                j++;
                string tempItem = documents[i + j];                 //道具奖励
                // One TaskItem is added per id. The count list that follows is matched to these
                // items by position, so it may not have more entries than the id list.
                string[] curr = tempItem.Split(',');
                for (int r = 0; r < curr.Length; r++)
                {
                    TaskItem item = new TaskItem();
                    item.itemID = int.Parse(curr[r]);

                    temp.awardItems.Add(item);

                }
                j++;
                string tempCount = documents[i + j];
                string[] curCount = tempCount.Split(',');
                for (int r = 0; r < curCount.Length; r++)
                {
                    temp.awardItems[r].itemCount = int.Parse(curCount[r]);
                }
                j++;
                //******获取任务描述*******
                temp.conditions.AddRange(GetConditionDes(temp.ID));
                // Conditions were added just above through GetConditionDes, which does not move j,
                // so the next cell read is the card lottery id.
                temp.card_lottery_id = int.Parse(documents[i + j]);// 可以抽卡
                j++;
                string acceptItemId = documents[i + j];
                j++;
                string acceptItemCount = documents[i + j];
                j++;
                // Accept items pair ids with counts by position into two parallel lists.
                string[] tempIds = acceptItemId.Split(',');
                string[] tempCounts = acceptItemCount.Split(',');
                for (int ii = 0; ii < tempIds.Length; ii++)
                {
                    temp.acceptItemId.Add(int.Parse(tempIds[ii]));
                    temp.acceptItemCount.Add(int.Parse(tempCounts[ii]));
                }
            }
            TaskMgr.Instance().AddTaskData(temp);
        }
    }

    /// <summary>
    /// Every task condition row, filled once by LoadTaskCondition when GetConditionDes first finds
    /// the list empty.
    /// </summary>
    List<TaskCondition> LConditions = new List<TaskCondition>();

    /// <summary>
    /// Condition rows have seven cells: id, quest id, type, scene id, target id, target count and a
    /// description template. The template is filled in while loading. $ is replaced by the target's
    /// name, looked up as an NPC, monster or item according to type, and # is replaced by the
    /// count.
    /// </summary>
    void LoadTaskCondition(String filename)
    {
        string[] documents = LoadFile(filename);
        int Col = 7;
        for (int i = 0; i < documents.Length; i += Col)
        {
            TaskCondition temp = new TaskCondition();
            for (int j = 0; j < Col; j++)
            {
                temp.Id = int.Parse(documents[i + j]);
                j++;
                temp.QuestId = int.Parse(documents[i + j]);
                j++;
                temp.type = int.Parse(documents[i + j]);
                j++;
                temp.SceneId = int.Parse(documents[i + j]);
                j++;
                temp.objId = int.Parse(documents[i + j]);
                j++;
                temp.objCount = int.Parse(documents[i + j]);
                j++;
                temp.Des = documents[i + j];
                string Name = string.Empty;
                if (temp.type == (int)CGlobal.TaskCondition.eODT_NPC)
                {
                    Name = GetNpcName(temp.objId);
                }
                else if (temp.type == (int)CGlobal.TaskCondition.eODT_Monster)
                {
                    Name = GetMonsterName(temp.objId);
                }
                else if (temp.type == (int)CGlobal.TaskCondition.eODT_Item)
                {
                    FItem fit = GetFItem(temp.objId);
                    if (fit != null)
                    {
                        Name = fit.name;
                    }
                }
                // Example: template "Defeat $ x#" for a monster condition whose target is named
                // Wolf with count 5 becomes "Defeat Wolf x5". A type outside the three handled
                // leaves Name empty, so $ simply disappears, as it also does when the name lookup
                // finds nothing.
                temp.Des = temp.Des.Replace("$", Name);
                temp.Des = temp.Des.Replace("#", temp.objCount.ToString());
            }
            LConditions.Add(temp);
        }
    }

    /// <summary>
    /// Loads the condition table on first use and returns every condition of the task in file
    /// order, or an empty array when the task has none.
    /// </summary>
    private TaskCondition[] GetConditionDes(int taskId)
    {
        if (LConditions.Count <= 0)
        {
            LoadTaskCondition("quest_condition");
        }
        List<TaskCondition> temp = new List<TaskCondition>();
        for (int i = 0; i < LConditions.Count; i++)
        {
            if (LConditions[i].QuestId == taskId)
            {
                temp.Add(LConditions[i]);
            }
        }
        return temp.ToArray();
    }

    /// <summary>
    /// Chapter records parsed by LoadTaskChapter.
    /// </summary>
    List<TaskChapter> LChapters = new List<TaskChapter>();

    /// <summary>
    /// Chapter rows have three cells: id, name and description. Reading starts at Col to skip the
    /// header row.
    /// </summary>
    void LoadTaskChapter(String filename)
    {
        string[] documents = LoadFile(filename);
        int Col = 3;
        for (int i = Col; i < documents.Length; )
        {
            TaskChapter temp = new TaskChapter();
            for (int j = 0; j < Col; j++)
            {
                temp.chapterId = int.Parse(documents[i + j]);         
                j++;
                temp.chaptername = documents[i + j];                  
                j++;
                temp.chapterdes = documents[i + j];                  
            }
            LChapters.Add(temp);                    
            i = i + Col;
        }
    }

    /// <summary>
    /// NPC names, loaded on first use by GetNpcName.
    /// </summary>
    List<NpcName> LNpcNames = new List<NpcName>();
    /// <summary>
    /// Two cells per row, id and name, starting after the two header cells.
    /// </summary>
    void LoadNpcName(String filename)
    {
        string[] documents = LoadFile(filename);
        int Col = 2;
        for (int i = Col; i < documents.Length; )
        {
            NpcName temp = new NpcName();
            for (int j = 0; j < Col; j++)
            {
                temp.Id = int.Parse(documents[i + j]);
                j++;
                temp.Name = documents[i + j];
            }
            LNpcNames.Add(temp);
            i = i + Col;
        }
    }
    /// <summary>
    /// Returns the first name for the id, or an empty string. LoadTaskCondition then substitutes
    /// the result into condition text.
    /// </summary>
    public string GetNpcName(int id)
    {
        if (LNpcNames.Count <= 0)
        {
            LoadNpcName("npc_name");
        }
        for (int i = 0; i < LNpcNames.Count; i++)
        {
            if (LNpcNames[i].Id == id)
            {
                return LNpcNames[i].Name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Monster names, loaded on first use by GetMonsterName.
    /// </summary>
    List<MonsterName> LMonsterNames = new List<MonsterName>();
    /// <summary>
    /// Same two-cell layout and header skip as LoadNpcName.
    /// </summary>
    void LoadMonsterName(String filename)
    {
        string[] documents = LoadFile(filename);
        int Col = 2;
        for (int i = Col; i < documents.Length; )
        {
            MonsterName temp = new MonsterName();
            for (int j = 0; j < Col; j++)
            {
                temp.Id = int.Parse(documents[i + j]);
                j++;
                temp.Name = documents[i + j];
            }
            LMonsterNames.Add(temp);
            i = i + Col;
        }
    }

    /// <summary>
    /// Loads monster_name on first use and returns the name, or an empty string on a miss.
    /// </summary>
    public string GetMonsterName(int id)
    {
        if (LMonsterNames.Count <= 0)
        {
            LoadMonsterName("monster_name");
        }
        for (int i = 0; i < LMonsterNames.Count; i++)
        {
            if (LMonsterNames[i].Id == id)
            {
                return LMonsterNames[i].Name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Teleport rows span CGlobal.FILE_TELEPORT_TOWN cells, of which nineteen are read. Besides
    /// plain fields, each row sorts its entry items into four buckets and finds the NPC whose
    /// Transport lists its teleportId.
    /// </summary>
    void LoadTeleport(String filename)
    {
        string[] documents = LoadFile(filename);
        for (int index = 0; index < documents.Length; )
        {
            TeleportAndTown temp = new TeleportAndTown();
            for (int i = 0; i < CGlobal.FILE_TELEPORT_TOWN; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.town = int.Parse(documents[index + i]);
                i++;
                temp.type = int.Parse(documents[index + i]);
                i++;
                temp.teleportId = int.Parse(documents[index + i]);
                i++;
                temp.sceneName = documents[index + i];
                i++;
                temp.roleLevel = int.Parse(documents[index + i]);
                i++;
                temp.needEnergy = int.Parse(documents[index + i]);
                i++;
                temp.sceneRealName = documents[index + i];
                i++;
                temp.restrict = int.Parse(documents[index + i]);
                i++;
                temp.script = int.Parse(documents[index + i]);
                i++;
                temp.sceneOpenTime = int.Parse(documents[index + i]);
                i++;
                temp.sceneCloseTime = int.Parse(documents[index + i]);
                i++;
                temp.enterTime = byte.Parse(documents[index + i]);
                i++;
                temp.enterParty = byte.Parse(documents[index + i]);
                i++;
                temp.sceneTitle = documents[index + i];
                i++;
                string entItems = documents[index + i];
                string[] items = entItems.Split(',');
                // Buckets 1 to 4 are created empty for every row before any item is sorted into
                // them.
                temp.items.Add(1, new List<int>());
                temp.items.Add(2, new List<int>());
                temp.items.Add(3, new List<int>());
                temp.items.Add(4, new List<int>());
                // Each entry item is looked up in the item table, which is loaded if needed, and
                // added to every bucket named in its Clamp list. Clamp values outside 1 to 4, and
                // unknown items, are skipped. Example: item 500 with Clamp "1,3" lands in buckets
                // 1 and 3.
                for (int k = 0; k < items.Length; k++)
                {
                    int item_id = int.Parse(items[k]);
                    FItem fitem = GetFItem(item_id);
                    if (fitem != null)
                    {
                        string[] clampIds = fitem.Clamp.Split(',');
                        for (int j = 0; j < clampIds.Length; j++)
                        {
                            int tempCl = int.Parse(clampIds[j]);
                            if (temp.items.ContainsKey(tempCl))
                            {
                                temp.items[tempCl].Add(item_id);
                            }
                        }
                    }
                }
                i++;
                // The first Transport whose fubens has this teleportId as a key supplies
                // ralateNpc_ID. When none does, the field keeps its default. This only finds
                // anything once LoadFubenInfo has run.
                foreach (Transport trans in transports)
                {
                    bool isBreak = false;
                    foreach(KeyValuePair<int,string> kvp in trans.fubens)
                    {
                        if(kvp.Key == temp.teleportId)
                        {
                            temp.ralateNpc_ID = trans.npcID;
                            isBreak = true;
                            break;
                        }
                    }
                    if (isBreak)
                        break;
                }
                temp.describe = documents[index + i];
                i++;
                temp.loadId = int.Parse(documents[index + i]);
                i++;
                temp.SceneRoleHighestLevel = int.Parse(documents[index + i]);
                i++;
                teleportTown.Add(temp);
            }
            index = index + CGlobal.FILE_TELEPORT_TOWN;
        }
    }

    /// <summary>
    /// Looks up by the row's id column, unlike GetTeleTownBycategoryId, which matches teleportId.
    /// Returns null on a miss.
    /// </summary>
    public TeleportAndTown GetTeleport(int id)
    {
        for (int i = 0; i < teleportTown.Count; i++)
        {
            if (id == teleportTown[i].id)
            {
                return teleportTown[i];
            }
        }
        return null;
    }

    /// <summary>
    /// NPC type rows span CGlobal.FILE_NPC_TYPE cells, of which six are read: id, name, model,
    /// greeting, image id and scale. Scale is parsed with the invariant culture, so 1.5 reads the
    /// same on devices whose locale uses a comma as the decimal separator.
    /// </summary>
    void LoadNpcType(string filename)
    {
        string[] documents = LoadFile(filename);
        for (int index = 0; index < documents.Length; )
        {
            NpcType temp = new NpcType();
            for (int i = 0; i < CGlobal.FILE_NPC_TYPE; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.name = documents[index + i];
                i++;
                temp.modelName = documents[index + i];
                i++;
                temp.greet = documents[index + i];
                i++;
                temp.imageId = int.Parse(documents[index + i]);
                i++;
                temp.modelScale = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                npcTypes.Add(temp);
            }
            index = index + CGlobal.FILE_NPC_TYPE;
        }

    }


    /// <summary>
    /// Loads npcType on first use and returns the first match by id, or null.
    /// </summary>
    public NpcType GetNpcType(int id)
    {
        if (npcTypes.Count <= 0)
        {
            LoadNpcType("npcType");
        }
        for (int i = 0; i < npcTypes.Count; i++)
        {
            if (id == npcTypes[i].id)
            {
                return npcTypes[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Monster type rows read seven cells: id, name, model, scale (invariant culture), the isElite
    /// int, attack sound and hit sound.
    /// </summary>
    void LoadMonsterType(string filename)
    {
        string[] documents = LoadFile(filename);
        for (int index = 0; index < documents.Length; )
        {
            MonsterType temp = new MonsterType();
            for (int i = 0; i < CGlobal.FILE_MONSTER_TYPE; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.name = documents[index + i];
                i++;
                temp.modelName = documents[index + i];
                i++;
                temp.scale = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.isElite = int.Parse(documents[index + i]);
                i++;
                temp.attackSound = documents[index + i];
                i++;
                temp.beattackSound = documents[index + i];
                i++;
                monsterTypes.Add(temp);
            }
            index = index + CGlobal.FILE_MONSTER_TYPE;
        }
    }

    /// <summary>
    /// Loads monsterType on first use and returns the first match by id, or null.
    /// </summary>
    public MonsterType GetMonsterType(int id)
    {
        if (monsterTypes.Count <= 0)
        {
            LoadMonsterType("monsterType");
        }
        for (int i = 0; i < monsterTypes.Count; i++)
        {
            if (id == monsterTypes[i].id)
            {
                return monsterTypes[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The same lookup keyed by model name, using an exact, case-sensitive string comparison.
    /// </summary>
    public MonsterType GetMonsterType(string modelName)
    {
        if (monsterTypes.Count <= 0)
        {
            LoadMonsterType("monsterType");
        }
        for (int i = 0; i < monsterTypes.Count; i++)
        {
            if (modelName == monsterTypes[i].modelName)
            {
                return monsterTypes[i];
            }
        }
        return null;
    }

    /// <summary>
    /// UI name rows are an id and a name. The index starts at 2 to skip the header row. The method
    /// is public and appends, so a repeated call duplicates the entries.
    /// </summary>
    public void LoadUINames(string filename)
    {
        string[] documents = LoadFile(filename);
        for (int index = 2; index < documents.Length; index += 2)
        {
            UIName temp = new UIName();
            for (int i = 0; i < 2; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.name = documents[index + i];
                i++;
                UINames.Add(temp);
            }
        }
    }

    /// <summary>
    /// Loads UIScene on first use and returns the name, or an empty string.
    /// </summary>
    public string GetUIName(int id)
    {
        if (UINames.Count <= 0)
        {
            LoadUINames("UIScene");
        }
        for (int i = 0; i < UINames.Count; i++)
        {
            if (id == UINames[i].id)
            {
                return UINames[i].name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Story rows have three cells: id, animation type and content. Reading starts at the fourth
    /// cell, skipping the header row.
    /// </summary>
    void LoadStoryMessage(string filename)
    {
        string[] documents = LoadFile(filename);
        StoryMessage temp = null;
        for (int index = 3; index < documents.Length; index = index + 3)
        {
            temp = new StoryMessage();
            for (int i = 0; i < 3; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.animType = int.Parse(documents[index + i]);
                i++;
                // The content is split on $ into separate lines; for example, "A$B" gives A and B.
                temp.content = documents[index + i].Split('$');
            }
            storyMessages.Add(temp);
        }
    }

    /// <summary>
    /// 加载常量表
    /// </summary>
    /// <param name="fileNmae"></param>
    public void loadConstantTable(string fileNmae)
    {
        // Constant rows are a key and a value. Dictionary.Add throws on a repeated key, so keys
        // must be unique, and calling this on a table that is already filled fails on its first
        // key. The getters below call it only while the table is empty.
        string[] documents = LoadFile(fileNmae);
        for (int index = 0;index < documents.Length; index += CONSTANTTABLE_COL)
        {
            string key = string.Empty;
            string value = string.Empty;
            for (int i = 0; i < CONSTANTTABLE_COL; i++)
            {
                key = documents[index + i];
                i++;
                value = documents[index + i];
            }
            constantTable.Add(key, value);
        }
    }

    /// <summary>
    /// Loads StoryMessage on first use and returns the lines at position id minus 1. Ids must
    /// therefore run 1, 2, 3 in file order, because the stored id is never compared.
    /// </summary>
    public string[] GetStoryMessageContent(int id)
    {
        if (storyMessages.Count <= 0)
        {
            LoadStoryMessage("StoryMessage");
        }
        return storyMessages[id - 1].content;
    }

    #region 初始化主线数据
    /// <summary>
    /// Guide teleport rows have three cells: task id, NPC id and scene id.
    /// </summary>
    void LoadChuansong(string filename)
    {
        string[] documents = LoadFile(filename);
        GuideCs temp = null;
        for (int index = 0; index < documents.Length; index += 3)
        {
            temp = new GuideCs();
            for (int i = 0; i < 3; i++)
            {
                temp.taskId = int.Parse(documents[index + i]);
                i++;
                temp.npcId = int.Parse(documents[index + i]);
                i++;
                temp.sceneId = int.Parse(documents[index + i]);
            }
            Lgcs.Add(temp);
        }
    }

    /// <summary>
    /// Guide teleport rows, loaded on first use by GetGcs or GetAllGcs.
    /// </summary>
    List<GuideCs> Lgcs = new List<GuideCs>();

    /// <summary>
    /// Loads yindaochuansong on first use and returns the first row for the task id, or null.
    /// </summary>
    public GuideCs GetGcs(int taskId)
    {
        if (Lgcs.Count <= 0)
        {
            LoadChuansong("yindaochuansong");
        }
        for (int i = 0; i < Lgcs.Count; i++)
        {
            if (taskId == Lgcs[i].taskId)
            {
                return Lgcs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new array of all rows. Changes to the array do not affect the cache, but the
    /// GuideCs objects themselves are shared.
    /// </summary>
    public GuideCs[] GetAllGcs()
    {
        if (Lgcs.Count <= 0)
        {
            LoadChuansong("yindaochuansong");
        }
        return Lgcs.ToArray();
    }
#endregion

    /// <summary>
    /// 加载抽卡奖励表
    /// </summary>
    public void LoadCardReward(int cardRewardId)
    {
        // Rereads the CardReward table on every call and, after a ten-cell header, scans for the
        // row whose first cell equals cardRewardId. Rows that do not match are skipped by jumping
        // ten cells after parsing only their id. On a match, the three item groups and their
        // probabilities go to RewardCard_Mgr and the method returns; with no match, nothing is
        // set.
        string[] documents = LoadFile("CardReward");
        RewardCard temp = null;
        for (int index = CARD_REWARD_COL; index < documents.Length; )
        {
            temp = new RewardCard();
            int i = 0;
            temp.id = int.Parse(documents[index + i]);  //填写ID
            if(temp.id != cardRewardId)
            {
                index += CARD_REWARD_COL;
                continue;
            }
            i++;
            // Each group keeps an id array and a count array that line up by position.
            string[] group_1_item_id = documents[index + i].Split(',');
            temp.group_1_item_id = new int[group_1_item_id.Length];
            for (int j = 0; j < group_1_item_id.Length; j++)
            {
                temp.group_1_item_id[j] = int.Parse(group_1_item_id[j]);
            }
            i++;
            string[] group_1_item_count = documents[index + i].Split(',');
            temp.group_1_item_count = new int[group_1_item_count.Length];
            for (int j = 0; j < group_1_item_count.Length; j++)
            {
                temp.group_1_item_count[j] = int.Parse(group_1_item_count[j]);
            }
            i++;
            string[] group_2_item_id = documents[index + i].Split(',');
            temp.group_2_item_id = new int[group_2_item_id.Length];
            for (int j = 0; j < group_2_item_id.Length; j++)
            {
                temp.group_2_item_id[j] = int.Parse(group_2_item_id[j]);
            }
            i++;
            string[] group_2_item_count = documents[index + i].Split(',');
            temp.group_2_item_count = new int[group_2_item_count.Length];
            for (int j = 0; j < group_2_item_count.Length; j++)
            {
                temp.group_2_item_count[j] = int.Parse(group_2_item_count[j]);
            }
            i++;
            string[] group_3_item_id = documents[index + i].Split(',');
            temp.group_3_item_id = new int[group_3_item_id.Length];
            for (int j = 0; j < group_3_item_id.Length; j++)
            {
                temp.group_3_item_id[j] = int.Parse(group_3_item_id[j]);
            }
            i++;
            string[] group_3_item_count = documents[index + i].Split(',');
            temp.group_3_item_count = new int[group_3_item_count.Length];
            for (int j = 0; j < group_3_item_count.Length; j++)
            {
                temp.group_3_item_count[j] = int.Parse(group_3_item_count[j]);
            }
            i++;
            temp.group_1_probability = int.Parse(documents[index + i]);
            i++;
            temp.group_2_probability = int.Parse(documents[index + i]);
            i++;
            temp.group_3_probability = int.Parse(documents[index + i]);
            i++;
            RewardCard_Mgr.Instance().SetCardReward(temp);
            return;
        }
    }

    /// <summary>
    /// 常量表
    /// </summary>
    /// <param name="key">主键</param>
    /// <returns></returns>
    public int getConstantTableValue(string key)
    {
        // Loads constant_table on first use and returns the value parsed as an int, or -1 when the
        // key is missing. An empty quoted value also reads as -1, so the two cases look the same.
        // A non-numeric value makes int.Parse throw.
        if(constantTable.Count <= 0)
        {
            loadConstantTable("constant_table");
        }
        if(constantTable.ContainsKey(key))
        {
            return int.Parse(constantTable[key]);
        }
        return -1;
    }

    /// <summary>
    /// 常量表对应位置的数组
    /// </summary>
    /// <param name="key"></param>
    /// <param name="values"></param>
    /// <returns></returns>
    public List<int> getConstantTableValue(string key, bool values)
    {
        // Returns the value split on commas into ints; for example, "3,5,8" gives 3, 5 and 8. It
        // indexes the dictionary directly, so a missing key throws KeyNotFoundException rather
        // than returning a default.
        if (constantTable.Count <= 0)
        {
            loadConstantTable("constant_table");
        }
        List<int> list = new List<int>();
        string[] ctv = constantTable[key].Split(',');
        for (int i = 0; i < ctv.Length; i++)
        {
            int cValue = int.Parse(ctv[i]);
            list.Add(cValue);
        }
        return list;
    }
    /// <summary>
    /// 常量表的str类型
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string getConstantTableStrValue(string key)
    {
        // Returns the raw string value, or an empty string when the key is missing.
        if (constantTable.Count <= 0)
        {
            loadConstantTable("constant_table");
        }
        if (constantTable.ContainsKey(key))
        {
            return constantTable[key];
        }
        return string.Empty;
    }

    /// <summary>
    /// 读取登录中的Tips
    /// </summary>
    /// <returns></returns>
    public string GetLoadingTip()
    {
        // Rereads the tips table on each call. Rows are an id and a text: the loop steps over the
        // id, adds the text, and the loop's own increment moves to the next id, so cells 1, 3, 5
        // and so on are collected. Example: cells 1, A, 2, B give A and B. Random.Range with int
        // bounds excludes the upper bound, so each tip is equally likely.
        string[] documents = LoadFile("tips");
        List<string> LTips = new List<string>();
        for (int i = 0; i < documents.Length; i++)
        {
            i++;
            LTips.Add(documents[i]);
        }
        if (LTips.Count == 0)
        {
            // Fallback message returned when the table holds no tips.
            return "tips表中没有数据";
        }
        return LTips[UnityEngine.Random.Range(0, LTips.Count)];
    }

    /// <summary>
    /// Rank reward rows have six cells: rank, coin, diamond, exp, and comma lists of item ids and
    /// item counts, stored as separate int arrays.
    /// </summary>
    private void LoadPVPMulitaryReward(string fileName)
    {
        string[] documents = LoadFile(fileName);
        PVPMulitaryReward temp = null;
        for (int i = 0; i < documents.Length; )
        {
            temp = new PVPMulitaryReward();
            for (int j = 0; j < PVP_MILITARY_REWARD_COL; j++)
            {
                temp.rank = int.Parse(documents[i + j]);
                j++;
                temp.coin = int.Parse(documents[i + j]);
                j++;
                temp.diamond = int.Parse(documents[i + j]);
                j++;
                temp.exp = int.Parse(documents[i + j]);
                j++;
                string[] itemIds = documents[i + j].Split(',');
                temp.itemIds = new int[itemIds.Length];
                for (int k = 0; k < itemIds.Length; k++)
                {
                    temp.itemIds[k] = int.Parse(itemIds[k]);
                }
                j++;
                string[] itemCounts = documents[i + j].Split(',');
                temp.itemCounts = new int[itemCounts.Length];
                for (int k = 0; k < itemCounts.Length; k++)
                {
                    temp.itemCounts[k] = int.Parse(itemCounts[k]);
                }
            }
            pvpMulitaryRewards.Add(temp);
            i = i + PVP_MILITARY_REWARD_COL;
        }
    }

    /// <summary>
    /// Exact match on rank, or null. The table is loaded by Init, not here.
    /// </summary>
    public PVPMulitaryReward GetPVPMulitaryReward(int rank)
    {
        for (int i = 0; i < pvpMulitaryRewards.Count; i++)
        {
            if (pvpMulitaryRewards[i].rank == rank)
            {
                return pvpMulitaryRewards[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same six-cell layout as the rank reward table, keyed by ranking.
    /// </summary>
    private void LoadPVPRankingReward(string fileName)
    {
        string[] documents = LoadFile(fileName);
        PVPRankingReward temp = null;
        for (int i = 0; i < documents.Length;)
        {
            temp = new PVPRankingReward();
            for (int j = 0; j < PVP_RANKING_REWARD_COL; j++)
            {
                temp.ranking = int.Parse(documents[i + j]);
                j++;
                temp.coin = int.Parse(documents[i + j]);
                j++;
                temp.diamond = int.Parse(documents[i + j]);
                j++;
                temp.exp = int.Parse(documents[i + j]);
                j++;
                string[] itemIds = documents[i + j].Split(',');
                temp.itemIds = new int[itemIds.Length];
                for (int k = 0; k < itemIds.Length; k++)
                {
                    temp.itemIds[k] = int.Parse(itemIds[k]);
                }
                j++;
                string[] itemCounts = documents[i + j].Split(',');
                temp.itemCounts = new int[itemCounts.Length];
                for (int k = 0; k < itemCounts.Length; k++)
                {
                    temp.itemCounts[k] = int.Parse(itemCounts[k]);
                }
            }
            pvpRankingRewards.Add(temp);
            i = i + PVP_RANKING_REWARD_COL;
        }
    }

    /// <summary>
    /// Exact match on ranking, or null. This table is also loaded only by Init.
    /// </summary>
    public PVPRankingReward GetPVPRankingReward(int ranking)
    {
        for (int i = 0; i < pvpRankingRewards.Count; i++)
        {
            if (pvpRankingRewards[i].ranking == ranking)
            {
                return pvpRankingRewards[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Produce item rows have eleven cells: id, name, produce type and origin (both bytes), count,
    /// request time (a long), description, icon and three model names.
    /// </summary>
    public void loadProduceItemPrototype(string fileName)
    {
        Home_PrototypeDataManage homePRotytpeDataManage = Home_PrototypeDataManage.getIntance();
        string[] documents = LoadFile(fileName);
        for (int index = 0;index<documents.Length;)
        {
            Home_ProduceItemPrototype hpip = new Home_ProduceItemPrototype();
            for (int i = 0; i < PRODUCEITEM_OBJECT_COUNT; i++)
            {
                hpip.id = int.Parse(documents[index + i]);
                i++;
                hpip.name = documents[index + i];
                i++;
                hpip.produceType = byte.Parse(documents[index + i]);
                i++;
                hpip.origin = byte.Parse(documents[index + i]);
                i++;
                hpip.count = int.Parse(documents[index + i]);
                i++;
                hpip.requestTime = long.Parse(documents[index + i]);
                i++;
                hpip.describe = documents[index + i];
                i++;
                hpip.icon = documents[index + i];
                i++;
                hpip.model_1 = documents[index + i];
                i++;
                hpip.model_2 = documents[index + i];
                i++;
                hpip.model_3 = documents[index + i];
            }
            index += PRODUCEITEM_OBJECT_COUNT;
            homePRotytpeDataManage.addProduceItemInDictionary(hpip);
        }
    }

    /// <summary>
    /// Matches sceneName exactly, not sceneRealName, and returns the first match or null.
    /// </summary>
    public TeleportAndTown GetTeleportByName(string name)
    {
        for (int i = 0; i < teleportTown.Count; i++)
        {
            if (name == teleportTown[i].sceneName)
            {
                return teleportTown[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Music rows are a scene id and a music name.
    /// </summary>
    public void loadSceneMusic(string fileName)
    {
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; )
        {
            int sceneId = -1;
            string music = string.Empty;
            for (int i = 0; i < SCENE_MUSIC; i++)
            {
                sceneId = int.Parse(documents[index + i]);
                i++;
                music = documents[index + i];
            }
            // The first row for a scene wins. Later rows with the same id are ignored instead of
            // making Add throw.
            if (!sceneMusic.ContainsKey(sceneId))
            {
                sceneMusic.Add(sceneId, music);
            }
            index = index + SCENE_MUSIC;
        }
    }

    /// <summary>
    /// Returns the scene's music name, or an empty string when the scene has none.
    /// </summary>
    public string getMusicName(int sceneId)
    {
        if (sceneMusic.ContainsKey(sceneId))
        {
            return sceneMusic[sceneId];
        }
        return string.Empty;
    }

    /// <summary>
    /// Guide rows have five cells: id, task id, button id, function id and '#'-separated help
    /// texts. The button id int is cast straight to RalmeviaGuideButtonID, which C# accepts even
    /// for values with no named member.
    /// </summary>
    public void LoadRalmeviaGuide(string fileName)
    {
        string[] documents = LoadFile(fileName);
        RalmeviaGuide temp = null;
        for (int index = 0; index < documents.Length; index = index + 5)
        {
            temp = new RalmeviaGuide();
            for (int i = 0; i < 5; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.taskId = int.Parse(documents[index + i]);
                i++;
                temp.buttonId = (RalmeviaGuideButtonID)(int.Parse(documents[index + i]));
                i++;
                temp.functionId = int.Parse(documents[index + i]);
                i++;
                temp.helpInfors = documents[index + i].Split('#');
            }
            ralmeviaGuides.Add(temp);
        }
    }

    /// <summary>
    /// Loads ralmeviaGuide on first use and returns the first guide for the task, or null.
    /// </summary>
    public RalmeviaGuide GetGuideByTaskId(int taskId)
    {
        if (ralmeviaGuides.Count <= 0)
        {
            LoadRalmeviaGuide("ralmeviaGuide");
        }
        for (int i = 0; i < ralmeviaGuides.Count; i++)
        {
            if (taskId == ralmeviaGuides[i].taskId)
            {
                return ralmeviaGuides[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Loads ralmeviaGuide on first use and returns the first guide whose button id matches, or
    /// null.
    /// </summary>
    public RalmeviaGuide GetGuideByButtonId(RalmeviaGuideButtonID buttonId)
    {
        if (ralmeviaGuides.Count <= 0)
        {
            LoadRalmeviaGuide("ralmeviaGuide");
        }
        for (int i = 0; i < ralmeviaGuides.Count; i++)
        {
            if (ralmeviaGuides[i].buttonId == buttonId)
            {
                return ralmeviaGuides[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 奇门三局界面引导创建角色 中获取 第一任务ID
    /// </summary>
    /// <param name="fuctionID"></param>
    /// <returns></returns>
    public int GetTaskIDByGuideFuctionID(int fuctionID)
    {
        // Returns the task id of the first guide with the function id, or -1 when no guide has it.
        if (ralmeviaGuides.Count <= 0)
        {
            LoadRalmeviaGuide("ralmeviaGuide");
        }
        for (int i = 0; i < ralmeviaGuides.Count; i++)
        {
            if (fuctionID == ralmeviaGuides[i].functionId)
            {
                return ralmeviaGuides[i].taskId;
            }
        }
        return -1;
    }

    /// <summary>
    /// Price rows have three cells: commodity id, count index and diamond price. One commodity can
    /// span several rows.
    /// </summary>
    public void LoadCommodityPrices(string fileName)
    {
        string[] documents = LoadFile(fileName);
        CommodityPrice temp = null;
        for (int index = 0; index < documents.Length; index = index + COMMODITY_PRICE_COL)
        {
            temp = new CommodityPrice();
            for (int i = 0; i < COMMODITY_PRICE_COL; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.countIndex = int.Parse(documents[index + i]);
                i++;
                temp.diamond = int.Parse(documents[index + i]);
            }
            commodityPrices.Add(temp);
        }
    }

    /// <summary>
    /// Returns two parallel arrays for the commodity: count indexes first, diamond prices second.
    /// Only the first contiguous run of rows with the id is read, because the scan stops at the
    /// first different id after a match, so a commodity's rows must be adjacent. Example: rows
    /// (7,1,10), (7,2,20), (8,1,5) with id 7 give [1,2] and [10,20]. An unknown id gives two empty
    /// arrays.
    /// </summary>
    public int[][] GetCommodityPriceListById(int id)
    {
        int[][] pricesList = new int[2][];
        List<int> countIdexList = new List<int>();
        List<int> diamondList = new List<int>();
        CommodityPrice commodityPrice;
        bool isOut = false;
        for (int i = 0; i < commodityPrices.Count;i++)
        {
            commodityPrice = commodityPrices[i];
            if (commodityPrice.id == id)
            {
                countIdexList.Add(commodityPrice.countIndex);
                diamondList.Add(commodityPrice.diamond);
                isOut = true;
            }
            else if(isOut)
            {
                break;
            }
        }
        pricesList[0] = countIdexList.ToArray();
        pricesList[1] = diamondList.ToArray();
        return pricesList;
    }

    /// <summary>
    /// Commodity rows have five cells: id, item id, item count, name and a byte type.
    /// </summary>
    public void LoadCommodity(string fileName)
    {
        string[] documents = LoadFile(fileName);
        Commodity temp = null;
        for (int index = 0; index < documents.Length; index = index + COMMODITY_COL)
        {
            temp = new Commodity();
            for (int i = 0; i < COMMODITY_COL; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.itemId = int.Parse(documents[index + i]);
                i++;
                temp.itemCount = int.Parse(documents[index + i]);
                i++;
                temp.name = documents[index + i];
                i++;
                temp.type = byte.Parse(documents[index + i]);
            }
            commodities.Add(temp);
        }
    }

    /// <summary>
    /// First commodity with the id, or null, taken from the list loaded by Init.
    /// </summary>
    public Commodity GetCommodityById(int commodityId)
    {
        for (int i = 0; i < commodities.Count; i++ )
        {
            Commodity tempCommodity = commodities[i];
            if (tempCommodity.id == commodityId)
            {
                return tempCommodity;
            }
        }
        return null;
    }

    /// <summary>
    /// First commodity that sells the item, or null. If several sell it, the earliest row wins.
    /// </summary>
    public Commodity GetCommodityByItemId(int _itemId)
    {
        for (int i = 0; i < commodities.Count; i++ )
        {
            Commodity tempCommodity = commodities[i];
            if (tempCommodity.itemId == _itemId)
            {
                return tempCommodity;
            }
        }
        return null;
    }

    /// <summary>
    /// Model rows have sixteen cells: the clamp number, then fifteen floats for a name offset,
    /// animation rates and a buff offset. All floats are parsed with the invariant culture.
    /// </summary>
    public void LoadModelInfor(string fileName)
    {
        string[] documents = LoadFile(fileName);
        ModelInfor temp = null;
        for (int index = 0; index < documents.Length; index = index + MODEL_INFOR_COL)
        {
            temp = new ModelInfor();
            for (int i = 0; i < MODEL_INFOR_COL; i++)
            {
                temp.clamp = int.Parse(documents[index + i]);
                i++;
                temp.nameOffset = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.idleRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.runRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.attackRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.beAttackRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.selfConjureRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.enemyConjureRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.spAttack1Rate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.spAttack2Rate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.winRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.deadRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.danceRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.provokeRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.workRate = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.buffOffset = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
            }
            modelInfors.Add(temp);
        }
    }

    /// <summary>
    /// Indexes by position (clamp minus 1), so rows must be in clamp order starting at 1; the
    /// stored clamp is never compared. Example: clamp 2 returns the second row.
    /// </summary>
    public ModelInfor GetModelInfor(int clamp)
    {
        return modelInfors[clamp - 1];
    }

    /// <summary>
    /// Recharge rows have seven cells: id, name, diamond count, donated diamond count, price as a
    /// float, channel id and product id string.
    /// </summary>
    private void LoadRechargePrice(string fileName)
    {
        string[] documents = LoadFile(fileName);
        RechargePrice temp = null;
        for (int index = 0; index < documents.Length; index = index + RECHARGE_PRICE_COL)
        {
            temp = new RechargePrice();
            for (int i = 0; i < RECHARGE_PRICE_COL; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.name = documents[index + i];
                i++;
                temp.diamondCount = int.Parse(documents[index + i]);
                i++;
                temp.donateDiamondCount = int.Parse(documents[index + i]);
                i++;
                temp.price = float.Parse(documents[index + i], CultureInfo.InvariantCulture);
                i++;
                temp.channelId = int.Parse(documents[index + i]);
                i++;
                temp.productId = documents[index + i];
            }
            rechargePrices.Add(temp);
        }
    }

    /// <summary>
    /// First recharge row with the id, or null.
    /// </summary>
    public RechargePrice GetRechargePrice(int id)
    {
        for (int i = 0; i < rechargePrices.Count; i++ )
        {
            RechargePrice rechargePrice = null;
            rechargePrice = rechargePrices[i];
            if (rechargePrice.id == id)
            {
                return rechargePrice;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the channel's rows in file order. When the channel has none, it falls back to the
    /// rows of channel 0. Example: a channel with no rows of its own gets the channel 0 list.
    /// </summary>
    public List<RechargePrice> GetRechargeList(int channel)
    {
        List<RechargePrice> list = new List<RechargePrice>();
        for (int i = 0; i < rechargePrices.Count; i++)
        {
            RechargePrice rechargePrice = null;
            rechargePrice = rechargePrices[i];
            if (rechargePrice.channelId == channel)
            {
                list.Add(rechargePrice);
            }
        }
        if (list.Count == 0)
        {
            for (int i = 0; i < rechargePrices.Count; i++)
            {
                RechargePrice rechargePrice = null;
                rechargePrice = rechargePrices[i];
                if (rechargePrice.channelId == 0)
                {
                    list.Add(rechargePrice);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Activity rows have ten cells. Begin and end times are converted by
    /// TimeControl.SwitchStringToServerLongTime, and the type is a byte. Each activity goes to
    /// Activity_DataManage, which the limit-time and charge-award loaders search afterwards.
    /// </summary>
    public void loadActivity(string fileName)
    {
        string[] documents = LoadFile(fileName);
        for (int index = 0;index<documents.Length; index += ACTIVITY_COL)
        {
            Activity activity = new Activity();
            for (int i = 0; i < ACTIVITY_COL; i++)
            {
                activity.id = int.Parse(documents[index + i]);
                i++;
                activity.Activity_title = documents[index + i];
                i++;
                activity.Activity_content_title = documents[index + i];
                i++;
                activity.Activity_content_title_1 = documents[index + i];
                i++;
                activity.Activity_content = documents[index + i];
                i++;
                activity.actBeginTime = TimeControl.SwitchStringToServerLongTime(documents[index + i]);
                i++;
                activity.actEndTime = TimeControl.SwitchStringToServerLongTime(documents[index + i]);
                i++;
                activity.actType = byte.Parse(documents[index + i]);
                i++;
                activity.order = int.Parse(documents[index + i]);
                i++;
                activity.page = int.Parse(documents[index + i]);
            }
            Activity_DataManage.getInstance().addActivity(activity);
        }
    }

    /// <summary>
    /// Finds the limit-time activity within the activity set, regardless of date, and refills its
    /// list from the table. Without that activity, nothing is loaded. The list is cleared first, so
    /// a reload replaces the entries rather than appending to them.
    /// </summary>
    public void LoadLimitTimeActivity(string fileName)
    {
        Activity tempActivity = Activity_DataManage.getInstance().GetOneActivityByTypeWithoutDate(
            (int)CGlobal.ActivityType.Activity_Set, (int)CGlobal.ActivityItemType.NormalActivity_LimitTimeActivity);
        if (tempActivity == null)
        {
            return;
        }
        List<LimitTimeActivity> list = tempActivity.GetALlLimitTimeActivityList();
        list.Clear();
        string[] documents = LoadFile(fileName);
        int Col = 7;
        // Rows have seven cells: id, begin and end time, item id and count lists, charge amount as
        // a float, and description. canGetReward starts false for every row.
        for (int i = 0; i < documents.Length; i = i + Col)
        {
            LimitTimeActivity temp = new LimitTimeActivity();
            for (int j = 0; j < Col; j++)
            {
                temp.id = int.Parse(documents[i + j]);
                j++;
                temp.beginTime = TimeControl.SwitchStringToServerLongTime(documents[i + j]);
                j++;
                temp.endTime = TimeControl.SwitchStringToServerLongTime(documents[i + j]);
                j++;
                string itemId = documents[i + j];
                j++;
                string itemCount = documents[i + j];
                j++;
                string[] ids = itemId.Split(',');
                string[] counts = itemCount.Split(',');
                for (int k = 0; k < ids.Length; k++ )
                {
                    temp.itemDic.Add(int.Parse(ids[k]), int.Parse(counts[k]));
                }
                temp.chargeAmount = float.Parse(documents[i + j], CultureInfo.InvariantCulture);
                j++;
                temp.description = documents[i + j];
                j++;
                temp.canGetReward = false;
            }
            list.Add(temp);
        }
    }

    /// <summary>
    /// VIP level rows are a level and the amount needed for the next level, registered with
    /// VIP_DataManage under that level.
    /// </summary>
    public void LoadVipLevel(string fileName)
    {
        string[] documents = LoadFile(fileName);
        for(int index = 0;index<documents.Length; index += 2)
        {
            VIP_LevelPrototype vipLevel = new VIP_LevelPrototype();
            for(int i = 0; i< 2;i++)
            {
                vipLevel.vipLevel = int.Parse(documents[index + i]);
                i++;
                vipLevel.nextLevelNeedMonkey = int.Parse(documents[index + i]);
            }
            VIP_DataManage.getInstance().addVipLevelData(vipLevel.vipLevel, vipLevel);
        }
    }

    /// <summary>
    /// The VIP table is transposed. Its first row holds the VIP levels in columns 1 to VIP_COL
    /// minus 1, and each later row names a special in column 0 followed by one value per level.
    /// Each level gets a VIP_Special that collects every row's value from its column.
    /// </summary>
    public void loadVIP(string filename)
    {
        string[] documents = LoadFile(filename);
        // Sized by ACTIVITY_COL (ten), which equals VIP_COL minus 1, the number of level columns.
        VIP_Special[] temp = new VIP_Special[ACTIVITY_COL];
        for (int index = 0; index < documents.Length; index += VIP_COL)
        {
            for (int j = 1; j < VIP_COL; j++)
            {
                // Row zero creates one VIP_Special per level column and reads its level number.
                // Every later row depends on these objects.
                if (index == 0)
                {
                    temp[j-1] = new VIP_Special();
                    temp[j-1].vipLevel = int.Parse(documents[index + j]);
                }
                else
                {
                    try
                    {
                        // AddSpecial receives the row's name and this level's value. A failure is
                        // logged with the row and column, and that cell is skipped.
                        temp[j-1].AddSpecial(documents[index], documents[index + j]);
                    }
                    catch
                    {
                        Debug.Log("i:"+index+" j:"+j+"  strVip:"+documents[index]);
                    }
                }
            }
        }
        // Registers each VIP_Special with VIP_DataManage under its level.
        for (int i = 0; i < temp.Length; i++)
        {
            VIP_Special vs = temp[i];
            VIP_DataManage.getInstance().AddVipSpecial(vs.vipLevel, vs);
        }
    }

    /// <summary>
    /// 加载获取符文所需银币和钻石数量表格;
    /// </summary>
    /// <param name="fileName">表格名;</param>
    public void loadRuneCoin(string fileName)
    {
        // Rune coin rows have four cells: number, coin, diamond and the functionIsOpen int. Each
        // row is registered with Daily_DataManage.
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; )
        {
            RuneCoin dr = new RuneCoin();
            for (int i = 0; i < 4; i++)
            {
                dr.number = int.Parse(documents[index + i]);
                i++;
                dr.needCoin = int.Parse(documents[index + i]);
                i++;
                dr.needDiamond = int.Parse(documents[index + i]);
                i++;
                dr.functionIsOpen = int.Parse(documents[index + i]);
            }
            index += 4;
            Daily_DataManage.getInstance().addRuneCoin(dr);
        }
    }

    /// <summary>
    /// 加载冠军每天连续获胜的奖励表格
    /// </summary>
    /// <param name="fileName">表格名</param>
    public  void loadBattleTopWinEncourage(string fileName)
    {
        // Win reward rows have three cells: win count, item ids and item counts. Items are added
        // only when both lists have the same length; otherwise the row is registered with no
        // items.
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; )
        {
            BattleTop_WinEncourage btEncourage = new BattleTop_WinEncourage();
            for (int i = 0; i < 3; i++)
            {
                btEncourage.winTime = int.Parse(documents[index + i]);
                i++;
                string itemId = documents[index + i];
                i++;
                string itemCount = documents[index + i];
                i++;
                string[] itemIds = itemId.Split(',');
                string[] itemCounts = itemCount.Split(',');
                if (itemIds.Length == itemCounts.Length)
                {
                    for (int j = 0; j < itemIds.Length; j++)
                    {
                        int tempItemId = int.Parse(itemIds[j]);
                        int tempItemCount = int.Parse(itemCounts[j]);
                        btEncourage.encourageItem.Add(tempItemId, tempItemCount);
                    }
                }
            }
            index += 3;
            BattleTop_DataManage.getInstance().addBattleTopWinEncourage(btEncourage);
        }
    }

    /// <summary>
    /// 加载冠军每天的排名奖励
    /// </summary>
    /// <param name="fileName"></param>
    public void loadBattleTopRankEncourage(string fileName)
    {
        // Rank reward rows use the same three-cell layout and length check as the win rewards,
        // keyed by rank.
        string[] document = LoadFile(fileName);
        for (int index = 0; index < document.Length; )
        {
            BattleTop_RankEncourage btEncourage = new BattleTop_RankEncourage();
            for (int i = 0; i < 3; i++)
            {
                btEncourage.rank = int.Parse(document[index + i]);
                i++;
                string itemId = document[index + i];
                i++;
                string itemCount = document[index + i];
                i++;
                string[] itemIds = itemId.Split(',');
                string[] itemCounts = itemCount.Split(',');
                if (itemIds.Length == itemCounts.Length)
                {
                    for (int j = 0; j < itemIds.Length; j++)
                    {
                        int tempItemId = int.Parse(itemIds[j]);
                        int tempItemCount = int.Parse(itemCounts[j]);
                        btEncourage.items.Add(tempItemId, tempItemCount);
                    }
                }
            }
            index += 3;
            BattleTop_DataManage.getInstance().addBattleTopRankEncourage(btEncourage);
        }
    }

    /// <summary>
    /// 背包扩展表
    /// </summary>
    /// <param name="fileName"></param>
    public void loadBagExpend(string fileName)
    {
        // Bag rows have three cells: current size, next size and diamonds needed, stored under the
        // current size. A repeated size makes Dictionary.Add throw.
        string[] document = LoadFile(fileName);
        for (int index = 0; index < document.Length; )
        {
            BagExpend bagExpend = new BagExpend();
            for (int i = 0; i < 3; i++)
            {
                bagExpend.bagCount = int.Parse(document[index + i]);
                i++;
                bagExpend.nextBagCount = int.Parse(document[index + i]);
                i++;
                bagExpend.needDiamond = int.Parse(document[index + i]);
            }
            index += 3;
            allBagExpend.Add(bagExpend.bagCount, bagExpend);
        }
    }

    /// <summary>
    /// Loads bagExpend on first use and returns the step that starts at the given size, or null.
    /// Example: a row (40, 50, 100) makes count 40 return next size 50 for 100 diamonds.
    /// </summary>
    public BagExpend getBagExpendByCurrentCount(int count)
    {
        if(allBagExpend.Count == 0)
        {
            loadBagExpend("bagExpend");
        }
        if(allBagExpend.ContainsKey(count))
        {
            return allBagExpend[count];
        }
        return null;
    }

    /// <summary>
    /// 退出游戏,将静态变量本地化
    /// </summary>
    public void ClearQjFile_Data()
    {
        // Clears Activity_DataManage and drops the shared instance, so the next Instance() call
        // rebuilds all caches. Code that still holds the old instance keeps seeing its old data.
        Activity_DataManage.getInstance().ClearData();
        Myfile = null;
    }

    /// <summary>
    /// Groups tower-type teleport rows that are usable at the player's level by teleportId. A row
    /// qualifies when its roleLevel is at most the level and the level is at most its
    /// SceneRoleHighestLevel. Example: at level 30, a row with 20 and 40 is included. Each list
    /// keeps file order.
    /// </summary>
    public Dictionary<int, List<TeleportAndTown>> getTowerFBData()
    {
        Dictionary<int, List<TeleportAndTown>> dic = new Dictionary<int, List<TeleportAndTown>>();
        int roleLevel = Person_RoleInfo.Instance().level;
        for(int i = 0;i < teleportTown.Count; i++)
        {
            TeleportAndTown teleportTownItem = teleportTown[i];
            if(teleportTownItem.roleLevel <= roleLevel && roleLevel <= teleportTownItem.SceneRoleHighestLevel
                                 && teleportTownItem.type == (int)CGlobal.SceneType.SCENE_REGION_TOWERPRO)
            {
                if(dic.ContainsKey(teleportTownItem.teleportId))
                {
                    dic[teleportTownItem.teleportId].Add(teleportTownItem);
                }
                else
                {
                    List<TeleportAndTown> list = new List<TeleportAndTown>();
                    list.Add(teleportTownItem);
                    dic.Add(teleportTownItem.teleportId, list);
                }
            }
        }
        return dic;
    }

    /// <summary>
    /// Returns the first eighteen SSTOWN teleport rows in file order; any further rows are left
    /// out.
    /// </summary>
    public List<TeleportAndTown> GetSamsaraData()
    {
        List<TeleportAndTown> teleport = new List<TeleportAndTown>();
        for (int i = 0; i < teleportTown.Count; i++)
        {
            TeleportAndTown teleportTownItem = teleportTown[i];
            if (teleportTownItem.type == (int)CGlobal.SceneType.SCENE_TYPE_SSTOWN)
            {
                teleport.Add(teleportTownItem);
            }
            if (teleport.Count == 18)
            {
                break;
            }
        }
        return teleport;
    }

    /// <summary>
    /// Fast function rows have ten cells: id, type, name, star level, open level, function type, UI
    /// id, target scene, target NPC and description.
    /// </summary>
    public void LoadFastFunction(string fileName)
    {
        string[] documents = LoadFile(fileName);
        FastFunction temp = null;
        for (int index = 0; index < documents.Length; )
        {
            temp = new FastFunction();
            for (int i = 0; i < FAST_FUNCTION_COL; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.type = int.Parse(documents[index + i]);
                i++;
                temp.name = documents[index + i];
                i++;
                temp.starLevel = int.Parse(documents[index + i]);
                i++;
                temp.openLevel = int.Parse(documents[index + i]);
                i++;
                temp.functionType = int.Parse(documents[index + i]);
                i++;
                temp.uiId = int.Parse(documents[index + i]);
                i++;
                temp.targetSceneId = int.Parse(documents[index + i]);
                i++;
                temp.targetNpcId = int.Parse(documents[index + i]);
                i++;
                temp.description = documents[index + i];
            }
            fastFunctions.Add(temp);
            index = index + FAST_FUNCTION_COL;
        }
    }

    /// <summary>
    /// Loads FastFunction on first use and returns the cached list itself, so changes made by
    /// callers change the cache.
    /// </summary>
    public List<FastFunction> GetFastFunctions()
    {
        if (fastFunctions.Count == 0)
        {
            LoadFastFunction("FastFunction");
        }
        return fastFunctions;
    }

    /// <summary>
    /// 加载角色每个vip等级对应的物品最大购买次数
    /// </summary>
    public void LoadCommodityDailyMaxCount(string fileName)
    {
        // Rows have three cells: commodity id, VIP level and the daily maximum at that level.
        string[] documents = LoadFile(fileName);
        CommodityDailyMaxCount temp = null;
        for (int index = 0; index < documents.Length; index = index + COMMODITY_DAILY_MAX_COUNT_COL)
        {
            temp = new CommodityDailyMaxCount();
            for (int i = 0; i < COMMODITY_DAILY_MAX_COUNT_COL; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.vipLevel = int.Parse(documents[index + i]);
                i++;
                temp.maxCount = int.Parse(documents[index + i]);
            }
            commodityDailyMaxCounts.Add(temp);
        }
    }

    /// <summary>
    /// Each row is nine cells, read with a post-incremented offset: name, icon, level, description,
    /// a comma list of long times, type, UI id, target scene and target NPC. The index then
    /// advances by TIME_LIMIT_MISSION_KEY_COUNT, which has to match those nine reads.
    /// </summary>
    public void loadTimeLimitMissions(string fileName)
    {
        string[] documents = LoadFile(fileName);
        for (int index = 0; index < documents.Length; )
        {
            FTimeLimitMission item = new FTimeLimitMission();
            int offset = 0;
            item.name = documents[index + offset++];
            item.iconName = documents[index + offset++];
            item.level = int.Parse(documents[index + offset++]);
            item.desc = documents[index + offset++];
            string[] tempstr = documents[index + offset++].Split(',');
            item.times = new long[tempstr.Length];
            for(int i = 0;i<tempstr.Length;i++)
            {
                item.times[i] = long.Parse(tempstr[i]);
            }
            item.type = int.Parse(documents[index + offset++]);
            item.uiId = int.Parse(documents[index + offset++]);
            item.targetSceneId = int.Parse(documents[index + offset++]);
            item.targetNpcId = int.Parse(documents[index + offset++]);

            timeLimitMissions.Add(item);
            index += TIME_LIMIT_MISSION_KEY_COUNT;
        }
    }

    /// <summary>
    /// Loads limit_activities_prototype on first use and returns the cached list itself.
    /// </summary>
    public List<FTimeLimitMission> getAllFTimeLimitMissions()
    {
        if (timeLimitMissions.Count == 0)
        {
            loadTimeLimitMissions("limit_activities_prototype");
        }
        return timeLimitMissions;
    }

    /// <summary>
    /// Loads the table on first use and returns the maximum for the commodity at the VIP level, or
    /// -1 when no row matches. Leaving vipLevel at -1 uses the player's current VIP level, so -1
    /// cannot be requested as a real level.
    /// </summary>
    public int GetCommodityDailyMaxCount(int commodityId, int vipLevel = -1)
    {
        if(commodityDailyMaxCounts.Count == 0)
        {
            LoadCommodityDailyMaxCount("commodity_daily_max_count");
        }
        if (vipLevel == -1)
        {
            vipLevel = VIP_DataManage.getInstance().getPlayerVIPLevel();
        }
        for(int i = 0; i < commodityDailyMaxCounts.Count; i++)
        {
            if(commodityDailyMaxCounts[i].id == commodityId
               && commodityDailyMaxCounts[i].vipLevel == vipLevel )
            {
                return commodityDailyMaxCounts[i].maxCount;
            }
        }
        return -1;
    }

    /// <summary>
    /// Charge award rows have five cells: id, charge amount, item id and count lists paired into
    /// items, and description. Rows are attached by id to the awardItemDic of the VIP charge-award
    /// activity. When that activity is missing, nothing is stored, although the file has already
    /// been read.
    /// </summary>
    public void loadChargeAward(string fileName)
    {
        string[] documents = LoadFile(fileName);
        ChargeAward temp = null;
        Activity tempActivity = Activity_DataManage.getInstance().GetOneActivityByTypeWithoutDate(
            (int)CGlobal.ActivityType.VIP_Set, (int)CGlobal.ActivityItemType.VIPActivity_ChargeAward);
        if(tempActivity == null)
        {
            return;
        }
        for (int index = 0; index < documents.Length; )
        {
            temp = new ChargeAward();
            for (int i = 0; i < Charge_Award_COL; i++)
            {
                temp.id = int.Parse(documents[index + i]);
                i++;
                temp.chargeAmount = int.Parse(documents[index + i]);
                i++;
                string itemIds = documents[index + i];
                i++;
                string itemCounts = documents[index + i];
                i++;
                string[] id = itemIds.Split(',');
                string[] count = itemCounts.Split(',');
                for (int j = 0; j < id.Length; j++)
                {
                    temp.items.Add(int.Parse(id[j]), int.Parse(count[j]));
                }
                temp.description = documents[index + i];
            }
            tempActivity.awardItemDic.Add(temp.id, temp);
            index = index + Charge_Award_COL;
        }
    }

    /// <summary>
    /// Rune composite rows have four cells: id, exp, maximum probability and composed id.
    /// </summary>
    public void LoadRuneComposite()
    {
        string[] documents = LoadFile("rune_composite");
        RuneComposite temp = null;
        for (int index = 0; index<documents.Length;index = index + RUNE_COMPOSITE_COL)
        {
            temp = new RuneComposite();
            for (int j = 0; j < RUNE_COMPOSITE_COL; j++)
            {
                temp.id = int.Parse(documents[index + j]);
                j++;
                temp.exp = int.Parse(documents[index + j]);
                j++;
                temp.maxProbability = int.Parse(documents[index + j]);
                j++;
                temp.composedId = int.Parse(documents[index + j]);
            }
            runeComposites.Add(temp);
        }
    }

    /// <summary>
    /// Loads rune_composite on first use and returns the first row with the id, or null.
    /// </summary>
    public RuneComposite GetRuneComposite(int id)
    {
        if (runeComposites.Count == 0)
        {
            LoadRuneComposite();
        }
        for (int i = 0; i < runeComposites.Count; i++)
        {
            if (runeComposites[i].id == id)
            {
                return runeComposites[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Rows have three cells: id, type and probability.
    /// </summary>
    public void LoadRuneCompositeItem()
    {
        string[] documents = LoadFile("compose_probability_prototype");
        RuneCompositeItem temp = null;
        for (int index = 0; index < documents.Length; index = index + RUNE_COMPOSITE_ITEM_COL)
        {
            temp = new RuneCompositeItem();
            for (int j = 0; j < RUNE_COMPOSITE_ITEM_COL; j++)
            {
                temp.id = int.Parse(documents[index + j]);
                j++;
                temp.type = int.Parse(documents[index + j]);
                j++;
                temp.probability = int.Parse(documents[index + j]);
            }
            runeCompositeItems.Add(temp);
        }
    }

    /// <summary>
    /// Loads compose_probability_prototype on first use and returns the row matching both id and
    /// type, or null.
    /// </summary>
    public RuneCompositeItem GetRuneCompositeItem(int id, int type)
    {
        if (runeCompositeItems.Count == 0)
        {
            LoadRuneCompositeItem();
        }
        for (int i = 0; i < runeCompositeItems.Count; i++)
        {
            if (runeCompositeItems[i].id == id 
                && runeCompositeItems[i].type == type)
            {
                return runeCompositeItems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Rows are a level and a wuhun count.
    /// </summary>
    public void LoadMerLevelUpExp()
    {
        string[] documents = LoadFile("level_mercenary_points_prototype");
        MerLevelUpExp temp = null;
        for (int index = 0; index < documents.Length; index = index + MER_LEVEL_UP_EXP_COL)
        {
            temp = new MerLevelUpExp();
            for (int j = 0; j < MER_LEVEL_UP_EXP_COL; j++)
            {
                temp.level = int.Parse(documents[index + j]);
                j++;
                temp.wuhunCount = int.Parse(documents[index + j]);
            }
            merLevelUpExps.Add(temp);
        }
    }

    /// <summary>
    /// Loads the table on first use and returns the count for the level, or -1.
    /// </summary>
    public int GetMerLevelUpExp(int level)
    {
        if (merLevelUpExps.Count == 0)
        {
            LoadMerLevelUpExp();
        }
        for (int i = 0; i < merLevelUpExps.Count; i++)
        {
            if (merLevelUpExps[i].level == level)
            {
                return merLevelUpExps[i].wuhunCount;
            }
        }
        return -1;
    }

    /// <summary>
    /// Reads id and probability pairs, then reorders them by ascending probability. A selection
    /// sort moves the smallest remaining item into a new list on each pass.
    /// </summary>
    public void LoadGenguAddItem()
    {
        string[] documents = LoadFile("mercenary_star_value_prototype");
        GenguAddItem temp = null;
        for (int index = 0; index < documents.Length; index = index + GENGU_ADD_ITEM_COL)
        {
            temp = new GenguAddItem();
            for (int j = 0; j < GENGU_ADD_ITEM_COL; j++)
            {
                temp.id = int.Parse(documents[index + j]);
                j++;
                temp.probability = int.Parse(documents[index + j]);
            }
            genguAddItems.Add(temp);
        }
        List<GenguAddItem> list = new List<GenguAddItem>();
        int max = 999;
        int index1 = 0;
        // Each pass starts the minimum at 999 and takes the first item strictly below it. If none
        // is below, index1 stays 0 and the front item is taken. As a result, ties keep file order,
        // and items of 999 or more come last in file order. Example: 30, 10, 999, 20 becomes 10,
        // 20, 30, 999.
        for (int i = 0, c = genguAddItems.Count; i < c; ++i)
        {
            max = 999;
            index1 = 0;
            for (int j = 0; j < genguAddItems.Count; ++j)
            {
                if (genguAddItems[j].probability < max)
                {
                    index1 = j;
                    max = genguAddItems[j].probability;
                }
            }
            list.Add(genguAddItems[index1]);
            genguAddItems.RemoveAt(index1);
        }
        // The original list, now emptied by the RemoveAt calls, is replaced by the sorted one.
        genguAddItems = list;
    }

    /// <summary>
    /// Loads and sorts on first use, then returns the cached list itself.
    /// </summary>
    public List<GenguAddItem> GetAllGenguAddItem()
    {
        if (genguAddItems.Count == 0)
        {
            LoadGenguAddItem();
        }
        return genguAddItems;
    }

    /// <summary>
    /// 加载boss战排名奖励表
    /// </summary>
    public void LoadBossBatRankEncourage()
    {
        // Rows have three cells: rank, item ids and item values. The while loop runs once, because
        // j reaches 3 after three post-increments. Items are added only when both lists have the
        // same length.
        string[] documents = LoadFile("boss_battle_encourage_prototype");
        for (int index = 0; index < documents.Length; )
        {
            BossBat_RankEncourage temp = new BossBat_RankEncourage();
            int j = 0;
            while (j < 3)
            {
                temp.rank = int.Parse(documents[index + j++]);
                string ids = documents[index + j++];
                string values = documents[index + j++];
                string[] itemIds = ids.Split(',');
                string[] itemValues = values.Split(',');
                if (itemIds.Length == itemValues.Length)
                    for (var i = 0; i < itemIds.Length; i++)
                    {
                        var itemId = int.Parse(itemIds[i]);
                        var itemValue = int.Parse(itemValues[i]);
                        temp.items.Add(itemId, itemValue);
                    }
            }
            index += 3;
            bossBatRankEcrgs.Add(temp);
        }
    }

    /// <summary>
    /// Returns null for ranks of zero or less. Otherwise it loads the table on first use and
    /// returns the first row whose rank is at least the given one, so rows act as ascending upper
    /// bounds. Example: with rows 1, 3 and 10, rank 2 gives row 3 and rank 11 gives null.
    /// </summary>
    public BossBat_RankEncourage GetBossBatRankEncourage(int rank)
    {
        if (rank <= 0)
            return null;
        if (bossBatRankEcrgs.Count == 0)
        {
            LoadBossBatRankEncourage();
        }
        for (int i = 0; i < bossBatRankEcrgs.Count; i++)
        {
            if (bossBatRankEcrgs[i].rank >= rank)
            {
                return bossBatRankEcrgs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Rows have six cells: id, position index, name, an image index and VIP text joined by '#',
    /// title and content. Rows sharing an id are then grouped into one list in file order.
    /// </summary>
    public void LoadRechargeJsInfor()
    {
        string[] documents = LoadFile("charge_activity_prototype");
        List<RechargeJsInfor> ls = new List<RechargeJsInfor>();
        for (int index = 0; index < documents.Length; index += 6)
        {
            RechargeJsInfor temp = new RechargeJsInfor();
            int j = 0;
            temp.id = int.Parse(documents[index + j++]);
            temp.posIndex = int.Parse(documents[index + j++]);
            temp.name = documents[index + j++];
            // Example: "3#V2" gives imageIndex 3 and vipLevel "V2". The cell must contain a '#',
            // or indexing the second part throws.
            string[] imageAndVip = documents[index + j++].Split('#');
            temp.imageIndex = int.Parse(imageAndVip[0]);
            temp.vipLevel = imageAndVip[1];
            temp.title = documents[index + j++];
            temp.content = documents[index + j++];
            ls.Add(temp);
        }
        for (int i = 0; i < ls.Count; ++i)
        {
            if (!rechargeJsInforDic.ContainsKey(ls[i].id))
            {
                List<RechargeJsInfor> sls = new List<RechargeJsInfor>();
                sls.Add(ls[i]);
                rechargeJsInforDic.Add(ls[i].id, sls);
            }
            else rechargeJsInforDic[ls[i].id].Add(ls[i]);
        }
    }

    /// <summary>
    /// Loads the charge activity rows on first use and returns the cached dictionary itself.
    /// </summary>
    public Dictionary<int, List<RechargeJsInfor>> GetRechargeJsInforDic()
    {
        if (rechargeJsInforDic.Count == 0)
        {
            LoadRechargeJsInfor();
        }
        return rechargeJsInforDic;
    }
}
