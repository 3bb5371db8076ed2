/*
 * Toggles the sprite between "fight1" and "fight2" every half second while the object is enabled.
 * OnEnable starts the repeat at once and OnDisable cancels it, so re-enabling the object does not
 * stack repeats.
 */
using UnityEngine;

public class DLDStateAnim : MonoBehaviour {

    public UISprite sprite;

	void Start () 
    {
	
	}

    void OnEnable()
    {
        InvokeRepeating("ShowAnim", 0.0F, 0.5F);
    }

    void OnDisable()
    {
        if (IsInvoking("ShowAnim"))
        {
            CancelInvoke("ShowAnim");
        }
    }

    private void ShowAnim()
    {
        if(sprite != null)
        {
            // Any sprite name other than "fight1" switches to "fight1", so an unexpected starting
            // name joins the cycle on the first tick.
            if(sprite.spriteName == "fight1")
            {
                sprite.spriteName = "fight2";
            }
            else
            {
                sprite.spriteName = "fight1";
            }
        }
    }

    private void DisableAnim()
    {
        
    }
}
