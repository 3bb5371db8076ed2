using UnityEngine;

public class Npc_Monster : MonoBehaviour {

    public int id;//monster or npc id

	/// <summary>
	/// Set only through SetIndex.
	/// </summary>
	private int Index;
	
	public void SetIndex(int index)
	{
		Index=index;
	}
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
