/*
 * AddPage creates prefab under this object and flags its UIGrid to reposition; grid is fetched in
 * Start.
 */
using UnityEngine;

public class CreatePage : MonoBehaviour 
{
    public GameObject prefab;

    private UIGrid grid;

    void Start()
    {
        grid = transform.GetComponent<UIGrid>();
    }

    public void AddPage()
    {
        CreateWindow.Create(gameObject, prefab);
        grid.repositionNow = true;
    }
}
