/*
 * Builds a selection dialog from JsonSelectOptions. It clears the old rows, splits each option
 * string into text, cost type and cost count, and creates one SceneJHItem per option. The option
 * with no cost type is stored as normalAction. CloseUI sends that key as message 317 before
 * closing UI 105, so closing acts as choosing the free option.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneJHUI : MonoBehaviour {

    public GameObject itemPrefeb;
    public UIGrid parentGrid;
    public UILabel titleLabel;

    private int normalAction;
    private int costType;
    private int costCount;

	// Use this for initialization
	void Start () 
	{
	
	}

    public void UpdateUIWithData(JsonSelectOptions data)
	{
		titleLabel.text = data.msg;
		
		// The destroyed children leave the hierarchy only at frame end, so iterating the transform
		// while destroying them works.
		foreach (Transform child in parentGrid.transform)
		{
            Destroy(child.gameObject);
		}

        foreach (KeyValuePair<int, string> entry in data.optionEntryDic)
        {
			Dictionary<string, string> keyValueDic = GlobalFunc.ResolveStringToCostAndDes(entry.Value);
			string tempStr = string.Empty;
			string tempCount = string.Empty;
            string tempType = string.Empty;
            // Any key missing from the parse result falls back to an empty string, and an empty
            // cost type marks a free option.
            if (keyValueDic.ContainsKey("resolve"))
            {
                tempStr = keyValueDic["resolve"];
            }
            if (keyValueDic.ContainsKey("costType"))
            {
                tempType = keyValueDic["costType"];
            }
            if (keyValueDic.ContainsKey("costCount"))
            {
                tempCount = keyValueDic["costCount"];
            }

            GameObject tempObj = NGUITools.AddChild(this.parentGrid.gameObject, this.itemPrefeb);
            tempObj.transform.localPosition = Vector3.zero;
            // If the row instance carries its own UIPanel, that panel is destroyed, leaving only
            // the grid's panel.
            UIPanel panel = tempObj.GetComponent<UIPanel>();
            if (panel != null)
            {
                Destroy(panel);
            }
            SceneJHItem jhItem = tempObj.GetComponent<SceneJHItem>();
            if (jhItem != null)
            {
                jhItem.UpdateUIWithData(entry.Key + string.Empty, tempStr, tempType, tempCount);
            }
            // With several free options the last one wins; with none, normalAction keeps its
            // earlier value, which starts at 0.
            if(tempType == string.Empty)
            {
                this.normalAction = entry.Key;
            }
        }
        parentGrid.Reposition();
	}

	private void CloseUI()
	{
        //发送协议操作
        List<byte> infoList = new List<byte>();
        byte action = (byte)1;
        Person_PushInfo.PushData(infoList, action);
        Person_PushInfo.PushData(infoList, normalAction.ToString());

        //发送协议给服务器
        MsgContent msg = new MsgContent(317,
                                                             infoList.Count, infoList.ToArray());
        Server.Instance().SendMessages(msg);

        MyUI_SceneMgr.Instance().CloseUI(105);
	}
}
