/*
 * Holds one equipment item's data on top of Item: worn slot, level requirement, allowed camps,
 * strengthen count, bonus and base stats, Achattri entries and Fuwen entries. It also builds the
 * text shown for them. Stat fields start at CGlobal.QJ_NONE, which GetBaseAttrList reads as "not
 * present". GetBaseAttrList turns the present base stats into codes 1 to 9. GetBaseAttrStr and
 * GetAppendAttrStr lay entries out in rows of _inv.
 */
using System.Collections.Generic;

public class Item_Equip : Item
{
    /// <summary>
    /// Worn slot the item goes to; Bag_Grid.OnDrop reads it to find the item currently worn there.
    /// </summary>
    public int EquipSlot = -CGlobal.QJ_NONE;
    public int EquipLevel = CGlobal.QJ_NONE;
    /// <summary>
    /// Compared with the player's level in Bag_Grid.OnDrop, where a higher value refuses the equip.
    /// </summary>
    public int EquipLevel_Re = CGlobal.QJ_NONE;
    /// <summary>
    /// Camp list that Bag_Grid.OnDrop tests with a substring Contains on the camp number's text.
    /// </summary>
    public string clamp = "";
    public byte equipStrengthTimes = 0;
    //以下为服务器数据
    public int add_lidao = CGlobal.QJ_NONE;
    public int add_yuanqi = CGlobal.QJ_NONE;
    public int add_neili = CGlobal.QJ_NONE;
	public int add_shenfa = CGlobal.QJ_NONE;
	public int add_jingu = CGlobal.QJ_NONE;

	public int add_hp = CGlobal.QJ_NONE;
	
	public int add_mp = CGlobal.QJ_NONE;
	
	public int add_waigong = CGlobal.QJ_NONE;
	
	public int add_waigong_fy = CGlobal.QJ_NONE;
	
	public int add_neigong = CGlobal.QJ_NONE;
	
	public int add_neigong_fy = CGlobal.QJ_NONE;
	
	public int add_crit = CGlobal.QJ_NONE;
	
	public int add_crit_no = CGlobal.QJ_NONE;
	
	public int add_shanbi = CGlobal.QJ_NONE;
	
	public int add_hit = CGlobal.QJ_NONE;
	/// <summary>
	/// 基础属性
	/// </summary>
	public int baseWaigong = CGlobal.QJ_NONE;
	
	public int baseWaigongFy = CGlobal.QJ_NONE;
	
	public int baseNeigong = CGlobal.QJ_NONE;
	
	public int baseNeigongFy = CGlobal.QJ_NONE;
	
	public int baseHp = CGlobal.QJ_NONE;

    public int baseDuoshan = CGlobal.QJ_NONE;

    public int baseMingzhong = CGlobal.QJ_NONE;

    public int baseBaoji = CGlobal.QJ_NONE;

    public int baseMianBao = CGlobal.QJ_NONE;

    /// <summary>
    /// Each entry's type is turned into a label by GetShuxingString, and its nvalue is printed
    /// after it.
    /// </summary>
    public List<Achattri> ach_attris = new List<Achattri>();


    public List<Fuwen> fuwens = new List<Fuwen>();

    /// <summary>
    /// Copies only the add_ and base stat fields, and only when item is an Item_Equip; any other
    /// item changes nothing. Slot, levels, clamp, strengthen count and both lists stay as they
    /// were.
    /// </summary>
    public void SetValue(Item item)
    {
        Item_Equip itemequip = item as Item_Equip;
        if (itemequip != null)
        {
            add_lidao = itemequip.add_lidao;
            add_yuanqi = itemequip.add_yuanqi;
            add_neili = itemequip.add_neili;
			add_shenfa = itemequip.add_shenfa;
			add_jingu = itemequip.add_jingu;
			add_hp = itemequip.add_hp;
			add_mp = itemequip.add_mp;
			add_waigong = itemequip.add_waigong;
			add_waigong_fy = itemequip.add_waigong_fy;
			add_neigong = itemequip.add_neigong;
			add_neigong_fy = itemequip.add_neigong_fy;
			add_crit = itemequip.add_crit;
			add_crit_no = itemequip.add_crit_no;
			add_shanbi = itemequip.add_shanbi;
			add_hit = itemequip.add_hit;
			
			baseWaigong = itemequip.baseWaigong;
			baseWaigongFy = itemequip.baseWaigongFy;
			baseNeigong = itemequip.baseNeigong;
			baseNeigongFy = itemequip.baseNeigongFy;
			baseBaoji = itemequip.baseBaoji;
			baseMianBao = itemequip.baseMianBao;
            baseDuoshan = itemequip.baseDuoshan;
            baseMingzhong = itemequip.baseMingzhong;
            baseHp = itemequip.baseHp;
        }
    }

