/// <summary>
/// UI ids (MyUI_SceneMgr.OpenUI/CloseUI) used by the shop and 心法 screens.
/// </summary>
public enum SCENE_ID
{
    Tip1 = 10,                  //浮动提示
    XinfaUI = 13,               //心法界面
    ShopCommondityByIdUI = 74,  //商品购买界面 (MyUI_SceneMgr.OpenShopUI)
    ShopkBuyCoinUI = 80,        //购买元宝界面
}
