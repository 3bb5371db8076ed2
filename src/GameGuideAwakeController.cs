/*
 * Runs Awake-type child guides each time this object is enabled. For each registered buttonId, it
 * looks up the guide row and its task. Once the task is complete it destroys the guide component;
 * while the task is accepted but not complete it runs the guide.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameGuideAwakeController : GameGuideController
{
    private Dictionary<RalmeviaGuideButtonID, GameGuideBase> guideMap = new Dictionary<RalmeviaGuideButtonID, GameGuideBase>();
    
    protected override void OnEnable()
    {
        registerGuide();
        RalmeviaGuide ralmeviaGuide = null;
        TaskData data = null;
        foreach (KeyValuePair<RalmeviaGuideButtonID, GameGuideBase> item in guideMap)
        {
            ralmeviaGuide = QJFile.Instance().GetGuideByButtonId(item.Key);
            if (ralmeviaGuide == null)
            {
                continue;
            }
            data = TaskMgr.Instance().GetTaskByTaskID(ralmeviaGuide.taskId);
            // Guides whose row or task is missing, or whose task is not yet accepted, are left
            // untouched.
            if (data != null && data.hasAccept)
            {
                if (data.IsComplete)
                {
                    // Only the GameGuideBase component is destroyed, not its GameObject.
                    Destroy(item.Value);
                }
                else
                {
                    item.Value.excute(ralmeviaGuide);
                }    
            }            
        }      
    }

    protected override void OnDisable()
    {

    }

    private void registerGuide()
    {
        // Indexed the same way as the accept controller, but only TYPE.Awake guides are kept; a
        // duplicate buttonId resolves to the last one found.
        GameGuideBase[] guides = GetComponentsInChildren<GameGuideBase>(true);
        guideMap.Clear();
        GameGuideBase guide = null;
        for (int i = 0; i < guides.Length; i++)
        {
            guide = guides[i];
            if (guide.type != GameGuideBase.TYPE.Awake)
            {
                continue;
            }

            guide.host = this;
            if (guideMap.ContainsKey(guide.buttonId))
            {
                guideMap[guide.buttonId] = guide;
            }
            else
            {
                guideMap.Add(guide.buttonId, guide);
            }
        }
    }
}
