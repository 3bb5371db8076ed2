/*
 * On every enable, the button is turned on with the normal sprite only when the player has a team
 * and leads it. Otherwise its collider is disabled and the grey sprite is shown.
 */
using UnityEngine;

public class Team_ButtonShow : MonoBehaviour {
	
	public UISlicedSprite sprite;
	private string normalSpriteName = "button";		//白色字体
	private string disSpriteName = "buttonDisable";		//灰色字体
	
	void OnEnable () {
		if(Team_Mgr.Instance().IsHaveTeam() && Team_Mgr.Instance().IsLeader())
		{
			ChangeButtonState(true);
		}
		else
		{
			ChangeButtonState(false);
		}
	}
	
	void ChangeButtonState(bool isleader){
		if(isleader)
		{
			transform.collider.enabled = true;
			if(sprite != null)
			{
				sprite.spriteName = normalSpriteName;
			}
		}
		else
		{
			transform.collider.enabled = false;
			if(sprite != null)
			{
				sprite.spriteName = disSpriteName;
			}
		}
	}
}
