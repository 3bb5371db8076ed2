using UnityEngine;

//战斗阵法管理
public class Battle_Zhenfa : MonoBehaviour {
    /// <summary>
    /// Set from outside; this class itself has no behaviour.
    /// </summary>
    public int Id;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
