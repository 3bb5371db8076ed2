/*
 * Shows the win or the fail sprite according to the static isWin, which must be set before Start
 * and defaults to true. One second later it closes UI 38.
 */
using UnityEngine;

public class WinFailAnim : MonoBehaviour {
    public GameObject winSprite;
    public GameObject failSprite;
    public static bool isWin = true;
	void Start () 
    {
        if (isWin)
        {
            winSprite.active = true;
            failSprite.active = false;
        }
        else
        {
            winSprite.active = false;
            failSprite.active = true;
        }
        Invoke("Close", 1);
	}

    void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI(38);
    }
}
