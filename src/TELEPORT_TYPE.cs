/// <summary>
/// Teleport table type: 0 normal scene, 1 (party) dungeon.
/// </summary>
public enum TELEPORT_TYPE
{
    TELEPORT_TYPE_NORMAL = 0,
    TELEPORT_TYPE_DUNGEON_PARTY = 1,
}
