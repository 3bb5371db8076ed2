/*
 * Handles one option row of a selection dialog. UpdateUIWithData stores the option key, text and
 * cost. SelecetOption asks for confirmation through the spend dialog for diamond or coin costs,
 * and that dialog calls GoOperation back by name on this object. GoOperation checks the balance
 * and then either opens a recharge dialog after 0.5 s or sends message 317 with action byte 1 and
 * the option key.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneJHItem : MonoBehaviour {
    public UILabel desLabel;

    private string action;
    private string selectStr;
    private string costType;
    private string costCount;

	public void UpdateUIWithData(string bh,string des,string type,string count)
    {
		this.action = bh;
        this.selectStr = des;
        this.costType = type;
        this.costCount = count;

        desLabel.text = selectStr;
    }

    private void SelecetOption()
    {
        bool isNeedConfirm = false;
        string tempStr = string.Empty;
        // Only the two cost types need confirmation; any other type, including empty, goes
        // straight to GoOperation.
        if (costType == "comsume_diamond")
        {
            isNeedConfirm = true;
            tempStr = "你需要花费" + costCount + "钻石" + "来执行此操作";
        }
        else if (costType == "comsume_coin")
        {
            isNeedConfirm = true;
            tempStr = "你需要花费" + costCount + "元宝" + "来执行此操作";
        }

        if (isNeedConfirm)
        {
            // The dialog calls back through this object and the method name "GoOperation", so
            // renaming that method breaks the confirmed path.
            MyUI_SceneMgr.Instance().OpenSpendDialog(tempStr,this.gameObject,"GoOperation","other");
        }
        else
        {
            GoOperation();
        }
    }

    private void GoOperation()
    {
        bool isGoRecharge = false;
        if (costType == "comsume_diamond")
        {
            int diamond = Person_RoleInfo.Instance().diamond;
            // costCount has to be numeric, because int.Parse throws on any other text. A balance
            // of 40 diamonds against a cost of 50 opens recharge and sends nothing.
            int tempDiamond = int.Parse(costCount);
            if (diamond < tempDiamond)
            {
                isGoRecharge = true;
                MyUI_SceneMgr.Instance().Invoke("openRechargeDialog", 0.5F);
            }
        }
        else if (costType == "comsume_coin")
        {
            int coin = Person_RoleInfo.Instance().gold;
            int tempCoin = int.Parse(costCount);
            if (coin < tempCoin)
            {
                isGoRecharge = true;
                MyUI_SceneMgr.Instance().Invoke("openRechargeCoinDialog", 0.5F);
            }
        }

        // The message is sent only when the balance covers the cost or when the option has no cost
        // type.
        if (!isGoRecharge)
        {
            //发送协议操作
            List<byte> infoList = new List<byte>();
            byte action = (byte)1;
            Person_PushInfo.PushData(infoList, action);
            Person_PushInfo.PushData(infoList, this.action);

            //发送协议给服务器
            MsgContent msg = new MsgContent(317,
                                                                 infoList.Count, infoList.ToArray());
            Server.Instance().SendMessages(msg);
        }
    }
}
