/// <summary>
/// Holds the game's shared numeric codes, lookup tables and process-wide mutable state in one
/// static-only class, so every caller reads the same values without needing an instance. Besides
/// constants, it keeps a registry of sent message ids. An id is registered on send, checked for
/// duplicates, and removed when the reply arrives. It also stores the current main and xinghuan
/// task paths and a table of spend-confirmation switches. clearForReset empties the lists, turns
/// every switch back on and clears the team refuse list when that singleton exists; the task paths,
/// SystemTime and the login flags keep their values.
/// </summary>
public class CGlobal {
    public const int CALLBACK_ATTACK    = 0;           //回调 攻击结束
    public const int CALLBACK_BEATTACK  = 1;           //回调 被击结束
    public const int CALLBACK_BUFF      = 2;           //部分动画结束并回调Buff结束  不回调Buff结束则死循环
    public const int CALLBACK_NEWROUND  = 3;           //新回合


    /// <summary>
    /// These codes start at 0 (HP 0 up to REMOVE_BUFF 3). The Type enum below starts at 1 for the
    /// same four kinds (HPCHANGE 1 up to REMOVEBUFF 4), so a value from one set is off by one when
    /// read as the other.
    /// </summary>
    public const int FIGHT_HP   = 0;                   //战斗数值改变类型 HP
    public const int FIGHT_MP   = 1;                   //战斗数值改变类型 MP
    public const int FIGHT_ADD_BUFF = 2;               //战斗数值改变类型 增加BUFF
    public const int FIGHT_REMOVE_BUFF = 3;            //战斗数值改变类型 删除BUFF

    //背包常量  -11_添加任务道具
    public const int ITEM_TYPE_ITEM     = 1;
    public const int ITEM_TYPE_BUID     = 2;
    public const int ITEM_TYPE_TASK     = 8;

    /// <summary>
    /// ITEM_TYPE_ITEM_EQUIP 3 and ITEM_TYPE_ITEM_FUWEN 4 are mirrored by the ITEM_TYPE enum below,
    /// so (int)ITEM_TYPE.ITEM_EQUIP is 3.
    /// </summary>
    public const int ITEM_TYPE_ITEM_EQUIP = 3;
    public const int ITEM_TYPE_ITEM_FUWEN = 4;
    public const int ITEM_TYPE_ITEM_RE    = 5;
    public const int ITEM_TYPE_ITEM_ACH   = 6;
    public const int ITEM_TYPE_ITEM_SUM   = 7;
    public const int ITEM_TYPE_ITEM_STRENGTH = 8;
    public const int ITEM_YYPE_EQUIPANDRUNE  = 9;          //装备和符文
    public const int ITEM_TYPE_EQUIPSTRENGTH = 10;        //装备强化界面

    public const int TIEM_TYPE_BAG_DAOJU = 11;         //背包界面
    public const int ITEM_TYPE_BAG_TEMP = 12;          //临时背包界面
    public const int TIEM_TYPE_BAG_RUNE_HECHENG = 13;  //符文合成界面
    public const int TIEM_TYPE_BAG_EQUIP_DIVIDE = 14;  //装备分解界面
    public const int TIEM_TYPE_BAG_EQUIP_INHERITANCE = 15;//装备继承界面

    //装备常量
    public const int ITEM_TYPE_EQUIP_FASHION = -2;
    /// <summary>
    /// Equipment slot codes are all negative (-1 to -6), which keeps them apart from the positive
    /// item and bag-view codes above.
    /// </summary>
    public const int ITEM_TYPE_EQUIP_FOOT    = -6;
    public const int ITEM_TYPE_EQUIP_HEAD    = -1;
    public const int ITEM_TYPE_EQUIP_Chest   = -3;
    public const int ITEM_TYPE_EQUIP_LEG     = -4;
    public const int ITEM_TYPE_EQUIP_WEAPON  = -5;
    //包裹常量
    public const int BAG_PAGE_COUNT = 12;                   //背包每页格子数量

