/*
 * First-recharge offer. Awake reads the pattern-type-1 activity content as XML, picks the root
 * child whose id attribute equals the player's camp, and uses that child's first two children as
 * two packages. The first package sets price1 and lists plain items. The second sets price2, the
 * package name and equipment, and each piece of equipment records its model id for its slot. After
 * both packages, a rotating character model is built from the camp and the four recorded model ids
 * and placed under playerConn. Item and equipment cells follow one pattern: clear hides a
 * template, the first add reuses it, and later adds clone it beside it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class RJShouchong : MonoBehaviour {

    public GameObject playerConn;
    public RJUint price1;
    public RJUint price2;

    public GameObject itemHost;
    public GameObject equipHost;
    public UILabel labEquipsName;
    public PropUseSale tips;

    private List<GameObject> tempEquips = new List<GameObject>();
    private List<GameObject> tempItems = new List<GameObject>();

    /// <summary>
    /// Model ids per slot, filled by addEquip; -1 when no equipment for that slot is listed.
    /// </summary>
    private int weaponId = -1;
    private int headId = -1;
    private int chestId = -1;
    private int footId = -1;

    void Awake()
    {
        Activity temp = Activity_DataManage.getInstance().GetOneActivityByType((int)CommonActivityType.CLASS_TYPE, (int)CommonActivityType.ACTIVITY_PERTERN_TYPE_1);

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(temp.Activity_content);
        int camp = Person_RoleInfo.Instance().camp;
        XmlNodeList ndoes = null;
        foreach(XmlNode node in doc.ChildNodes[0].ChildNodes)
        {
            // Each root child checked needs a numeric id attribute, since int.Parse runs on each
            // one until a match.
            if(int.Parse(node.Attributes["id"].Value) == camp)
            {
                ndoes = node.ChildNodes;
                break;
            }
        }

        //清理之前生成的数据
        clearItem();
        clearEquip();
        // At most two children are read. If no camp matched, ndoes stays null, no package is
        // filled, and the model is built with all slots at -1.
        for (int i = 0; i < 2 && ndoes != null && i < ndoes.Count; i ++ )
        {
            if(i == 0)//实物别包
            {
                price1.num = int.Parse(ndoes[i].Attributes["price"].Value);
                // ids and counts are paired by position, and the shorter list sets how many are
                // added: ids "1,2,3" with counts "5,6" adds two entries.
                string[] ids = ndoes[i].Attributes["ids"].Value.Split(',');
                string[] nums = ndoes[i].Attributes["counts"].Value.Split(',');
                for (int j = 0; j < ids.Length && j < nums.Length; j++)
                {
                    addItem(int.Parse(ids[j]), int.Parse(nums[j]));
                }
            }
            else if(i == 1)//物品包
            {
                price2.num = int.Parse(ndoes[i].Attributes["price"].Value);
                // Only the second package sets the name label.
                labEquipsName.text = ndoes[i].Attributes["name"].Value;
                string[] ids = ndoes[i].Attributes["ids"].Value.Split(',');
                string[] nums = ndoes[i].Attributes["counts"].Value.Split(',');
                for (int j = 0; j < ids.Length && j < nums.Length; j++)
                {
                    addEquip(int.Parse(ids[j]), int.Parse(nums[j]));
                }
            }
        }
        //根据当前的ids去显示模型
        GameObject obj = DressUp_Mgr.Instance().CreateRotateOtherEquipedModel((int)camp,weaponId, headId, chestId, footId);
            obj.transform.parent = playerConn.transform;
            obj.transform.localPosition = new Vector3(0, 0, 5);
            obj.transform.localRotation = Quaternion.identity;
            // Placed 5 units forward in playerConn's space, at 0.8 scale and with no rotation.
            obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    /// <summary>
    /// 清理item
    /// </summary>
    private void clearItem()
    {
        // Hiding the template means no cell is shown, so the next addItem reuses it rather than
        // cloning.
        itemHost.SetActive(false);
        foreach (GameObject item in tempItems)
        {
            // Detached before Destroy so it leaves the grid at once, since Destroy takes effect
            // later.
            item.transform.parent = null;
            Destroy(item);
        }
        tempItems.Clear();
    }
    private void addItem(int fid, int count)
    {
        FItem fitem = QJFile.Instance().GetFItem(fid);
        // An unknown id adds no cell at all.
        if (fitem == null) return;
        GameObject obj = null;


        // The hidden template becomes the first cell; later calls clone it under the same parent
        // and reposition the grid.
        if (!itemHost.activeSelf)//好像自动克隆第一个图片
        {
            itemHost.SetActive(true);
            obj = itemHost;
        }
        else
        {
            obj = Instantiate(itemHost) as GameObject;
            obj.transform.parent = itemHost.transform.parent;
            obj.transform.localScale = itemHost.transform.localScale;
            obj.transform.localRotation = itemHost.transform.localRotation;
            obj.transform.localPosition = itemHost.transform.localPosition;
            UIGrid grid = itemHost.transform.parent.GetComponent<UIGrid>();
            grid.Reposition();
        }

        AwardItem ai = obj.GetComponent<AwardItem>();
        ai.SetText(fitem.IconId.ToString(), count, fitem.Quality);
        ClickShowToolTips cst = ai.GetComponent<ClickShowToolTips>();
        cst.SetItemId(fid);
    }
    /// <summary>
    /// 清理equip
    /// </summary>
    private void clearEquip()
    {
        equipHost.SetActive(false);
        foreach (GameObject item in tempEquips)
        {
            item.transform.parent = null;
            Destroy(item);
        }
        tempEquips.Clear();
    }
    private void addEquip(int fid, int count)
    {
        // Unlike addItem, the cell is made before the item is looked up, so an unknown id still
        // leaves an empty cell.
        GameObject obj = null;

        if (!equipHost.activeSelf)//好像自动克隆第一个图片
        {
            equipHost.SetActive(true);
            obj = equipHost;
        }
        else
        {
            obj = Instantiate(equipHost) as GameObject;
            obj.transform.parent = equipHost.transform.parent;
            obj.transform.localScale = equipHost.transform.localScale;
            obj.transform.localRotation = equipHost.transform.localRotation;
            obj.transform.localPosition = equipHost.transform.localPosition;
            UIGrid grid = equipHost.transform.parent.GetComponent<UIGrid>();
            grid.Reposition();
        }
      
        AwardItem ai = obj.GetComponent<AwardItem>();
      
        
        FItem fitem = QJFile.Instance().GetFItem(fid);
        if (fitem != null)
        {
            ai.SetText(fitem.IconId.ToString(), count, fitem.Quality);
            ClickShowToolTips cst = ai.GetComponent<ClickShowToolTips>();
            cst.SetItemId(fid);
            // Slot codes map to model ids: -1 head, -3 chest, -5 weapon, -6 foot; -2 and -4 record
            // nothing. With several pieces for one slot, the last one listed wins.
            switch (fitem.EquipPos)
            {
                case -1:
                    headId = fitem.modelId;
                    break;
                case -2://左手
                    break;
                case -3:
                    chestId = fitem.modelId;
                    break;
                case -4://跟上衣是一样的
                    break;
                case -5:
                    weaponId = fitem.modelId;
                    break;
                case -6:
                    footId = fitem.modelId;
                    break;
            }

        }
    }
}
