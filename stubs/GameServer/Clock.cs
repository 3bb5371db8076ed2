// Stand-in for the game server (not rebuilt): its own clock and the events it runs by it, told to
// everyone in chat (902): the world boss (npcType 6101, 龙王) that comes to the main city for a while
// and is fought there, and the day change that settles BattleTop.
using System;
using System.Collections.Generic;

public partial class GameServer
{
    public const int BossNpcId = 6101;
    // The boss comes BossAfterSeconds after the stand-in starts, then every BossEverySeconds, and
    // stays BossSeconds unless it falls before.
    public int BossAfterSeconds = 30;
    public int BossEverySeconds = 600;
    public int BossSeconds = 300;
    // The stand-in's day: the clock settles BattleTop when it finds a new one.
    public DateTime Day = DateTime.Today;

    System.Threading.Timer clock;
    long clockStart;
    int bossRuns;
    // roles the boss beat in a fight the client has not played to its end yet (425)
    HashSet<RoleState> bossBeaten = new HashSet<RoleState>();

    partial void RegisterClock()
    {
        handlers[425] = BattleEnd;
    }

    void StartClock()
    {
        clockStart = NowMillis();
        clock = new System.Threading.Timer(delegate { Tick(); }, null, 1000, 1000);
    }

    void StopClock()
    {
        if (clock != null)
        {
            clock.Dispose();
            clock = null;
        }
    }

    // once a second
    void Tick()
    {
        lock (stateLock)
        {
            if (DateTime.Today != Day)
            {
                Day = DateTime.Today;
                SettleBattleTop();
                ChatBroadcast(2, "战神榜今日排名已结算，可领取排名奖励");
            }
            long now = NowMillis();
            if (bossHp > 0 && now >= bossEnd)
            {
                EndWorldBoss();
                ChatBroadcast(2, "龙王离开了清河镇");
            }
            else if (bossHp == 0 && now >= clockStart + BossAfterSeconds * 1000L + bossRuns * (long)BossEverySeconds * 1000L)
            {
                bossRuns++;
                StartWorldBoss(RoleState.MainCitySceneId, BossNpcId, monsterStats[BossNpcId][0], BossSeconds);
                ChatBroadcast(2, "龙王出现在清河镇，各路英雄速去讨伐！");
            }
        }
    }

    // A tap on the boss: its fight (401, type 6), the role and the mercenaries of its formation
    // against it. The health they take off is the boss's (1904); a role it beats is dead once the
    // client has played the fight.
    void BossFight(Session session, int npcId, RoleState role)
    {
        List<BattleUnit> self = RoleSide(role);
        BattleUnit boss = new BattleUnit();
        boss.Type = 1;
        boss.Id = bossNpc;
        boss.Pos = 5;
        boss.Hp = bossHp;
        boss.MaxHp = bossMaxHp;
        boss.Attack = monsterStats[bossNpc][1];
        boss.Defence = monsterStats[bossNpc][2];
        List<BattleUnit> other = new List<BattleUnit>();
        other.Add(boss);
        BattleScript battle = new BattleScript(self, other);
        session.Reply(1801, new PacketWriter().Int(npcId).Byte(0), "ok (the boss's fight, " + (battle.SelfWins ? "won" : "lost") + ")");
        session.Push(401, battle.Write(6, 255, null));
        if (!battle.SelfWins)
        {
            bossBeaten.Add(role);
        }
        HitWorldBoss(role, battle.OtherLost);
    }

    //425 (empty): the client played a fight of the dragon-boat war or of the boss (types 5, 6) to its
    // end; a role the boss beat in it is dead now (122) and offered the revive (1801, JSON type 7)
    void BattleEnd(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null || !bossBeaten.Remove(role) || bossHp == 0)
        {
            Log("425 -> no reply");
            return;
        }
        KillByBoss(role);
        session.Push(1801, new PacketWriter().Int(bossNpc).Byte(1).String(BossReliveOffer));
    }
}
