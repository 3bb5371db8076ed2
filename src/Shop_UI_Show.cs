/*
 * Purchase dialog for one shop commodity. setShopUIShow stores the commodity id, discount and
 * currency type and fills the labels for a quantity of 1. The plus and minus buttons and the typed
 * count then change buyCommodityCount within the daily limit from ShopMgr, and each change asks
 * ShopMgr again for the discounted total. buttonBuy validates the typed count through OnSubmit,
 * then sends the purchase and closes the dialog. The static instance is set in Awake and cleared
 * in OnDestroy.
 */
using UnityEngine;

public class Shop_UI_Show : MonoBehaviour {
    public UILabel buyItemName;//购买名称
    public AwardItem buyItemIcon;//购买物品的图片
    public UILabel buyItemAllCount;//购买的总共个数

    public UILabel buyItemCount;//购买个数
    public UILabel buyItemNeedDiamond;//一共需要的钻石
    public UILabel roleDiamondLabel;//玩家持有钻石
    /// <summary>
    /// -1 marks that no commodity or count has been set yet. buttonBuy sends nothing while either
    /// value is still -1.
    /// </summary>
    private int buyCommodityId = -1;//购买的物品Id
    private int buyCommodityCount = -1;//购买个数

    /// <summary>
    /// Compared with CommodityType in updateDiamondShow to choose between the coin and diamond
    /// display.
    /// </summary>
    private byte unit;//物品是1是两币2是钻石商店    
    public UISprite unitImg;
   
