/*
 * On Start, fills taskGrid with five copies of taskItemPrefab. Task shows every GameObject in
 * taskPanel together with its children, and PickUp hides them all.
 */
using UnityEngine;

public class Task_MainArea : MonoBehaviour
{
    public UIGrid taskGrid;
    public GameObject taskItemPrefab;
    private int itemAmount = 5;
    public GameObject[] taskPanel;
    void Start()
    {
        CreateMainTaskItem();
    }

    void CreateMainTaskItem()
    {
        for (int i = 0; i < itemAmount; i++)
        {
            NGUITools.AddChild(taskGrid.gameObject, taskItemPrefab);
        }

        taskGrid.repositionNow = true;
    }
    void Task()
    {
        foreach (GameObject panel in taskPanel)
        {
            // SetActiveRecursively sets the active state of the panel and all of its descendants.
            panel.SetActiveRecursively(true);
        }
    }
    void PickUp()
    {
        foreach (GameObject panel in taskPanel)
        {
            panel.SetActiveRecursively(false);
        }
    }
}
