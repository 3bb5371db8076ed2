/*
 * Plays a looping guide animation. A hand sprite steps through press frames and tweens sideways
 * with a soldier portrait and type icon, then releases and starts again. Init loads the soldier to
 * show from the player's soldier list. begin and stop switch the sprites and the loop on and off,
 * and OffsetOriginalPos moves the guide down one row per index.
 */
using UnityEngine;
using System.Collections;

public class HandMove : MonoBehaviour {
	
	public float moveTime = 3f;
	
	public UISprite hand;
	public UISlicedSprite soldier;
	public UISprite footer;
	private Home_SoldierInfo soldierData;
	
	private Vector3 originalPos;
	
	private Vector2 targetOffset;
	
	private int guideCount = 1;
	
	void Awake() {
		hand.enabled = false;
		Init(0);
		originalPos = transform.localPosition;
	}
	
	void Init(int index){
		
		System.Collections.Generic.List<Home_SoldierInfo> listTemp = Home_PlayerDataManage.getInstance().getAllSoldierInfos();
		if(listTemp.Count > 0){
			soldierData = listTemp[index];
		}
		
		if(soldierData != null){
			footer.spriteName = "MerType" + soldierData.GetMerType();
			footer.enabled = false;
			footer.MakePixelPerfect();
			soldier.spriteName = soldierData.model.ToLower();
			soldier.enabled = false;
		}
	}
	
	public void begin()
	{
		hand.enabled = true;
		soldier.enabled = true;
		footer.enabled = true;
		StartCoroutine("StartAnim");
	}
	
	public void stop() {
		StopCoroutine("StartAnim");
		hand.enabled = false;
		soldier.enabled = false;
		footer.enabled = false;
	}
	
	/// <summary>
	/// Each cycle lasts 0.84 seconds plus moveTime, so 3.84 seconds at the default of 3.
	/// </summary>
	IEnumerator StartAnim() {
		
		transform.localPosition = originalPos;
		
		hand.spriteName = "1";
		hand.MakePixelPerfect();
		yield return new WaitForSeconds(0.08f);
		hand.spriteName = "2";
		hand.MakePixelPerfect();
		yield return new WaitForSeconds(0.08f);
		hand.spriteName = "3";
		hand.MakePixelPerfect();
		yield return new WaitForSeconds(0.2f);
		TweenPosition.Begin(gameObject, moveTime, originalPos + new Vector3( 538.4258f + targetOffset.x, targetOffset.y, 0));
		yield return new WaitForSeconds(moveTime);
		hand.spriteName = "2";
		hand.MakePixelPerfect();
		yield return new WaitForSeconds(0.08f);
		hand.spriteName = "1";
		hand.MakePixelPerfect();
		
		yield return new WaitForSeconds(0.4f);
		// Restarting by name keeps the string-started form, which is the form stop's
		// StopCoroutine("StartAnim") can halt.
		StartCoroutine("StartAnim");
	}
	
	public void OffsetOriginalPos(int index, Vector2 targetOffset)
	{
		this.targetOffset = targetOffset;
		// Subtracting -90 * index cancels the row shift below, so the tween target stays
		// targetOffset.y from the unshifted start. For example, index 2 moves the start down 180
		// and the offset y gains 180.
		this.targetOffset.y-= -90 * index;
		transform.localPosition = transform.localPosition + new Vector3(0, (float)(-90 * index), 0);
		originalPos = transform.localPosition;
		Init(index);
	}
}
