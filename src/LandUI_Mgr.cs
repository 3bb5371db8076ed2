/*
 * Drives the farmland popup: panel 0 lists seeds and panel 1 holds the growing-crop actions, with
 * one timer label and one reap flag per land. Every action works on Land_Mgr.CUR_LAND_ID, which
 * the clicked land sets beforehand, and planting, wiping out and speeding up each close all
 * panels.
 */
using UnityEngine;
public class LandUI_Mgr : MonoBehaviour
{
    public GameObject[] allPanels;
    public UILabel[] allTimes;
    public GameObject[] allReapFlags;
    public UIAnchor anchor;

    private static LandUI_Mgr mInstance;
	public static LandUI_Mgr Instance()
	{
		return mInstance;
	}
	void Awake()
	{
		mInstance = this;
	}
	void OnDestroy()
	{
		mInstance = null;
	}
	
	/// <summary>
	/// Deactivates every panel, including its children.
	/// </summary>
	void Close()
	{
        for(int i = 0; i < allPanels.Length; ++i) 
        {
            allPanels[i].SetActiveRecursively(false);
        }
	}

    /// <summary>
    /// Each button plants the seed of the same number, 1 to 5.
    /// </summary>
    void Select1() { PlantSeed(1); }
    void Select2() { PlantSeed(2); }
    void Select3() { PlantSeed(3); }
    void Select4() { PlantSeed(4); }
    void Select5() { PlantSeed(5); }

    public void OpenSeedUI()
    {
        // The camera is looked up only while none is assigned.
        if (anchor.uiCamera == null)
        {
            anchor.uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        for(int i = 0; i < allPanels.Length; ++i) 
        {
            if(i == 0) 
            {
                allPanels[i].SetActiveRecursively(true);
            } 
            else 
            {
                allPanels[i].SetActiveRecursively(false);
            }
        }
    }

    public void OpenGrowUI()
    {
        for(int i = 0; i < allPanels.Length; ++i) 
        {
            if (i == 1) 
            {
                allPanels[i].SetActiveRecursively(true);
            } 
            else 
            {
                allPanels[i].SetActiveRecursively(false);
            }
        }
    }

    void PlantSeed(int plantId)
    {
        if(Land_Mgr.Instance() != null) {
            Land_Mgr.Instance().PlantSeed(Land_Mgr.CUR_LAND_ID, plantId);
        }
        // The panels close even when no Land_Mgr exists.
        Close();
    }

    void WipeOut()
    {
        // Confirming the dialog leads to DoWipeOut, which closes the panels before wiping out the
        // current land.
        MyUI_SceneMgr.Instance().OpenDialog("作物还没有收获，确定要铲除吗", gameObject, "DoWipeOut", "");
    }

    void DoWipeOut()
    {
        Close();
        if(Land_Mgr.Instance() != null) 
        {
            Land_Mgr.Instance().WipeOut(Land_Mgr.CUR_LAND_ID);
        }
    }

    void SpeedUp()
    {
        MyUI_SceneMgr.Instance().OpenDialog("加速需要花费XX钻石", gameObject, "DoSpeedUp", "");
    }

    void DoSpeedUp()
    {
        Close();
        if(Land_Mgr.Instance() != null) {
            Land_Mgr.Instance().SpeedUp(Land_Mgr.CUR_LAND_ID);
        }
    }

    public void ShowTime(int landId)
    {
        // Land ids start at 1, so land 1 uses index 0; this holds for the reap flags too.
        allTimes[landId - 1].enabled = true;
    }

    public void UnShowTime(int landId)
    {
        allTimes[landId - 1].enabled = false;
    }

    public void ShowReapFlag(int landId)
    {
        allReapFlags[landId - 1].SetActiveRecursively(true);
    }

    public void UnShowReapFlag(int landId)
    {
        allReapFlags[landId - 1].SetActiveRecursively(false);
    }
}
