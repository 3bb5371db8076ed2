/*
 * Each click toggles a prefab instance under parentObj: the first click creates it, the next
 * destroys it.
 */
using UnityEngine;

public class RuneWords : MonoBehaviour {

    public GameObject parentObj;
    public GameObject prefabObj;

    private GameObject childObj;

    private bool hasCreate;

    void OnClick()
    {
        if(!hasCreate)
        {
            childObj = NGUITools.AddChild(parentObj, prefabObj);
        }
        else
        {
            NGUITools.Destroy(childObj);
        }
        hasCreate = !hasCreate;
    }
}
