using UnityEngine;

public class Data_Rbuff
{
	public int m_group;							//阵营
	public int m_index;							//位置
	public int m_value;							//buff值
}

/// <summary>
/// One damage entry of an attack, keyed by the target's camp and position.
/// </summary>
public class Data_Damage
{
	public int m_group;							//阵营
	public int m_index;							//位置
	public int Hit;								//是否命中
	public int Crit;							//是否暴击
	public int Damage;							//伤害值
}
