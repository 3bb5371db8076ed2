/*
 * Blinks the sprite by flipping its enabled flag every half second while flashing is on. CloseFick
 * freezes the sprite in whichever state it last had.
 */
using UnityEngine;

public class DailyActivity_Remind : MonoBehaviour {
	public UISprite sprite;
	
	private float m_time;
	private bool fick = true;
	
	public void StartFick(){
		fick = true;
	}
	
	public void CloseFick(){
		fick = false;
	}
	// Update is called once per frame
	void Update () {
		if(fick){
			m_time += Time.deltaTime;
			if(m_time>0.5f){
				m_time = 0;
				sprite.enabled = !sprite.enabled;
			}
		}
	} 
}
