/*
 * Runs the guides triggered when a task is accepted. While enabled, it registers with the
 * GameGuideManager singleton and indexes its Accept-type child guides by buttonId.
 * checkGuideByAcceptTask on the manager then passes an accepted task's guide row to the child that
 * matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameGuideAcceptController : GameGuideController
{
    private Dictionary<RalmeviaGuideButtonID, GameGuideBase> guideMap = new Dictionary<RalmeviaGuideButtonID, GameGuideBase>();

    protected override void OnEnable()
    {
        GameGuideManager.instance().registerAcceptController(this);
        // The index is rebuilt on every enable, including inactive children, so guides added or
        // removed while the controller was disabled are picked up.
        registerGuide();        
    }

    protected override void OnDisable()
    {
        GameGuideManager.instance().unregisterAcceptController(this);
    }

    private void registerGuide()
    {       
        GameGuideBase[] guides = GetComponentsInChildren<GameGuideBase>(true);
        guideMap.Clear();
        GameGuideBase guide = null;
        for (int i = 0; i < guides.Length; i++)
        {
            guide = guides[i];
            if (guide.type != GameGuideBase.TYPE.Accept)
            {
                continue;
            }

            // host becomes this controller, so excute and finish start the guide's coroutines on
            // this object.
            guide.host = this;
            // When two children share a buttonId, the later one in GetComponentsInChildren order
            // replaces the earlier one.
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

    /// <summary>
    /// 点击任务触发引导器
    /// </summary>
    public void checkGuide(int taskId)
    {        
        RalmeviaGuide ralmeviaGuide = QJFile.Instance().GetGuideByTaskId(taskId);

        // A task with no guide row of its own runs the SkillFirstGuide with these three lines.
        if (ralmeviaGuide == null)
        {
            ralmeviaGuide = new RalmeviaGuide();
            ralmeviaGuide.buttonId = RalmeviaGuideButtonID.SkillFirstGuide;
            ralmeviaGuide.helpInfors = new string[]
            {
                "大侠，请点击按钮可升级技能",
                "大侠，请设置技能专精可强化技能效果哦！",
                "大侠，请点击该按钮可快速携带技能"
            }; 
        }

        GameGuideBase guide = null;        
        // A guide row whose buttonId has no registered child is ignored.
        if(ralmeviaGuide != null && guideMap.ContainsKey(ralmeviaGuide.buttonId))
        {
            guide = guideMap[ralmeviaGuide.buttonId];
            if(guide != null)
            {
                guide.excute(ralmeviaGuide);
            }
        }
    }
}
