/*
 * Lazily created singleton that holds team flags and the chosen formation index and position, each
 * reached only through plain getters and setters with no validation. The private constructor
 * leaves Instance() as the only way to obtain it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Team_Manager
{
    public List<Team_Number> teamNumbers = new List<Team_Number>();
    /// <summary>
    /// Both formation values start at 1, so the first formation and slot are reported until a
    /// setter runs.
    /// </summary>
    private int matrixIndex = 1;
    private int matrixPosition = 1;

    private bool hasTeam;
    private bool isLeader;
    private Team_Manager()
    {      
    }
    private static Team_Manager teamManager;
    public static Team_Manager Instance()
    {
        if (teamManager == null)
            teamManager = new Team_Manager();
        return teamManager;
    }

    /// <summary>
    ///  判断是否有队伍
    /// </summary>
    /// <returns></returns>
    public bool GetHasTeam()
    {
        return hasTeam;
    }
    public void SetHasTeam(bool value)
    {
        hasTeam = value;
    }
    /// <summary>
    /// 判断是否是队长
    /// </summary>
    /// <returns></returns>
    public bool GetIsTeamLeader()
    {
        return isLeader;
    }
    public void SetIsTeamLeader(bool value)
    {
        isLeader = value;
    }
    public int GetMatrixIndex()
    {
        return matrixIndex;
    }
    public void SetMatrixIndex(int index)
    {
        matrixIndex = index;
    }
    public int GetMatrixPosition()
    {
        return matrixPosition;
    }
    public void SetMatrixPosition(int position)
    {
        matrixPosition = position;
    }



}
