/*
 * Receives the skill-related server messages, decodes them and updates the skill data store, the
 * player info and the skill UI. Awake subscribes AcceptMessage to the server's receive event, and
 * AcceptMessage sends each message part by its ID (501 to 507) to one handler. The 501 handler
 * fills skillInforGetOne and then calls QuerySkillMessage. QuerySkillMessage merges the local
 * skill table rows into one Skill_Dat per skill id, applies the server state, assigns slot
 * indices, sets the Skill_GUI counters and saves every entry to Skill_Mgr. The other handlers
 * change single values and refresh Skill_GUI panels only when an instance exists; all of them
 * except ResetSkill share the ReadData singleton, so each calls ChangeMessage first and reads
 * fields in wire order.
 */
using UnityEngine;
using System.Collections.Generic;

/**********************************技能服务器信息***********************************/
public class skillDetailInfor
{
    /// <summary>
    /// Filled by SkillInfo in the order int id, short level, byte type, int pickup and byte
    /// specialisty.
    /// </summary>
    public int skill_id;
    public int skill_level;
    public int skill_type;
    /// <summary>
    /// A value of -1 means QuerySkillMessage adds no server slot for this skill.
    /// </summary>
    public int pickup;
    /// <summary>
    /// Zero means not specialized; any other value counts as one used specialization point.
    /// </summary>
    public int specialisty;
}

/**********************************技能学习槽背填战斗技能***********************************/
public class skillEquipInforDetial
{
    /// <summary>
    /// Read from the message as a single byte.
    /// </summary>
    public int use_skill_index;
	public int skill_id;
}

public class skillEquipInfor
{
    /// <summary>
    /// Count read from a 503 message; it bounds the loop that appends to skillDetailE.
    /// </summary>
    public int number;

    /// <summary>
    /// SkillBackfill appends to this list on every successful 503 message.
    /// </summary>
    public List<skillEquipInforDetial> skillDetailE = new List<skillEquipInforDetial>();
}
/*******************************************************************/
/// <summary>
/// 技能数据
/// </summary>
public class Skill_Dat : MyUI_SlotData
{
    public string name;				// 技能名

    public string clamp_req;		// 宗门

    public int level;				//当前最大级

    public int rate;				// 成功率

    public int up_req_level;		// 需求等级

    public int up_req_uanbao;		// 需求银币

    public int up_req_lingxiu;		// 需求灵气

    public List<skillNeedItem> items = new List<skillNeedItem>();		// 消耗物品

	public List<skillNeedPreSkill> needSkills = new List<skillNeedPreSkill>();		// 前置技能

    public int use_cost;		//消耗灵力

    public string Descript;		//技能说明

    public string decribeSpecialize;		// 专精描述

    public bool isSpecialize;		// 是否有专精相关的说明

    public int type;		// 技能类型 0 统帅技能 1 主动技能 2被动技能

    public int UseType;		// 技能要学还是要使用     0表示学的 3表示使用的

    public int skillType;		// 技能类型 0技能1特级技能2绝技3秘法4神技5符咒6口诀

    public string attackRange;  // 攻击范围

    /// <summary>
    /// Keeps QJ_NONE until QuerySkillMessage or UpGrade sets it.
    /// </summary>
    public int CurLevel = CGlobal.QJ_NONE; // 当前等级

    /// <summary>
    /// QuerySkillMessage adds the server pickup slot (when it is not -1) and then one fixed index:
    /// 100 upward, or 500-1+order.
    /// </summary>
    public List<int> slots = new List<int>();		// 物品栏
    public int realType;  	// 技能真实的类型
    /// <summary>
    /// Per-level variants of the same skill id, built from table rows whose level is not zero; the
    /// owning entry holds the level-0 row.
    /// </summary>
    public List<Skill_Dat> SelfSkills = new List<Skill_Dat>();

