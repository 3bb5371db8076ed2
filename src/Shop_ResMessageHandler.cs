/*
 * Unity component that listens for server messages while it exists and applies shop replies: the
 * purchase record, purchase results and the shop item list. Each reply is read from the shared
 * ReadData singleton after ChangeMessage loads its bytes, so fields must be read in exactly the
 * order the message carries them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shop_ResMessageHandler : MonoBehaviour
{
    private void Start()
    {
        Server.Instance().OnRev += OnRevMsg;
    }

    private void OnDestroy()
    {
        // Unsubscribes only when Server.Instance() returns an object, avoiding a null dereference
        // during teardown.
        if (null != Server.Instance())
            Server.Instance().OnRev -= OnRevMsg;
    }

    private void OnRevMsg(Msg msg)
    {
        // A message can bundle several contents; each one is dispatched by id, and unknown ids are
        // ignored.
        for (int i = 0; i < msg.Msg_Count; ++i)
            switch (msg.msg_content[i].Msg_Id)
            {
                case ProtoID.UC_PURCHASE_RECORD:
                    purchaseRecord(msg.msg_content[i].Msg_Content);
                    break;
                case ProtoID.UC_PURCHASE_COMMODITY:
                    purchaseCommodity(msg.msg_content[i].Msg_Content);
                    break;
                case ProtoID.UC_SHOP_ITEM :
                    getShopItem(msg.msg_content[i].Msg_Content);
                    break;
            }
    }

    private void purchaseRecord(byte[] message)
    {
        ReadData rd = ReadData.Singleton();

        rd.ChangeMessage(message);

        // Clearing first replaces the whole record with the server's list and creates the
        // dictionary that ShopMgr needs before it reads purchaseRecord.
        ShopMgr.Instance().ClearPurchaseRecord();

        // Layout: a short entry count, followed by that many pairs of an int commodity id and an
        // int count.
        int purchaseItemCount = rd.ReadShort();

        int commodityId = 0;
        int commodityCount = 0;

        for (int i = 0; i < purchaseItemCount; ++i)
        {
            commodityId = rd.ReadInt();
            commodityCount = rd.ReadInt();

            ShopMgr.Instance().AddPurchaseRecord(commodityId, commodityCount);
        }
    }

    private void purchaseCommodity(byte[] message)
    {
            ReadData rd = ReadData.Singleton();
            rd.ChangeMessage(message);
            // Only 0 means success; any other value just logs.
            byte success = rd.ReadByte();

            if (success == 0)
            {
                int commodityId = rd.ReadInt();

                List<GenguAddItem> allGenguItemList = QJFile.Instance().GetAllGenguAddItem();
                for (int i = 0; i < allGenguItemList.Count; i++)
                {
                    // A match against the GenguAddItem list, using the fixed offset shown,
                    // refreshes Home_MercenaryUI when it exists and returns, which skips the
                    // success dialog and the shop refresh below.
                    if(commodityId == allGenguItemList[i].id - 373
                        && Home_MercenaryUI.Instance())
                    {
                        Home_MercenaryUI.Instance().UpdateGengu();
                        return;
                    }
                }

                //购买洗点卷后更新洗点页面
                if (Skill_GUI.Instance() != null && Skill_GUI.Instance().chartPanel.activeSelf)
                {
                    Skill_GUI.Instance().UpdateChartPanel();
                }

                // 判断当前购买的是否是元宝充值
                List<int> rechargeGoldCommidityIds = QJFile.Instance().getConstantTableValue(Show_BuyCoin.Commodity_Key, true);
                // Ids listed in the constant table under Show_BuyCoin.Commodity_Key get their own
                // success text; all other ids get the generic one.
                if (rechargeGoldCommidityIds.Contains(commodityId))
                {
                    MyUI_SceneMgr.Instance().OpenUI(10, "成功购买元宝");
                }
                else
                {
                    QJFile qJFile = QJFile.Instance();
                    Commodity commodity = qJFile.GetCommodityById(commodityId);
                    MyUI_SceneMgr.Instance().OpenUI(10, "成功购买");
                }

                if (TaobaoShop.instance() != null)
                {
                    TaobaoShop.instance().refrushUI();
                }
            }
            else
            {
                Debug.Log("购买失败，请检查");
                return;
            }

    }

    private void getShopItem(byte[] message)
    {
        // The list is cleared before the result byte is checked, so a failure reply leaves it
        // empty.
        ShopMgr.Instance().clearAllShopItems();
        
        ReadData rd = ReadData.Singleton();
        rd.ChangeMessage(message);
        byte result = rd.ReadByte();
        if (result == 0)
        {
            // The item count is a single byte, so one reply carries at most 255 ids.
            byte itemCount = rd.ReadByte();
            for (int i = 0; i < itemCount; ++i)
            {
                int itemId = rd.ReadInt();
                ShopMgr.Instance().addShopItem(itemId);
            }
            
            if (TaobaoShop.instance() != null)
            {
                TaobaoShop.instance().refrushUI();
            }
        }
    }
}
