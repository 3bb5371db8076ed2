/*
 * Shows one of several prefabs under parentObj to choose between single mode (1) and team mode
 * (2). The static sceneID picks the first prefab shown. After that, mode 1 or 2 maps to prefab 0
 * or 1.
 */
using UnityEngine;

public class PVE_DupModelSelect : MonoBehaviour {

	public UILabel desLabel;
    public GameObject parentObj;
    public GameObject[] prefabObjs;
    GameObject currentObj;
    static public int sceneID=0;
    int model = 1;
	void Start () {
        currentObj = NGUITools.AddChild(parentObj, prefabObjs[sceneID]);
	}
	
	void SingleModel(){
        ModelSelect(1);
    }
    void TeamModel() {
        ModelSelect(2);
    }

    void ModelSelect(int index)
    {
        // Choosing the mode already shown does nothing. The prefab is only replaced when one was
        // created before.
        if (model == index)
            return;
        model = index;
        if (currentObj != null)
        {
            NGUITools.Destroy(currentObj);
            currentObj = NGUITools.AddChild(parentObj, prefabObjs[model-1]);
        }
    }
}
