/*
 * On click, closes the UI whose id comes from parentObj's MyUI_Id (0 if parentObj is unset),
 * closes UI 56, updates CreateSecondaryUI's state and advances any active guide.
 */
using UnityEngine;

public class CloseSecondaryUI : MonoBehaviour 
{
    public GameObject parentObj;

    private int id;

	void Start () 
    {
        if (parentObj != null)
            id = parentObj.GetComponent<MyUI_Id>().Id;
	}

	void OnClick()
    {
        MyUI_SceneMgr.Instance().CloseUI(id);
		MyUI_SceneMgr.Instance().CloseUI(56);
        CreateSecondaryUI.ChangeState(id);
        if (TeamControl.Instance() && TeamControl.Instance().GetGuide() != null)
        {
            TeamControl.Instance().GetGuide().ShowNextGuide(BaseUIGuide.ArrowDirection.None);
        }
        
    }
}
