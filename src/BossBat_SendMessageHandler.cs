/*
 * Sends a boss ranking request whose body is a single byte holding the page number; the Server is
 * taken when the handler is constructed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossBat_SendMessageHandler {
    private Server sendServer = Server.Instance();
	
	public BossBat_SendMessageHandler () {
	}

    public void GetBossBatRank (byte pageIndex)
    {
        List<byte> userdata = new List<byte>();
        userdata.Add(pageIndex);
        MsgContent msg = new MsgContent((int)GameMessageType.E_MSG_TYPE_C_BOSS_GETRANK, userdata.Count, userdata.ToArray());
        sendServer.SendMessages(msg);
    }
}
