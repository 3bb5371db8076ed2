/*
 * Panel offering four coin packs whose commodity ids come from the constant table under
 * Commodity_Key. Each time the panel is enabled, it reloads the ids and fills in the icon, name
 * and single-unit price of each pack. Each buy button opens a confirm dialog that calls the
 * matching buyN method by name. buyN waits 0.1 s through Invoke, then buys one unit with discount
 * 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Show_BuyCoin : MonoBehaviour {
    /// <summary>
    /// The three arrays are indexed 0 to 3 in step with the four ids, so each needs at least four
    /// entries.
    /// </summary>
    public UISprite[] commondityIcon;//上面四个商品的图片
    public UILabel[] commodityName;//名字
    public UILabel[] needDiamond;//需要多少钻石
    private int Commondity_Id_1 = -1;
    private int Commondity_Id_2 = -1;
    private int Commondity_Id_3 = -1;
    private int Commondity_Id_4 = -1;

    /// <summary>
    /// Key looked up in the constant table to get the list of pack ids.
    /// </summary>
    public static string Commodity_Key = "commodity_id_for_increasing_coin";//购买元宝物品ID KEY
    void Start() {
    }
    void OnEnable() {
        initUIShow();
    } 
    void Update() {
    }
    /// <summary>
    /// 查询表
    /// 购买的物品ID
    /// 显示物品
    /// </summary>
    private void initUIShow() {
        //1、查表得到物品的ID
        List<int> listCom = QJFile.Instance().getConstantTableValue(Commodity_Key, true);
        // Anything other than exactly four ids stops the refresh. The ids and labels from the
        // previous opening stay, or -1 before the first successful load, in which case the buy
        // methods send nothing.
        if (listCom.Count != 4) {
            return;
        }
        // An id of -1 leaves that entry's labels unchanged.
        Commondity_Id_1 = listCom[0];
        //2、依次设置UI显示
        if (Commondity_Id_1 != -1) {
            Commodity com = QJFile.Instance().GetCommodityById(Commondity_Id_1);
            if (com != null) {
                FItem fitem = QJFile.Instance().GetFItem(com.itemId);
                if (fitem != null) {
                    commondityIcon[0].spriteName = fitem.IconId.ToString();
                }
                commodityName[0].text = com.name;
                // Prices are fetched for a quantity of 1 with discount 1, the same terms the
                // purchase later uses.
                int needDaiamon = ShopMgr.Instance().GetCurCommodityPrice(Commondity_Id_1,1,1);
                needDiamond[0].text = needDaiamon.ToString();
            }
        }
        Commondity_Id_2 = listCom[1];
        if (Commondity_Id_2 != -1) {
            Commodity com = QJFile.Instance().GetCommodityById(Commondity_Id_2);
            if (com != null) {
                FItem fitem = QJFile.Instance().GetFItem(com.itemId);
                if (fitem != null) {
                    commondityIcon[1].spriteName = fitem.IconId.ToString();
                }
                commodityName[1].text = com.name;
                int needDaiamon = ShopMgr.Instance().GetCurCommodityPrice(Commondity_Id_2, 1, 1);
                needDiamond[1].text = needDaiamon.ToString();
            }
        }

        Commondity_Id_3 = listCom[2];
        if (Commondity_Id_3 != -1) {
            Commodity com = QJFile.Instance().GetCommodityById(Commondity_Id_3);
            if (com != null) {
                FItem fitem = QJFile.Instance().GetFItem(com.itemId);
                if (fitem != null) {
                    commondityIcon[2].spriteName = fitem.IconId.ToString();
                }
                commodityName[2].text = com.name;
                int needDaiamon = ShopMgr.Instance().GetCurCommodityPrice(Commondity_Id_3, 1, 1);
                needDiamond[2].text = needDaiamon.ToString();
            }
        }

        Commondity_Id_4 = listCom[3];
        if (Commondity_Id_4 != -1) {
            Commodity com = QJFile.Instance().GetCommodityById(Commondity_Id_4);
            if (com != null) {
                FItem fitem = QJFile.Instance().GetFItem(com.itemId);
                if (fitem != null) {
                    commondityIcon[3].spriteName = fitem.IconId.ToString();
                }
                commodityName[3].text = com.name;
                int needDaiamon = ShopMgr.Instance().GetCurCommodityPrice(Commondity_Id_4, 1, 1);
                needDiamond[3].text = needDaiamon.ToString();
            }
        }
    }

    private void button1Buy() { 
        // The dialog calls "buy1" on this object by name; the other three buttons follow the same
        // pattern with buy2 to buy4.
        MyUI_SceneMgr.Instance().OpenDialog("确定是否购买" + commodityName[0].text + "元宝？", gameObject, "buy1", string.Empty, "确定", "取消", false, false);
        
    }
    private void buy1() {
        if (Commondity_Id_1 != -1) {
            // The purchase happens 0.1 s later in showRecharge1, which is invoked by its name.
            Invoke("showRecharge1", 0.1f);
        }
    }

    void showRecharge1() {
        ShopMgr.Instance().PurchaseCommodity(Commondity_Id_1, 1, 1);
    }
    private void button2Buy() { 
        MyUI_SceneMgr.Instance().OpenDialog("确定是否购买" + commodityName[1].text + "元宝？", gameObject, "buy2", string.Empty, "确定", "取消", false, false);
       
    }
    private void buy2() {
        if (Commondity_Id_2 != -1) {
            Invoke("showRecharge2", 0.1f);
        }
    }
    
    void showRecharge2() {
        ShopMgr.Instance().PurchaseCommodity(Commondity_Id_2, 1, 1);
    }

    private void button3Buy() { 

        MyUI_SceneMgr.Instance().OpenDialog("确定是否购买" + commodityName[2].text + "元宝？", gameObject, "buy3", string.Empty, "确定", "取消", false, false);
    
    }
    private void buy3() {
        if (Commondity_Id_3 != -1) {
            Invoke("showRecharge3", 0.1f);
        }
    }

    void showRecharge3() {
        ShopMgr.Instance().PurchaseCommodity(Commondity_Id_3, 1, 1);
    }

    private void button4Buy() {
        MyUI_SceneMgr.Instance().OpenDialog("确定是否购买" + commodityName[3].text + "元宝？", gameObject, "buy4", string.Empty, "确定", "取消", false, false);
    
    }
    private void buy4() {
        if (Commondity_Id_4 != -1) {
            Invoke("showRecharge4", 0.1f);
        }
    }

    void showRecharge4() {
        ShopMgr.Instance().PurchaseCommodity(Commondity_Id_4, 1, 1);
    }

    
    /// <summary>
    /// 关闭
    /// </summary>
    private void buttonClose() {

        MyUI_SceneMgr.Instance().CloseUI((int)SCENE_ID.ShopkBuyCoinUI);
	  }
}