    /// <summary>
    /// Checks the entry's own level first, then scans SelfSkills in order. Example: base level 0
    /// with children at levels 1, 2 and 3 gives GetLevel(2) the level-2 child, and GetLevel(5)
    /// returns null.
    /// </summary>
    public Skill_Dat GetLevel(int mylevel)
    {
        if (level == mylevel)
            return this;
        if (SelfSkills.Count == 0)
            return null;
        foreach (Skill_Dat sk in SelfSkills)
        {
            if (sk.level == mylevel)
                return sk;
        }
        return null;
    }

    /// <summary>
    /// Looks only at SelfSkills, not at this entry's own level, so an entry with no children
    /// returns 0.
    /// </summary>
    public int GetMaxLevel()
    {
        int maxLevel = 0;
        foreach (Skill_Dat sk in SelfSkills)
        {
            if(sk.level > maxLevel)
                maxLevel = sk.level;
        }
        return maxLevel;
    }
}


//今日未读为了省事用到了Skill_GUI.cs
public class Skill_AcceptMessage : MonoBehaviour
{
    private Server server;
    private GameObject fightskill;
    private GameObject GUI_Skill;
    private GameObject[] Efightskill;
    /// <summary>
    /// Holds the latest 501 skill list; SkillInfo clears and refills it before QuerySkillMessage
    /// reads it.
    /// </summary>
    private skillInforGet skillInforGetOne = new skillInforGet();
    private skillEquipInfor skillEquipOne = new skillEquipInfor();
    private void Awake()
    {
        server = Server.Instance();

        // After this, AcceptMessage runs for every message the server object delivers.
        server.OnRev += new Server.RevMsg(AcceptMessage);
    }
    private void upEopen(int number)
    {

    }
    private void closeEAll()
    {

    }
    //<summary>
    // 请求信息 调用此函数请注意同步
    //</summary>
    private void QuerySkillMessage()
    {
        // Each table row is one level of one skill; rows that share an ID are grouped into a
        // single Skill_Dat.
        FSkill[] skills = QJFile.Instance().GetMyCampData();
        List<Skill_Dat> skill_dat = new List<Skill_Dat>();
        for (int i = 0; i < skills.Length; i++)
        {
            int cur_id = skills[i].ID;
            Skill_Dat dat = null;
            // Linear search for an entry already built for this ID.
            for (int j = 0; j < skill_dat.Count; j++)
            {
                if (skill_dat[j].Id == cur_id)
                {
                    dat = skill_dat[j];
                    break;
                }
            }
            if (dat != null)
            {
                // A nonzero level becomes a child variant; a level-0 row fills the base fields of
                // the existing entry.
                if (skills[i].level != 0)
                {
                    Skill_Dat temp_dat = new Skill_Dat();
                    temp_dat.name = skills[i].name;
                    temp_dat.clamp_req = skills[i].career;
                    temp_dat.level = skills[i].level;
                    temp_dat.rate = skills[i].rate;
                    temp_dat.up_req_level = skills[i].needPlayerLevel;
                    temp_dat.up_req_uanbao = skills[i].needMoney;
                    temp_dat.up_req_lingxiu = skills[i].needLingXiu;
                    temp_dat.items = skills[i].needItems;
					temp_dat.needSkills = skills[i].needSkills;
                    temp_dat.use_cost = skills[i].costMP;
                    temp_dat.iconAtlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
                    temp_dat.iconName = skills[i].imageId.ToString();
                    temp_dat.Descript = skills[i].describleLevel;
                    temp_dat.decribeSpecialize = skills[i].describleSpecialize;
                    temp_dat.skillType = skills[i].skillType;
                    temp_dat.realType = skills[i].category;
                    temp_dat.attackRange = skills[i].attackRange;
                    dat.SelfSkills.Add(temp_dat);
                }
                else
                {
                    dat.name = skills[i].name;
                    dat.clamp_req = skills[i].career;
                    dat.level = skills[i].level;
                    dat.rate = skills[i].rate;
                    dat.up_req_level = skills[i].needPlayerLevel;
                    dat.up_req_uanbao = skills[i].needMoney;
                    dat.up_req_lingxiu = skills[i].needLingXiu;
                    dat.items = skills[i].needItems;
					dat.needSkills = skills[i].needSkills;
					dat.use_cost = skills[i].costMP;
                    dat.iconAtlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
                    dat.iconName = skills[i].imageId.ToString();
                    dat.Descript = skills[i].describleLevel;
                    dat.decribeSpecialize = skills[i].describleSpecialize;
                    dat.CurLevel = skills[i].level;
                    dat.UseType = skills[i].skillType;
                    dat.skillType = skills[i].skillType;
                    dat.realType = skills[i].category;
                    dat.attackRange = skills[i].attackRange;
                }
            }
            else
            {
                // The first row seen for an ID creates the entry. Example: rows (7, level 1), (7,
                // level 0), (7, level 2) create entry 7 with child level 1, then fill the base,
                // then add child level 2.
                Skill_Dat temp_dat = new Skill_Dat();
                temp_dat.Id = skills[i].ID;
                temp_dat.level = 0;
                temp_dat.CurLevel = 0;
                temp_dat.UseType = skills[i].skillType;
                temp_dat.realType = skills[i].category;
                if (skills[i].level == 0) {
                    temp_dat.name = skills[i].name;
                    temp_dat.clamp_req = skills[i].career;
                    temp_dat.level = skills[i].level;
                    temp_dat.rate = skills[i].rate;
                    temp_dat.up_req_level = skills[i].needPlayerLevel;
                    temp_dat.up_req_uanbao = skills[i].needMoney;
                    temp_dat.up_req_lingxiu = skills[i].needLingXiu;
                    temp_dat.items = skills[i].needItems;
					temp_dat.needSkills = skills[i].needSkills;
                    temp_dat.use_cost = skills[i].costMP;
                    temp_dat.iconAtlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
                    temp_dat.iconName = skills[i].imageId.ToString();
                    temp_dat.Descript = skills[i].describleLevel;
                    temp_dat.decribeSpecialize = skills[i].describleSpecialize;
                    temp_dat.CurLevel = skills[i].level;
                    temp_dat.skillType = skills[i].skillType;
                    temp_dat.realType = skills[i].category;
                    temp_dat.attackRange = skills[i].attackRange;
                } else {
                    Skill_Dat child_dat = new Skill_Dat();
                    child_dat.name = skills[i].name;
                    child_dat.clamp_req = skills[i].career;
                    child_dat.level = skills[i].level;
                    child_dat.rate = skills[i].rate;
                    child_dat.up_req_level = skills[i].needPlayerLevel;
                    child_dat.up_req_uanbao = skills[i].needMoney;
                    child_dat.up_req_lingxiu = skills[i].needLingXiu;
                    child_dat.items = skills[i].needItems;
					child_dat.needSkills = skills[i].needSkills;
                    child_dat.use_cost = skills[i].costMP;
                    child_dat.iconAtlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
                    child_dat.iconName = skills[i].imageId.ToString();
                    child_dat.Descript = skills[i].describleLevel;
                    child_dat.decribeSpecialize = skills[i].describleSpecialize;
                    child_dat.skillType = skills[i].skillType;
                    child_dat.realType = skills[i].category;
                    child_dat.attackRange = skills[i].attackRange;
                    temp_dat.SelfSkills.Add(child_dat);
                }
                Debug.Log("=====================Add技能===========" + temp_dat.Id +"==name=="+temp_dat.name+ "===realType==" + temp_dat.realType);
                skill_dat.Add(temp_dat);
            }
        }
        // Counts server entries that are marked specialized, to work out the remaining
        // specialization points.
        int cur_used_count = 0;
        // Applies each server entry to the matching entry; server IDs that have no table entry are
        // skipped.
        for (int i = 0; i < skillInforGetOne.count; i++)
        {
            int temp_id = skillInforGetOne.skillDetail[i].skill_id;
            for (int j = 0; j < skill_dat.Count; j++)
            {
                int id = skillInforGetOne.skillDetail[i].skill_id;
                if (skill_dat[j].Id == id)
                {
                    skillDetailInfor temp = skillInforGetOne.skillDetail[i];
                    if (skillInforGetOne.skillDetail[i].skill_level != 0)
                    {
                        int curlevel = temp.skill_level;
                        // Copies the child whose level equals the server level onto the base, so
                        // the base shows the learned level; needSkills and iconAtlas keep the base
                        // row's values. If no child matches, the base stays at its table values.
                        for (int k = 0; k < skill_dat[j].SelfSkills.Count; k++)
                        {
                            if (skill_dat[j].SelfSkills[k].level == curlevel)
                            {
                                skill_dat[j].name = skill_dat[j].SelfSkills[k].name;
                                skill_dat[j].clamp_req = skill_dat[j].SelfSkills[k].clamp_req;
                                skill_dat[j].level = skill_dat[j].SelfSkills[k].level;
                                skill_dat[j].rate = skill_dat[j].SelfSkills[k].rate;
                                skill_dat[j].up_req_level = skill_dat[j].SelfSkills[k].up_req_level;
                                skill_dat[j].up_req_uanbao = skill_dat[j].SelfSkills[k].up_req_uanbao;
                                skill_dat[j].up_req_lingxiu = skill_dat[j].SelfSkills[k].up_req_lingxiu;
                                skill_dat[j].items = skill_dat[j].SelfSkills[k].items;
                                skill_dat[j].use_cost = skill_dat[j].SelfSkills[k].use_cost;
                                skill_dat[j].iconName = skill_dat[j].SelfSkills[k].iconName;
                                skill_dat[j].Descript = skill_dat[j].SelfSkills[k].Descript;
                                skill_dat[j].decribeSpecialize = skill_dat[j].SelfSkills[k].decribeSpecialize;
                                skill_dat[j].CurLevel = skill_dat[j].SelfSkills[k].level;
                                skill_dat[j].skillType = skill_dat[j].SelfSkills[k].skillType;
                                skill_dat[j].realType = skill_dat[j].SelfSkills[k].realType;
                                skill_dat[j].attackRange = skill_dat[j].SelfSkills[k].attackRange;
                                break;
                            }
                        }
                    }
                    skill_dat[j].type = temp.skill_type;
                    if (temp.pickup != -1)
                    {
                        skill_dat[j].slots.Add(temp.pickup);
                    }
                    if (temp.specialisty == 0)
                    {
                        skill_dat[j].isSpecialize = false;
                    }
                    else
                    {
                        cur_used_count++;
                        skill_dat[j].isSpecialize = true;
                    }
                    // Only the first entry with this ID gets the server data.
                    break;
                }
            }
        }
        // 暂时把一些技能放在礼包的位置
        int gift_begin_index = 100;		// 学习位置的技能索引
        int equip_begin_index = 500;		// 使用位置的技能索引

        int gift_count = 0;
        // IDs below 10000 get consecutive indices 100, 101 and so on in list order. Other IDs use
        // their table order, so order 1 maps to 500 and order 3 maps to 502.
        for (int i = 0; i < skill_dat.Count; i++)
        {
            if (skill_dat[i].Id < 10000) {
                skill_dat[i].slots.Add(gift_begin_index+gift_count);
                gift_count++;
            } else {
                skill_dat[i].slots.Add(equip_begin_index-1+QJFile.Instance().GetFSkill(skill_dat[i].Id).order);
            }
        }
        //今日未读为了省事用到了Skill_GUI.cs
        Skill_GUI.lockTimes = Person_RoleInfo.Instance().skillSlotCount;
        // Example: 5 specialist points with 2 specialized skills leaves specilalistNumber at 3.
        Skill_GUI.specialistResetNumber = Person_RoleInfo.Instance().specialistPoint;
        Skill_GUI.specilalistNumber = Person_RoleInfo.Instance().specialistPoint - cur_used_count;
        for (int i = 0; i < skill_dat.Count; i++)
        {
            // Every merged entry is handed to Skill_Mgr, which later lookups by ID depend on.
            Skill_Mgr.Instance().SaveSkillData(skill_dat[i]);
        }
    }