    public const int UI_NORMAR = 0;                         //UI处理类型 默认
    public const int UI_SINGLE = 1;                         //打开一个UI 关闭其他所有
    public const int UI_TIP  = 2;                           //浮动提示
    //装备属性类型
    public const int EQUIPMENT_ATTR_TYPE_LIDAO = 1;         //力道
    public const int EQUIPMENT_ATTR_TYPE_YUANQI  = 2;       //元气
    public const int EQUIPMENT_ATTR_TYPE_NEILI  = 3;        //内力
    public const int EQUIPMENT_ATTR_TYPE_SHENFA = 4;        //身法
    public const int EQUIPMENT_ATTR_TYPE_JINGU  = 5;        //筋骨
    /// <summary>
    /// Attribute ids run from 1 to 15 with no gaps, so a loop over 1..15 visits each attribute
    /// exactly once.
    /// </summary>
    public const int EQUIPMENT_ATTR_TYPE_HP = 6;            //Hp
    public const int EQUIPMENT_ATTR_TYPE_MP = 7;            //Mp
    public const int EQUIPMENT_ATTR_TYPE_ATK = 8;           //攻击
    public const int EQUIPMENT_ATTR_TYPE_DEF = 9;           //防御
    public const int EQUIPMENT_ATTR_TYPE_MATK = 10;         //术攻
    public const int EQUIPMENT_ATTR_TYPE_MDEF = 11;         //术防
    public const int EQUIPMENT_ATTR_TYPE_CRIT = 12;         //暴击
    public const int EQUIPMENT_ATTR_TYPE_AVOID = 13;        //忽心攻击
    public const int EQUIPMENT_ATTR_TYPE_DODGE = 14;        //闪避
    public const int EQUIPMENT_ATTR_TYPE_HIT = 15;          //命中
    public const int FILE_TASK = 21;                        //任务导表文件

    public const int goldItemId = 90;
    public const int diamondItemId = 82;
    public const int expItemId = 164;
    public const int wuhunItemId = 91;
    public const int lingxiuItemId = 92;
    public const int BAG_MSG = -700;                        //购买背包栏位消息的标记
    public const int DAILY_TASK_RECORD_ID = -1100;          //活动预告时用的递归ID
    public const int SKILL_MSG = -500;                        //技能消息的标记


    //各个动画索引
    public static int ANIMA_IDLE            = 0;
    /// <summary>
    /// Animation indexes 0 to 12 match ANIMA_NAME position by position; for example, ANIMA_DEAD 9
    /// selects ANIMA_NAME[9], "Dead". Unlike the const values above, these are static fields, so
    /// they can be reassigned at run time.
    /// </summary>
    public static int ANIMA_RUN             = 1;
    public static int ANIMA_ATTACK          = 2;
    public static int ANIMA_BEATTACK        = 3;
    public static int ANIMA_SKILLFRIENT     = 4;
    public static int ANIMA_SKILLENEMY      = 5;
    public static int ANIMA_SPATTACK1       = 6;
    public static int ANIMA_SPATTACK2       = 7;
    public static int ANIMA_WIN             = 8;
    public static int ANIMA_DEAD            = 9;
    public static int ANIMA_DANCE           = 10;
    public static int ANIMA_PROVOKE         = 11;
    public static int ANIMA_WORK            = 12;

    //NPC状态
    public static int STATE_ATTACK          = 0;
    /// <summary>
    /// STATE_ATTACK is 0, so an int state field that was never assigned reads as STATE_ATTACK.
    /// </summary>
    public static int STATE_IDLE            = 1;
    public static int STATE_DEAD            = 2;
    public static int STATE_MOVE            = 3;
    public static int STATE_TEAM            = 4;

    public static int FILE_NPCTACK          = 4;
    public static int FILE_SCENENAME        = 2;
    public static int FILE_SKILL            = 5;
    public static int FILE_BUFF             = 4;
    public static int FILE_ITEM             = 18;
    /// <summary>
    /// Copies FILE_TASK when the type initialises, so it reads 21.
    /// </summary>
    public static int FILE_STUDY_SKILL      = FILE_TASK;
    public static int FILE_TELEPORT_TOWN    = 19;
    public static int FILE_NPC_TYPE         = 6;
    public static int FILE_MONSTER_TYPE     = 7;

    /// <summary>
    /// HIT_NPC and HIT_FLOOR index HIT_TAG: HIT_TAG[HIT_NPC] is "Npc" and HIT_TAG[HIT_FLOOR] is
    /// "Floor".
    /// </summary>
    public static int HIT_NPC               = 0;
    public static int HIT_FLOOR             = 1;

    
    public static int BAT_SELF              = 0;
    public static int BAT_OTHER             = 1;

    public static int ATTACK_NEAR           = 0;
    public static int ATTACK_FAR            = 1;

    public static string SCENE_NAME         = "MainCity02";            //初始场景

