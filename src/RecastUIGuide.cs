/*
 * Equipment-recast guide. At steps 1, 3 and 5 it shows the next help line from guide.helpInfors
 * and calls this method again when the chat ends. At step 2 it starts a hand dragging the first
 * equipment of level 2 or more toward targetPos, and step 3 stops that hand first. Every call ends
 * with the inherited ShowNextGuide(ArrowDirection.None). A chat step therefore reaches the
 * inherited method once now and again through the later Invoke.
 */
using UnityEngine;

/// <summary>
/// 装备重铸引导
/// </summary>
public class RecastUIGuide : BaseUIGuide
{
    public Transform equipParent; //查找装备的范围
    public Transform targetPos;//拖动至的位置
    public Transform dragHandPos;//示指初始位置

    public void ShowNextGuide()
    {
        if (step == 1 || step == 5)
        {
            var kidGuide = NGUITools.AddChild(kidGuideParents[step], MyUI_SceneMgr.Instance().
                guidePrefabs[(int)RalmeviaGuidePrefabName.KidChatGuide]);
            kidGuide.transform.parent = kidGuideParents[step].transform.parent;
            guideKidShow = kidGuide.GetComponent<RalmeviaGuideKidShow>();
            // kidChatStep advances only on chat steps, so steps 1, 3 and 5 read consecutive help
            // lines.
            guideKidShow.ShowChatInfor(guide.helpInfors[kidChatStep], true);
            guideKidShow.DestroySelfWhenChatOver();
            Invoke("ShowNextGuide", guideKidShow.GetChatTime());
            kidChatStep++;
        }//打开装备重铸界面后出现拖放至重铸位置指示
        else if (step == 2)
        {
            Transform temp = equipParent.GetChild(0);
            for (int i = 0; i < temp.childCount; i++)
            {
                Bag_EquipStrength eqBtn = temp.GetChild(i).GetComponent<Bag_EquipStrength>();
				// Children without Bag_EquipStrength are skipped.
				if(eqBtn != null)
				{
		                Item_Equip item = Item_Mgr.Instance().GetItem(eqBtn.GetSlot()) as Item_Equip;
		                // Only items with EquipLevel of at least 2 qualify. If none does, no hand
		                // is shown.
		                if (item != null && item.EquipLevel >= 2)
		                {
		                    dragHandPos.gameObject.SetActive(true);
		                    dragHandPos.GetComponent<HandAnimGuide>().SetSourceTarget(eqBtn.sprit.transform, targetPos, 1.5f);
		                    break;
		                }
				}
            }
        }
        else if (step == 3)
        {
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
        ShowNextGuide(ArrowDirection.None);
    }
    void StopDragGuide()
    {
        dragHandPos.gameObject.SetActive(false);
        dragHandPos.GetComponent<HandAnimGuide>().StopGuide();
    }
}
