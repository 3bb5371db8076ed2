/*
 * Hides every listed UI while leaving the chat frames alone, and later restores them. In both
 * methods, the top menu and experience bar follow the two flags.
 */
using UnityEngine;

public class DisableButChat : MonoBehaviour {
    public GameObject[] disableUIs;
    public GameObject topMenu;
    public GameObject expBar;

    public void DisableAllButChatFrames(bool hideTopMenu, bool hideExpBar)
    {
        for (int i = 0; i < disableUIs.Length; i++)
        {
            disableUIs[i].SetActive(false);
        }
        topMenu.SetActive(!hideTopMenu);
        expBar.SetActive(!hideExpBar);
    }

    public void ResetAll(bool hideTopMenu, bool hideExpBar)
    {
        // While the home panel is active nothing is restored, not even the top menu or the
        // experience bar.
        if (null !=Home_Ctr.Instance() && Home_Ctr.Instance().gameObject.activeSelf)
        {
            return;
        }
        for (int i = 0; i < disableUIs.Length; i++)
        {
            disableUIs[i].SetActive(true);
        }
        topMenu.SetActive(!hideTopMenu);
        expBar.SetActive(!hideExpBar);
    }
}
