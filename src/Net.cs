/// <summary>
/// Message ids Battle_Ctr names through Net.NetMsg.
/// </summary>
public class Net
{
    public enum NetMsg
    {
        // Sent empty when a dragon-boat (type 5) or type 6 battle ends. Not in MsgId.cs: 425 is unused.
        MSG_C2S_DungeonMazeBattleEnd = 425,
    }
}
