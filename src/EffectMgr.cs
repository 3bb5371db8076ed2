/*
 * Keeps a scene-wide instance that spawns effect and buff prefabs from two inspector-filled
 * arrays. Awake publishes the instance and OnDestroy clears it, so Instance() returns null before
 * Awake runs or after the object is destroyed. CrEffect spawns the first Effects prefab whose
 * Effect id matches and hands it the source and target. CrBuff looks up a buff record through
 * QJFile and spawns the Buffs prefab whose BuffName equals the record's EffectName.
 */
using UnityEngine;

public class EffectMgr : MonoBehaviour {

    public Transform[]	Effects;
    public Transform[]	Buffs;

	private  static EffectMgr	mInstance;

    public EffectMgr()
        {
        }

    public static EffectMgr Instance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

	// Use this for initialization
	void Start () {
		    
	}
	
	// Update is called once per frame
	void Update () {
	}

	// 加载特效
    public Transform   CrEffect(int id , Transform sour , Transform tar)
    {
        if (null == sour)
            return null;
        for (int i = 0; i < Effects.Length; i++)
        {
            // Every Effects entry must carry an Effect component, or GetComponent returns null and
            // this comparison throws.
            if (Effects[i].GetComponent<Effect>().Effectid == id)
            {
                //作用对象是影响全体？
                Transform tran;
                // Area effects are placed at the source group's center plus the prefab's own
                // offset; single-target effects use the source position plus the source's offset.
                if (Effects[i].GetComponent<Effect>().IsAttackAll)
                {
					tran = Instantiate(Effects[i], sour.GetComponent<Battle_Obj>().GetGroupCenter() + Effects[i].GetComponent<Effect>().EffectOffset, Quaternion.identity) as Transform;
                }
                else
                {
					tran = Instantiate(Effects[i], sour.transform.position + sour.GetComponent<Battle_Obj>().EffectOffset, Quaternion.identity) as Transform;
                }

				if( tran )
					tran.GetComponent<Effect>().SetTarget(sour , tar);

				return tran;
            }
        }
        return null;
    }

	// 加载buff建筑
	public Transform CrBuff(int buff , Vector3 pos)
	{
		Buff bufff = QJFile.Instance().GetBuff(buff);
		if (bufff == null)
			return null;
		for (int i = 0; i < Buffs.Length; i++)
		{
            if (Buffs[i].GetComponent<Battle_Buff>().BuffName == bufff.EffectName)
                return Instantiate(Buffs[i], pos, Quaternion.identity) as Transform;
		}
		return null;
	}
}
