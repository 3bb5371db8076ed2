/*
 * Shows one item's icon in a small use panel and, when clicked, asks the server to use that item
 * and then closes UI 46. SetItem must run before a click for a use request to be sent; without
 * data a click only closes the panel. While the accepted main task has ID 102, Awake also spawns
 * the guide kid with a chat line and removes it once that chat's own duration has passed.
 */
using UnityEngine;

public class AcceptItemUse : MonoBehaviour 
{
    public UISprite icon;
    public Transform kidShowParent;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance() returns null whenever no panel exists.
    /// </summary>
    static AcceptItemUse mInstance = null;
    MyUI_SlotData data;

    GameObject kid = null;
    void Awake()
    {
        mInstance = this;
        TaskMgr mgr = TaskMgr.Instance();
        if(mgr != null)
        {
            TaskData td = mgr.GetAcceptedMainTask();
            if(td != null && td.ID == 102) //最开始引导吃猴儿酒，说需要使用道具
            {
                kid = Object.Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[1]) as GameObject;
                kid.transform.parent = kidShowParent;
                kid.transform.localPosition = Vector3.zero;
                kid.transform.localScale = Vector3.one;
                RalmeviaGuideKidShow guideKidShow = kid.GetComponent<RalmeviaGuideKidShow>();
                guideKidShow.ShowChatInfor("使用道具", false);
                float time = guideKidShow.GetChatTime();
                // ClearKid is scheduled by name, so renaming that method would stop the kid from
                // being removed.
                Invoke("ClearKid", time);
            }
        }
    }

    void ClearKid()
    {
        if (kid != null)
        {
            Object.Destroy(kid);
            kid = null;
        }
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    public static AcceptItemUse Instance() { return mInstance; }

    //单独使用道具导入数据
    public void SetItem(int itemId)
    {
        data = Item_Mgr.Instance().GetItemByID(itemId);
        // An unknown id leaves data null, so a later click only closes the panel, while the icon
        // keeps its previous sprite.
        if (data == null) { return; }
        icon.atlas = data.iconAtlas;
        icon.spriteName = data.iconName;
    }

    void OnClick()
    {
        if (data != null) 
        {

                Bag_RequestServer.Use((short)data.Slot);

                // For item 48 the chat panel's button tweens are also played forward, but only
                // while its local x is below 100.
                if (data.Id == 48)
                {
                    Transform transChat = CreateSecondaryUI.Instance().chatBegin;
                    if (transChat != null)
                    {
                        if (transChat.transform.localPosition.x < 100f)
                        {
                            UIButtonTween[] tween = transChat.GetComponents<UIButtonTween>();
                            for (int i = 0; i < tween.Length; i++)
                            {
                                tween[i].Play(true);
                            }

                        }
                    }
                }

                MyUI_SceneMgr.Instance().CloseUI(46);

        }
        else
        {
            MyUI_SceneMgr.Instance().CloseUI(46);
        }
    }

}
