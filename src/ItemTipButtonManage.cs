using UnityEngine;

public class ItemTipButtonManage : MonoBehaviour {

    /// <summary>
    /// 卖出按钮，在任务物品中，不可卖
    /// </summary>
    public GameObject buttonSell;
    /// <summary>
    /// 任务物品中没有使用，不可现实
    /// </summary>
    public GameObject buttonUse;
	// Use this for initialization
	void Start () {

        // The selected bag slot decides which buttons show; with no item or no item definition,
        // both buttons keep their scene state.
        Item pSlotData = Item_Mgr.Instance().GetItem(Bag_Mgr.Instance().GetSelectedSlot()) as Item;
        if (pSlotData == null)
            return;
        FItem item = QJFile.Instance().GetFItem(pSlotData.Id);
        if(item == null)
            return;
        // Only type 1 items turn both buttons on. Other types hide Use and leave Sell as it was.
        if (item.type == 1)
        {
            buttonSell.SetActiveRecursively(true);
            buttonUse.SetActiveRecursively(true);
        }
        else
        {
            buttonUse.SetActiveRecursively(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