    private void AcceptMessage(Msg msg)
    {
        // Processes every part of the message; IDs outside 501 to 507 are ignored.
        foreach (MsgContent msg_content in msg.msg_content)
        {
            switch (msg_content.Msg_Id)
            {
                case 501://技能信息
                    SkillInfo(msg_content.Msg_Content);
                    break;
                case 502://技能升级	
                    UpGrade(msg_content.Msg_Content);
                    break;
                case 503://技能回填
                    SkillBackfill(msg_content.Msg_Content);
                    break;
                case 504:	//主动设置专精技能
                    FavoriteSkill(msg_content.Msg_Content);
                    break;
                case 505:	//技能重设
                    {
                        ResetSkill(msg_content.Msg_Content);
                    }
                    break;
                case 506://可携带的技能数量
                    ExpandSkillSlots(msg_content.Msg_Content);
                    break;
                case 507://可拥有的专精值数量
                    ExpandSpecializedSkillSlots(msg_content.Msg_Content);
                    break;
            }
        }
    }
    #region//技能升级
    /// <summary>
    /// Flag 0 means success, followed by a short level and an int skill ID.
    /// </summary>
    void UpGrade(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte flag = ReadData.Singleton().ReadByte();
        if (flag == 0)
        {
            short sk_level = ReadData.Singleton().ReadShort();
            int sk_id = ReadData.Singleton().ReadInt();
            Skill_Dat skloc = Skill_Mgr.Instance().GetSkillDataById(sk_id) as Skill_Dat;
            if (skloc != null)
            {
                // Updates the stored entry so later reads of the skill see the new level.
                skloc.CurLevel = sk_level;
            }
            if (Skill_GUI.Instance() != null)
            {
                // Panels are refreshed only while they are active.
                if (Skill_GUI.Instance().chartPanel.activeSelf == true) {
                    Skill_GUI.Instance().UpdateChartPanel();
                }
                if (Skill_GUI.Instance().skillPanel.activeSelf == true)
                {
                    Skill_GUI.Instance().openUpGUIOKBack(sk_id, sk_level);
                    Skill_GUI.Instance().changeFetchButton();
                    Skill_GUI.Instance().UpdataSkillExplain(sk_id);
                }
            }
            if (HeartGrid_Mgr.Instance() != null)
            {
                HeartGrid_Mgr.Instance().ClickBack(sk_id, sk_level);
            }
        }

        // Runs whatever the flag, so the pending 502 marker on the building is cleared even when
        // the upgrade fails.
        Home_Building lingXiuDian = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding();
        if (lingXiuDian != null)
        {
            Home_PlayerDataManage.getInstance().removeBuildingMsgId(lingXiuDian.playerBuildingId, 502);
        }
    }
    #endregion
    #region//技能信息
    void SkillInfo(byte[] message)
    {
        // Clearing before parsing keeps old entries from mixing with the new list.
        if (message == null) return;
        skillInforGetOne.skillDetail.Clear();
        ReadData.Singleton().ChangeMessage(message);
        byte flag = ReadData.Singleton().ReadByte();
        if (flag == 0)
        {
            // The count is a single byte, so one message carries at most 255 skills.
            skillInforGetOne.count = ReadData.Singleton().ReadByte();
            for (int i = 0; i < skillInforGetOne.count; i++)
            {
                skillDetailInfor temp = new skillDetailInfor();
                temp.skill_id = ReadData.Singleton().ReadInt();
                temp.skill_level = ReadData.Singleton().ReadShort();
                temp.skill_type = ReadData.Singleton().ReadByte();
                temp.pickup = ReadData.Singleton().ReadInt();
                temp.specialisty = ReadData.Singleton().ReadByte();
                skillInforGetOne.skillDetail.Add(temp);
            }
            // Rebuilds the whole skill store, and only after a successful response.
            QuerySkillMessage();
        }
    }
    #endregion
    #region//技能回填
    /// <summary>
    /// Entries are appended to skillEquipOne, which persists across messages.
    /// </summary>
    void SkillBackfill(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte flag = ReadData.Singleton().ReadByte();
        if (flag == 0)
        {
            skillEquipOne.number = ReadData.Singleton().ReadInt();
            for (int i = 0; i < skillEquipOne.number; i++)
            {
                skillEquipInforDetial temp = new skillEquipInforDetial();
                temp.use_skill_index = ReadData.Singleton().ReadByte();
                temp.skill_id = ReadData.Singleton().ReadInt();
                skillEquipOne.skillDetailE.Add(temp);
            }
        }
    }
    #endregion
    #region//主动设置专精技能
    /// <summary>
    /// On success, reads the specialized skill ID and lets Skill_GUI update its specialization
    /// count.
    /// </summary>
    void FavoriteSkill(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte flag = ReadData.Singleton().ReadByte();
        if (flag == 0)
        {
            int skillId = ReadData.Singleton().ReadInt();
            if (Skill_GUI.Instance() != null)
            {
                Skill_GUI.Instance().deSpecialCount(skillId);
                Skill_GUI.Instance().changeFetchButton();
            }
        }

        // Runs regardless of the flag to clear the pending 504 marker.
        Home_Building lingXiuDian = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding();
        if (lingXiuDian != null)
        {
            Home_PlayerDataManage.getInstance().removeBuildingMsgId(lingXiuDian.playerBuildingId, 504);
        }
    }
    #endregion
    #region//技能重设
    void ResetSkill(byte[] message)
    {
        // Reads the flag byte straight from the array without going through ReadData.
        byte flag = message[0];
        if (flag == 0)
        {
            if (Skill_GUI.Instance() != null)
            {
                Skill_GUI.Instance().resetOKBack();
                Skill_GUI.Instance().changeFetchButton();
            }
        }
    }
    #endregion
    #region//携带技能的数量上限
    void ExpandSkillSlots(byte[] message)
    {
        if (message == null) return;
        ReadData.Singleton().ChangeMessage(message);
        byte flag = ReadData.Singleton().ReadByte();
        if (flag == 0)
        {
            int skSlotNum = ReadData.Singleton().ReadByte();
            // The byte-sized slot count is stored on the player info that QuerySkillMessage uses
            // for Skill_GUI.lockTimes.
            Person_RoleInfo.Instance().skillSlotCount = (byte)skSlotNum;
            if (Skill_GUI.Instance() != null)
            {
                Skill_GUI.Instance().openSkillOKBack(skSlotNum);
                Skill_GUI.Instance().changeFetchButton();
            }
        }
    }
    #endregion
    #region//携带专精的数量上限
    void ExpandSpecializedSkillSlots(byte[] message)
    {
        if (message == null) return;
        ReadData.Singleton().ChangeMessage(message);
        byte flag = ReadData.Singleton().ReadByte();
        if (flag == 0)
        {
            int speNum = ReadData.Singleton().ReadByte();
            Person_RoleInfo info = Person_RoleInfo.Instance();
            if (info != null && 0 <= speNum)
            {
                // The tip has to be shown before the new value is stored, because it prints the
                // gain over the old value. Example: old 3, new 5 shows +2.
                MyUI_SceneMgr.Instance().OpenBigTip("[0088c1]专精值[01c11b]+" + (speNum - info.specialistPoint));
                info.specialistPoint = (byte)speNum;
            }
            if (Skill_GUI.Instance() != null)
            {
                Skill_GUI.Instance().purchaseOKBack(speNum);
                Skill_GUI.Instance().changeFetchButton();
            }
        }
        // Clears the 507 marker under the fixed building id -500, whatever the flag.
        Home_PlayerDataManage.getInstance().removeBuildingMsgId(-500L, 507);
    }
    #endregion
}
