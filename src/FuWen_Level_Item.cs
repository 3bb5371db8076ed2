/*
 * One level slot of the rune lottery panel that shows an item icon or a state marker, its coin
 * price, and a jump button. Clicks on that button go to FuWenEncourage.onJumpBtnClick with this
 * slot's Level_Index.
 */
using UnityEngine;

public class FuWen_Level_Item : MonoBehaviour {
    public int Level_Index;
    public UIWidget objFrame;
    public UILabel labelCoin;
    public UISprite itemSprite;
    public UIImageButton btnJump;

    private int _id;
    private int _coin;
    private int _jumpCost;

    void Awake()
    {
        UIEventListener.Get(btnJump.gameObject).onClick = onClick;
    }

    void onClick(GameObject obj)
    {
        FuWenEncourage.instance().onJumpBtnClick(Level_Index);
    }

    /// <summary>
    /// The id picks the state. Above 0 shows the item's icon, or logs a warning and hides it if the
    /// item is unknown. -1 shows a fixed sprite. Any other negative shows the lock sprite, and this
    /// is the only case that enables the jump button. 0 hides the icon and disables the jump
    /// button.
    /// </summary>
    public int id
    {
        set
        {
            _id = value;
            if (_id > 0)
            {
                FItem item = QJFile.Instance().GetFItem(_id);
                if (item != null)
                {
                    itemSprite.spriteName = item.IconId.ToString();
                    itemSprite.enabled = true;
                }
                else
                {
                    Debug.LogWarning("符文摇奖-无效物品id:" + _id);
                    itemSprite.enabled = false;
                }
                btnJump.isEnabled = false;
            }
            else if (_id == -1)
            {
                itemSprite.spriteName = "0_QJ_Area01_04";
                itemSprite.enabled = true;
                btnJump.isEnabled = false;
            }
            else if (_id < 0)
            {
                itemSprite.spriteName = "suozhu01";
                itemSprite.enabled = true;
                btnJump.isEnabled = true;
            }
            else
            {
                itemSprite.enabled = false;
                btnJump.isEnabled = false;
            }
        }
        get
        {
            return _id;
        }
    }
    public Color color
    {
        set
        {
            objFrame.color = value;
        }
        get
        {
            return objFrame.color;
        }
    }
    public int coin
    {
        set
        {
            _coin = value;
            labelCoin.text = _coin.ToString();
        }
        get
        {
            return _coin;
        }
    }
    /// <summary>
    /// A jumpCost of 0 or less hides the jump button. This is separate from the enabled state that
    /// id sets, so a usable jump needs both a positive cost and a locked id.
    /// </summary>
    public int jumpCost
    {
        set
        {
            _jumpCost = value;
            if (jumpCost > 0)
            {
                btnJump.gameObject.SetActive(true);
            }
            else
            {
                btnJump.gameObject.SetActive(false);
            }
        }
        get
        {
            return _jumpCost;
        }
    }
}