    /// <summary>
    /// Names are listed in ANIMA_* order, so adding an animation means adding a constant and a name
    /// at the same position.
    /// </summary>
    public static string[] ANIMA_NAME       = {"Idle", "Run", "Attack", "Beattack", "Skill_Friend", "Skill_Enemy", "SpAttack1", "SpAttack2",
                                              "Win", "Dead", "Dance", "Provoke", "Work"};
    /// <summary>
    /// Fourteen rank titles, so valid indices are 0 to 13.
    /// </summary>
    public static string[] MILITARY_RANK = { "新兵", "上等兵", "下士", "中士", "军士长", "少尉", "中尉", "上尉", "少校", "中校", "上校", "少将", "中将", "上将" };

    /// <summary>
    /// Has five entries, so valid indices are 0 to 4 only.
    /// </summary>
    public static int[] ANIMA_TYPE          = {0,
                                              1,
                                              0,
                                              0,
                                              0
                                              };

    public static string[] HIT_TAG          = {"Npc",
                                              "Floor"
                                              };

    public static int QJ_NONE               = -1111111;                 //区间最大值

    public static UnityEngine.Vector3 QJ_VECTOR3_NONE = new UnityEngine.Vector3(-9999, -9999, -9999);       //范围类型变量的最大值

    /// <summary>
    /// Starts at 0, and clearForReset does not reset it.
    /// </summary>
    public static long SystemTime = 0;             //系统时间

    public static int enterHomeOpenJiuguan = 0;     //玩家登录进入场景时判断是否需要打开酒馆

    public static bool enterHomeOpenXinfa = false;     //玩家登录进入场景时判断是否需要打开心法

    public static string CanOperater = "操作太频繁，请2秒后操作";    //太频繁操作的提示

    public static bool CallByMaster = false;//login界面使用，判断voip是否可用

    /// <summary>
    /// All 19 keys start as true, and clearForReset sets every key back to true. Keys match
    /// case-sensitively, and reading an unlisted key through the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, bool> Spend_Tips_Dic   //字段名要和数据库里的"user_tip"字段一致,后面的值表示true 弹出提示
        = new System.Collections.Generic.Dictionary<string, bool>()
        {
            { "clearBuild",         true},
            { "qianghuaSpend",      true},
            { "chongzhuSpend",      true},
            { "zhaomuSpend",        true},
            { "shushenSpend",       true},
            { "ybskillSpend",       true},
            { "xhSpend",            true},
            { "shuaxingSpend",      true},
            { "xh2Spend",           true},
            { "shuaxing2Spend",     true},
            { "heroKillSpend",      true},
            { "skillBookSpend",     true},
            { "speedUpBattleTop",   true},
            { "other",              true},
            {"daily_treasury_tip" , true},
            { "RefreshTalentC",     true},   //刷新天赋时，金砖刷新提示
            { "RefreshTalentCD",    true},//刷新天赋时，CD刷新提示
            {"BuyLoyalty"       ,  true},   //购买酒劲
            {"ReliveBossBat"    ,  true},   //清空boss战冷却
        };

    public static System.Collections.Generic.List<string> invateList = new System.Collections.Generic.List<string>();
    public static System.Collections.Generic.List<int> changeSceneList = new System.Collections.Generic.List<int>();
    private static System.Collections.Generic.List<int> sendedMsgId = new System.Collections.Generic.List<int>();            //因网络不好而重复发送的消息，消息ID要在这里注册

    /// <summary>
    /// Both start as null and hold whatever reference the setters were last given; clearForReset
    /// does not touch them.
    /// </summary>
    private static TaskPathData xinghuanTaskPaths = null;
    private static TaskPathData mainTaskPaths = null;

    /// <summary>
    /// The list allows duplicates. Registering the same id twice needs two removeMsgId calls before
    /// isHaveSameMsgId returns false, because List.Remove drops only the first match.
    /// </summary>
    public static void RegisterMsgId(int msgId) { sendedMsgId.Add(msgId); }
    //收到回复后把对应的消息ID移除
    public static void removeMsgId(int msgId) { if (sendedMsgId.Contains(msgId)) { sendedMsgId.Remove(msgId); } }
    //检测是否已有发出的消息ID
    public static bool isHaveSameMsgId(int msgId)
    {
        // This is a linear search, so its cost grows with the number of ids still registered.
        if (sendedMsgId.Contains(msgId)) { return true; }
        return false;
    }
    /// <summary>
    /// Clears only the sent-id registry and leaves the other shared state as it is.
    /// </summary>
    public static void clearSendedMsgId() { sendedMsgId.Clear(); }

