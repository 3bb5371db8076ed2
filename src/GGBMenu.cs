/*
 * If the main-city menu is closed, opens it and finishes one second later; if it is already open,
 * finishes at once. Destroy does nothing.
 */
using UnityEngine;

public class GGBMenu : GameGuideBase
{
    protected override void onCreateGuide()
    {
        if(!MainCityUIShow.Instance().isMenuOpen)
        {
            MainCityUIShow.Instance().isMenuOpen = true;
            
            StartCoroutine(delay(1.0f, delegate()
            {
                finish();
            }));
        }
        else
        {
            finish();
        }
    }

    protected override void onDestroyGuide()
    {
       
    }
}
