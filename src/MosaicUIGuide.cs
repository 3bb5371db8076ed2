/*
 * Steps through the gem-inlay guide. Steps 1 and 3 show the next help line and call this method
 * again when the chat ends. Step 2 starts a hand dragging from the first slot that holds equipment
 * to targetPos. Step 4 starts one from the first empty slot whose icon has an atlas to runePos.
 * Step 5 stops the hand. Every branch except step 6 ends with the inherited
 * ShowNextGuide(ArrowDirection.None); step 6 uses ArrowDirection.Right. kidChatStep indexes
 * guide.helpInfors apart from step and advances only on chat steps.
 */
using UnityEngine;

public class MosaicUIGuide : BaseUIGuide
{
    public Transform equipParent; //查找装备的范围
    public Transform targetPos;//拖动至的位置
    public Transform runePos;//拖动至的位置2
    public Transform dragHandPos;//示指初始位置

    public void ShowNextGuide()
    {
        if (step == 1)
        {
            var kidGuide = NGUITools.AddChild(kidGuideParents[step], MyUI_SceneMgr.Instance().
                guidePrefabs[(int)RalmeviaGuidePrefabName.KidChatGuide]);
            // Reparented to the holder's parent, so the chat sits beside the holder rather than
            // inside it.
            kidGuide.transform.parent = kidGuideParents[step].transform.parent;
            guideKidShow = kidGuide.GetComponent<RalmeviaGuideKidShow>();
            guideKidShow.ShowChatInfor(guide.helpInfors[kidChatStep], true);
            guideKidShow.DestroySelfWhenChatOver();
            // After the chat's duration this parameterless method runs again for the following
            // step.
            Invoke("ShowNextGuide", guideKidShow.GetChatTime());

            kidChatStep++;
        }//打开宝石镶嵌界面后出现拖放指示
        else if (step == 2)
        {
            // Only the first child of equipParent is searched, and each of its children is
            // expected to carry Bag_EquipStrength.
            Transform temp = equipParent.GetChild(0);
            for (int i = 0; i < temp.childCount; i++)
            {
                Bag_EquipStrength eqBtn = temp.GetChild(i).GetComponent<Bag_EquipStrength>();
                var item = Item_Mgr.Instance().GetItem(eqBtn.GetSlot()) as Item_Equip;
                // If no slot holds equipment, no hand is shown, but the inherited ShowNextGuide is
                // still called below.
                if (item != null)
                {
                    dragHandPos.gameObject.SetActive(true);
                    dragHandPos.GetComponent<HandAnimGuide>().SetSourceTarget(eqBtn.sprit.transform, targetPos, 1.5f);
                    break;
                }
            }
        }
        else if (step == 3)
        {
            // Stops the hand started at step 2 before the chat appears.
            StopDragGuide();
            var kidGuide = NGUITools.AddChild(kidGuideParents[step], MyUI_SceneMgr.Instance().
              guidePrefabs[(int)RalmeviaGuidePrefabName.KidChatGuide]);
            kidGuide.transform.parent = kidGuideParents[step].transform.parent;
            guideKidShow = kidGuide.GetComponent<RalmeviaGuideKidShow>();
            guideKidShow.ShowChatInfor(guide.helpInfors[kidChatStep], true);
            guideKidShow.DestroySelfWhenChatOver();
            Invoke("ShowNextGuide", guideKidShow.GetChatTime());
            kidChatStep++;
        }
        else if (step == 4)
        {
            StopDragGuide();
            Transform temp = equipParent.GetChild(0);
            for (int i = 0; i < temp.childCount; i++)
            {
                Bag_EquipStrength eqBtn = temp.GetChild(i).GetComponent<Bag_EquipStrength>();
                var item = Item_Mgr.Instance().GetItem(eqBtn.GetSlot()) as Item_Equip;
                if (item == null && eqBtn.sprit.atlas !=null)
                {
                    dragHandPos.gameObject.SetActive(true);
                    dragHandPos.GetComponent<HandAnimGuide>().SetSourceTarget(eqBtn.sprit.transform, runePos, 1.5f);
                    break;
                }
            }
        }
        else if (step == 5)
        {
            StopDragGuide();
        }
        else if (step == 6)
        {
            ShowNextGuide(ArrowDirection.Right);
            return;
        }
        ShowNextGuide(ArrowDirection.None);
    }

    void StopDragGuide()
    {
        // StopGuide also clears the hand's copied item icon.
        dragHandPos.gameObject.SetActive(false);
        dragHandPos.GetComponent<HandAnimGuide>().StopGuide();
    }

    public int GetStep()
    {
        return step;
    }
}
