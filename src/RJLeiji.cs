/*
 * Tabbed cumulative-recharge info. OnEnable reads the recharge info table, makes one tab button
 * per group, and stores the groups in tempData in tab order. Setting index disables the selected
 * tab's button and fills fixed UI slots (textures, VIP labels, titles, contents) from that group's
 * entries. The first tab is indexHost itself and later tabs are clones kept in tempIndeies, so tab
 * i+1 in the setter matches tempIndeies[i].
 */
using UnityEngine;
using System.Collections.Generic;


public class RJLeiji : MonoBehaviour {

    public UIImageButton indexHost;
    public Texture[] allImages;
    public UITexture[] textures;
    public UILabel[] vipLevels;
    public UILabel[] titles;
    public UILabel[] contents;

	private List<RechargeJsInfor>[] tempData;//保存数据
    private List<UIImageButton> tempIndeies = new List<UIImageButton>();//保存生成的索引

    void OnEnable()
    {
        // Hides the template and destroys old clones, so the tabs are rebuilt each time the object
        // is enabled.
        clearIndex();

        var datas = QJFile.Instance().GetRechargeJsInforDic();
        tempData = new List<RechargeJsInfor>[datas.Count];
        int j = 0;
        foreach (List<RechargeJsInfor> item in datas.Values)
        {
            // The tab title comes from the group's first entry, so each group needs at least one
            // entry.
            addIndex(item[0].name);
            tempData[j++] = item;
        }

        // Reassigning runs the setter again, which shows the previously selected tab's data with
        // the new tab states.
        index = index;
    }

    private void addIndex(string title)
    {
        UIImageButton btn = null;
        // A hidden host means no tab exists yet, so the host becomes the first tab instead of
        // being cloned.
        if (!indexHost.gameObject.activeSelf)//好像自动克隆第一个图片
        {
            indexHost.gameObject.SetActive(true);
            btn = indexHost;
        }
        else
        {
            btn = (Instantiate(indexHost.gameObject) as GameObject).GetComponent<UIImageButton>();
            btn.transform.parent = indexHost.transform.parent;
            btn.transform.localScale = indexHost.transform.localScale;
            btn.transform.localRotation = indexHost.transform.localRotation;
            btn.transform.localPosition = indexHost.transform.localPosition;
            tempIndeies.Add(btn);
            UIGrid grid = btn.transform.parent.GetComponent<UIGrid>();
            grid.Reposition();
        }
        // Read after the clone is added, so the host gets 0 and the first clone gets 1, matching
        // tempData's order.
        int tempIndex = tempIndeies.Count;
        btn.GetComponentInChildren<UILabel>().text = title;
        // Clicking a tab sets index, which refreshes both the buttons and the content.
        UIEventListener.Get(btn.gameObject).onClick = delegate { index = tempIndex; };
    }

    private void clearIndex()
    {
        if (indexHost.gameObject.activeSelf)
            indexHost.gameObject.SetActive(false);

        foreach (UIImageButton item in tempIndeies)
        {
            Destroy(item.gameObject);
        }
        tempIndeies.Clear();
    }

    #region 处理数据
    private int _index = 0;
    public int index
    {
        get { return _index; }
        set
        {
            _index = value;
            // The selected tab's button is disabled and all others are enabled.
            indexHost.isEnabled = _index != 0;
            for (int i = 0; i < tempIndeies.Count; i++)
            {
                tempIndeies[i].isEnabled = index != (i + 1);
            }


            List<RechargeJsInfor> item = tempData[_index];
            for (int i = 0; i < item.Count; i++)
            {
                RechargeJsInfor temp = item[i];

                // posIndex and imageIndex are 1-based: posIndex 2 with imageIndex 3 sets
                // textures[1] to allImages[2]. Slots the group does not name keep their earlier
                // content.
                textures[temp.posIndex - 1].material.mainTexture = allImages[temp.imageIndex - 1];
                vipLevels[temp.posIndex - 1].enabled = true;
                vipLevels[temp.posIndex - 1].text = temp.vipLevel.ToString();
                // A vipLevel of "-1" hides the VIP label for that slot.
                if (temp.vipLevel == "-1")
                {
                    vipLevels[temp.posIndex - 1].enabled = false;
                }
                titles[temp.posIndex - 1].text = temp.title;
                contents[temp.posIndex - 1].text = temp.content;
            }
        }
    }
    #endregion


}
