/*
 * Dialog callbacks: confirm sends the slot-opening request, and cancel closes UI 15.
 */
using UnityEngine;

public class Skill_openUI : MonoBehaviour
{
    private void openSkillOK()
    {
        Person_RequestServer.Large();
    }

    private void openskillCancel()
    {
        MyUI_SceneMgr.Instance().CloseUI(15);
    }
}
