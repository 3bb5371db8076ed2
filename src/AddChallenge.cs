/*
 * Lets the player choose how many of one item to spend on extra challenge attempts, then sends
 * that number to the server. OnEnable loads the item and fills the input with the full owned
 * count. Add and Reduce step the value by one and clamp it. OK first reparses the typed text
 * through OnSubmit, then checks the bag still holds enough before sending and hiding the panel.
 */
using System;
using UnityEngine;

public class AddChallenge : MonoBehaviour {

    public UIInput input;
    public UILabel inforLabel;

    public int itemId;//道具id

    private Item itemData;//道具number
    private int count;//加的数量

	void OnEnable()
	{
        itemData = Item_Mgr.Instance().GetItemByID(itemId) as Item;
        if (itemData != null)
        {
            count = itemData.count;
        }
        else
        {
            count = 0;
        }

        SetCountText();
	}

    private void SetCountText()
    {
        input.label.text = count+"";
    }

    //设置剩余数量
    private void Add()
    {
        if (itemData != null)
        {
            count += 1;
            // The owned count is checked first: with 5 owned, 5+1 becomes 5. The 99 cap only
            // applies when more are owned, e.g. 150 owned and count 100 gives 99.
            if (count >= itemData.count)
            {
                count = itemData.count;
            }
            else if (count > 99)
            {
                count = 99;
            }
            SetCountText();
        }
    }

    private void Reduce()
    {
        count -= 1;
        if (count < 0)
        {
            count = 0;
        }
        SetCountText();
    }

    private bool OnSubmit()
    {
        try
        {
            string str = input.label.text;
            count = Int32.Parse(str);
        }
        catch (System.Exception)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "请输入0~99的整数");
            count = 0;
            SetCountText();
            return false;
        }

        if (count < 0 || count > 99)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "请输入0~99的整数");
            count = 0;
            SetCountText();
            return false;
        }

        return true;
    }


    //确定
    private void OK()
    {
        if (!OnSubmit())
            return;

        // OnSubmit has already limited count to 0..99, so the Int16 cast below cannot overflow.
        if (itemData != null && itemData.count >= count)
        {
            Person_RequestServer.AddChallengeTimes((Int16)count);
            Close();
        }
        else
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "背包中英雄贴数量不足");
        }
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }
}
