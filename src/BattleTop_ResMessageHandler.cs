/*
 * Listens for server messages while its GameObject lives and turns ranking-battle replies into
 * state on BattleTop_DataManage, refreshing BattleTopUI when that panel exists. OnRevMsg walks
 * every content entry in a message and dispatches each one by message id. Each handler points the
 * shared ReadData reader at its payload with ChangeMessage and then reads fields strictly in the
 * payload's order, so adding, removing or resizing one read shifts every field after it. List
 * replies clear the stored list before refilling it, and result-coded replies treat 0 as success
 * and 1 as failure. UI calls are skipped when BattleTopUI.Instance() is null, so data still
 * updates while the panel is closed.
 */
using UnityEngine;

public class BattleTop_ResMessageHandler : MonoBehaviour
{
    /********************战神榜逻辑********************/
    #region Message

    // Use this for initialization
    void Start()
    {
        // Subscribes in Start; OnDestroy removes the same handler so this component is not called
        // after it is destroyed.
        Server.Instance().OnRev += OnRevMsg;
    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnRevMsg(Msg msg)
    {
        // One Msg can bundle several contents; ids not listed in the switch are passed over
        // untouched.
        for (int i = 0; i < msg.Msg_Count; i++)
        {
            switch (msg.msg_content[i].Msg_Id)
            {
                // Each case hands only that entry's payload bytes to its handler.
                case (int)s2c_message_id.FETCH_BATTLE_TOP_ROLE:
                    {
                        getBattleTopRankData(msg.msg_content[i].Msg_Content);
                        break;
                    }
                case (int)s2c_message_id.FETCH_BATTLE_TOP_CAN_BATTLE:
                    {
                        getCanBattlePlayerData(msg.msg_content[i].Msg_Content);
                        break;
                    }
                case (int)s2c_message_id.START_BATTLE_TOP_BATTLE:
                    {
                        battleTopStartBattle(msg.msg_content[i].Msg_Content);
                        break;
                    }
                case (int)s2c_message_id.BATTLE_TOP_WIN_TIME_CHANGE:
                    {
                        battleTopContinueWinTimeChange(msg.msg_content[i].Msg_Content);
                        break;
                    }
                case (int)s2c_message_id.INQUIR_RANK_PLAYER_INFO:
                    {
                        battleTopRankPlayerInfo(msg.msg_content[i].Msg_Content);
                        break;
                    }
                case (int)s2c_message_id.BATTLETOP_FETCH_WIN_ENCOURAGE:
                    {
                        battleTopGetContinueWinEncourage(msg.msg_content[i].Msg_Content);
                        break;
                    }
                case (int)s2c_message_id.BATTLETOP_FETCH_RANK_ENCOURAGE:
                    {
                        battleTopGetRankEncourage(msg.msg_content[i].Msg_Content);
                        break;
                    }
                case (int)s2c_message_id.BATTLETOP_CLEAR_CD:
                    {
                        battleTopReduceTime(msg.msg_content[i].Msg_Content);
                        break;
                    }
                case (int)s2c_message_id.BATTLE_TOP_CAN_BATTLE_TIME_CHANGE:
                    {
                        battleTopCanBattleTimesChange(msg.msg_content[i].Msg_Content);
                        break;
                    }
            }
        }

    }

    void OnDestroy()
    {
        // The server instance is checked first because unsubscribing needs it to still exist
        // during teardown.
        if (null != Server.Instance())
        {
            Server.Instance().OnRev -= OnRevMsg;
        }
    }
    #endregion

    #region 战神榜逻辑
    //获取战神榜排名数据
    void getBattleTopRankData(byte[] message)
    {
        //清空战神榜排名群体
        BattleTop_DataManage.getInstance().clearCurrentBattleTopRankPlayer();

        // Payload layout: self rank (short), player count (int), then per player a rank (short),
        // id (long), name (string), level (short) and battle value (int).
        ReadData.Singleton().ChangeMessage(message);
        short selfRank = ReadData.Singleton().ReadShort();
        // This self rank goes straight to the UI as yesterday's rank and is not stored in
        // BattleTop_DataManage.
        if (null != BattleTopUI.Instance())
        {
            BattleTopUI.Instance().SetYesterdaySelfRank(selfRank);
        }
        //排名在前三十的玩家总数
        int playerCount = ReadData.Singleton().ReadInt();
        //循环取得键值对
        for (int i = 0; i < playerCount; i++)
        {
            BattleTop_Player player = new BattleTop_Player();
            //玩家排名
            short rank = ReadData.Singleton().ReadShort();
            player.BattleTopRank = rank;
            //玩家ID
            long playerId = ReadData.Singleton().ReadLong();
            player.id = playerId;
            //玩家名称
            string playName = ReadData.Singleton().ReadString();
            player.name = playName;
            //玩家等级
            short level = ReadData.Singleton().ReadShort();
            player.level = level;
            //玩家战斗力
            int battleValue = ReadData.Singleton().ReadInt();
            player.battleValue = battleValue;
            BattleTop_DataManage.getInstance().addCurrentBattleTopRankPlayer(player);
        }

        //刷新排名面板
        if (null != BattleTopUI.Instance())
        {
            // Rebuilt after the loop so the UI sees the complete list.
            BattleTopUI.Instance().CreateRankOpponents();
        }
    }
    //获取可挑战玩家数据
    void getCanBattlePlayerData(byte[] message)
    {
        // Cleared before parsing, so a reply with zero players leaves an empty list.
        BattleTop_DataManage.getInstance().clearCurrentCanBattlePlayer();
        ReadData.Singleton().ChangeMessage(message);
        //可挑战玩家的总数
        int playerCount = ReadData.Singleton().ReadInt();

        // Each player record matches the ranking list with a camp byte added after level. It is
        // followed by an equipment block: a byte count, then a position (short) and item id (int)
        // per piece, with no attribute data.
        for (int i = 0; i < playerCount; i++)
        {
            BattleTop_Player player = new BattleTop_Player();
            //玩家排名
            short playRank = ReadData.Singleton().ReadShort();
            player.BattleTopRank = playRank;
            //玩家ID
            long playerId = ReadData.Singleton().ReadLong();
            player.id = playerId;
            //玩家名字
            string playName = ReadData.Singleton().ReadString();
            player.name = playName;
            //玩家等级
            short playLevel = ReadData.Singleton().ReadShort();
            player.level = playLevel;
            //玩家阵营
            byte playCamp = ReadData.Singleton().ReadByte();
            player.camp = playCamp;
            //玩家战斗力
            int playBattleValue = ReadData.Singleton().ReadInt();
            player.battleValue = playBattleValue;
            //玩家装备时装信息长度
            byte equipCount = ReadData.Singleton().ReadByte();
            // The count is a byte, so a player carries at most 255 pieces here.
            for (int j = 0; j < equipCount; j++)
            {
                BattleTopPlayerEquip equip = new BattleTopPlayerEquip();
                //装备位置
                short equipPos = ReadData.Singleton().ReadShort();
                equip.equipPos = equipPos;
                //装备ID
                int equipItemId = ReadData.Singleton().ReadInt();
                equip.equipItemId = equipItemId;
                player.equips.Add(equip);
            }

            BattleTop_DataManage.getInstance().addCurrentCanBattlePlayer(player);
        }
        //玩家自己的排名
        short selfRank = ReadData.Singleton().ReadShort();
        // These self fields come after the player list in the payload, so the whole list has to be
        // consumed before they can be read.
        BattleTop_DataManage.getInstance().battleTopSelfRank = selfRank;
        //玩家自己的连胜次数
        int selfContinueWinTimes = ReadData.Singleton().ReadInt();
        BattleTop_DataManage.getInstance().battleTopContinueWinTimes = selfContinueWinTimes;
        //玩家自己的战斗力
        int selfBattleValue = ReadData.Singleton().ReadInt();
        BattleTop_DataManage.getInstance().battleTopSelfBattleValue = selfBattleValue;
        //离下次挑战成功的时间
        long battleTopBattleTime = ReadData.Singleton().ReadLong();
        BattleTop_DataManage.getInstance().setBattleTopBattleTime(battleTopBattleTime);
        //挑战剩余次数
        int battleTopCanBattleTimes = ReadData.Singleton().ReadInt();
        BattleTop_DataManage.getInstance().battleTopCanBattleTimes = battleTopCanBattleTimes;
        //上次领取排名奖励时间
        long battleTopLastGetRankEncourage = ReadData.Singleton().ReadLong();
        BattleTop_DataManage.getInstance().setBattleTopLastGetRankEncourage(battleTopLastGetRankEncourage);

        //刷新可挑战玩家面板
        if (null != BattleTopUI.Instance())
        {
            // The challengeable panel is rebuilt only after every field has been stored.
            BattleTopUI.Instance().CreateChallengeableItem();
        }
    }
    //获得战斗结果
    void battleTopStartBattle(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte result = ReadData.Singleton().ReadByte();
        // Only result 1 is acted on: the chosen opponent's rank changed, so the player is told and
        // the challengeable panel refreshes.
        if (result == 0) 
        {
              //战斗成功直接战斗
        }
        else if (result == 1)
        {
            //玩家已经不在列表
            MyUI_SceneMgr.Instance().OpenDialog("该玩家的排名已发生变化，请重新选择");
            //刷新页面
            if (null != BattleTopUI.Instance())
            {
                BattleTopUI.Instance().RefreshChallengeableItem();
            }
        }

    }
    void battleTopContinueWinTimeChange(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        // Read as a short and widened into the int field; the value replaces the streak rather
        // than adding to it.
        short selfContinueWinTime = ReadData.Singleton().ReadShort();
        BattleTop_DataManage.getInstance().battleTopContinueWinTimes = selfContinueWinTime;
        if (null != BattleTopUI.Instance())
        {
            BattleTopUI.Instance().UpdateComboCount();
        }
    }
    //查询排名玩家信息
    void battleTopRankPlayerInfo(byte[] message)
    {
        // Layout: result byte, then on 0 the id (long), camp (byte), equipment count (byte) with
        // per-piece data, soldier count (byte) and each soldier's fields.
        ReadData.Singleton().ChangeMessage(message);
        //操作结果
        byte result = ReadData.Singleton().ReadByte();
        if (result == 1)
        {
            
            //提示玩家对方排名已经发生变化
            MyUI_SceneMgr.Instance().OpenDialog("该玩家的排名已发生变化，请重新选择");
            if (null != BattleTopUI.Instance())
            {
                BattleTopUI.Instance().RefreshPage();
            }
        }
        else if (result == 0)
        {
            //玩家ID
            long playerId = ReadData.Singleton().ReadLong();
            // Only players already in the ranking list are filled; for an unknown id the rest of
            // the payload stays unread and nothing is shown. The filled player is the list's own
            // object, so updateCurrenBattleTopRankPlayer then moves it to the end of the ranking
            // list.
            BattleTop_Player player = BattleTop_DataManage.getInstance().getCurrenBattleTopRankPlayerById(playerId);
            //玩家存在
            if (player != null)
            {
                // Cleared first so repeated queries for the same player replace its equipment and
                // soldiers instead of appending to them.
                player.equips.Clear();
                player.soldiers.Clear();
                //玩家阵营
                byte camp = ReadData.Singleton().ReadByte();
                player.camp = camp;
                //玩家的装备数量
                byte equipCount = ReadData.Singleton().ReadByte();
                for (int i = 0; i < equipCount; i++)
                {
                    BattleTopPlayerEquip equip = new BattleTopPlayerEquip();
                    short equipPos = ReadData.Singleton().ReadShort();
                    equip.equipPos = equipPos;
                    int equipItemId = ReadData.Singleton().ReadInt();
                    equip.equipItemId = equipItemId;
                    // Unlike the challengeable list reply, each piece here carries its own
                    // attribute count followed by id (byte) and value (short) pairs.
                    byte npcAddattriNum = ReadData.Singleton().ReadByte();
                    for (int j = 0; j < npcAddattriNum; j++)
                    {
                        equipAddattri addattri = new equipAddattri();
                        byte attriId = ReadData.Singleton().ReadByte();
                        addattri.attriId = attriId;
                        short attriValue = ReadData.Singleton().ReadShort();
                        addattri.attriValue = attriValue;

                        equip.addAttris.Add(addattri);
                    }
                    player.equips.Add(equip);
                }
                //玩家的士兵数量
                byte soldierCount = ReadData.Singleton().ReadByte();
                for (int i = 0; i < soldierCount; i++)
                {
                    // Soldier fields are read in a fixed order, with the main skill id, main skill
                    // level and sub skill id at the end of each record.
                    Home_SoldierInfo soldier = new Home_SoldierInfo();
                    soldier.id = ReadData.Singleton().ReadLong();
                    soldier.name = ReadData.Singleton().ReadString();
                    soldier.model = ReadData.Singleton().ReadString();
                    soldier.level = ReadData.Singleton().ReadShort();
                    soldier.grade = ReadData.Singleton().ReadByte();
                    soldier.hp = ReadData.Singleton().ReadInt();
                    soldier.atk = ReadData.Singleton().ReadInt();
                    soldier.def = ReadData.Singleton().ReadInt();
                    soldier.matk = ReadData.Singleton().ReadInt();
                    soldier.mdef = ReadData.Singleton().ReadInt();
                    int mainSkilId = ReadData.Singleton().ReadInt();
                    short mainSkillLevel = ReadData.Singleton().ReadShort();
                    int subSkillId = ReadData.Singleton().ReadInt();
                    soldier.mainSkillId = mainSkilId;
                    soldier.mainSkillLevel = mainSkillLevel;
                    soldier.subSkillId = subSkillId;
                    player.soldiers.Add(soldier);
                }
                //更新排名玩家面板信息
                BattleTop_DataManage.getInstance().updateCurrenBattleTopRankPlayer(player);
                //打开玩家信息面板
                if (null != BattleTopUI.Instance())
                {
                    BattleTopUI.Instance().ShowRankerInfor(player);
                }
            }
        }
    }
    /// <summary>
    /// 领取连胜奖励返回
    /// </summary>
    /// <param name="message"></param>
    void battleTopGetContinueWinEncourage(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte result = ReadData.Singleton().ReadByte();
        // Failure (1) changes nothing; success resets the local streak to 0 and refreshes the
        // combo display.
        if (result == 1)
        {
            //失败后的处理
        }
        else if (result == 0)
        {
            //成功后续处理，连胜归0
            BattleTop_DataManage.getInstance().battleTopContinueWinTimes = 0;
            MyUI_SceneMgr.Instance().OpenUI(10, "领奖成功");
            if (null != BattleTopUI.Instance())
            {
                BattleTopUI.Instance().UpdateComboCount();
            }
        }
    }
    /// <summary>
    /// 领取排名奖励返回
    /// </summary>
    /// <param name="message"></param>
    void battleTopGetRankEncourage(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte result = ReadData.Singleton().ReadByte();
        // The payload carries only the result byte, so on success the claim time is set from the
        // client's CGlobal.SystemTime.
        if (result == 1)
        {
            //失败后续处理
        }
        else if (result == 0)
        {
            //成功后续处理，重置领取时间为当前时间
            BattleTop_DataManage.getInstance().setBattleTopLastGetRankEncourage(CGlobal.SystemTime);
            MyUI_SceneMgr.Instance().OpenUI(10, "领奖成功");
        }
    }
    /// <summary>
    /// 清除挑战CD返回
    /// </summary>
    /// <param name="message"></param>
    void battleTopReduceTime(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        //0成功1失败
        byte result = ReadData.Singleton().ReadByte();
        if (result == 1)
        {

        }
        else if (result == 0)
        {
            // Zero clears the stored cooldown timestamp before the UI is told that the speed-up
            // succeeded.
            BattleTop_DataManage.getInstance().setBattleTopBattleTime(0);
            if (null != BattleTopUI.Instance())
            {
                BattleTopUI.Instance().SpeedUpSuccess();
            }
        }
    }
    /// <summary>
    /// 战神榜挑战次数变化
    /// </summary>
    /// <param name="message"></param>
    void battleTopCanBattleTimesChange(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        // The value is a delta added to the remaining count, not a new total: 5 remaining plus a
        // message of 2 gives 7, and the tip shows +2.
        int count = ReadData.Singleton().ReadShort();
        BattleTop_DataManage.getInstance().battleTopCanBattleTimes += count;
        if (null != BattleTopUI.Instance())
        {
            BattleTopUI.Instance().UpdateChallengeTimes();
        }
        // The tip text wraps the label and the number in NGUI colour tags.
        MyUI_SceneMgr.Instance().OpenBigTip("[0088c1]战神榜挑战次数[-][01c11b]+" + count);
    }

    #endregion

}
