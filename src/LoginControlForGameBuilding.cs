/*
 * Handles the login-scene settings panel and its audio on/off checkboxes, and opens help, more and
 * about views through Java calls on Android. Audio choices are saved through
 * SystemSetting_EntityMgr and applied to every listener under the parent object.
 */
using UnityEngine;

public class LoginControlForGameBuilding : MonoBehaviour
{
	public GameObject settingPanel;
	public UICheckbox checkOn;
	public UICheckbox checkOff;
	
	void onCheckedClick(GameObject obj)
	{
		// Any sender other than the on checkbox counts as turning audio off.
		bool isPlayAudio = (obj == checkOn.gameObject);
		SystemSetting_EntityMgr.Instance().SetPlayAudio(isPlayAudio);
		AudioListener[] listeners = transform.parent.GetComponentsInChildren<AudioListener>();
		foreach(AudioListener al in listeners)
		{
			al.enabled = isPlayAudio;
		}
	}
	
	void doSetting()
	{
		settingPanel.SetActive(!settingPanel.activeSelf);
		// Syncs the checkboxes to the saved setting only when the panel is opening.
		if (settingPanel.activeSelf) 
		{
			bool isPlayAudio = SystemSetting_EntityMgr.Instance().GetPlayAudio();
			checkOn.isChecked = isPlayAudio;
			checkOff.isChecked = !isPlayAudio;
		}
	}
	
	void doHelp()
	{
		// Uses AndroidJavaClass, so this works only on an Android player where that Java class
		// exists.
		AndroidJavaClass jc = new AndroidJavaClass("com.bratedex.uaa.cmbilling.CustumWebAPIs");
		AndroidJavaObject unitySend = jc.CallStatic<AndroidJavaObject>("getInstance", new object[0]);
		unitySend.Call("loadView","help.html");
	}
	
	void doMore()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.bratedex.uaa.cmbilling.CmbillingAPIs");
		AndroidJavaObject unitySend = jc.CallStatic<AndroidJavaObject>("getInstance", new object[0]);
		unitySend.Call("more");
	}
	
	void doAbout()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.bratedex.uaa.cmbilling.CustumWebAPIs");
		AndroidJavaObject unitySend = jc.CallStatic<AndroidJavaObject>("getInstance", new object[0]);
		unitySend.Call("loadView","about.html");
	}
}
