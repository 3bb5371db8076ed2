/*
 * Switches between the no-team and the team formation panels on wake. A formation is picked by
 * lighting four of nine head markers and sending the formation number to the server. Each
 * SelectMatrix method first calls CleanColor, which collects the markers from the ExchangePosition
 * children and hides them all.
 */
using UnityEngine;

public class Team_PlayerMatrix : MonoBehaviour
{
    /// <summary>
    /// 3人未组队阵法 0
    /// 有人阵法     1
    /// </summary>
    public GameObject[] allPanels;

    private ExchangePosition[] items;
    private GameObject[] headItems = new GameObject[9];

    void Awake()
    {
        // With an empty array nothing is toggled; otherwise the array needs at least two panels.
        if (allPanels.Length != 0)
        {
            if (Team_Mgr.Instance().IsHaveTeam())
            {
                allPanels[0].SetActiveRecursively(false);
                allPanels[1].SetActiveRecursively(true);
            }
            else
            {
                allPanels[1].SetActiveRecursively(false);
                allPanels[0].SetActiveRecursively(true);
            }
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    void SelectMatrixOne()
    {
        CleanColor();
        // Formation 1 lights markers 1, 3, 5 and 7; the other methods differ only in the indices
        // and the number sent.
        headItems[1].gameObject.active = true;
        headItems[3].gameObject.active = true;
        headItems[5].gameObject.active = true;
        headItems[7].gameObject.active = true;
        Team_SendMessage.ChangeMatrix(1);
    }
    void SelectMatrixTwo()
    {
        CleanColor();
        headItems[0].gameObject.active = true;
        headItems[2].gameObject.active = true;
        headItems[6].gameObject.active = true;
        headItems[7].gameObject.active = true;
        Team_SendMessage.ChangeMatrix(2);
    }
    void SelectMatrixThree()
    {
        CleanColor();
        headItems[1].gameObject.active = true;
        headItems[4].gameObject.active = true;
        headItems[6].gameObject.active = true;
        headItems[8].gameObject.active = true;
        Team_SendMessage.ChangeMatrix(3);
    }
    void SelectMatrixFour()
    {
        CleanColor();
        headItems[4].gameObject.active = true;
        headItems[6].gameObject.active = true;
        headItems[7].gameObject.active = true;
        headItems[8].gameObject.active = true;
        Team_SendMessage.ChangeMatrix(4);
    }
    void SelectMatrixFive()
    {
        CleanColor();
        headItems[0].gameObject.active = true;
        headItems[1].gameObject.active = true;
        headItems[2].gameObject.active = true;
        headItems[4].gameObject.active = true;
        Team_SendMessage.ChangeMatrix(5);
    }

    private void CleanColor()
    {
        // Each child is activated and its "head" object stored in hierarchy order, so headItems
        // indices follow child order; the array holds nine, so there can be no more than nine such
        // children.
        items = transform.GetComponentsInChildren<ExchangePosition>();
        int count = 0;
        foreach (ExchangePosition item in items)
        {
            item.gameObject.active = true;
            headItems[count++] = item.transform.FindChild("head").gameObject;
        }
        foreach (GameObject item in headItems)
        {
            item.active = false;
        }
    }
}
