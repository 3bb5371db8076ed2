/*
 * Shows a not-enough-diamonds prompt with the figure Bag_Ui.largeNumber / 3 * 10, fixed once in
 * Start with integer division, so 30 and 32 both give 100. resetCancel closes UI scene 40, and
 * ShowWhile shows tip for duringTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bag_LargeFalseUI : MonoBehaviour 
{
	public UILabel describe;

    public UILabel tip;

    int Number = 0;

	public int duringTime = 2;

	int MySceneId = 40;
	// Use this for initialization
	void Start () 
	{
        if (null != tip)
        {
            tip.enabled = false;
        }

        Number = Bag_Ui.largeNumber / 3 * 10;
        if (null != describe)
        {
            describe.text = "钻石数目不足" + "\n是否需要购买\n" + Number;
        }
	}

    void resetOK()
    {
        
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
