/*
 * Sends activity requests to the server; the login reward claim is a packet with its id and an
 * empty payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Activity_SendMessageHandler {

    private Server sendServer = Server.Instance();

	public Activity_SendMessageHandler() {
	}
    // 获取登录奖励
    public void GetLoginReward() {
        List<byte> lList = new List<byte>();

        MsgContent msg = new MsgContent((int)CTOS_PACKET_ID.CTOS_ACTIVITY_REWARD, lList.Count, lList.ToArray());
        sendServer.SendMessages(msg);
    }
}
