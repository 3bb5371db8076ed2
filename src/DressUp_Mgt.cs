/*
 * Tracks and loads the equipment models for a character. EquipModelId packs five slot ids with
 * field-by-field equality, and DressInfor holds a clamp value and id sets on a GameObject.
 * DressListen receives equipment elements through InitQuips, which starts a WWW download for each
 * bundle under DressUp_Mgr.AssetbundleBaseURL. Each frame it polls those downloads until every one
 * is done. It then passes the elements and the DressInfor clamp to DressUp_Mgr.UpdateEquipModel
 * and removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Under == two values are equal only when all five slot ids match, and != is true as soon as any
/// one slot differs.
/// </summary>
public struct EquipModelId
{
    public int weaponId;
    public int headwearId;
    public int headId;
    public int chestId;
    public int footId;
    public EquipModelId(int weaponId, int headwearId, int headId, int chestId, int footId)
    {
        this.weaponId = weaponId;
        this.headwearId = headwearId;
        this.headId = headId;
        this.chestId = chestId;
        this.footId = footId;
    }

    /// <summary>
    /// Returns the ids in constructor order: weapon, headwear, head, chest, foot.
    /// </summary>
    public int[] ToArray()
    {
        return new int[] { weaponId, headwearId, headId, chestId, footId };
    }

    public static bool operator ==(EquipModelId id1, EquipModelId id2)
    {
        if (id1.weaponId == id2.weaponId
            && id1.headId == id2.headId
            && id1.chestId == id2.chestId
            && id1.footId == id2.footId
            && id1.headwearId == id2.headwearId)
        {
            return true;
        }

        return false;
    }

    public static bool operator !=(EquipModelId id1, EquipModelId id2)
    {
        if (id1.weaponId != id2.weaponId
            || id1.headId != id2.headId
            || id1.chestId != id2.chestId
            || id1.footId != id2.footId
            || id1.headwearId != id2.headwearId)
        {
            return true;
        }

        return false;
    }
};

public class DressInfor : MonoBehaviour
{

    internal int clamp;
    /// <summary>
    /// Both id sets start with -1 in every slot, so == is false against any set holding at least
    /// one other id.
    /// </summary>
    internal EquipModelId equipModelId = new EquipModelId(-1, -1, -1, -1,-1);
    internal EquipModelId realEquipModelId = new EquipModelId(-1, -1, -1, -1,-1);
    internal List<FItem> buffItemList;
}

public class DressListen : MonoBehaviour
{
    public List<EquipElement> elements = new List<EquipElement>();
    private DressInfor dressInfor;
    private bool bFinish = false;

    void Start()
    {

    }

    void Update()
    {
        // Counts only elements whose request exists and reports done; null elements and null
        // requests never count.
        int count = 0;
        int size = elements.Count;
        for (int i = 0; i < size; ++i)
        {
            EquipElement element = elements[i];
            if (element != null && element.QjAssetbundle != null && element.QjAssetbundle.isDone)
            {
                count++;
            }
        }

        // With an empty list, 0 >= 0 holds, so the hand-off fires on the first frame. Without a
        // DressInfor the component stays and keeps polling.
        if (count >= size)
        {
            DressInfor dressInfor = gameObject.GetComponent<DressInfor>();
            if (null != dressInfor)
            {
                DressUp_Mgr.Instance().UpdateEquipModel(gameObject, dressInfor.clamp, elements.ToArray());
                // Removing just this component stops the polling, so the hand-off runs once.
                Destroy(this);
            }
        }
    }
    
     public void InitQuips(List<EquipElement> quips){
        // An empty list returns before any request is made.
        if(quips.Count <=0){
            return;
        }
        elements.AddRange(quips);
        // Loops over every element, earlier ones included, but builds a request only where none
        // exists, so repeat calls don't restart loads.
        for (int i = 0; i < elements.Count; ++i)
        {
            EquipElement element = elements[i];
            if (element.QjAssetbundle == null)
            {
                element.QjAssetbundle = new WWW(DressUp_Mgr.AssetbundleBaseURL + "/" + element.bundleName);
            }
        }
    }

}
