/// <summary>
/// Item that carries fifteen possible attribute bonuses, each left at CGlobal.QJ_NONE when unset.
/// GetValue and GetTypeName scan the bonuses in a fixed priority order and report the first one
/// that is set: GetValue returns its amount and records a code in type, and GetTypeName returns a
/// display label. SetValue copies all bonuses from another Item_Fuwen.
/// </summary>
public class Item_Fuwen : Item
{
    public int quality = CGlobal.QJ_NONE;
    public int LevelRe = CGlobal.QJ_NONE;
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
    /// Written by GetValue with a code from 1 to 15, the same range that Item.GetPropertyName turns
    /// into text. Unchanged when no bonus is set.
    /// </summary>
    public int type = CGlobal.QJ_NONE;
    
    public int GetValue()
    {
        // Attack and defence bonuses are checked before base stats, so an item with both
        // add_waigong and add_lidao set reports only add_waigong, with type 8.
        if (add_waigong != CGlobal.QJ_NONE)
        {
			type = 8;
            return add_waigong;
        }
        else if (add_neigong != CGlobal.QJ_NONE)
        {
			type = 10;
            return add_neigong;
        }
        else if (add_waigong_fy != CGlobal.QJ_NONE)
        {
			type = 9;
            return add_waigong_fy;
        }
        else if (add_neigong_fy != CGlobal.QJ_NONE)
        {
			type = 11;
            return add_neigong_fy;
        }
        else if (add_lidao != CGlobal.QJ_NONE)
        {
			type = 1;
            return add_lidao;
        }
        else if (add_yuanqi != CGlobal.QJ_NONE)
        {
            type = 2;
            return add_yuanqi;
        }
        else if (add_neili != CGlobal.QJ_NONE)
        {
			type = 3;
            return add_neili;
        }
		
		else if (add_shenfa != CGlobal.QJ_NONE)
        {
			type = 4;
            return add_shenfa;
        }
        else if (add_jingu != CGlobal.QJ_NONE)
        {
			type = 5;
            return add_jingu;
        }
        else if (add_hp != CGlobal.QJ_NONE)
        {
			type = 6;
            return add_hp;
        }
		else if (add_mp != CGlobal.QJ_NONE)
		{
			type = 7;
			return add_mp;
		}
		else if (add_crit != CGlobal.QJ_NONE)
        {
			type = 12;
            return add_crit;
        }
        else if (add_crit_no != CGlobal.QJ_NONE)
        {
			// The codes of GetShuxingString: 13 is 免暴, 14 is 闪避.
			type = 13;
            return add_crit_no;
        }
        else if (add_shanbi != CGlobal.QJ_NONE)
        {
			type = 14;
            return add_shanbi;
        }
		else if (add_hit != CGlobal.QJ_NONE)
        {
			type = 15;
            return add_hit;
        }
		
        // No bonus is set: type keeps its previous value, and the QJ_NONE returned tells callers
        // there is nothing to show.
        return CGlobal.QJ_NONE;
    }

    public void SetValue(Item item)
    {
        // A non-Item_Fuwen argument, or null, makes the cast yield null, so nothing is copied.
        Item_Fuwen itemequip = item as Item_Fuwen;
        if (itemequip != null)
        {
            // Only the add_ fields are copied. quality, LevelRe and type keep their values, and
            // type is rewritten on the next GetValue call.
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
        }
    }

    public string GetTypeName()
    {
        // Checks the same leading fields in the same order as GetValue and stops at the first one
        // set. Returns string.Empty when none of the checked fields is set.
        if (add_waigong != CGlobal.QJ_NONE)
        {
            return "外功攻击";
        }
        else if (add_neigong != CGlobal.QJ_NONE)
        {
            return "内功攻击";
        }
        else if (add_waigong_fy != CGlobal.QJ_NONE)
        {
            return "外功防御";
        }
        else if (add_neigong_fy != CGlobal.QJ_NONE)
        {
            return "内功防御";
        }
        else if (add_lidao != CGlobal.QJ_NONE)
        {
            return "力道";
        }
        else if (add_yuanqi != CGlobal.QJ_NONE)
        {
            return "元气";
        }
        else if (add_neili != CGlobal.QJ_NONE)
        {
            return "内力";
        }

        else if (add_shenfa != CGlobal.QJ_NONE)
        {
            return "身法";
        }
        else if (add_jingu != CGlobal.QJ_NONE)
        {
            return "筋骨";
        }
        else if (add_hp != CGlobal.QJ_NONE)
        {
            return "气血";
        }
        else if (add_crit != CGlobal.QJ_NONE)
        {
            return "暴击值";
        }
        else if (add_crit_no != CGlobal.QJ_NONE)
        {
            return "免爆值";
        }
        else if (add_shanbi != CGlobal.QJ_NONE)
        {
            return "闪避值";
        }
        else if (add_hit != CGlobal.QJ_NONE)
        {
            return "命中值";
        }
        return string.Empty;
    }
}
