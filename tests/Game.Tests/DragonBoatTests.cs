using UnityEngine;
using Xunit;

// P. Dragon-boat war (夺龙舟): touching another player in the fighting area starts the fight (423);
// the server stand-in answers with the battle (401, type 5) and the score, fight and win/fail pushes.
[Collection("Game")]
public class DragonBoatTests
{
    [Fact(Skip = "hM unfinished: see the report")]
    public void TouchingARivalFightsAndScores()
    {
        GameHarness.EnterMainCity("龙舟手");
        using (OtherPlayer rival = new OtherPlayer("对手"))
        {
            // the rival as the scene shows another player: tagged OtherPlayer, with its id
            GameObject rivalObj = new GameObject("Rival");
            rivalObj.tag = "OtherPlayer";
            BoxCollider rivalCollider = rivalObj.AddComponent<BoxCollider>();
            rivalObj.AddComponent<Player>().SetId(rival.Id);
            GameObject me = GameObject.FindWithTag("Player");
            me.AddComponent<Battle_FightBuff>().SendMessage("OnTriggerEnter", rivalCollider);

            Assert.True(GameHarness.RunUntil(delegate { return Person_RoleInfo.Instance().dldTotalScore == 10; }, 500));
            Assert.Equal(5, Battle_Ctr.Instance().battleType);
            Assert.Equal(10, Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id).curRoundScore);
            PacketReader counts = rival.WaitFor(424);
            Assert.Equal(2, counts.ReadByte());
            Assert.Equal(Person_RoleInfo.Instance().Id, counts.ReadLong());
            counts.ReadString();
            counts.ReadShort();
            Assert.Equal(1, counts.ReadInt());
        }
    }
}
