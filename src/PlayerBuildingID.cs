/// <summary>
/// Fixed building keys for pending-message records; 灵修殿 uses CGlobal.SKILL_MSG (-500), the key
/// Skill_AcceptMessage clears.
/// </summary>
public enum PlayerBuildingID
{
    LINGXIUDIAN = CGlobal.SKILL_MSG,
}
