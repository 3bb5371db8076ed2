/*
 * Singleton, created on first use, that holds the enabled accept controllers and answers task-lock
 * questions. isTaskLockedButton and isTaskLockedUI check the task tied to a guide button or UI id
 * and can show a tip. checkGuideByAcceptTask passes an accepted task id to every registered
 * controller.
 */
using System.Collections.Generic;

public class GameGuideManager
{
    private static GameGuideManager _instance;

    private List<GameGuideAcceptController> accpetControllers = new List<GameGuideAcceptController>();

    public static GameGuideManager instance()
    {
        if (_instance == null)
        {
            _instance = new GameGuideManager();
        }
        return _instance;
    }
    /// <summary>
    /// 对象未开放且没有接受前置任务
    /// </summary>
    public bool isTaskLockedButton(RalmeviaGuideButtonID buttonId,bool showTips=true)
    {  
        // Returns false, after the optional tip, only when a guide row exists and its task exists
        // but is not accepted. A missing row or task gives true.
        RalmeviaGuide ralmeviaGuide = QJFile.Instance().GetGuideByButtonId(buttonId);
        if (ralmeviaGuide != null)
        {
            TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(ralmeviaGuide.taskId);
            if (taskData != null && !taskData.hasAccept)
            {
                if (showTips)
                {
                    MyUI_SceneMgr.Instance().OpenUI(10, "亲，您需要完成主线任务才可激活此功能！");
                }           
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// UI对象未开放且没有接受前置任务
    /// </summary>
    public bool isTaskLockedUI(int uiSceneId,bool showTips=true)
    {      
        int taskId = QJFile.Instance().GetTaskIDByGuideFuctionID(uiSceneId);
        TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(taskId);
        // Returns true only when the task exists and is neither complete nor accepted; a missing
        // task gives false.
        if(taskData != null && !taskData.IsComplete && !taskData.hasAccept)
        {
            if(showTips)
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "亲，您需要完成主线任务才可激活此功能！");
            }            
            return true;
        }
        return false;
    }


    public void checkGuideByAcceptTask(int taskId)
    {
        foreach (GameGuideAcceptController controller in accpetControllers)
        {
            controller.checkGuide(taskId);
        }
    }

    public void registerAcceptController(GameGuideAcceptController controller)
    {
        // The Contains check keeps each controller listed at most once, so repeated enables do not
        // run its checks twice.
        if (!accpetControllers.Contains(controller))
        {
            accpetControllers.Add(controller);
        }
    }

    public void unregisterAcceptController(GameGuideAcceptController controller)
    {
        if (accpetControllers.Contains(controller))
        {
            accpetControllers.Remove(controller);
        }
    }
}
