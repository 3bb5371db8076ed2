/*
 * On click, opens UI 13 and advances the home guide if its current step is HomeLingXiuGuide.
 */
using UnityEngine;
public class Home_Xinfa : MonoBehaviour 
{
    void Start () 
    {}
    void Update ()
    {}
    void OnClick()
    {
        MyUI_SceneMgr.Instance().OpenUI(13, true);    //打开心法界面

        if(null != HomeUIGuide.Instance() && HomeUIGuide.Instance().guideId == RalmeviaGuideButtonID.HomeLingXiuGuide)
            HomeUIGuide.Instance().ShowNextGuide();
    }
}
