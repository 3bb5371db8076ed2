/*
 * Runs the specialization reset dialog. Start prices the reset at 100 times
 * Skill_Mgr.SpecializeNumber() and shows that price. Confirm sends Person_RequestServer.Reset when
 * the player has more diamonds than the price; otherwise the tip label is shown for duringTime
 * seconds. Cancel closes UI 14.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_resetUI : MonoBehaviour
{
    public UILabel describe;
    public UILabel tip;
    private int Number;
    public int duringTime = 2;//提示信息显示多长时间。
    void Start()
    {
        if (null != tip)
        {
            tip.enabled = false;
        }

        // Example: 3 gives 300. The price is fixed at Start, so resetOK uses that value.
        Number = Skill_Mgr.Instance().SpecializeNumber() * 100;
        if (null != describe)
        {
            describe.text = "重置所需要的\n专精点数需要钻石数\n" + Number;
        }

    }
    private void resetOK()
    {


        if (Number < Person_RoleInfo.Instance().diamond)
        {
            Person_RequestServer.Reset();
        }
        else
        {
            StartCoroutine(ShowWhile());
        }
    }

    private void resetCancel()
    {
        MyUI_SceneMgr.Instance().CloseUI(14);
    }
    private IEnumerator ShowWhile()
    {
        if (null != tip)
        {
            tip.enabled = true;
            yield return new WaitForSeconds(duringTime);
            tip.enabled = false;
        }

    }
}
