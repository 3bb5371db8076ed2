/*
 * Builds and sends the client requests that the ranking-battle reply handler answers. Each method
 * packs its arguments into a byte list and wraps it in a MsgContent with the request id and
 * payload length. It then passes that to the Server captured when the handler is created. Requests
 * that take no arguments send an empty payload.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTop_SendMessageHandler
{
    /// <summary>
    /// Resolved once when the handler is constructed and reused for every send.
    /// </summary>
    private Server sendServer = Server.Instance();
    /********************战神榜逻辑********************/

    #region 战神榜逻辑
    /// <summary>
    ///获取战神榜排名数据
    /// </summary>
    /// <param name="pageIndex">页码(0,1,2)</param>
    public void getBattleTopRankData(byte pageIndex)
    {
        List<byte> byteMsg = new List<byte>();
        // The page index goes out as a single raw byte with no conversion.
        byteMsg.Add(pageIndex);
        MsgContent msg = new MsgContent((int)c2s_message_id.FETCH_BATTLE_TOP_ROLE, byteMsg.Count, byteMsg.ToArray());
        sendServer.SendMessages(msg);
    }
    //获得可挑战玩家数据
    public void getCanBattlePlayerData()
    {
        List<byte> byteMsg = new List<byte>();
        // Empty payload, so the length passed is 0.
        MsgContent msg = new MsgContent((int)c2s_message_id.FETCH_BATTLE_TOP_CAN_BATTLE, byteMsg.Count, byteMsg.ToArray());
        sendServer.SendMessages(msg);
    }
    //开始战斗
    public void battleTopStartBattle(short ranking, long roleId)
    {
        List<byte> byteMsg = new List<byte>();
        // Rank is packed before the role id; inquiryRankPlayerInfo uses the same two-field layout.
        TypeConversion.ShortConversion(byteMsg, ranking);
        TypeConversion.LongConversion(byteMsg, roleId);
        MsgContent msg = new MsgContent((int)c2s_message_id.START_BATTLE_TOP_BATTLE, byteMsg.Count, byteMsg.ToArray());
        sendServer.SendMessages(msg);
    }
    /// <summary>
    /// 查询排名玩家信息
    /// </summary>
    /// <param name="ranking">玩家排名</param>
    /// <param name="roldId">玩家ID</param>
    public void inquiryRankPlayerInfo(short ranking, long roldId)
    {
        List<byte> byteMsg = new List<byte>();
        TypeConversion.ShortConversion(byteMsg, ranking);
        TypeConversion.LongConversion(byteMsg, roldId);
        MsgContent msg = new MsgContent((int)c2s_message_id.INQUIR_RANK_PLAYER_INFO, byteMsg.Count, byteMsg.ToArray());
        sendServer.SendMessages(msg);
    }
    /// <summary>
    /// 领取连胜次数奖励
    /// </summary>
    public void getContinueWinEncourage()
    {
        List<byte> byteMsg = new List<byte>();
        MsgContent msg = new MsgContent((int)c2s_message_id.BATTLETOP_FETCH_WIN_ENCOURAGE, byteMsg.Count, byteMsg.ToArray());
        sendServer.SendMessages(msg);
    }
    /// <summary>
    /// 领取每日排名奖励
    /// </summary>
    public void getRankEncourage()
    {
        List<byte> byteMsg = new List<byte>();
        MsgContent msg = new MsgContent((int)c2s_message_id.BATTLETOP_FETCH_RANK_ENCOURAGE, byteMsg.Count, byteMsg.ToArray());
        sendServer.SendMessages(msg);
    }
    /// <summary>
    /// 加速冷却时间
    /// </summary>
    public void battleTopReduceTime()
    {
        List<byte> byteMsg = new List<byte>();
        MsgContent msg = new MsgContent((int)c2s_message_id.BATTLETOP_CLEAR_CD, byteMsg.Count, byteMsg.ToArray());
        sendServer.SendMessages(msg);
    }

    #endregion

}
