/*
 * Plays an egg-cracking reveal for one soldier. InitWithSoldier hides the head and shows the egg,
 * and it must run before Break, because the Break chain ends by showing headObj. Break starts a
 * chain of timed Invoke steps: the hammer swings, the egg shakes, the egg sprite changes with a
 * sound, an effect flashes for 0.5 s, and then the head replaces the egg.
 */
using UnityEngine;

public class EggScript : MonoBehaviour {
	public GameObject headObj;
	public UISlicedSprite merheadSp;
	public UISlicedSprite merGradeSp;
	public string hammerSoundPath;
	public string eggSoundPath;
	public UISprite egg;
	public string[] eggAnimSp;
	public GameObject eggEffect;
	private bool animOver;
	private Home_SoldierInfo soldier;
	public GameObject hammerRotateCenter;
	public float hammerRotateTime = 0.5f;
	public Vector3 hammerInitAngle = new Vector3(0,0,10);
	public Vector3 hammerEndAngle = new Vector3(0,0,15);
	public float eggShakeTime = 0.1f;
	public Vector3 eggShakeAngle = new Vector3(0,0,2);
	public int shakeTimes = 1;

	public void InitWithSoldier(Home_SoldierInfo _soldier)
	{
		soldier = _soldier;
		headObj.SetActive(false);
		// The head sprite name is the soldier's model string in lower case, and the grade sprite
		// is tinted by the font colour for the soldier's grade.
		merheadSp.spriteName = soldier.model.ToLower();
		merGradeSp.color = MyUI_SceneMgr.Instance().getFontColor((int)soldier.grade);
		egg.transform.parent.gameObject.SetActive(true);
	}
	
	public void Break()
	{
		animOver = false;
		hammerRotateCenter.SetActive(true);
		// The swing has two steps: it turns to -hammerEndAngle over hammerRotateTime, then back to
		// hammerInitAngle over a third of that time.
		UIAnimCtr.AnimRotate(hammerRotateCenter,new float[]{hammerRotateTime,hammerRotateTime/3},new Vector3[]{-hammerEndAngle,hammerInitAngle},false);
		// The delay of 4/3 × hammerRotateTime equals both swing steps added together (0.5 + 0.1667
		// ≈ 0.667 s by default), so the shake starts when the swing ends.
		Invoke ("EggShake",hammerRotateTime*4/3);
		
	}
	
	void EggShake()
	{
		AudioPlayerManager.playAudioByName(hammerSoundPath, AudioPlayerManager.AudioType.EffectType,false);
		hammerRotateCenter.SetActive(false);
		float[] a = new float[]{eggShakeTime,eggShakeTime,eggShakeTime,eggShakeTime};
		Vector3[] b = new Vector3[]{eggShakeAngle,Vector3.zero,-eggShakeAngle,Vector3.zero};
		// Repeats the four-keyframe pattern shakeTimes times; with shakeTimes 2 the angles run +a,
		// 0, -a, 0, +a, 0, -a, 0, each taking eggShakeTime.
		float[] c = new float[a.Length*shakeTimes];
		Vector3[] d = new Vector3[b.Length*shakeTimes];
		for(int i = 0 ; i < shakeTimes ; i ++)
		{
			c[4*i] = a[0];
			c[4*i+1] = a[1];
			c[4*i+2] = a[2];
			c[4*i+3] = a[3];
			d[4*i] = b[0];
			d[4*i+1] = b[1];
			d[4*i+2] = b[2];
			d[4*i+3] = b[3];
		}
		UIAnimCtr.AnimRotate(egg.gameObject,c,d,false);
		Invoke ("EggShakeEnd",eggShakeTime*(shakeTimes-1));
	}
	
	void EggShakeEnd()
	{
		AudioPlayerManager.playAudioByName(eggSoundPath, AudioPlayerManager.AudioType.EffectType,false);
		animOver = true;
		// Needs eggAnimSp to hold at least two entries.
		egg.spriteName = eggAnimSp[1];
		ShowEggReward();

	}
	
	void ShowEggReward()
	{
		eggEffect.SetActive(true);
		Invoke("UnShowEffect", 0.5f);
	}
	
	void UnShowEffect()
	{
		eggEffect.SetActive(false);
		headObj.SetActive(true);
		egg.transform.parent.gameObject.SetActive(false);
	}
}
