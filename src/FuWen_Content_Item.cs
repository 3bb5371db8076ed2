/*
 * One content slot of the rune lottery panel that shows a won item's icon, quality-colored frame
 * and stack count, and passes clicks with its ContentIndex to FuWenEncourage.selectContent.
 */
using UnityEngine;

public class FuWen_Content_Item : MonoBehaviour {
    public int ContentIndex;
    public UIWidget objFrame;
    public UILabel labelCount;
    public UISprite itemSprite;
    private int _id;
    private int _count;
    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = onClick;
    }

    void onClick(GameObject obj)
    {
        FuWenEncourage.instance().selectContent(ContentIndex);
    }
    private Color color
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
    /// <summary>
    /// An id above 0 loads the item's icon and quality color; an unknown id logs a warning and
    /// hides the icon. An id of 0 or less marks the slot free: count becomes 0, the frame takes the
    /// grade 1 color and the icon is hidden. FuWenEncourage fills slots in this free state first.
    /// </summary>
    public int id
    {
        set
        {
            _id = value;
            if (_id > 0)
            {
                FItem m_FItem = QJFile.Instance().GetFItem(_id);
                if (m_FItem != null)
                {
                    itemSprite.spriteName = m_FItem.IconId.ToString();
                    color = GlobalFunc.GetItemGradeColor(m_FItem.Quality);
                    itemSprite.enabled = true;
                }
                else
                {
                    Debug.LogWarning("FuWen_content_Item-无效物品id:" + _id);
                    itemSprite.enabled = false;
                }
            }
            else
            {
                count = 0;
                color = GlobalFunc.GetItemGradeColor(1);
                itemSprite.enabled = false;
            }
        }
        get
        {
            return _id;
        }
    }
    /// <summary>
    /// The count label appears only for stacks above 1, so a single item shows just its icon.
    /// </summary>
    public int count
    {
        set
        {
            _count = value;
            if (_count > 1)
            {
                labelCount.transform.gameObject.SetActive(true);
            }
            else
            {
                labelCount.transform.gameObject.SetActive(false);
            }
            labelCount.text = _count.ToString();
        }
        get
        {
            return _count;
        }
    }
}
