/*
 * Sends the player to another scene when an object tagged Player enters this trigger, first
 * removing the secondary UI's exit button if that UI exists. In a team, only the leader requests a
 * change, back to the last scene. Without a team, a pending Xinghuan task path chooses the target:
 * a path to a different scene is entered directly. A path that already points at the current scene
 * is cleared, and the player returns to the last scene instead, as also happens when there is no
 * path.
 */
using UnityEngine;

public class PVE_Door : MonoBehaviour {



    public GameObject exitPrefab;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (CreateSecondaryUI.Instance() != null)
            {
                CreateSecondaryUI.Instance().DestroyExitButton();
            }
            if (Team_Mgr.Instance().IsHaveTeam())
            {
                if (Team_Mgr.Instance().IsLeader())
                {
                    Sence_RequestServer.Instance().SenceChange(Person_RoleInfo.Instance().lastSceneID);
                }
            }
            else
            { 
                TaskPathData pathdata= CGlobal.getXinghuanTaskPath();
                if (pathdata != null)
                {
                    if (pathdata.SceneId != Person_RoleInfo.Instance().sceneID)
                    {
                        Sence_RequestServer.Instance().SenceChange(pathdata.SceneId);
                    }
                    else
                    {
                        CGlobal.clearXinghuanTaskPath();
                        Sence_RequestServer.Instance().SenceChange(Person_RoleInfo.Instance().lastSceneID);
                    }
                }
                else
                {
                    Sence_RequestServer.Instance().SenceChange(Person_RoleInfo.Instance().lastSceneID);
                }
               
            }
        }
    }
}
