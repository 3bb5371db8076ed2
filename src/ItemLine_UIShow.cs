/*
 * One row of a charge-reward list. RefreshUIWithData shows an award's description, rebuilds one
 * item cell per entry of its items (item id to count) under the grid, and enables the claim button
 * only when the award's state is 1. getAward sends the stored award's id in a charge-award
 * request.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemLine_UIShow : MonoBehaviour {

    /// <summary>
    /// 描述label
    /// </summary>
    public UILabel labDes;
    /// <summary>
    /// 物品prefab
    /// </summary>
    public GameObject itemPrefab;
    /// <summary>
    /// 领取按钮
    /// </summary>
    public UIImageButton btnGet;
    /// <summary>
    /// 父物体
    /// </summary>
    public UIGrid parentGrid;
    /// <summary>
    /// 当前的奖励目标
    /// </summary>
    private ChargeAward chargeWard;

    /// <summary>
    /// 设置数据，刷新UI
    /// </summary>
    /// <param name="_award"></param>
    public void RefreshUIWithData(ChargeAward _award)
    {
        chargeWard = _award;
        //设置描述
        labDes.text = chargeWard.description;
        // The description's parent table is repositioned so the layout follows the new text
        // height.
        labDes.transform.parent.GetComponent<UITable>().Reposition();
        //移除之前的物品
        for (int i = parentGrid.transform.childCount, j = 0; j < i; j++)
        {
            // The child count is read once and child 0 is destroyed on each pass; DestroyImmediate
            // removes it at once, so the next child moves to index 0.
            GameObject.DestroyImmediate(parentGrid.transform.GetChild(0).gameObject);
        }
        //实例化新的物品
        foreach(var node in chargeWard.items)
        {
            GameObject itemObj = NGUITools.AddChild(parentGrid.gameObject, itemPrefab);
            itemObj.SetActive(true);
            FItem tempFitem = QJFile.Instance().GetFItem(node.Key);
            // A cell whose item id is not found gets no icon data but still gets the tooltip id.
            if(tempFitem != null)
            {
                AwardItem tempItem = itemObj.GetComponent<AwardItem>();
                tempItem.SetActivityText(tempFitem.IconId.ToString(), node.Value, tempFitem.Quality);
            }
            ClickShowToolTips c = itemObj.GetComponent<ClickShowToolTips>();
            c.SetItemId(node.Key); 
        }
        // Tells the grid to lay out the new cells on its next update.
        parentGrid.repositionNow = true;
        
        // Any state other than 1 disables the button.
        if(chargeWard.state == 1)
        {
            EnableGetBtn();
        }
        else
        {
            DisableGetBtn();
        }
    }
    /// <summary>
    /// 启用领取按钮
    /// </summary>
    void EnableGetBtn()
    {
        btnGet.collider.enabled = true;
        btnGet.target.spriteName = btnGet.normalSprite;
    }
    /// <summary>
    /// 禁用领取按钮
    /// </summary>
    void DisableGetBtn()
    {
        btnGet.collider.enabled = false;
        btnGet.target.spriteName = btnGet.disabledSprite;
    }

    /// <summary>
    /// Relies on RefreshUIWithData having stored chargeWard.
    /// </summary>
    void getAward()
    {
        List<byte> buf = new List<byte>();
        Person_PushInfo.PushData(buf, chargeWard.id);
        MsgContent msg = new MsgContent((short)CommandID.GET_CHARGE_AWARD_REQUEST_NEW, buf.Count, buf.ToArray());
        Person_Message.SendMessage(msg);
    }
}
