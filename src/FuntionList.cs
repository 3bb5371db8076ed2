/**
 * A utility class used to load some default functions.
 */
public class FuntionList 
{
	/// <summary>
	/// This field is shared by every instance and read by each bonus method. Callers set it to the
	/// item being configured before running a script; when it is null, or neither an Item_Equip nor
	/// an Item_Fuwen, the methods change nothing.
	/// </summary>
	public static Item cur_obj;
	
	/// <summary>
	/// Fun_Register exposes each public method here under its own name, so renaming one changes the
	/// name scripts must use. The argument list passed to run must fit this signature of one int.
	/// </summary>
	public void increaseLidaoBonus(int nvalue)
	{
		// Equipment is tried first, and runes only when that cast fails. The value replaces the
		// field rather than adding to it, so two calls with 5 and then 3 leave 3.
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_lidao = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_lidao = nvalue;
		}
	}
	public void increaseYuanqiBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_yuanqi = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_yuanqi = nvalue;
		}
	}
	public void increaseNeiliBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_neili = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_neili = nvalue;
		}
	}
	public void increaseShenfaBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_shenfa = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_shenfa = nvalue;
		}
	}
	public void increaseJinguBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_jingu = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_jingu = nvalue;
		}
	}
	
	/// <summary>
	/// For equipment the value also goes to baseHp; runes keep only add_hp.
	/// </summary>
	public void increaseMaxHpBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null){
				r.add_hp = nvalue;
				r.baseHp = nvalue;
		}else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_hp = nvalue;
		}
	}
	public void increaseMaxMpBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_mp = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_mp = nvalue;
		}
	}
	/// <summary>
	/// Scales whatever add_hp holds at the time, so order matters. After increaseMaxHpBonus(100),
	/// calling this with 2 gives 100 * (1 + 2) = 300, while 0 leaves it unchanged; baseHp is not
	/// scaled.
	/// </summary>
	public void increaseHpBonusRate(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_hp *= 1 + nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_hp *= 1 + nvalue;
		}
	}
	/// <summary>
	/// Applies the same scaling to add_mp: add_mp 50 with nvalue 1 becomes 100.
	/// </summary>
	public void increaseMpBonusRate(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_mp *= 1 + nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_mp *= 1 + nvalue;
		}
	}
	/// <summary>
	/// Equipment also records the value in baseWaigong, which the later rate call leaves alone.
	/// </summary>
	public void increaseAtkBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null){
				r.add_waigong = nvalue;
				r.baseWaigong = nvalue;
		}else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_waigong = nvalue;
		}
	}
	/// <summary>
	/// Unlike the HP and MP rates, this assigns rather than multiplies. It writes the same
	/// add_waigong field as increaseAtkBonus, so whichever runs last sets it.
	/// </summary>
	public void increaseAtkBonusRate(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_waigong = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_waigong = nvalue;
		}
	}
	/// <summary>
	/// Defence follows the attack pattern: equipment also stores baseWaigongFy, and
	/// increaseDefBonusRate overwrites add_waigong_fy.
	/// </summary>
	public void increaseDefBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null){
				r.add_waigong_fy = nvalue;
				r.baseWaigongFy = nvalue;
		}else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_waigong_fy = nvalue;
		}
	}
	public void increaseDefBonusRate(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_waigong_fy = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_waigong_fy = nvalue;
		}
	}
	/// <summary>
	/// The same pair applies to add_neigong and baseNeigong, and the Mdef methods repeat it on the
	/// _fy fields.
	/// </summary>
	public void increaseMatkBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null){
				r.add_neigong = nvalue;
				r.baseNeigong = nvalue;
		}else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_neigong = nvalue;
		}
	}
	public void increaseMatkBonusRate(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_neigong = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_neigong = nvalue;
		}
	}
	public void increaseMdefBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null){
				r.add_neigong_fy = nvalue;
				r.baseNeigongFy = nvalue;
		}else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_neigong_fy = nvalue;
		}
	}
	public void increaseMdefBonusRate(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_neigong_fy = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_neigong_fy = nvalue;
		}
	}
	/// <summary>
	/// Here equipment and runes diverge. Equipment stores the value in baseMingzhong, while runes
	/// use add_hit, which for equipment is written only by increaseHitBonusRate.
	/// </summary>
	public void increaseHitBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.baseMingzhong = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_hit = nvalue;
		}
	}
	public void increaseHitBonusRate(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_hit = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_hit = nvalue;
		}
	}
	/// <summary>
	/// Dodge uses the same split as hit: equipment writes baseDuoshan, runes write add_shanbi.
	/// </summary>
	public void increaseDodgeBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.baseDuoshan = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_shanbi = nvalue;
		}
	}
	public void increaseDodgeBonusRate(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_shanbi = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_shanbi = nvalue;
		}
	}
	/// <summary>
	/// Equipment writes baseBaoji; runes write add_crit.
	/// </summary>
	public void increaseCritBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.baseBaoji = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_crit = nvalue;
		}
	}
	public void increaseCritBonusRate(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_crit = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_crit = nvalue;
		}
	}
	/// <summary>
	/// Equipment writes baseMianBao; runes write add_crit_no.
	/// </summary>
	public void increaseAvoidBonus(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.baseMianBao = nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_crit_no = nvalue;
		}
	}
	/// <summary>
	/// Unlike the hit, dodge and crit rates, this multiplies: add_crit_no 10 with nvalue 1 becomes
	/// 20, on equipment and runes alike.
	/// </summary>
	public void increaseAvoidBonusRate(int nvalue)
	{
		Item_Equip r = cur_obj as Item_Equip;
		if (r != null)
				r.add_crit_no *= 1 + nvalue;
		else
		{
			Item_Fuwen f = cur_obj as Item_Fuwen;
			if (f != null)
				f.add_crit_no *= 1 + nvalue;
		}
	}
	public void increaseVipLv(int nvalue)
	{
	}
	/// <summary>
	/// Invokes the nested script block once each time it is called.
	/// </summary>
	public void testRune(int slotNum, int itemPrototypeId, QlBlock block)
	{
		block.call();
	}
	public void testEquipment(int equipmentPosition, int itemPrototypeId, QlBlock block)
	{
		block.call();
	}
	public void dropRuledItem(params int[] values) 
	{
	}
	public void attachBuff(int itemPrototypeId, int keepMinutes) {
	}
	public void sendAnnouncement(params int[] values) 
	{
	}
	
	public void testRoleBuff(int itemPrototypeId, QlBlock block) 
	{
	}
	
	public void testNotExistRoleBuff(int id, QlBlock block) 
	{
	}
	
	public void setVipLevel(int level) 
	{
	}
}
