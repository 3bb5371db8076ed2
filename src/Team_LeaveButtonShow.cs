/*
 * At Start, disables and greys the button when the player has no team; this class never re-enables
 * it.
 */
using UnityEngine;

public class Team_LeaveButtonShow : MonoBehaviour {

	public UISlicedSprite sprite;
	private string disSpriteName = "buttonDisable";
	
	// Use this for initialization
	void Start () {
		if(!Team_Mgr.Instance().IsHaveTeam())
		{
			transform.collider.enabled = false;
			sprite.spriteName = disSpriteName;
		}
	}
}
