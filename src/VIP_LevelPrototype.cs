/// <summary>
/// Data for one VIP level: the level and the amount needed to reach the next level.
/// </summary>
public class VIP_LevelPrototype
{
    public int vipLevel;
    public int nextLevelNeedMonkey;
}
