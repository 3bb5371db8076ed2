/*
 * At Start, caches the player's battle object and fills the level label. It also sets the head
 * icon from the head atlas, using the role's camp value as text for the sprite name.
 */
using UnityEngine;

public class Battle_UISelf : MonoBehaviour {
    public UISlicedSprite   head;
    public UISlider         Hp;
    public UISlider         Mp;
    public UILabel          Level;
    private Battle_Obj      self; 
	// Use this for initialization
	void Start () {
        self = Battle_Ctr.Instance().GetMyself();
        Level.text = Person_RoleInfo.Instance().level.ToString();
        head.atlas = MyUI_SceneMgr.Instance().GetHeadAtlas();
        head.spriteName = Person_RoleInfo.Instance().camp.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
