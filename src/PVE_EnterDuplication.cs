/*
 * Panel for entering a scene at normal or hard difficulty. One live instance is reachable through
 * Instance(), which is set in Awake and cleared in OnDestroy. Callers set both scene IDs with
 * SetID and may show an NPC model with SetNpcID. Gerneral or Diffcult then requests the chosen
 * scene and closes UI 21.
 */
using UnityEngine;

public class PVE_EnterDuplication : MonoBehaviour {
	
    public GameObject parentObj;
    int generalID;//普通难度
    int diffcultID;//困难难度
    int senceID = 118011;
    int npcID = -1;
    static PVE_EnterDuplication mInstance;

    void Awake() {
        mInstance = this;
    }
    void OnDestroy() {
        mInstance = null;
    }
    public static PVE_EnterDuplication Instance() {
        return mInstance;
    }
	void Start () {
	
	}

    public void SetName(string dupName)
    {
    }
    public void SetNpcID( int id) {
        npcID = id;
        NpcType type = QJFile.Instance().GetNpcType(npcID);
        // An unknown NPC id leaves the panel without a model.
        if (type == null) {
 
            return;
        }
        string sFileName = "NPC/" + type.modelName;

        GameObject prefab = Resources.Load(sFileName, typeof(GameObject)) as GameObject;
        if (prefab != null)
        {
            GameObject obj = NGUITools.AddChild(parentObj, prefab);
            // The NPC script and collider are switched off. Only direct children, not the root or
            // deeper descendants, move to layer 8.
            obj.GetComponent<Npc_Npc>().enabled=false;
            obj.collider.enabled=false;
            foreach(Transform tans in obj.transform)
            {
                tans.gameObject.layer=8;
            }

        }
    }

    void EnterDuplication()
    {
        Sence_RequestServer.Instance().SenceChange(senceID);
        MyUI_SceneMgr.Instance().CloseUI(21);
    }
    public void SetID(int gID,int dID) {
        generalID = gID;
        diffcultID = dID;
    }
    public void Gerneral() {
        senceID = generalID;
        EnterDuplication();
    }
    public void Diffcult() {
        senceID = diffcultID;
        EnterDuplication();
    }
    public void Close() {
        NGUITools.Destroy(gameObject);
    }

}