    /// <summary>
    /// Stores the reference as given; passing null has the same effect as clearXinghuanTaskPath.
    /// </summary>
    public static void setXinghuanTaskPath(TaskPathData path) { xinghuanTaskPaths = path; }
    public static TaskPathData getXinghuanTaskPath() { return xinghuanTaskPaths; }
    public static void clearXinghuanTaskPath() { xinghuanTaskPaths = null; }

    public static void setMainTaskPath(TaskPathData path) { mainTaskPaths = path; }
    public static TaskPathData getMainTaskPath() { return mainTaskPaths; }
    public static void clearMainTaskPath() { mainTaskPaths = null; }

    /// <summary>
    /// Returns the shared switches and lists to their startup state. Every spend tip is set back to
    /// true, the invite, scene-change and sent-id lists are emptied, and the team refuse list is
    /// cleared.
    /// </summary>
    public static void clearForReset()
    {
        // Keys are copied out first so that no value is written while the dictionary is being
        // enumerated, which its enumerator can reject with InvalidOperationException.
        System.Collections.Generic.List<string> keyList = new System.Collections.Generic.List<string>();
        foreach (System.Collections.Generic.KeyValuePair<string, bool> item in Spend_Tips_Dic)
        {
            if (!keyList.Contains(item.Key))
            {
                keyList.Add(item.Key);
            }
        }
        // Only existing keys are reassigned, so keys added at run time also return to true and
        // none are removed.
        for (int i = 0; i < keyList.Count; i++)
            Spend_Tips_Dic[keyList[i]] = true;

        invateList.Clear();
        changeSceneList.Clear();
        sendedMsgId.Clear();

        // This step is skipped when Instance() returns null.
        if (Team_AcceptMessage.Instance() != null) { Team_AcceptMessage.Instance().ClearRefuseMember(); }
			
    }

    //物品表类型, 同 ITEM_TYPE_ITEM_*
    public enum ITEM_TYPE
    {
        ITEM_EQUIP = ITEM_TYPE_ITEM_EQUIP,
        ITEM_FUWEN = ITEM_TYPE_ITEM_FUWEN,
    }

    //技能表职业: 1-4 为阵营, 5 为佣兵
    public enum SCHOOLIDS
    {
        MERCENARY = 5,
    }

    //传送表 type: 3 流金岁月塔, 4 九道轮回
    public enum SceneType
    {
        SCENE_REGION_TOWERPRO = 3,
        SCENE_TYPE_SSTOWN = 4,
    }

    //任务条件类型: 1 对话, 2 击杀, 3 物品
    public enum TaskCondition
    {
        eODT_NPC = 1,
        eODT_Monster = 2,
        eODT_Item = 3,
    }

    //活动表 page (充值类活动页)
    public enum ActivityType
    {
        Activity_Set = 3,
        VIP_Set = 3,
    }

    //活动表 actType: 2 累充奖励, 4 限时充值
    public enum ActivityItemType
    {
        VIPActivity_ChargeAward = 2,
        NormalActivity_LimitTimeActivity = 4,
    }

    //竞技场消息ID
    public enum MsgContentID
    {
        /// <summary>
        /// Each member takes its value from the matching MsgId member, so MSG_Bet carries the same
        /// number as MsgId.MSG_MULTI_BET, and a received id casts directly to this enum.
        /// </summary>
        MSG_Other = MsgId.MSG_SINGLE_PVP,                   //单人pvp战斗 402
        MSG_New_ChallengeInfo = MsgId.MSG_SINGLE_PVP_DATA,  //挑战对手数据 403
        MSG_Rank_ChallengeInfo = MsgId.MSG_RANK_LIST_DATA,  //排行榜 404
        MSG_MultiSignUp = MsgId.MSG_MULTI_SIGNUP,           //竞技场报名 406
        MSG_Bet = MsgId.MSG_MULTI_BET,                      //投注 407
        MSG_Observe = MsgId.MSG_MULTI_OBSERVE,              //观看 408
        MSG_GetPrize = MsgId.MSG_MULTI_GET_PRIZE,           //领取奖池 410
        MSG_Match_Teams = MsgId.MSG_MATCH_TEAM,             //匹配阵容 412
    }

    //无内容消息的长度
    public enum SendMessageType
    {
        SENDMESSAGE_SIMP = 0,
    }

    //战斗数据类型, 同战报中的 type 字节
    public enum Type
    {
        HPCHANGE = 1,
        MPCHANGE = 2,
        ADDBUFF = 3,
        REMOVEBUFF = 4,
        /// <summary>
        /// DAMAGE 5 and PERFORMSKILL 6 have no FIGHT_* counterpart above.
        /// </summary>
        DAMAGE = 5,
        PERFORMSKILL = 6,
    }
}
