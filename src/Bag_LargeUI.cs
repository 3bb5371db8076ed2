/*
 * Confirms a bag expansion costing Bag_Ui.largeNumber / 3 * 10 diamonds, fixed once in Start with
 * integer division (largeNumber 31 gives 100). resetOK sends the expansion request only when the
 * player has strictly more diamonds than that. Otherwise ShowWhile shows tip for duringTime
 * seconds and then hides it. resetCancel closes UI scene 39.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bag_LargeUI : MonoBehaviour 
{
    public UILabel describe;

    public UILabel tip;

    int Number = 0;

    public int duringTime = 2;

    int MySceneId = 39;

    // Use this for initialization
    void Start()
    {
        if (null != tip)
        {
            tip.enabled = false;
        }

        Number = Bag_Ui.largeNumber / 3 * 10;
        if (null != describe)
        {
            describe.text = "扩充背包需要消耗 " + Number + " 个钻石";
        }
    }

    void resetOK()
    {
        if (Number < Person_RoleInfo.Instance().diamond)
        {
            Bag_RequestServer.LargeBag();
        }
        else
        {
            StartCoroutine(ShowWhile());
        }
    }

    void resetCancel()
    {
        MyUI_SceneMgr.Instance().CloseUI(MySceneId);
    }


    IEnumerator ShowWhile()
    {
        if (null != tip)
        {
            tip.enabled = true;
            yield return new WaitForSeconds(duringTime);

            tip.enabled = false;
        }
    }
}
