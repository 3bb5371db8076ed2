/*
 * Starts a battle when clicked as an NPC. OnClick with type HIT_NPC calls Battle_Ctr.StartBattle,
 * sets the talk text and clears it after TalkDelay seconds. OnDisable unhooks the click handler.
 */
using UnityEngine;

public class Npc_Pick : MonoBehaviour {


    public string Talk;
    public float TalkDelay = 3;
   
    string sTalk;
    Input_Click click;
    Vector3 WorldPos;
    Vector2 ScreenPos;

    Battle_Ctr b_ctr;


	void Start () {

        

	}
	
	void Update () {
	}

    void OnClick(Vector3 pos, int Type)
    {
        if (Type == CGlobal.HIT_NPC)
        {
            b_ctr.StartBattle();
            sTalk = Talk;
            Invoke("ExitTalk", TalkDelay);
        }
    }

    void ExitTalk()
    {
        sTalk = "";
        CancelInvoke("ExitTalk");
    }


    void OnDisable()
    {
        // Skipped when click was never set.
        if (click != null)
            click.OnMouseClick -= new Input_Click.MouseClick(OnClick);
    }
}
