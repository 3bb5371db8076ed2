/*
 * Drives a bag equipping tutorial as a step machine over the inherited step counter, where each
 * click on a guided object calls ShowNextGuide again through an added UIButtonMessage. Step 0
 * locks every bag grid except the first equipment held in a bag slot and animates a hand from it
 * to its equipment grid. Step 1 moves the highlight to the equip button, and step 2 unlocks that
 * button and shows an arrow. Step 3 opens UI 89 when showGuideOver is set, and StopGuide jumps
 * straight to the state after step 2.
 */
using UnityEngine;

public class BagUIGuide : BaseUIGuide
{

    public UIButtonMessage equipBtnMsg;
    public GameObject equipBtn;
    public HandAnimGuide handAnimGuide;

    public Transform[] equipGrids;

    Transform guideEquip;

    public void ShowNextGuide()
    {
        if (step == 0)
        {
            Item_Equip[] equips = Item_Mgr.Instance().getAllEquips();

            for (int i = 0; i < equips.Length; ++i)
            {
                if (equips[i].Slot > 0)
                {
                    // Only the first equipment with a positive bag slot is guided; the loop breaks
                    // after setting it up.
                    guideEquip = Bag_Mgr.Instance().GetGrid(equips[i].Slot);


                    Collider col;
					System.Collections.Generic.List<Transform> grid = Bag_Mgr.Instance().GetAllGrid();
                    for (int j = 0; j < grid.Count; ++j)
                    {
						if(grid[j] == null)
							continue;
						
                        col = grid[j].collider;
                        col.enabled = false;
                    }
                   
                    guideEquip.collider.enabled = true;
                    DisAndEnableBtn();
                    // This empty child exists so that step 1 can find and destroy it by name.
                    GameObject parentForBtn = new GameObject();
					parentForBtn.name = "GuideButtonParent";
                    parentForBtn.transform.parent = guideEquip;
                    parentForBtn.transform.localPosition = new Vector3(0, 4, -5);
                    parentForBtn.transform.localScale = new Vector3(1.7f, 1.7f, 1);
                    equipBtnMsg.enabled = false;
                    handAnimGuide.gameObject.SetActive(true);
                    // EquipSlot is negated into an index, so -1 picks equipGrids[0] and -3 picks
                    // equipGrids[2].
                    handAnimGuide.SetSourceTarget(guideEquip.FindChild("Item"), equipGrids[-equips[i].EquipSlot -1], 1.5f);
                    equipGrids[-equips[i].EquipSlot - 1].collider.enabled = true;
                    UIButtonMessage msg =  guideEquip.gameObject.AddComponent<UIButtonMessage>();
                    msg.target = this.gameObject;
                    msg.functionName = "ShowNextGuide";
                    break;
                }
            }
        }
        else if (step == 1)
        {
            handAnimGuide.StopGuide();
            handAnimGuide.gameObject.SetActive(false);
            Destroy(guideEquip.transform.FindChild("GuideButtonParent").gameObject);
            Destroy(guideEquip.GetComponent<UIButtonMessage>());

            GameObject guideButton = Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[0]) as GameObject;

            guideButton.transform.parent = equipBtn.transform.FindChild("GuideBtnParent");
            guideButton.transform.localPosition = Vector3.zero;
            UIButtonMessage msg = equipBtn.AddComponent<UIButtonMessage>();
            msg.target = this.gameObject;
            msg.functionName = "ShowNextGuide";
        }
        else if (step == 2)
        {
            // Destroying the whole GuideBtnParent child also removes the guide prefab placed there
            // in step 1.
            Destroy(equipBtn.transform.FindChild("GuideBtnParent").gameObject); 
            equipBtnMsg.enabled = true;

            Collider col;
            System.Collections.Generic.List<Transform> grid = Bag_Mgr.Instance().GetAllGrid();
            for (int j = 0; j < grid.Count; ++j)
            {
                if (grid[j] == null)
                    continue;

                col = grid[j].collider;
                col.enabled = false;
            }
            DisAndEnableBtn();
            GameObject g1 = Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[5]) as GameObject;
            g1.transform.parent = arrowGuideParents[step].transform;
            g1.transform.localScale = MyUI_SceneMgr.Instance().guidePrefabs[5].transform.localScale;
        }
        else if (step == 3 && showGuideOver)
        {
            MyUI_SceneMgr.Instance().OpenUI(89, true);
        }

        // Incremented after the branch, so DisAndEnableBtn and arrowGuideParents above read the
        // step being shown.
        step++;
    }

    //装备引导结束后使像武器栏能点击
    public void StopGuide()
    {
        Collider col;
        System.Collections.Generic.List<Transform> grid = Bag_Mgr.Instance().GetAllGrid();
        for (int j = 0; j < grid.Count; ++j)
        {
            if (grid[j] == null)
                continue;

            col = grid[j].collider;
            col.enabled = false;
        }
        equipBtnMsg.enabled = true;
        handAnimGuide.StopGuide();
        handAnimGuide.gameObject.SetActive(false);
        // Step is set to 2 only so that DisAndEnableBtn and arrowGuideParents use index 2; it is
        // then moved to 3 so the next ShowNextGuide call reaches the final branch.
        step = 2;

        DisAndEnableBtn();
        GameObject g1 = Instantiate(MyUI_SceneMgr.Instance().guidePrefabs[5]) as GameObject;
        g1.transform.parent = arrowGuideParents[step].transform;
        g1.transform.localScale = MyUI_SceneMgr.Instance().guidePrefabs[5].transform.localScale;

        step = 3;
    }
}
