using UnityEngine;

public class ErrorTip : MonoBehaviour {
	public UILabel des;
	private bool isQuit=true;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Quits the application by default; after SetQuit(false) it closes the dialog once and goes
	/// back to quitting.
	/// </summary>
	void ErrorYes()
	{
		if(isQuit)
			Application.Quit();
		else
		{
			isQuit=true;
			MyUI_Windows.getInstance().CloseErrorTip();			
		}
	}
	public void SetQuit(bool isQuit_)
	{
		isQuit=isQuit_;
	}
}
