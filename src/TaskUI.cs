/*
 * Puts a scroll marker above NPCs to show their task state. The Jz methods pick a material and
 * template and pass the NPC's Npc_Npc to CreatePictureScroll, which replaces any marker the NPC
 * already has, so each NPC holds at most one marker through its juanZhou field. The component
 * exposes itself as a static instance between Awake and OnDestroy.
 */
using UnityEngine;

public class TaskUI : MonoBehaviour {

    public Transform JuanZhou;
    public Transform CompleteJuanzhou;
    public Material Yellow;
    public Material Blue;
    public Material Gray;
    public GameObject collectPrefab;

    static TaskUI mInstance;
    void Awake()
    {
        mInstance = this;
    }
    void OnDestroy()
    {
        mInstance = null;
    }

    /// <summary>
    /// Returns null before Awake has run or after the object is destroyed.
    /// </summary>
    public static TaskUI Instance()
    {
        return mInstance;
    } 

    public void JzYellow(Transform Npc)
    {
        if (Npc.GetComponent<Npc_Npc>() != null)
        {
            CreatePictureScroll(Npc.GetComponent<Npc_Npc>(), Yellow, JuanZhou);
        }
    }

    public void JzBlue(Transform Npc)
    {
        if (Npc.GetComponent<Npc_Npc>() != null)
        {
            CreatePictureScroll(Npc.GetComponent<Npc_Npc>(), Blue, JuanZhou);
        }
    }

    public void JzGray(Transform Npc)
    {
        if (Npc.GetComponent<Npc_Npc>() != null)
        {
            CreatePictureScroll(Npc.GetComponent<Npc_Npc>(), Gray, JuanZhou);
        }
    }

    /// <summary>
    /// Uses the completed template with no material, so the marker keeps the template's own look.
    /// </summary>
    public void JzComplete(Transform Npc)
    {
        if (Npc.GetComponent<Npc_Npc>() != null)
        {
            CreatePictureScroll(Npc.GetComponent<Npc_Npc>(), null, CompleteJuanzhou);
        }
    }

    public void JzNone(Transform Npc)
    {
        Npc_Npc npc = Npc.GetComponent<Npc_Npc>();
        if (npc != null && npc.juanZhou != null)
        {
            NGUITools.Destroy(npc.juanZhou);
        }
    }

    /// <summary>
    /// Destroys the old marker first, adds a copy of the template as a child of the NPC, tints it
    /// when a material is given, and places it 0.1 units above JzCrPos; without that anchor it sits
    /// at the NPC's origin and a log line is written.
    /// </summary>
    void CreatePictureScroll(Npc_Npc Npc,Material material,Transform juanzhou)
    {
        if (Npc.juanZhou != null)
        {
            NGUITools.Destroy(Npc.juanZhou);
        }

        Npc.juanZhou = NGUITools.AddChild(Npc.gameObject, juanzhou.gameObject);

        if (material != null)
        {
            Task_JuanZhou jz = Npc.juanZhou.GetComponent<Task_JuanZhou>();
            if (jz != null)
            {
                jz.SetMaterial(material);
            }
        }
        
        if (null == Npc.JzCrPos)
        {
            Npc.juanZhou.transform.position = Npc.transform.position;
            QJ_Log.Instance().QJDebugLog("Not Found JuanZhou Cr Pos" + Npc.transform.name);
            return;
        }

        Npc.juanZhou.transform.position = Npc.JzCrPos.position + new Vector3(0, 0.1f, 0);
	}
}