    private static Shop_UI_Show shopUIShow;
    /// <summary>
    /// Price multiplier passed to every ShopMgr price and purchase call; 1 means full price.
    /// </summary>
    private float discount = 1f;
    void Awake() {
        shopUIShow = this;
    }
    void Start() {
    }
    /// <summary>
    /// 得到对象
    /// </summary>
    public static Shop_UI_Show getInstance() {
        return shopUIShow;
    }
    void Update() {

    }
    /// <summary>
    /// 设置物品购买界面
    /// </summary>
    /// <param name="commodityId"></param>
    public void setShopUIShow(int commodityId,float nowDiscount=1f) {

        discount=nowDiscount;
        buyCommodityId = commodityId;
        //通过物品id得到物品
        Commodity com = QJFile.Instance().GetCommodityById(commodityId);
        if (com != null) {

            //得到这个物品的信息
            FItem item = QJFile.Instance().GetFItem(com.itemId);
            if (item != null) {
                //名字
                buyItemName.text = com.name;
                //图片
                buyItemIcon.SetText(item.IconId.ToString());
                buyItemIcon.setGridBackColor(item.Quality);
                //购买个数
                buyCommodityCount = 1;
                buyItemCount.text = buyCommodityCount.ToString();  
                //一共需要的钻石数量
                int needDaiamon = ShopMgr.Instance().GetCurCommodityPrice(commodityId, 1,discount);
                buyItemNeedDiamond.text = needDaiamon.ToString();
                //购买的一个多少个
                int allCount = buyCommodityCount * com.itemCount;
                buyItemAllCount.text = allCount.ToString();
            } 

            unit = com.type;
        }
        updateDiamondShow();
    }
    /// <summary>
    /// 添加按钮
    /// </summary>
    private void buttonAdd() { 
        // The count is raised before the limit is read. With 5 left and the count at 5, the
        // increment gives 6, which is clamped back to 5.
        buyCommodityCount++;
        int canCount = ShopMgr.Instance().GetCommodityPurchaseLeftCount(buyCommodityId);
        if (canCount <= 0) {
            MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1,"当天可购买的数量已经用完。");
            return;
        }
        if (buyCommodityCount >= canCount) {
            buyCommodityCount = canCount;
        }
        //通过物品id得到物品
        Commodity com = QJFile.Instance().GetCommodityById(buyCommodityId);
        if (com != null) {
            buyItemCount.text = buyCommodityCount.ToString();
            //一共需要的钻石数量
            int needDaiamon = ShopMgr.Instance().GetCurCommodityPrice(buyCommodityId, buyCommodityCount, discount);
            buyItemNeedDiamond.text = needDaiamon.ToString();
            //购买的一个多少个
            int allCount = buyCommodityCount * com.itemCount;
            buyItemAllCount.text = allCount.ToString();
        }
    }
    /// <summary>
    /// 减按钮
    /// </summary>
    private void buttonReduce() {
        int canCount = ShopMgr.Instance().GetCommodityPurchaseLeftCount(buyCommodityId);
        if (canCount <= 0) {
            MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1, "当天可购买的数量已经用完。");
            return;
        }
        buyCommodityCount--;
        // The count never drops below 1.
        if (buyCommodityCount <= 0) { 
            buyCommodityCount=1;
        } 
        //通过物品id得到物品
        Commodity com = QJFile.Instance().GetCommodityById(buyCommodityId);
        if (com != null) {
            buyItemCount.text = buyCommodityCount.ToString();
            //一共需要的钻石数量
            int needDaiamon = ShopMgr.Instance().GetCurCommodityPrice(buyCommodityId, buyCommodityCount, discount);
            buyItemNeedDiamond.text = needDaiamon.ToString();
            //购买的一个多少个
            int allCount = buyCommodityCount * com.itemCount;
            buyItemAllCount.text = allCount.ToString();
        }
    }
    
    /// <summary>
    /// 数量确认
    /// </summary>
    private void OnSubmit() {
        // A trailing "|" is removed before parsing. Text that is not a number shows a tip and
        // restores the last valid count.
        string countStr = buyItemCount.text; 
        int number = 0;
        if (countStr.EndsWith("|")) {
            countStr = countStr.Substring(0, countStr.Length - 1);
        }
        try {
            number = int.Parse(countStr);
        } catch (System.Exception) {
            MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1,"请输入数字");  
            buyItemCount.text = buyCommodityCount.ToString();
            return;
        }
        // Zero or a negative number is rejected here.
        if (number <= 0) {
            MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1, "购买数量不能为0");  
            buyItemCount.text = buyCommodityCount.ToString();
            return;
        }
        
        //先得到还能购买物品多少个
        int canCount = ShopMgr.Instance().GetCommodityPurchaseLeftCount(buyCommodityId);
        if (canCount <= 0) {
            MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1, "当天可购买的数量已经用完");
            return;
        }
        buyCommodityCount = number;
        // Input over the limit is clamped: typing 8 with 5 left sets the count and label to 5 and
        // shows how many remain.
        if (number > canCount) {
            buyCommodityCount = canCount;
            buyItemCount.text = buyCommodityCount.ToString();
            MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1, "当天可购买的数量还剩余"+canCount); 
        }
        int needDaiamon = ShopMgr.Instance().GetCurCommodityPrice(buyCommodityId, buyCommodityCount, discount);
        buyItemNeedDiamond.text = needDaiamon.ToString();
    }

    /// <summary>
    /// 购买
    /// </summary>
    private void buttonBuy() { 
        // The purchase uses buyCommodityCount as OnSubmit leaves it.
        OnSubmit();
        if (buyCommodityId != -1 && buyCommodityCount != -1) { 
            ShopMgr.Instance().PurchaseCommodity(buyCommodityId, buyCommodityCount, discount);
            buttonClose();
        }
    }
    /// <summary>
    /// 关闭
    /// </summary>
    private void buttonClose() {
        MyUI_SceneMgr.Instance().CloseUI((int)SCENE_ID.ShopCommondityByIdUI);
    }
    //更新钻石等显示
    public void updateDiamondShow() {
        // Any other unit value leaves the sprite and the label unchanged.
        switch (unit) {
            case (byte)CommodityType.CoinBuy:
                unitImg.spriteName = "4_QJ_Area02_01";//元宝
                roleDiamondLabel.text = "剩余元宝:" + Person_RoleInfo.Instance().gold;
                break;
            case (byte)CommodityType.DiamondBuy:
                unitImg.spriteName = "4_QJ_Area02_02";//钻石
                roleDiamondLabel.text = "剩余钻石:" + Person_RoleInfo.Instance().diamond;
                break;
        }
    }

    void OnDestroy() {
        shopUIShow = null;
    }
}
