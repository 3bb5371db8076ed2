/*
 * Plain team member record, built either from a server message or from individual values. The
 * message constructor reads role ID, name, camp, level and the leader flag, in that order, from
 * the shared ReadData reader, and leaves teamID and the formation fields at zero.
 */
using UnityEngine;


public class Team_Number
{
    public long teamID;
    public long roleID;
    public string name;
    public byte camp;
    public short level;
    public byte isLeader;
    public byte formation;

    /// <summary>
    /// 显示顺序
    /// </summary>
    public byte formationIndex;
    public Team_Number(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        roleID = ReadData.Singleton().ReadLong();
        name = ReadData.Singleton().ReadString();
        camp = ReadData.Singleton().ReadByte();
        level = ReadData.Singleton().ReadShort();
        isLeader = ReadData.Singleton().ReadByte();

    }
    public Team_Number(long teamId, long playerID, string playerName,byte playerCamp, short playerLevel,byte leader,byte matrixID,byte matrixPosition)
    {
        teamID = teamId;
        roleID = playerID;
        name = playerName;
        camp = playerCamp;
        level = playerLevel;
        isLeader = leader;
       
        formation = matrixID;
        formationIndex = matrixPosition;

    }
}
