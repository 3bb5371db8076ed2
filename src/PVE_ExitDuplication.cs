/*
 * Exit button that asks for confirmation through a dialog. DoExit, named as the dialog's callback,
 * removes the exit button and requests the main city scene. mainCityID stays -1 until
 * SetMainCityID is called.
 */
using UnityEngine;

public class PVE_ExitDuplication : MonoBehaviour {
    public GameObject exitPrefab;
    int mainCityID = -1;
    public void SetMainCityID( int id)
    {
        mainCityID = id;
    }
    void OnClick()
    {
        MyUI_SceneMgr.Instance().OpenDialog("确定要退出副本吗", this.gameObject, "DoExit", "", "确定", "取消", false, false);
    }

    void DoExit()
    {
        if (CreateSecondaryUI.Instance() != null)
        {
            CreateSecondaryUI.Instance().DestroyExitButton();
        }

        Sence_RequestServer.Instance().SenceChange(mainCityID);
    }
}
