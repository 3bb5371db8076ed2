/// <summary>
/// Team kind compared with TeamControl.teamType: a party team.
/// </summary>
public class TEAM_TYPE
{
    public const TeamControl.TeamType TEAM = TeamControl.TeamType.PartyType;
}
