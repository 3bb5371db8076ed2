/*
 * Starts background music on Start according to sceneType, then turns the main camera's
 * AudioListener on or off from the saved audio setting.
 */
using UnityEngine;

public class SceneAudio : MonoBehaviour {
	
	//战斗场景背景音乐
	public const  string battleMusic = "Music_Battle_All";
	public const  string homeMusic = "SceneBg/Home#";

	public int sceneType = 0;//0:场景 1：战斗场景 2：主场景
	
	// Use this for initialization
	void Start () {
		if( sceneType == 0 ) {
			int curTeleportID = Person_RoleInfo.Instance().sceneID;
			// For normal scenes, music is chosen through the teleport record of the player's
			// current scene id. No music plays when that lookup returns null.
			TeleportAndTown telPort = QJFile.Instance().GetTeleport(curTeleportID);
			
			if(null != telPort) {
				string temp = QJFile.Instance().getMusicName(telPort.id);
				
				AudioPlayerManager.playAudioByName( temp,AudioPlayerManager.AudioType.BackGroundType,true );
			}
		} else if( sceneType == 1 ) {
			AudioPlayerManager.playAudioByName( battleMusic,AudioPlayerManager.AudioType.BackGroundType,true );
		} else if( sceneType == 2 ) {
			AudioPlayerManager.playAudioByName( homeMusic,AudioPlayerManager.AudioType.BackGroundType,true );
		}
		
		// Camera.main must exist; a missing AudioListener is skipped.
		AudioListener aLs = Camera.main.GetComponent<AudioListener>();
		if(null != aLs) {
			bool isOpen = SystemSetting_EntityMgr.Instance().GetPlayAudio();
			
			aLs.enabled = isOpen;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
