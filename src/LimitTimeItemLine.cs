/*
 * One row of the time-limited activity list. UpdateUIWithData shows a LimitTimeActivity's
 * description, adds an award cell per item-id and count pair, and sets the claim button from
 * canGetReward. GetReward sends the stored entry's id with a fixed command number through the
 * server instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitTimeItemLine : MonoBehaviour
{
    /// <summary>
    /// 描述label
    /// </summary>
    public UILabel desLabel;
    /// <summary>
    /// 物品prefab
    /// </summary>
    public GameObject itemPrefeb;
    /// <summary>
    /// 父物体
    /// </summary>
    public UIGrid parentGrid;
    /// <summary>
    /// 领取按钮
    /// </summary>
    public UIImageButton getRewardBtn;

    /// <summary>
    /// Set by UpdateUIWithData and read by GetReward.
    /// </summary>
    protected LimitTimeActivity limitTimeActivity;

    public void UpdateUIWithData(LimitTimeActivity _activity)
    {
        limitTimeActivity = _activity;
        desLabel.text = limitTimeActivity.description;
        //移除之前的物品
        for (int i = parentGrid.transform.childCount, j = 0; j < i; j++)
        {
            Transform obj = parentGrid.transform.GetChild(0);
            if (obj != null)
            {
                GameObject.Destroy(obj.gameObject);
            }
        }
        //实例化新的物品
        foreach (KeyValuePair<int, int> node in limitTimeActivity.itemDic)
        {
            GameObject itemObj = NGUITools.AddChild(parentGrid.gameObject, itemPrefeb);
            itemObj.SetActive(true);
            itemObj.transform.localPosition = Vector3.zero;
            // Cells are scaled to 0.9 in x and y.
            itemObj.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            AwardItem awardItem = itemObj.GetComponent<AwardItem>();
            // A prefab without AwardItem gets no icon or tooltip.
            if (awardItem != null)
            {
                FItem fitem = QJFile.Instance().GetFItem(node.Key);
                // An id missing from the item table opens a dialog naming that id, and the cell
                // stays without icon or tooltip.
                if (fitem == null)
                {
                    MyUI_SceneMgr.Instance().OpenDialog("物品id为：" + node.Key.ToString() + "道具无法站到");
                }
                else
                {
                    awardItem.SetActivityText(fitem.IconId.ToString(), node.Value, fitem.Quality);
                    awardItem.GetComponent<ClickShowToolTips>().SetItemId(node.Key);
                }
            }
        }
        // The grid lays out the new cells on its next update.
        parentGrid.repositionNow = true;

        if (limitTimeActivity.canGetReward)
        {
            EnableAwardBtn();
        }
        else
        {
            DisableAwardBtn();
        }
    }

    /// <summary>
    /// 启用领取按钮
    /// </summary>
    void EnableAwardBtn()
    {
        getRewardBtn.collider.enabled = true;
        getRewardBtn.target.spriteName = getRewardBtn.normalSprite;
    }

    /// <summary>
    /// 禁用领取按钮
    /// </summary>
    void DisableAwardBtn()
    {
        getRewardBtn.collider.enabled = false;
        getRewardBtn.target.spriteName = getRewardBtn.disabledSprite;
    }

    void GetReward()
    {
        // The flag is checked again here, so nothing is sent for an entry that cannot be claimed,
        // even if the handler is called.
        if (limitTimeActivity.canGetReward)
        {
            Server server = Server.Instance();
            List<byte> buf = new List<byte>();
            // The id, packed by IntConversion, is the only payload.
            TypeConversion.IntConversion(buf, limitTimeActivity.id);
            MsgContent msg = new MsgContent(1603, buf.Count, buf.ToArray());
            server.SendMessages(msg);
        }
    }
}