    /// <summary>
    /// Codes are added in a fixed order and match the GetBaseAttrStr switch. If only baseWaigong
    /// and baseHp are set, the result is [1, 5].
    /// </summary>
    public List<int> GetBaseAttrList()
    {
        List<int> propertyList = new List<int>();
        if (baseWaigong != CGlobal.QJ_NONE)
        {
            propertyList.Add(1);
        }
        if (baseWaigongFy != CGlobal.QJ_NONE)
        {
            propertyList.Add(2);
        }
        if (baseNeigong != CGlobal.QJ_NONE)
        {
            propertyList.Add(3);
        }
        if (baseNeigongFy != CGlobal.QJ_NONE)
        {
            propertyList.Add(4);
        }
        if (baseHp != CGlobal.QJ_NONE)
        {
            propertyList.Add(5);
        }
        if (baseDuoshan != CGlobal.QJ_NONE)
        {
            propertyList.Add(6);
        }
        if (baseMingzhong != CGlobal.QJ_NONE)
        {
            propertyList.Add(7);
        }
        if (baseBaoji != CGlobal.QJ_NONE)
        {
            propertyList.Add(8);
        }
        if (baseMianBao != CGlobal.QJ_NONE)
        {
            propertyList.Add(9);
        }

        return propertyList;

    }
    public string GetBaseAttrStr(int _inv)
    {
        List<int> propertyList = GetBaseAttrList();
        string str = string.Empty;
        for (int i = 0; i < propertyList.Count;i++ )
        {
            string fengexu = string.Empty;
            // The first entry has no separator, every _inv-th entry after it starts a new line,
            // and the others are joined by two spaces. With _inv 2 and codes [1, 5, 8] the layout
            // is "A  B\nC". _inv must be positive, because 0 throws DivideByZeroException on a
            // non-empty list; an empty list returns an empty string.
            if (i % _inv == 0 && i != 0)
            {
                fengexu = "\n";
            }
            else if (i % _inv != 0)
            {
                fengexu = "  ";
            }
            switch (propertyList[i])
            {
                case 1:
                    str += fengexu + "外功攻击:" + baseWaigong;
                    break;
                case 2:
                    str += fengexu + "外功防御:" + baseWaigongFy;
                    break;
                case 3:
                    str += fengexu + "内功攻击:" + baseNeigong;
                    break;
                case 4:
                    str += fengexu + "内功防御:" + baseNeigongFy;
                    break;
                case 5:
                    str += fengexu + "气血:" + baseHp;
                    break;
                case 6:
                    str += fengexu + "闪避:" + baseDuoshan;
                    break;
                case 7:
                    str += fengexu + "命中:" + baseMingzhong;
                    break;
                case 8:
                    str += fengexu + "暴击:" + baseBaoji;
                    break;
                case 9:
                    str += fengexu + "免暴:" + baseMianBao;
                    break;
                default:
                    break;
            }
        }
        return str;
    }

    /// <summary>
    /// Same row layout over ach_attris; an unknown type has an empty label, so the entry reads
    /// ":value".
    /// </summary>
    public string GetAppendAttrStr(int _inv)
    {
        string str = string.Empty;
        for (int i = 0; i < ach_attris.Count;i++ )
        {
            string fengexu = string.Empty;
            if (i % _inv == 0 && i != 0)
            {
                fengexu = "\n";
            }
            else if (i % _inv != 0)
            {
                fengexu = "  ";
            }
            Achattri item = ach_attris[i];
            str += fengexu + GetShuxingString(item.type) + ":" + item.nvalue ;
        }
        return str;
    }
    /// <summary>
    /// Covers codes 1 to 15 and returns empty for anything else; the numbering differs from the
    /// GetBaseAttrList codes.
    /// </summary>
    public string GetShuxingString(int type)
    {
        switch (type)
        {
            case 1:
                return "力道";
            case 2:
                return "元气";
            case 3:
                return "内力";
            case 4:
                return "身法";
            case 5:
                return "筋骨";
            case 6:
                return "气血";
            case 7:
                return "精力";
            case 8:
                return "外攻";
            case 9:
                return "外防";
            case 10:
                return "内攻";
            case 11:
                return "内防";
            case 12:
                return "暴击";
            case 13:
                return "免暴";
            case 14:
                return "闪避";
            case 15:
                return "命中";
            default:
                return string.Empty;
        }
    }
}
