/*
 * Handles clicks in two modes. In activate mode it plays CreateSecondaryUI's target tween and,
 * when the chatPos tween finishes, deactivates this object's root; isOpenChatting ignores repeat
 * clicks until then. In deactivate mode it reactivates the DLDFailUI object if one exists.
 */
using UnityEngine;

public class enabledBoxCollider : MonoBehaviour {
    public TYPE type;

	private bool isOpenChatting = false;

	public enum TYPE
	{
		activate,
		deactivate
	}
	
	void OnClick()
	{
		if(type==TYPE.activate)
		{
			if(isOpenChatting)
			{
				return;
			}
            isOpenChatting = true;

            CreateSecondaryUI.Instance().target.Play(true);
			CreateSecondaryUI.Instance().chatPos.onFinished=delegate(UITweener tweener)
			{

				GameObject root = transform.root.gameObject;
				root.SetActive(false);
                //***解除回调
                tweener.onFinished = null;
				isOpenChatting = false;
			} ;
		}
		else
		{
            if (DLDFailUI.instance() != null)
            {
                DLDFailUI.instance().gameObject.SetActive(true);
            }
		}
	}
}
