/// <summary>
/// Stat setters that write onto the static cur_obj when it is an Item_Equip or an Item_Fuwen, plus
/// methods that take script-style QlBlock arguments. Most setters assign nvalue to the matching
/// add_ field rather than adding to it. increaseHpBonusRate, increaseMpBonusRate and
/// increaseAvoidBonusRate instead multiply the field by 1 + nvalue. When cur_obj is null or some
/// other Item type, a setter changes nothing.
/// </summary>
public class FuntionListNext
{
    /// <summary>
    /// Static, so one target is shared by every instance and every caller; it has to be assigned
    /// before a setter call for that call to have any effect.
    /// </summary>
    public static Item cur_obj;

    /// <summary>
    /// Overwrites add_lidao instead of adding to it, so calls with 5 and then 3 leave 3. Item_Equip
    /// is tested first, and the else-if branch runs only for Item_Fuwen.
    /// </summary>
    public  void increaseLidaoBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_lidao = nvalue; }
        else if (cur_obj is Item_Fuwen) 
        {
            (cur_obj as Item_Fuwen).add_lidao = nvalue; 
        }
    }

    public void increaseYuanqiBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_yuanqi = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_yuanqi = nvalue;
        }
    }

    public void increaseNeiliBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_neili = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_neili = nvalue;
        }
    }

    public void increaseShenfaBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_shenfa = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_shenfa = nvalue;
        }
    }

    public void increaseJinguBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_jingu = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_jingu = nvalue;
        }
    }

    public void increaseMaxHpBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_hp = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_hp = nvalue;
        }
    }

    public void increaseMaxMpBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_mp = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_mp = nvalue;
        }
    }

    public void increaseHpBonusRate(int nvalue)
    {
        // Scales whatever add_hp already holds: add_hp 100 with nvalue 1 becomes 200, nvalue 0
        // leaves it unchanged, and nvalue -1 sets it to 0. Order matters: calling
        // increaseMaxHpBonus afterwards overwrites the scaled value.
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_hp *= (1+nvalue); }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_hp *= (1 + nvalue);
        }
    }

    public void increaseMpBonusRate(int nvalue)
    {
        // Same scaling as increaseHpBonusRate, applied to add_mp; for example add_mp 40 with
        // nvalue 2 gives 120.
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_mp *= (1 + nvalue); }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_mp *= (1 + nvalue);
        }
    }
    
    public void increaseAtkBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_waigong = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_waigong = nvalue;
        }
    }

    public void increaseAtkBonusRate(int nvalue)
    {
        // Assigns nvalue to add_waigong, the same write increaseAtkBonus makes, so whichever of
        // the two runs last decides the value.
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_waigong = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_waigong = nvalue;
        }
    }

    public void increaseDefBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_waigong_fy = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_waigong_fy = nvalue;
        }
    }

    public void increaseDefBonusRate(int nvalue)
    {
        // Same plain assignment to add_waigong_fy as increaseDefBonus; the later of the two calls
        // wins.
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_waigong_fy = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_waigong_fy = nvalue;
        }
    }

    public void increaseMatkBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_neigong = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_neigong = nvalue;
        }
    }

    public void increaseMatkBonusRate(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_neigong = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_neigong = nvalue;
        }
    }
    public void increaseMdefBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_neigong_fy = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_neigong_fy = nvalue;
        }
    }

    public void increaseMdefBonusRate(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_neigong_fy = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_neigong_fy = nvalue;
        }
    }

    public void increaseHitBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_hit = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_hit = nvalue;
        }
    }

    public void increaseHitBonusRate(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_hit = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_hit = nvalue;
        }
    }

    public void increaseDodgeBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_shanbi = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_shanbi = nvalue;
        }
    }

    public void increaseDodgeBonusRate(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_shanbi = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_shanbi = nvalue;
        }
    }

    public void increaseCritBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_crit = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_crit = nvalue;
        }
    }

    public void increaseCritBonusRate(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_crit = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_crit = nvalue;
        }
    }

    public void increaseAvoidBonus(int nvalue)
    {
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_crit_no = nvalue; }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_crit_no = nvalue;
        }
    }

    public void increaseAvoidBonusRate(int nvalue)
    {
        // Multiplies add_crit_no by 1 + nvalue, so 30 with nvalue 1 becomes 60, whereas
        // increaseAvoidBonus replaces the value outright.
        if (cur_obj is Item_Equip) { (cur_obj as Item_Equip).add_crit_no *= (1+nvalue); }
        else if (cur_obj is Item_Fuwen)
        {
            (cur_obj as Item_Fuwen).add_crit_no *= (1 + nvalue);
        }
    }

    public void increaseVipLv(int nvalue)
    {

    }

    /// <summary>
    /// Runs every statement of block; slotNum and itemPrototypeId are not read here.
    /// </summary>
    public void testRune(int slotNum, int itemPrototypeId, QlBlock block)
    {
        block.call();
    }

    public void testEquipment(int equipmentPosition, int itemPrototypeId, QlBlock block)
    {
        block.call();
    }

    public void dropRuledItem(params int[]values)
    {

    }

    public void attachBuff(int itemPrototypeId, int keepMinutes)
    {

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
