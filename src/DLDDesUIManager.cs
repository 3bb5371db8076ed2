/*
 * Shows a rule text from JsonSeeRule and stretches a drag area's vertical scale to the label's
 * rendered height, so the dragged region follows the text length. CloseUI closes UI 101 and
 * notifies the server unless the player is a non-leader team member.
 */
using UnityEngine;

public class DLDDesUIManager : MonoBehaviour {
    public UILabel desLabel;
    public Transform dragTrans;
    private JsonSeeRule dldRule;

	// Use this for initialization
	void Start () 
	{
	
	}

    public void UpdateUIWithRule(JsonSeeRule rule)
    {
        dldRule = rule;

        desLabel.text = rule.msg;
        // relativeSize is measured in units of the label's scale, so multiplying by localScale.y
        // gives the label's local height.
        float height = desLabel.relativeSize.y * desLabel.transform.localScale.y;
        dragTrans.localScale = new Vector3(dragTrans.localScale.x, height, dragTrans.localScale.z);
    }

	private void CloseUI()
	{
		MyUI_SceneMgr.Instance().CloseUI(101);

        if (!Team_Mgr.Instance().IsHaveTeam() ||
            (Team_Mgr.Instance().IsHaveTeam() && Team_Mgr.Instance().IsLeader()))
        {
            Task_RequestServer.NPC_CloseBroadcast();
        }
	}
}
