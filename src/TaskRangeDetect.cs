/*
 * Trigger volume tied to task conditions. When a Player-tagged collider enters it and an accepted,
 * incomplete task has a condition of detectConditionType, it can swap to a cut-scene camera for 14
 * seconds, spawn playeffect and switch on SceneEffect. Start switches SceneEffect on if the task
 * named by TaskId is already complete. ResumCamera restores the cameras and destroys the cut-scene
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskRangeDetect : MonoBehaviour
{
    /// <summary>
    /// Compared with TaskCondition.type on the accepted tasks.
    /// </summary>
    public int detectConditionType;

    public Transform playeffect;

    public Transform SceneEffect;

    public GameObject cutScenePref;

    private GameObject mainCamera;
    private GameObject cutSceneCamera;

    /// <summary>
    /// Read only by Start, to restore SceneEffect for an already complete task.
    /// </summary>
    public int TaskId = 0;

    void OnTriggerEnter(Collider other)
    {
        //只有玩家碰到触发区域才有效
        if (other.tag == "Player")
        {
            
            //首先判断该任务是否已经接受
            List<TaskData> AcceptedTasks = TaskMgr.Instance().GetAcceptedTaskList();

            // The break below leaves only the condition loop, so every accepted incomplete task
            // with a matching condition runs the effects once.
            for (int i = 0; i < AcceptedTasks.Count; i++)
            {
                if (AcceptedTasks[i].IsComplete)
                    continue;

                List<TaskCondition> task_conditions = AcceptedTasks[i].conditions;

                for (int j = 0; j < task_conditions.Count; j++)
                {
                    if (task_conditions[j].type == detectConditionType)
                    {
                        // The cut-scene runs only when a prefab is set and Camera.main exists.
                        if (cutScenePref != null && Camera.main != null)
                        {
                            // Disables the camera under the object named Game; ResumCamera enables
                            // it again.
                            GameObject camera_ = GameObject.Find("Game");
                            if (camera_ != null)
                            {
                                Camera cameraCons = camera_.transform.GetComponentInChildren<Camera>();
                                if (cameraCons != null)
                                    cameraCons.enabled = false;
                            }

                            Camera mainCameraCons = Camera.main;
                            mainCamera = mainCameraCons.gameObject;
                            mainCamera.SetActive(false);
                            cutSceneCamera = Instantiate(cutScenePref) as GameObject;

                            // With audio turned off in the system settings, the cut-scene's
                            // AudioListener is disabled.
                            if (!SystemSetting_EntityMgr.Instance().GetPlayAudio())
                            {
                                AudioListener audioListener = cutSceneCamera.GetComponent<AudioListener>();
                                if (audioListener != null)
                                {
                                    audioListener.enabled = false;
                                }
                            }
                            // Schedules ResumCamera after 14 seconds to end the cut-scene.
                            Invoke("ResumCamera",14f);
                        }
                        if (null != playeffect)
                        {
                            Instantiate(playeffect, playeffect.position, Quaternion.identity);
                        }
                        if (null != SceneEffect)
                        {
                            SceneEffect.gameObject.SetActiveRecursively(true);
                        }
                        break;
                    }
                }
            }
        }
    }
    void Start()
    {
        // Reapplies the scene effect when the scene loads after the task is already complete.
        TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(this.TaskId);

        if (taskData != null)
        {
            if (taskData.IsComplete)
            {
                if (null != SceneEffect)
                {
                    SceneEffect.gameObject.SetActiveRecursively(true);
                }
            }
        }
        
    }
    /// <summary>
    /// Undoes the cut-scene: reactivates the stored main camera, destroys the cut-scene instance
    /// and re-enables the camera under Game.
    /// </summary>
    void ResumCamera()
    {
        if (mainCamera != null)
            mainCamera.SetActive(true);

        if (cutSceneCamera != null)
        {
            Destroy(cutSceneCamera);
        }

        GameObject camera_ = GameObject.Find("Game");
        if (camera_ != null)
        {
            Camera cameraCons = camera_.transform.GetComponentInChildren<Camera>();
            if (cameraCons != null)
                cameraCons.enabled = true;
        }
    }
}
