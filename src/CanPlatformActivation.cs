/// <summary>
/// Value PlateformConnect resets Skill_Slot.maxlevel to: its initial 2.
/// </summary>
public enum CanPlatformActivation
{
    normal = 2,
}
