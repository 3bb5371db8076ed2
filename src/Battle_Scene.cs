using UnityEngine;

/// <summary>
/// Holds the battle camera and fight UI; one static instance set in Awake and cleared in OnDestroy.
/// </summary>
public class Battle_Scene : MonoBehaviour
{
	public int Id = 0;
	
	public Vector3 CrPos;
	
	public Camera m_camera;
	
	
	//damage number ui
	private Transform bat_ui;
	
	//for damage show
	internal Battle_UIScene bat_uiscene;
	
	private static Battle_Scene mInstance = null;
	
	void Start ()
	{
		//fly away
		CrPos = new Vector3 (10000, 10000, 10000);
		
		m_camera = Camera.main;
		
		Battle_Ctr.Instance().StartBattle();

	}

	
	void Update ()
	{
	}
	
	public static Battle_Scene Instance ()
	{
		return mInstance;
	}
	
	void Awake ()
	{
		mInstance = this;
	}
	
	/// <summary>
	/// Closes the fight UI and restores the main UI depth and buttons that OpenFightUI changed.
	/// </summary>
	private void OnDestroy ()
	{
		if(null != MyUI_SceneMgr.Instance())
		{
			//close fight ui
			if(MyUI_SceneMgr.Instance().HasOpened(44))
			{
				MyUI_SceneMgr.Instance().CloseUI(44);
			}
			//decrease depth
			MyUI_SceneMgr.Instance().SetMainUIDepth(0);
			//let system open system button
			MyUI_SceneMgr.Instance().DisableAllUiButChat(false,false);
		}
		// Cleared last so Battle_Obj stops touching the scene's UI.
		mInstance = null;
	}
	
	public void OpenFightUI(bool canSkipBat){
		MyUI_SceneMgr.Instance().DisableAllUiButChat(true,true,true);
		if(null != MyUI_Cursor.Instance())
		{	//resume to default cursor
			MyUI_Cursor.Clear();
		}
		//close create point an direction of map
		MyUI_SceneMgr.Instance().CloseUI(67);
		//close newbie guide
		MyUI_SceneMgr.Instance().CloseUI(82);
		//open fight ui,Battle_Scene get  Battle_UIScene script
		bat_uiscene = MyUI_SceneMgr.Instance().OpenUI(44, true).GetComponent<Battle_UIScene>();
		//some fight can not skip
		if(!canSkipBat){
			bat_uiscene.HideSkipBtn();
		}
		//after fight, careful of the guide arrow
		MyUI_SceneMgr.Instance().SetMainUIDepth(-7000);

	}
	
}
