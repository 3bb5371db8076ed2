/// <summary>
/// UI id of the activity window holding the staging diamond award (BigPur_UIShow); the same
/// window RepeatPur_UIShow closes.
/// </summary>
public enum ActivityType
{
    DiamondStagingActivity = 78,
}
