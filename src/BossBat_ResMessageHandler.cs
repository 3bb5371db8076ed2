/*
 * Listens to every message batch from Server and turns the four boss battle message types into
 * calls on BossBatBloodUI and BossBatRankUI. Each handler loads its payload into the shared
 * ReadData reader and reads fields in a fixed order, so the reads must match the server's layout
 * field by field.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossBat_ResMessageHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Subscribed here and removed in OnDestroy; removing a new delegate works because
        // delegates compare by target and method.
        Server.Instance().OnRev += new Server.RevMsg(OnRevMsg);
	}

    void OnRevMsg(Msg msg)
    {
        // One batch can hold several contents, and ids not handled here are ignored.
        for (int i = 0; i < msg.Msg_Count; i++)
        {
            switch (msg.msg_content[i].Msg_Id)
            {
                case (int)GameMessageType.E_MSG_TYPE_BOSS_APPEAR:
                    BossAppear(msg.msg_content[i].Msg_Content);
                    break;
                case (int)GameMessageType.E_MSG_TYPE_BOSS_DISAPPEAR:
                    BossDisappear(msg.msg_content[i].Msg_Content);
                    break;
                case (int)GameMessageType.E_MSG_TYPE_BOSS_RANK:
                    BossRank(msg.msg_content[i].Msg_Content);
                    break;
                case (int)GameMessageType.E_MSG_TYPE_BOSS_BLOOD:
                    BossBloodChange(msg.msg_content[i].Msg_Content);
                    break;
            }
        }
    }

    void OnDestroy ()
    {
        if (null != Server.Instance())
        {
            Server.Instance().OnRev -= new Server.RevMsg(OnRevMsg);
        }
    }

    void BossAppear (byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int sceneId = ReadData.Singleton().ReadInt();
        int bossId = ReadData.Singleton().ReadInt();
        int curHp = ReadData.Singleton().ReadInt();
        int totalHp = ReadData.Singleton().ReadInt();
        long endTime = ReadData.Singleton().ReadLong();

        int[] cutime = TimeControl.CaculateLeftTime(TimeControl.SwitchServerTime(endTime));
        // The four parts are weighted as days, hours, minutes and seconds: 0, 1, 2, 3 gives 3723
        // seconds.
        int remainTime = cutime[0] * 86400 + cutime[1] * 3600 + cutime[2] * 60 + cutime[3]; 
        BossBatBloodUI.OpenBossBloodUI(remainTime, totalHp, curHp, sceneId, bossId);
    }

    void BossDisappear (byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int sceneId = ReadData.Singleton().ReadInt();

        BossBatBloodUI.CloseBossBloodUI();
    }

    void BossRank(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int selfRank = ReadData.Singleton().ReadInt();
        int selfDamage = ReadData.Singleton().ReadInt();
        int rankPlayerCount = ReadData.Singleton().ReadInt();
        List<BossRankPlayer> players = new List<BossRankPlayer>();
        // Each player record is its rank, role id as a long, name, then damage.
        for (int i = 0; i < rankPlayerCount; i++)
        {
            BossRankPlayer bp = new BossRankPlayer();
            bp.rank = ReadData.Singleton().ReadInt();
            bp.roleId = ReadData.Singleton().ReadLong();
            bp.name = ReadData.Singleton().ReadString();
            bp.damage = ReadData.Singleton().ReadInt();
            players.Add(bp);
        }

        // The ranking is dropped if no ranking window is open.
        if (BossBatRankUI.Instance())
        {
            BossBatRankUI.Instance().ShowSelfInfor(selfRank, selfDamage);
            BossBatRankUI.Instance().CreateRankOpponents(players);
        }
    }

    void BossBloodChange (byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int sceneId = ReadData.Singleton().ReadInt();
        int curHp = ReadData.Singleton().ReadInt();

        if(BossBatBloodUI.Instance())
        {
            BossBatBloodUI.Instance().ChangeBlood(curHp);
        }
    }
}
