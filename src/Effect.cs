/*
 * Runs one effect after SetTarget gives it a source and a target. For a whole-group attack, it
 * waits Delay_childeffect and spawns ChildEffects at each occupied slot. With MoveTo, it flies to
 * the target and destroys itself. With Call_OnAttack, it waits Delay_Attack.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class Effect : MonoBehaviour {
	#region Fields
	
	public int Effectid;//0表示攻击结束后回调
	public float MoveSpeed=5f;
	public float DestroyDis=1f;
	public Vector3 EffectOffset;
	public bool MoveTo=false;
	public bool Attach=false;
	
	public float SumDelayTime=0f;
	public float Delay_Attack=1f;//攻击回调时间
	public float Delay_childeffect=0.5f;//子特效出现时间

	public bool IsAttackAll=false; //是否攻击全体
	public bool Call_OnAttack=false;
	public Transform[] ChildEffects;//攻击全体时出现的效果
	Transform target;
	Transform sour;
	Battle_Ctr Bat_ctr;
	#endregion
	#region Methods
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update () {
	}
	#region 子程序调用
	public void SetTarget(Transform source,Transform tar)
	{
		target=tar;
		sour=source;
		// The offset is added on every call, so calling SetTarget twice shifts the effect by twice
		// EffectOffset.
		transform.position+=EffectOffset;
		if(Attach){
			// Setting parent keeps the world position, so the offset just applied stays and the
			// effect then follows the source.
			transform.parent=source;
		}
		StopCoroutine("EffectCr");
		StartCoroutine(EffectCr());
	}
	#endregion

	#region 委托回调
	void CallAttack()
	{
	}
	#endregion
	#region 协程
	IEnumerator EffectCr()
	{
		if(IsAttackAll)
		{
			yield return new WaitForSeconds(Delay_childeffect);
			if(null==Bat_ctr)
			{
				Bat_ctr=GameObject.FindWithTag("Battle").GetComponent<Battle_Ctr>();
			}
			// Checks slots 0 to 8 of the source's group and skips empty ones. Each child is placed
			// at the slot's position plus that object's EffectOffset plus this effect's
			// EffectOffset.
			for(int i=0;i<9;i++)
			{
				Transform tar=Bat_ctr.GetBatObj(sour.GetComponent<Battle_Obj>().ObjGroup,i);
				if(null!=tar)
				{
					for(int j=0;j<ChildEffects.Length;j++)
					{
						Instantiate(ChildEffects[j],tar.position+tar.GetComponent<Battle_Obj>().EffectOffset+EffectOffset,Quaternion.identity );
					}
				}
			}
		}
		else if( MoveTo&& target && sour)
		{
			while(Vector3.Distance(transform.position,target.position)>DestroyDis)
			{
				// Each step moves at most Time.deltaTime*MoveSpeed, for example 0.02 × 5 = 0.1
				// units, and never overshoots the target.
				transform.position=Vector3.MoveTowards(transform.position,target.position,Time.deltaTime*MoveSpeed);
				yield return new WaitForFixedUpdate();
			}
			Destroy(transform.gameObject);
		}else if(Call_OnAttack)
		{
			yield return new WaitForSeconds(Delay_Attack);
		}
	}
	
	#endregion
	#endregion
}
