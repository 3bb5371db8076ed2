/*
 * When the panel starts, fills the grid with ten copies of the slot prefab and repositions it;
 * Close shuts the cultivation scene. The new children get no slot numbers here.
 */
using UnityEngine;

public class HeartLawPanel : MonoBehaviour
{
    public GameObject prefab;
    public UIGrid grid;

    // Use this for initialization
    void Start()
    {
        CreateHeartItem(10);
    }

    // 创建心法格子的方法
    private void CreateHeartItem(int amount)
    {
        if (amount <= 0)
        {
            return;
        }

        GameObject pParentObj = grid.gameObject;

        for (int i = 0; i < amount; i++)
        {
            GameObject pAttr = NGUITools.AddChild(pParentObj, prefab);
        }

        grid.repositionNow = true;
    }


    // 关闭按钮
    void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI((int)SCENE_ID.XinfaUI);
    }
}
