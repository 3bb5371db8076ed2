/*
 * Fills one shop row from a commodity id. If the commodity is found, it sets the icon, the
 * remaining purchase count and the price. If it is not found, it shows a locked icon and disables
 * buying. updateCost stores the discount it picks, and selectCommodity passes that same discount
 * to the shop purchase window.
 */
using UnityEngine;
using System;
using System.Globalization;

public class TaobaoShop_Item : MonoBehaviour
{
	public UIImageButton  	btnBuy;
	public UnityEngine.GameObject		nullPanel;
	public UnityEngine.GameObject		wellPanel;
	public UISprite                     iconImg;
    public UISprite iconFrame;
    public UILabel                   iconCount;
    public UILabel				    iconName;
    public UILabel descLabel;
    public UISprite saleAll;
    public UnityEngine.GameObject			discountState;
    public UnityEngine.GameObject			normalState;
    public UILabel discountState_nCost;
    public UISprite discountState_nUnit;
    public UILabel discountState_dCost;
    public UISprite discountState_dUnit;
    public UILabel normalState_nCost;
    public UISprite normalState_nUnit;
	private Commodity hostCommodity;
    private float discount = 1f;

    public void setValue(int commodityId)
    {
		// The lookup result is stored in hostCommodity inside the comparison, so the update
		// helpers below read it; null marks an empty slot.
		bool isEmpty = (hostCommodity = QJFile.Instance().GetCommodityById(commodityId)) == null;
        if (!isEmpty)
        { 
            this.updateIcon();
            this.updateDesc();
            this.updateCost();
        } 
        else
        {
            this.updateIcon();
            this.btnBuy.isEnabled = false;
            this.saleAll.gameObject.SetActive(false);
		}
		nullPanel.gameObject.SetActive(isEmpty);
		wellPanel.gameObject.SetActive(!isEmpty);
		// The count label is hidden in both cases.
		iconCount.gameObject.SetActive(false);
	}
    //购买
    private void selectCommodity()
    {
        // The discount is the one computed by the last updateCost call for this row.
        MyUI_SceneMgr.Instance().OpenShopUI(hostCommodity.id, discount);
    }
    private void updateIcon()
    {  
        ClickShowToolTips clickShow = iconImg.transform.parent.GetComponent<ClickShowToolTips>();
        // The tooltip is reset first so a reused row does not keep the previous item id.
        clickShow.Reset();
        if (hostCommodity == null)
        {
            iconImg.spriteName = "suozhu01";
            iconFrame.color = GlobalFunc.GetItemGradeColor(1);
            return;
        }
        FItem fItem = QJFile.Instance().GetFItem(hostCommodity.itemId);
        if (fItem != null)
        {
            string color = GlobalFunc.GetItemGradeColorStr(fItem.Quality);
            iconImg.spriteName = fItem.IconId.ToString();
            iconFrame.color = GlobalFunc.GetItemGradeColor(fItem.Quality);
            // The quality color string opens NGUI color markup, and "[-]" closes it around the
            // name.
            iconName.text = color + hostCommodity.name + "[-]";
            clickShow.SetItemId(fItem.id);
        }
        else
        {
            Debug.LogWarning("TaobaoShop_Item: can't find FItem(id=" + hostCommodity.itemId + ")");
        }
    }
    private void updateDesc()
    {
        int count = ShopMgr.Instance().GetCommodityPurchaseLeftCount(hostCommodity.id);
        // Shows remaining over daily maximum, for example "剩余个数 3/5".
        descLabel.text = "剩余个数 " + count + "/" + QJFile.Instance().GetCommodityDailyMaxCount(hostCommodity.id, -1);
        bool can = count > 0;
        btnBuy.isEnabled = can;
        // When nothing is left to buy, the button is disabled and the sold-out sprite is shown.
        saleAll.gameObject.SetActive(!can);
    }
    private void updateCost()
    {
        string image = string.Empty;
        // Any type other than 1 or 2 leaves the currency sprite name empty.
        switch (hostCommodity.type)
        {
            case 1: image = "20_QJ_Area02_02"; break;   //银子
            case 2: image = "20_QJ_Area02_01"; break;   //绑定元宝
        }

        int nCost = ShopMgr.Instance().GetCurCommodityPrice(hostCommodity.id, 1, 1f);

		// discount_rate is a comma list indexed by the weekday from todayInWeek; a missing entry
		// or an unparsable one is caught and leaves the rate at 1.
		string[] values = QJFile.Instance().getConstantTableStrValue("discount_rate").Split(',');
        int week = GlobalFunc.todayInWeek();
		discount = 1f;
        try
        {
			discount = float.Parse(values[week], CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            Debug.LogWarning("TaobaoShop_Item:获取淘宝折扣异常!\nNowWeek:" + week + " constantTableValue:" + values.ToString());
        }

		string[] valVips = QJFile.Instance().getConstantTableStrValue("vip_discount_rate").Split(',');
		int vipLevel = VIP_DataManage.getInstance().getPlayerVIPLevel();
		// vip_discount_rate is indexed by VIP level, and a level beyond the list gets rate 1.
		float curVipRate = valVips.Length > vipLevel ? float.Parse(valVips[vipLevel], CultureInfo.InvariantCulture) : 1f;

		// The lower rate wins. For example, a weekday rate of 0.85 and a VIP rate of 0.9 give
		// 0.85, and a price of 25 shows 25 struck and ceil(21.25) = 22.
		discount = Mathf.Min(discount, curVipRate);
        // Only an exact rate of 1 shows the plain price panel; any other rate shows both the
        // original and the discounted cost.
        bool normal = discount == 1;      
        if (normal)
        {
            this.normalState_nCost.text = nCost.ToString();
			this.normalState_nUnit.spriteName = image;
		}
		else
		{       
            discountState_nCost.text = nCost.ToString();
            discountState_nUnit.spriteName = image;
        	discountState_dCost.text = Mathf.CeilToInt(nCost * discount).ToString();
			discountState_dUnit.spriteName = image;
		}
        this.discountState.gameObject.SetActive(!normal); 
        this.normalState.gameObject.SetActive(normal);
    }
}
