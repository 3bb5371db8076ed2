/// <summary>
/// What a bag grid group (Bag_Generic_Data.Type, set on the scene object) shows.
/// </summary>
public enum TYPE
{
    BAG_EQUIP = 0,          //装备
    BAG_FASHION = 1,        //装备与符文
    BAG_GEM = 2,            //背包内装备与符文
    BAG_EQUIP_DOWN = 3,     //身上装备
    BAG_STRENGTH = 4,       //强化道具
    BAG_COMPOSITE = 5,      //合成道具
    BAG_EQUIP_COMPOSE = 6,  //装备合成
    BAG_REFINE = 7,         //装备重铸
    BAG_TASK = 8,           //道具
    BAG_TEMP = 9,           //临时背包
}
