using UnityEngine;

/// <summary>
/// Scene changes: asks the server for a scene (302), loads the Unity scene the teleport table names,
/// and shows or hides the loading screen. The loading screen is a root object, so the next scene
/// load removes it.
/// </summary>
public class Sence_RequestServer
{
    // Back to true on every logout (PlateformConnect.ClearStaticVar); false once a game scene has loaded.
    public static bool firstEnter = true;

    public GameObject LoadingObj;

    static Sence_RequestServer mInstance;

    public static Sence_RequestServer Instance()
    {
        if (mInstance == null)
        {
            mInstance = new Sence_RequestServer();
        }
        return mInstance;
    }

    /// <summary>
    /// Shows the loading screen and sends 302 with the scene id. The id stays in
    /// CGlobal.changeSceneList, which stops the player moving, until the 302 reply removes it.
    /// </summary>
    public void SenceChange(int sceneId)
    {
        CreatLoadingUI(sceneId);

        byte[] message = TypeConvert.getBytes(sceneId, true);
        MsgContent msg = new MsgContent(MsgId.MSG_SCENECHANGE, message.Length, message);
        Server.Instance().SendMessages(msg);

        CGlobal.changeSceneList.Add(sceneId);
    }

    /// <summary>
    /// For a scene change the server starts by itself (team invite, battle end): only the loading
    /// screen; its 302 then comes without a request.
    /// </summary>
    public void SenceChangeNoSend(int sceneId)
    {
        CreatLoadingUI(sceneId);
    }

    public void LoadLevel(int sceneId)
    {
        TeleportAndTown teleport = QJFile.Instance().GetTeleport(sceneId);
        if (teleport == null)
        {
            Debug.LogError("no teleport row for scene " + sceneId);
            return;
        }
        firstEnter = false;
        Application.LoadLevel(teleport.sceneName);
    }

    /// <summary>
    /// Creates the loading screen if there is none and points it at the scene being entered
    /// (CGlobal.QJ_NONE while logging in). The prefab may be missing; LoadingObj then stays null.
    /// </summary>
    public void CreatLoadingUI(int sceneId)
    {
        Loading.IsLoading = true;
        if (LoadingObj == null)
        {
            GameObject prefab = Resources.Load("A_NewUIPerfabs/Loading") as GameObject;
            if (prefab == null)
            {
                return;
            }
            LoadingObj = GameObject.Instantiate(prefab) as GameObject;
        }
        LoadingObj.SetActive(true);

        Loading loading = LoadingObj.GetComponent<Loading>();
        if (loading != null)
        {
            loading.targetSceneId = sceneId;
            loading.UILoadingInit();
        }
    }

    //显示已有的加载界面
    public void ActiveLoading()
    {
        if (LoadingObj == null)
        {
            CreatLoadingUI(CGlobal.QJ_NONE);
            return;
        }
        Loading.IsLoading = true;
        LoadingObj.SetActive(true);
    }

    //隐藏加载界面
    public void DisableLoading()
    {
        Loading.IsLoading = false;
        if (LoadingObj != null)
        {
            LoadingObj.SetActive(false);
        }
    }
}
