/*
 * Yes/no prompt for leaving to the main city scene set through SetCityID.
 */
using UnityEngine;

public class PVE_Exitquery : MonoBehaviour {

	int mainCityID;
	public void SetCityID( int id)
	{
		mainCityID = id;
	}
	
	void YesButton()
	{
		
		GameObject player = GameObject.FindWithTag("Player");
       Player pc= player.GetComponent<Player>();
        // While the player is attacking, Yes only closes the prompt and does not leave.
        if (pc.Mystate == CGlobal.STATE_ATTACK)
        {
            Destroy(gameObject);
            return;
        }
		 
		// This calls CreateSecondaryUI.Instance() without a null check, unlike the other exit
		// paths.
		CreateSecondaryUI.Instance().DestroyExitButton();
        Sence_RequestServer.Instance().SenceChange(mainCityID);
		Destroy(gameObject);
	}
	
	void NoButton()
	{
		Destroy(gameObject);
	}
}
