/*
 * Only at step 1 is a guide kid added, showing the current help line; the kid removes itself when
 * its chat ends, and ShowNextGuide is invoked again after the chat time. Every call then ends in
 * the ArrowDirection overload.
 */
using UnityEngine;

public class DecomposeUIGuide : BaseUIGuide
{
    public void ShowNextGuide()
    {
        if (step == 1)
        {
           GameObject ChatGuide = NGUITools.AddChild(kidGuideParents[step], MyUI_SceneMgr.Instance().guidePrefabs[1]);
           // The kid is moved up to be a sibling of the step's kid parent rather than its child.
           ChatGuide.transform.parent = kidGuideParents[step].transform.parent;
           guideKidShow = ChatGuide.GetComponent<RalmeviaGuideKidShow>();
           guideKidShow.ShowChatInfor(guide.helpInfors[kidChatStep], true);
           guideKidShow.DestroySelfWhenChatOver();
           Invoke("ShowNextGuide", guideKidShow.GetChatTime());
           kidChatStep++;
       }
       
       ShowNextGuide(ArrowDirection.None);
    }
}
