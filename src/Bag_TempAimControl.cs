using UnityEngine;

public class Bag_TempAimControl : MonoBehaviour {

    public UISlicedSprite aimSprite;
    private float aimControl;

    string defaultSpriteName = "48_AN_Area01_04";
    string aimSpriteName_1 = "48_AN_Area01_05";
    string aimSpriteName_2 = "48_AN_Area01_06";

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        Item[] items = Item_Mgr.Instance().getBagTempItem();
        if (items.Length > 0)
        {
            // The timer runs only while overflow items are waiting. When the list is empty it
            // stops and the default sprite is shown.
            aimControl += Time.deltaTime;
            // The sprite switches every 0.5s, and from 1.0s on the timer resets to 0. The exact
            // values 0 and 0.5 fall into the reset branch.
            if (aimControl > 0 && aimControl < 0.5f)
            {
                aimSprite.spriteName = aimSpriteName_1;
            }
            else if (aimControl > 0.5f && aimControl < 1.0f)
            {
                aimSprite.spriteName = aimSpriteName_2;
            }
            else
            {
                aimControl = 0;
            }
        }
        else
        {
            aimSprite.spriteName = defaultSpriteName;
        }
	}
}
