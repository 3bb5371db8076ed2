/// <summary>
/// Teleport table values: town 1 is a town; type 1 normal dungeon, 2 hero dungeon.
/// </summary>
public enum ETeleport_Condition
{
    QJ_TOWN = 1,
    QJ_DUPLICATE = 1,
    DUPLICATE_HERO = 2,
}
