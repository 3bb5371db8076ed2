/*
 * Runs the equipment-strengthening guide. KidMove walks the guide character through its chat
 * positions and then hands over to ShowNextGuide. That method works per step: it shows a drag-hand
 * hint, then hides it, then forces a right-pointing arrow, and passes on to the base guide each
 * time.
 */
using UnityEngine;

public class StrengthenUIGuide : BaseUIGuide
{
    public Transform equipParent;
    public Transform targetPos;
    public Transform dragHandPos;


    protected void KidMove()
    {
        // Once kidChatStep runs past the parent list, or hits an empty entry, the character is
        // destroyed and the step guide takes over.
        if (kidChatStep < kidGuideParents.Length && kidGuideParents[kidChatStep] != null)
        {
            guideKidShow.ClearChatInfor();
            UIAnimCtr.AnimPos(guideKidShow.gameObject, new float[] { 1f }, new Vector3[] { kidGuideParents[kidChatStep].transform.localPosition });
            Invoke("ShowNextKidChat", 1f);
        }
        else
        {
            Destroy(guideKidShow.gameObject);
            ShowNextGuide();
        }
    }


    public void ShowNextGuide(ArrowDirection dir = ArrowDirection.None)
    {
        if (step == 0)
        {
            Transform pTrans = equipParent.GetChild(0);
            for (int i = 0; i < pTrans.childCount; i++)
            {
                Bag_EquipStrength equipStrength = pTrans.GetChild(i).GetComponent<Bag_EquipStrength>();
                // Slots whose sprite has no atlas are skipped, and only the first slot that has
                // one becomes the drag source.
                if (equipStrength.sprit.atlas != null)
                {
                    dragHandPos.gameObject.SetActive(true);
                    dragHandPos.GetComponent<HandAnimGuide>().SetSourceTarget(equipStrength.sprit.transform, targetPos, 1.5f);
                    break;
                }
            }
        }
        else if (step == 1)
        {
            dragHandPos.gameObject.SetActive(false);
            dragHandPos.GetComponent<HandAnimGuide>().StopGuide();
        }
        else if (step == 2)
        {
            // The early return keeps step 2 from also reaching the base call below with the
            // caller's direction.
            base.ShowNextGuide(ArrowDirection.Right);
            return;
        }

        base.ShowNextGuide(dir);
    }
}
