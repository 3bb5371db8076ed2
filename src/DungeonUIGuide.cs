/*
 * Dungeon-map guide. After the base Awake, it destroys itself unless the current scene's teleport
 * row has town equal to 1. It offers a helper that turns off every map child's collider, and a
 * check that shows a tip dialog when no soldier in matrix slots 1–9 meets a level limit.
 */
using UnityEngine;
using Blade;
using System.Collections.Generic;

public class DungeonUIGuide : BaseUIGuide
{
    public int showedFbMapIndex;
    public string tipInfor;

    void Awake()
    {
        base.Awake();
        if (!shouldDestroy)
        {
            TeleportAndTown sceneData = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
            if(sceneData.town != 1)
            {
                DestroySelf();
            }
        }
    }

    public void DisableAllFbMap(Transform mapParent)
    {
        int childcount = mapParent.childCount;
        for (int i = 0; i < childcount; i++)
        {
            mapParent.GetChild(i).collider.enabled = false;
        }
    }

    public bool ShowTips(GameObject target, string functionName)
    {
        List<Home_SoldierInfo> allSoldiers = Home_PlayerDataManage.getInstance().getAllSoldierInfos();
        List<Home_SoldierInfo> matrixSoldiers = new List<Home_SoldierInfo>();
        for (int i = 0; i < allSoldiers.Count; i++)
        {
            // Only soldiers whose matrixIndex lies from 1 to 9 inclusive are counted; for example,
            // 0 or 10 is skipped.
            if (allSoldiers[i].matrixIndex >= 1 && allSoldiers[i].matrixIndex <= 9)
            {
                matrixSoldiers.Add(allSoldiers[i]);
            }
        }

        int limitLv = 0;
        // Only FubenThirdGuide has a limit (level 7); for any other guideId the method returns
        // false without showing a dialog.
        if (guideId == RalmeviaGuideButtonID.FubenThirdGuide)
        {
            limitLv = 7;
        }
        else
        {
            return false;
        }

        int satisifyCount = 0;
        for (int i = 0; i < matrixSoldiers.Count; i++)
        {
            if (matrixSoldiers[i].level >= limitLv)
            {
                satisifyCount += 1;
            }
        }

        // For example, checked soldiers at levels 3 and 6 give a count of 0, so the dialog opens
        // with target and functionName passed through, and true is returned. A single soldier at
        // level 7 or above returns false.
        if (satisifyCount < 1)
        {
            MyUI_SceneMgr.Instance().OpenDialog(tipInfor, target, functionName, string.Empty, "确定", "取消", false, false);
            return true;
        }
        else
        {
            return false;
        }
    }

    private void OpenTeamUI()
    {
        MyUI_SceneMgr.Instance().OpenUI(2, true);
        MyUI_SceneMgr.Instance().CloseUI(64);
    }
}
