/*
 * Shows a title picture chosen by the current scene id, waits paleTime seconds, fades the
 * picture's alpha during destroyTime seconds, then closes UI 47.
 */
using UnityEngine;
using System.Collections;

public class sceneTitle : MonoBehaviour {
	
	public UISlicedSprite pic;
	public float destroyTime = 2f;
	public float paleTime = 1f;
	
	private bool ischangeColor = false;
	private float time = 0;
	
	#region 场景ID常量
	private  int qinghezhengId = 1;
	private  int yuanfangchunId = 100;
	private  int linjianzhuwu=2;
	#endregion
	
	IEnumerator Start () {
	
		int id = Person_RoleInfo.Instance().sceneID;
		// Scene ids other than these three leave the sprite as it is.
		if (id == qinghezhengId) 
		{
			if(null!=pic)
				pic.spriteName = "qinghezhen";
		}
		else if (id == yuanfangchunId) 
		{
			if(null!=pic)
				pic.spriteName = "yuanfangchun";
		}
		else if (id == linjianzhuwu) 
		{
			if(null!=pic)
				pic.spriteName = "wanzhuzhen";
		}
		
	yield return new WaitForSeconds(paleTime);
	ischangeColor = true;
	yield return new WaitForSeconds(destroyTime);
	ischangeColor = false;
	MyUI_SceneMgr.Instance().CloseUI(47);
		
	}
	
	void Update () 
	{
		if (ischangeColor)
		{
			// Each frame moves alpha by deltaTime / destroyTime of the remaining gap, so the fade
			// eases out: at 60 fps with destroyTime 2, each frame removes about 0.8% of what is
			// left.
			time = Time.deltaTime;
			Color c = new Color(pic.color.r,pic.color.g,pic.color.b,0);
			pic.color = Color.Lerp(pic.color,c,time / destroyTime); 

		}
	}
}
