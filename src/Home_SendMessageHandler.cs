/*
 * Builds and sends the client's home-screen requests to the game server: buildings, tavern
 * recruiting and mercenary training, slave production and the prison. Each method packs its
 * arguments in order into a byte list with TypeConversion helpers or single bytes, wraps them in a
 * MsgContent with a fixed message id and the payload length, and hands it to the shared Server
 * instance. Some methods first refuse to send, either because a request with the same id is still
 * registered with CGlobal or already recorded for that building in Home_PlayerDataManage, or
 * because the player is in a dungeon or a team. After sending, some methods register or record the
 * request so that later calls are blocked.
 */
using System;
using System.Collections.Generic;

public class Home_SendMessageHandler
{
    /// <summary>
    /// One Server instance is fetched when the handler is constructed and reused for every request.
    /// </summary>
    private Server sendServer = Server.Instance();
    /// <summary>
    /// Holds the slave id of the most recent 1211 (collect output) request; it stays -1 until
    /// getSlaveGain sends one.
    /// </summary>
    public static long HOME_SLAVE_PRODUCE_AWARD = -1;

    public Home_SendMessageHandler()
	{
	
	}

    //点击Home图标
    public void getHomeInfo(long roleId)
    {
        List<byte> msgCtn = new List<byte>();
        // The payload length passed to MsgContent is always msgCtn.Count, taken after every field
        // has been appended.
        TypeConversion.LongConversion(msgCtn, roleId);
        MsgContent msg = new MsgContent(1201, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //建设建筑
    public void buildingUp(long playerBuildingId)
    {
        List<byte> msgCtn = new List<byte>();
        TypeConversion.LongConversion(msgCtn, playerBuildingId);
        MsgContent msg = new MsgContent(1202, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);

        // The building id is recorded against 1202 after sending; buildingMsgContains can later
        // test this pair, as getSlaveGain does for 1211.
        Home_PlayerDataManage.getInstance().addBuildingMsgRecord(playerBuildingId, 1202);
    }

    //缩减建筑建设时间
    public void reduceUpTime(long playerBuildingId)
    {
        List<byte> msgCtn = new List<byte>();
        TypeConversion.LongConversion(msgCtn, playerBuildingId);
        MsgContent msg = new MsgContent(1203, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);

        Home_PlayerDataManage.getInstance().addBuildingMsgRecord(playerBuildingId, 1203);
    }

    //请求建筑队列已用数量
    public void buildingUpQueueCount()
    {
        List<byte> msgCtn = new List<byte>();
        // Requests with no arguments still send a MsgContent, with a length of 0 and an empty
        // array.
        MsgContent msg = new MsgContent(1204, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //请求建筑建造的数量
    public void buildingUpCount(int buildingPrototypeId)
    {
        List<byte> msgCtn = new List<byte>();
        TypeConversion.IntConversion(msgCtn, buildingPrototypeId);
        MsgContent msg = new MsgContent(1205, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //酒馆招募加入雇佣兵
    public void addSoldier(int type,int useDiamond)
    {
        // While CGlobal reports 1206 as registered, calls return without sending, so repeated taps
        // cannot queue duplicate recruit requests.
        if (CGlobal.isHaveSameMsgId(1206))
        {
            return;
        }
        List<byte> msgCtn = new List<byte>();

        // Both values are cast to one byte each, so only 0–255 survive; the payload is exactly two
        // bytes, type first.
        byte byteType = (byte)type;
        msgCtn.Add(byteType);

        byte byteUseDiamond = (byte)useDiamond;
        msgCtn.Add(byteUseDiamond);

        MsgContent msg = new MsgContent(1206, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
        // Registration comes after the send, so the very first call always gets through the guard
        // above.
        CGlobal.RegisterMsgId(1206);
    }

    //雇佣兵培养升级
    public void soldierLevelUp(long soldierId,short levelCount)
    {
        List<byte> msgCtn = new List<byte>();
        TypeConversion.LongConversion(msgCtn, soldierId);

        TypeConversion.ShortConversion(msgCtn, levelCount);
        
        MsgContent msg = new MsgContent(1207, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);

        // The record goes against the tavern building's id, not the soldier's, so the tavern
        // building must exist when this is called.
        Home_Building building = Home_PlayerDataManage.getInstance().getJiuGuanBuilding();
        Home_PlayerDataManage.getInstance().addBuildingMsgRecord(building.playerBuildingId, 1207);
    }

    //请求雇佣兵已培养数量
    public void upSoldierCounts()
    {
        List<byte> msgCtn = new List<byte>();
        MsgContent msg = new MsgContent(1209, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //请求奴役开始生产
    public void slaveProduce(long id, byte type)
    {
        List<byte> msgCtn = new List<byte>();
        TypeConversion.LongConversion(msgCtn, id);
        // The type byte follows the id, so the server reads the long first.
        msgCtn.Add(type);
        MsgContent msg = new MsgContent(1210, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //请求领取奴役产出
    public void getSlaveGain(long id, byte type)
    {
        // If 1211 is already recorded for this id, the call returns before
        // HOME_SLAVE_PRODUCE_AWARD is changed or anything is sent.
        if (Home_PlayerDataManage.getInstance().buildingMsgContains(id, 1211))
        {
            return;
        }

        // Set before sending so the value is already in place for whatever reads it once the reply
        // arrives.
        HOME_SLAVE_PRODUCE_AWARD = id;

        List<byte> msgCtn = new List<byte>();
        TypeConversion.LongConversion(msgCtn, id);
        msgCtn.Add(type);

        MsgContent msg = new MsgContent(1211, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);

        Home_PlayerDataManage.getInstance().addBuildingMsgRecord(id, 1211);
    }

    //请求奴隶生产加速
    public void addSlaveProduceSpeed(long id)
    {
        List<byte> msgCtn = new List<byte>();
        TypeConversion.LongConversion(msgCtn, id);
        MsgContent msg = new MsgContent(1212, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //奴隶出逃
    public void releaseSlave(long id)
    {
        List<byte> msgCtn = new List<byte>();
        TypeConversion.LongConversion(msgCtn, id);
        MsgContent msg = new MsgContent(1213, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //请求赎回奴隶
    public void slaveRansom(int type)
    {
        //type = 1,不优先匹配奴隶主，挑战唯一NPC
        if(type == 1)
        {
            // Only type 1 (the NPC challenge) is checked: the current scene must be a town and the
            // player must not be in a team. Other types are sent directly.
            TeleportAndTown teleportAndTown = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
            if (teleportAndTown.town != 1)
            {
                // OpenUI with 10 shows the given text to the player and nothing is sent.
                MyUI_SceneMgr.Instance().OpenUI(10, "副本中无法战斗赎身");
                return;
            }
            if(Team_Mgr.Instance().IsHaveTeam())
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "组队状态下，无法进行挑战");
                return;
            }
        }
        List<byte> msgCtn = new List<byte>();
        msgCtn.Add((byte)type);
        MsgContent msg = new MsgContent(1214, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //请求监狱内可匹配敌对玩家
    public void getPrisonPlayers(byte newGuide)
    {
        List<byte> msgCtn = new List<byte>();
        msgCtn.Add(newGuide);
        MsgContent msg = new MsgContent(1215, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //客户端请求奴役流放地随机匹配可奴役NPC
    public void getPrisonEnemys()
    {
        List<byte> msgCtn = new List<byte>();
        MsgContent msg = new MsgContent(1216, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    public void prisonSlave(long slaveId,long prisionId,string slaveName)
    {
        Person_RoleInfo personInfo = Person_RoleInfo.Instance();
        // checkStatus returns true when the player is in a dungeon, and the request is dropped.
        if (personInfo.checkStatus(PersonStatus.InFuBen, "副本中，无法进行奴役", string.Empty))
        {
            return;
        }
        if(Team_Mgr.Instance().IsHaveTeam())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "组队状态下，无法进行奴役");
            return;
        }
        // Looks up the current player's own slave owner; a player cannot try to enslave the role
        // that currently owns them.
        SlaveOwner owner = Home_PlayerDataManage.getInstance().getSlaveOwner(Person_RoleInfo.Instance().Id);
        if(owner!=null)
        {
            if (owner.ownerId == slaveId)
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "无法奴役奴隶主，请先进行赎身");
                return;
            }
        }
        // The name is stored statically before sending so other code can show it once the request
        // is sent.
        Home_PrisionCtr.slaveName = slaveName;
        List<byte> msgCtn = new List<byte>();

        // The payload holds two longs: the target slave first, then the prison id.
        TypeConversion.LongConversion(msgCtn, slaveId);
        TypeConversion.LongConversion(msgCtn, prisionId);
        MsgContent msg = new MsgContent(1217, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //雇佣兵切换武魂
    public void soldierChangeWuhun(long soldierId)
    {
        if(CGlobal.isHaveSameMsgId(1221))
        {
            return;
        }
        List<byte> msgCtn = new List<byte>();

        TypeConversion.LongConversion(msgCtn, soldierId);
        
        MsgContent msg = new MsgContent(1221, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
        CGlobal.RegisterMsgId(1221);
    }

    //请求雇佣兵研习灵力技能
    public void soldierStudySkill(long soldierId)
    {
        List<byte> msgCtn = new List<byte>();

        TypeConversion.LongConversion(msgCtn, soldierId);
        
        MsgContent msg = new MsgContent(1222, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //请求雇佣兵研习次数
    public void soldierSkillCount(long soldierId)
    {
        List<byte> msgCtn = new List<byte>();

        TypeConversion.LongConversion(msgCtn, soldierId);
        
        MsgContent msg = new MsgContent(1223, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //请求查看佣兵队友信息
    public void InvokeTeamMemberInfo(long Id)
    {
        List<byte> msgCtn = new List<byte>();

        TypeConversion.LongConversion(msgCtn, Id);

        // Unlike the 12xx requests here, this uses message id 103.
        MsgContent msg = new MsgContent(103, msgCtn.Count, msgCtn.ToArray());
        sendServer.SendMessages(msg);
    }

    //雇佣兵升星
    public void soldierStarLevelUp(long merId, int itemId)
    {
        // Uses the same CGlobal guard as addSoldier, keyed on 1225.
        if (CGlobal.isHaveSameMsgId(1225))
        {
            return;
        }

        List<byte> msg = new List<byte>();                                      //定义协议内容

        TypeConversion.LongConversion(msg, merId);                           //雇佣兵id

        TypeConversion.IntConversion(msg, itemId);                           //升星材料的ID
                                                                            
        MsgContent msgContent = new MsgContent(1225, msg.Count, msg.ToArray()); //定义协议消息
        sendServer.SendMessages(msgContent);
        CGlobal.RegisterMsgId(1225);
    }

    //雇佣兵培养喂食
    public void soldierFeedLoyalty(long merId,int itemCount)
    {
        List<byte> msg = new List<byte>();

        TypeConversion.LongConversion(msg, merId);

        // The count is cast to one byte, so it must be within 0–255.
        msg.Add((byte)itemCount);

        MsgContent msgContent = new MsgContent(1226, msg.Count, msg.ToArray());
        sendServer.SendMessages(msgContent);
    }

    //雇佣兵资质变异
    public void soldierZizhiRefresh(long merId, byte useDiamond)
    {
        List<byte> msg = new List<byte>();

        TypeConversion.LongConversion(msg, merId);

        //标识使用钻石刷新
        msg.Add(useDiamond);

        MsgContent msgContent = new MsgContent(1228, msg.Count, msg.ToArray());
        sendServer.SendMessages(msgContent);
    }

    //雇佣兵资质变异确认
    public void soldierZizhiOkCancel(byte select)
    {
        List<byte> msg = new List<byte>();

        // The payload is only the one choice byte; no mercenary id is sent.
        msg.Add(select);

        MsgContent msgContent = new MsgContent(1229, msg.Count, msg.ToArray());
        sendServer.SendMessages(msgContent);
    }

    //雇佣兵购买忠诚度请求
    public void buyLoalty(long merId)
    {
        List<byte> msg = new List<byte>();                                     //定义协议内容

        TypeConversion.LongConversion(msg,merId);

        MsgContent msgContent = new MsgContent(1232, msg.Count, msg.ToArray()); //定义协议消息
        sendServer.SendMessages(msgContent);
    }

    //雇佣兵培养升级资质请求
    public void UpSoldierPotential(long _merId,int _type)
    {
        List<byte> msg = new List<byte>();                                     //定义协议内容

        TypeConversion.LongConversion(msg, _merId);

        // The type is cast to one byte after the mercenary id.
        msg.Add((byte)_type);

        MsgContent msgContent = new MsgContent(1234, msg.Count, msg.ToArray()); //定义协议消息
        sendServer.SendMessages(msgContent);
    }

    //多次招募请求
    public void MultiRecruit()
    {
        List<byte> msg = new List<byte>();                                     //定义协议内容

        // Sends 1235 with an empty payload.
        MsgContent msgContent = new MsgContent(1235, msg.Count, msg.ToArray()); //定义协议消息
        sendServer.SendMessages(msgContent);
    }

}
