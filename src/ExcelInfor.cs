/*
 * Plain data holders with public fields and empty constructors, and no methods or shared state, so
 * callers create an instance and fill its fields directly.
 */
using UnityEngine;
using System.Collections.Generic;
public class FTimeLimitMission
{
	public string name;
	public string iconName;
	public int level = 0;
	public string desc;
	/// <summary>
	/// Starts null, so readers must check it before indexing, and no length is enforced.
	/// </summary>
	public long[] times = null;
	public int type;
	public int uiId;
	public int targetSceneId;
	public int targetNpcId;
	public FTimeLimitMission()
	{

	}
}  

public class RuneComposite
{
	public int id;
	public int exp;
	public int maxProbability;
	public int composedId;
	public RuneComposite()
	{
		
	}
}
public class RuneCompositeItem
{
	public int id;
	public int type;
	public int probability;
	public RuneCompositeItem()
	{
		
	}
}
public class MerLevelUpExp
{
	public int level;
	public int wuhunCount;
	public MerLevelUpExp()
	{
		
	}
}

public class GenguAddItem
{
	public int id;
	public int probability;
	public GenguAddItem()
	{
	}
}

public class BossBat_RankEncourage
{
	public int rank = 0;
	/// <summary>
	/// Created empty with each instance, so entries can be added without a null check, and calling
	/// Add with a key already present throws.
	/// </summary>
	public Dictionary<int, int> items = new Dictionary<int, int>();
	public BossBat_RankEncourage()
	{
		
	}
}


public class RechargeJsInfor
{
	public int id;
	public int posIndex;
	public string name;
	public int imageIndex;
	public string title;
	public string content;
	public string vipLevel;
	public RechargeJsInfor()
	{
	}
}
