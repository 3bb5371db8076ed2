/*
 * Rune-compose guide that switches between kid chats and drag demos. Steps 1 and 3 show the next
 * help line and call ShowNextGuide again once the chat ends. Steps 2 and 4 point a hand animation
 * from one item in the equipment grid to the main or sub rune slot. Steps 3 and 5 stop that hand.
 * Each call then passes to base.ShowNextGuide.
 */
using UnityEngine;

public class FuwenComposeUIGuide : BaseUIGuide
{
    //装备物品的ugrid
    public Transform equipParent;
    /// <summary>
    /// 主槽位
    /// </summary>
    public Transform mainRunePos;
    /// <summary>
    /// 副槽位
    /// </summary>
    public Transform subRunePos;
    /// <summary>
    /// 拖拽到槽位上的动画
    /// </summary>
    public Transform dragHandPos;

    #region create guide kid
    public void ShowNextGuide(ArrowDirection dir = ArrowDirection.None)
    { 
        // StopAnimGuide runs before the step's own setup, so at steps 3 and 5 the hand is stopped
        // and hidden before any new chat or hand appears.
        StopAnimGuide();        
        if (step == 1 || step == 3)
        {
            GameObject ChatGuide = NGUITools.AddChild(kidGuideParents[step], MyUI_SceneMgr.Instance().guidePrefabs[1]);
            ChatGuide.transform.parent = kidGuideParents[step].transform.parent;
            guideKidShow = ChatGuide.GetComponent<RalmeviaGuideKidShow>();
            guideKidShow.ShowChatInfor(guide.helpInfors[kidChatStep], true);
            Invoke("AutoShowNextGuide", guideKidShow.GetChatTime());
            kidChatStep++;
        }
        else if (step == 2 || step == 4)
        {
            // Only the first child of equipParent is searched for the item.
            Transform grid = equipParent.GetChild(0);
            for (int i = 0; i < grid.childCount; i++)
            {
                Bag_EquipStrength equipStrength = grid.GetChild(i).GetComponent<Bag_EquipStrength>();
                MyUI_SlotData slotData = Item_Mgr.Instance().GetItem(equipStrength.GetSlot());
                Item_Equip equip = slotData as Item_Equip;
                // The candidates are items that exist but are not Item_Equip. The loop stops at
                // the first one whose Id matches the step: step 2 drags Id 100114 to mainRunePos,
                // and step 4 drags Id 100111 to subRunePos. If nothing matches, no hand is shown.
                if (equip == null && slotData != null)//装备物品是可镶嵌符文的类型
                {
                    if (step == 2 && slotData.Id == 100114)
                    {
                        dragHandPos.gameObject.SetActive(true);
                        dragHandPos.GetComponent<HandAnimGuide>().SetSourceTarget(equipStrength.sprit.transform, mainRunePos, 1.5f);
                        break;
                    }
                    else if (step == 4 && slotData.Id == 100111)
                    {
                        dragHandPos.gameObject.SetActive(true);
                        dragHandPos.GetComponent<HandAnimGuide>().SetSourceTarget(equipStrength.sprit.transform, subRunePos, 1.5f);
                        break;
                    }
                }
            }
        }
        base.ShowNextGuide( dir);
    }

    void AutoShowNextGuide()
    {
        // The kid is destroyed before ShowNextGuide runs again, so each chat step creates a fresh
        // kid.
        Destroy(guideKidShow.gameObject);
        ShowNextGuide(ArrowDirection.None);
    }

    void StopAnimGuide()
    {
        if (step == 3 || step == 5)
        {
            dragHandPos.GetComponent<HandAnimGuide>().StopGuide();
            dragHandPos.gameObject.SetActive(false);
        }        
    }
    #endregion
}
