/*
 * Tavern building in the home scene: a click opens UI panel 50 and, when the tutorial is on one of
 * two tavern steps, moves it on.
 */
using UnityEngine;
/// <summary>
/// 酒馆
/// </summary>
public class Home_Wine : MonoBehaviour
{
    void OnClick()
    {
        MyUI_SceneMgr.Instance().OpenUI(50,true);
        // Instance() can return null when no guide is running, so the guide is only advanced when
        // one exists.
        if(HomeUIGuide.Instance()!=null)
        {
            if(HomeUIGuide.Instance().guideId == RalmeviaGuideButtonID.HomeWineGuide||HomeUIGuide.Instance().guideId == RalmeviaGuideButtonID.MercernarySecondGuide)
            {
                HomeUIGuide.Instance().ShowNextGuide();
            }
        }
    }

}
