/*
 * On Start, adds three copies of contentItemPrefab to contentGrid and asks the grid to lay them
 * out, without filling in any text.
 */
using UnityEngine;

public class Task_MainTaskItem : MonoBehaviour
{
    public GameObject contentItemPrefab;
    public UIGrid contentGrid;
    public UILabel taskNameText;

    int amount = 3;

	void Start ()
    {
        CreteItem();
	}

    void CreteItem()
    {
        for (int i = 0; i < amount; i++)
        {
            NGUITools.AddChild(contentGrid.gameObject, contentItemPrefab);
        }

        contentGrid.repositionNow = true;
    }
}
