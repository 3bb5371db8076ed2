/*
 * At Start, sets animation playback speeds from the model info for clamp, which must be assigned
 * before Start runs. The idle and run speeds are always set. The attack, hit and both skill clips
 * are changed only when the model has them.
 */
using UnityEngine;

public class Player_AnimSpeed : MonoBehaviour {
	internal int clamp;
	// Use this for initialization
	void Start () {
		ModelInfor temp = QJFile.Instance().GetModelInfor(clamp);
		
		animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE]].speed = temp.idleRate;
		animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_RUN]].speed = temp.runRate;
		if(animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_ATTACK]] != null)
		{
			animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_ATTACK]].speed = temp.attackRate;
		}
		if(animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_BEATTACK]] != null)
		{
			animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_BEATTACK]].speed = temp.beAttackRate;
		}
		if(animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_SKILLENEMY]] != null)
		{
			animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_SKILLENEMY]].speed = temp.enemyConjureRate;
		}
		if(animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_SKILLFRIENT]] != null)
		{
			animation[CGlobal.ANIMA_NAME[CGlobal.ANIMA_SKILLFRIENT]].speed = temp.selfConjureRate;
		}
		
	}
}
