/*
 * Shows and hides the home scene and switches the main camera between the home view and the world
 * view. LoadHome loads the "Home" scene additively the first time. Awake then registers the
 * instance and shows it. Later calls reactivate or refresh the instance that already exists. The
 * static homeOwnerId decides whether the viewer is in their own home. OnEnable uses it to hide
 * building names, prison names and colliders while visiting someone else's home. ReturnHome turns
 * all of these back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class Home_Ctr : MonoBehaviour {

    public UILabel[] allNames;
    public GameObject[] mayDisabledBuildingNames;
    public GameObject[] prisionNames;
    public Collider[] mayDisabledColliders;
	public GameObject HomeCam;

    private Camera mainSceneCamera;

    /// <summary>
    /// Set by callers before loading. It is compared against Person_RoleInfo's Id to tell your own
    /// home from another player's.
    /// </summary>
    public static long homeOwnerId;
    public static string homeOwnerName;

    private static Home_Ctr mInstance;
	
    public static void LoadHome()
    {
		// No instance yet means the scene is not loaded. Awake on the loaded object then calls
		// ShowHome.
		if (mInstance == null)
        {
			Application.LoadLevelAdditive("Home");
		}
        else
        {
			// If the object is inactive, activating it in ShowHome triggers OnEnable on its own.
			// If it is already active, OnEnable is called directly to refresh the visibility that
			// depends on the owner.
			if (!mInstance.gameObject.activeSelf)
            {
				mInstance.ShowHome();
			}
            else
            {
                mInstance.OnEnable();
                Home_PrisionCtr.Instance().Init();
                Home_MainUI.Instance().Init();
			}

            // These one-shot flags are consumed only when an instance already existed, and each is
            // reset to its default after it opens its UI.
            if (CGlobal.enterHomeOpenJiuguan == 1)
            {
                MyUI_SceneMgr.Instance().OpenUI(50, true);
                CGlobal.enterHomeOpenJiuguan = 0;
            }
            else if (CGlobal.enterHomeOpenJiuguan == 2)
            {
                MyUI_SceneMgr.Instance().OpenUI(92, true);
                CGlobal.enterHomeOpenJiuguan = 0;
            }

            if (CGlobal.enterHomeOpenXinfa)
            {
                MyUI_SceneMgr.Instance().OpenUI(13, true);
                CGlobal.enterHomeOpenXinfa = false;
            }

			Resources.UnloadUnusedAssets();
		}
    }

	public static Home_Ctr Instance()
    {
		return mInstance;
	}
    // Use this for initialization
    private void Awake()
    {
        // The instance must be registered before ShowHome, because ShowHome works through
        // mInstance.
        mInstance = this;
        ShowHome();
    }
    private void OnDestroy()
    {
        mInstance = null;
    }

    public static bool IsAtHome()
    {
        if (mInstance != null && mInstance.gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }

    public static bool IsAtSelfHome()
    {
        // True only while the home object is active and homeOwnerId equals the current player's
        // Id.
        if (IsAtHome() && homeOwnerId == Person_RoleInfo.Instance().Id)
        {
            return true;
        }
        return false;
    }

    private void ShowHome()
    {
        // The camera moves to the HomeCam pose first, then the home object is activated and the UI
        // other than chat is disabled.
        enterHomeCameraChange();
        mInstance.gameObject.SetActive(true);
        MyUI_SceneMgr.Instance().DisableAllUiButChat(true, true, false);
        if (ShowSceneName.Instance() != null)
        {
            ShowSceneName.Instance().changeSceneNameEnterHome();
        }

    }

    public void UnShowHome()
    {
        Debug.Log("home ctr unshowhome");
        gameObject.SetActive(false);
        // Deactivates the home before restoring the camera scripts and the normal UI. This is the
        // reverse order of ShowHome.
        enterSceneCameraChange();
        MyUI_SceneMgr.Instance().DisableAllUiButChat(false, false, false);
    }

    void OnEnable()
    {
        // b is false when visiting another player's home, which hides the name objects and
        // disables the colliders in the three arrays.
        bool b = (homeOwnerId == Person_RoleInfo.Instance().Id);
        for (int i = 0; i < mayDisabledBuildingNames.Length; i++)
        {
            mayDisabledBuildingNames[i].SetActive(b);
        }
        for (int i = 0; i < mayDisabledColliders.Length; i++)
        {
            mayDisabledColliders[i].enabled = b;
        }

        for (int i = 0; i < prisionNames.Length; i++)
        {
            prisionNames[i].SetActive(b);
        }

        UpdateBuildingNames();
    }

    public void ReturnHome()
    {
        // Drops the visited player's building data, then re-enables every object that OnEnable may
        // have hidden, whoever homeOwnerId is.
        Home_PlayerDataManage.getInstance().clearOtherPlayerBuilding();
        for (int i = 0; i < mayDisabledBuildingNames.Length; i++)
        {
            mayDisabledBuildingNames[i].SetActive(true);
        }
        for (int i = 0; i < prisionNames.Length; i++)
        {
            prisionNames[i].SetActive(true);
        }
        for (int i = 0; i < mayDisabledColliders.Length; i++)
        {
            mayDisabledColliders[i].enabled = true;
        }
        UpdateBuildingNames();
    }

    /// <summary>
    /// Label indices are fixed: 0 and 1 show two building levels, and 2 and 3 show the current
    /// player's first two prison entries.
    /// </summary>
    public void UpdateBuildingNames() {
        
        allNames[0].text = "酒馆 Lv." + Home_PlayerDataManage.getInstance().getJiuGuanBuilding().buildingLevel;
        allNames[1].text = "灵修殿 Lv." + Home_PlayerDataManage.getInstance().getLingXiuDianBuilding().buildingLevel;


        // Uses the player's own Id rather than homeOwnerId. It indexes [0] and [1], so the list
        // needs at least two entries.
        List<Home_Building> temp = Home_PlayerDataManage.getInstance().getPrisonBuilding(Person_RoleInfo.Instance().Id);
        // A prison label is rewritten only when salveId equals CGlobal.QJ_NONE. Otherwise its text
        // is left as it was.
        if (temp[0].salveId == CGlobal.QJ_NONE)
        {
            allNames[2].text = "监牢 Lv." + temp[0].buildingLevel;
        }

        if (temp[1].salveId == CGlobal.QJ_NONE)
        {
            allNames[3].text = "监牢 Lv." + temp[1].buildingLevel;
        }

    }


    public void enterHomeCameraChange(bool bBattleToHome = false)
    {
        //change camera
        if (bBattleToHome && !IsAtHome())
        {
            return;
        }

        GameObject mainCameraObj = Camera.main.gameObject;
        if (null == mainCameraObj)
        {
            return;
        }

        mainCameraObj.transform.position = HomeCam.transform.position;
        mainCameraObj.transform.rotation = HomeCam.transform.rotation;

        // Every MonoBehaviour on the camera is disabled except UICamera, so the UI keeps taking
        // input while the camera stays at the home pose.
        MonoBehaviour[] leaveScripts = mainCameraObj.GetComponents<MonoBehaviour>();
        for (int i = 0; i < leaveScripts.Length; i++)
        {
            UICamera temp = leaveScripts[i] as UICamera;
            if (null != temp)
            {
                continue;
            }
            leaveScripts[i].enabled = false;
        }

    }

    //离开home时恢复camera脚本
    public void enterSceneCameraChange()
    {

        //change camera
        GameObject mainCameraObj = Camera.main.gameObject;
        if (null == mainCameraObj)
        {
            return;
        }

        MonoBehaviour[] leaveScripts = mainCameraObj.GetComponents<MonoBehaviour>();
        for (int i = 0; i < leaveScripts.Length; i++)
        {
            // Re-enables every MonoBehaviour on the camera, including those that were already
            // enabled before entering the home.
            leaveScripts[i].enabled = true;
        }

        // Moves the camera to the object tagged "Player", if one exists. The rotation is left as
        // it was.
        GameObject go = GameObject.FindWithTag("Player");
        if (null != go)
        {
            mainCameraObj.transform.position = go.transform.position;
        }

    }
}
