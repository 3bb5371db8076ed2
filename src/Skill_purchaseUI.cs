/*
 * Runs the specialist-point purchase dialog. Confirm sends Person_RequestServer.LargeSpecialist(1)
 * when fewer than 5 purchases were made and the player has more than 100 diamonds. Otherwise a
 * coroutine shows the notEnough or max label for duringTime seconds and then hides it. Both labels
 * start hidden, and cancel closes UI 16.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_purchaseUI : MonoBehaviour
{

    public UILabel max;
    public UILabel notEnough;
    public int duringTime = 2;    //提示信息显示多长时间。
    private int needDiamond = 100;
    void Start()
    {
        if (null != max && null != notEnough)
        {
            max.enabled = false;
            notEnough.enabled = false;
        }

    }
    private void purchaseOK()
    {

        if (Skill_GUI.specialistResetNumber < 5)
        {
            // Strict comparison: exactly 100 diamonds counts as not enough.
            if (needDiamond < Person_RoleInfo.Instance().diamond)
            {
                Person_RequestServer.LargeSpecialist(1);
            }
            else
            {

                StartCoroutine(ShowWhile(notEnough));
            }
        }
        else
        {
            StartCoroutine(ShowWhile(max));
        }

    }

    private void purchaseCancel()
    {
        MyUI_SceneMgr.Instance().CloseUI(16);
    }
    private IEnumerator ShowWhile(UILabel now)
    {
        if (null != now)
        {
            now.enabled = true;
            yield return new WaitForSeconds(duringTime);
            now.enabled = false;
        }

    }
}
