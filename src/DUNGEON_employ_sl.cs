/// <summary>
/// Dungeon entry codes set by PrototypeManage: 0 can enter, 1 level too low, 2 too little energy;
/// energy-free scenes 3 level too low, 4 done today, 5 can enter.
/// </summary>
public enum DUNGEON_employ_sl
{
    ENTER_STATE_OK = 0,
    LEVEL_NOT_ENOUGH = 1,
    INSUFFICIEN_ENERGY = 2,
    COMMON_UNOPEN = 3,
    REPATEDLY = 4,
}
