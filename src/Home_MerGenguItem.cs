/*
 * One row in a list of usable items: it shows an item's icon, description and owned count, and a
 * use button. SetItemId binds the row to an item and fills in all fields. UpdateItem later
 * refreshes only the count and the button state for the stored item.
 */
using UnityEngine;

public class Home_MerGenguItem : MonoBehaviour {

    public UISprite iconSprite;
    public UILabel countLabel;
    public UILabel desLabel;
    public UIImageButton useBtn;
    public UILabel useBtnLabel;


    private int  itemId;



    public void SetItemId(int id, bool maxStar)
    {
        this.itemId = id;
        FItem temp = QJFile.Instance().GetFItem(itemId);
        iconSprite.spriteName = temp.IconId.ToString();
        desLabel.text = temp.Descript;

        // The button is reset to enabled and normal first, so a row that was disabled earlier
        // recovers when it is reused.
        useBtn.collider.enabled = true;
        useBtn.target.spriteName = useBtn.normalSprite;
        
        int count = Item_Mgr.Instance().getItemCountByID(itemId);
        countLabel.text = count.ToString();
        useBtnLabel.text = "使用";
        // maxStar disables the button whatever the count. With a count of 0 the button stays
        // enabled, but its label changes to "购买".
        if (maxStar)
        {
            useBtn.collider.enabled = false;
            useBtn.target.spriteName = useBtn.disabledSprite;
        }
        else if (count == 0)
        {
            useBtnLabel.text = "购买";

        }

    }

    /// <summary>
    /// Uses the stored itemId, so SetItemId must have been called first.
    /// </summary>
    public void UpdateItem(bool maxStar)
    {
        useBtn.collider.enabled = true;
        useBtn.target.spriteName = useBtn.normalSprite;

        int count = Item_Mgr.Instance().getItemCountByID(itemId);
        countLabel.text = count.ToString();
        useBtnLabel.text = "使用";
        if (maxStar)
        {
            useBtn.collider.enabled = false;
            useBtn.target.spriteName = useBtn.disabledSprite;
        }
        else if (count == 0)
        {
            useBtnLabel.text = "购买";
        }
    }

    public int GetItemId()
    {
        return itemId;
    }
}
