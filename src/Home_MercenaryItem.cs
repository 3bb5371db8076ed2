/*
 * One entry in the mercenary list. It shows a soldier's grade colour and whether the soldier is
 * deployed, and it reports clicks to Home_MercenaryUI.
 */
using UnityEngine;

public class Home_MercenaryItem : MonoBehaviour {
    public UILabel nameLable;
    public UISlicedSprite battleSprite;
    public UISlicedSprite bgSprite;
    public string unSelectedSprite;
    public string selectedSprite;
    Home_SoldierInfo infor;
    
    void OnClick()
    {
        Home_MercenaryUI.Instance().SelectLeftMer(gameObject);
    }

    public void setHomeSoldierInfo(Home_SoldierInfo soldier)
    {
        infor = soldier;
        // The name colour comes from the soldier's grade, cast to int.
        nameLable.color = MyUI_SceneMgr.Instance().getFontColor((int)soldier.grade);
        battleSprite.gameObject.SetActive(false);
        // The deployed marker is shown only when matrixIndex is from 1 to 9. Any other value hides
        // it.
        if (soldier.matrixIndex >= 1 && soldier.matrixIndex <= 9)
            battleSprite.gameObject.SetActive(true);
    }

    public Home_SoldierInfo GetItemInfor()
    {
        return infor;
    }

    public void UseSelectedSprite(bool selected)
    {
        if (selected)
            bgSprite.spriteName = selectedSprite;
        else
            bgSprite.spriteName = unSelectedSprite;
    }
}
