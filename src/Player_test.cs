using UnityEngine;

/// <summary>
/// Moves along a path to floor clicks reported by the Input object's click event.
/// </summary>
public class Player_test : MonoBehaviour {
	private Input_Click click;
	public Path_Move move;
	// Use this for initialization
	void Start () {
		click = GameObject.FindWithTag("Input").GetComponent<Input_Click>();
		click.OnMouseClick += new Input_Click.MouseClick(OnClick);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(Vector3 pos,int Type)
	{
		if(Type == CGlobal.HIT_FLOOR)
		{
			move.Move(pos);
		}
	}
}
