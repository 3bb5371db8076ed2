/// <summary>
/// Plain records of one result per battle slot: a hit result, an hp change, an mp change and a buff
/// to add.
/// </summary>
public class DamageInfo{
	public int Hit;
	
	public int Crit;
	
	public int Damage;
}

//hp
public class Data_Hp{
    public int m_group;
    public int m_index;
    public int m_value;
}

//mp
public class Data_Mp{
    public int m_group;
    public int m_index;
    public int m_value;
}

//abuff
public class Data_Abuff{
    public int m_group;
    public int m_index;
    public int m_value;
}
