/// <summary>
/// Scene json type (JsonBase.type) of the dragon boat boss scene: 6, the timed revive json that
/// DLDFailUI shows.
/// </summary>
public enum DLD_SCENE_TYPE
{
    DLD_SCENE_BOSS = 6,
}
