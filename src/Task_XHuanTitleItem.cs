/*
 * Keeps a single title row in xinghuanGrid. When clicked, it sends the player toward the top
 * monster from Pve_Mgr or, if there is none, toward the object tagged Door.
 */
using UnityEngine;

public class Task_XHuanTitleItem : MonoBehaviour {
    public GameObject xinghuanObjPre;
    public UIGrid xinghuanGrid;
    private GameObject XHTitleItemObj;

    public void createItem(string mapName)
    {
        // The row is created once; later calls only relabel it through Task_ContentItem.
        if (null == XHTitleItemObj)
        {
            XHTitleItemObj = (GameObject)Instantiate(xinghuanObjPre);
            XHTitleItemObj.transform.parent = xinghuanGrid.transform;
            XHTitleItemObj.transform.localPosition = Vector3.zero;
            XHTitleItemObj.transform.localScale = Vector3.one;
            xinghuanGrid.repositionNow = true;
        }
        Task_ContentItem item = XHTitleItemObj.GetComponent("Task_ContentItem") as Task_ContentItem;
        if (null != item)
        {
            item.setContentLable(mapName);
        }
    }

    private void OnClick()
    {
        Transform monsterPos=Pve_Mgr.Instance().GetMonsterTop();
        GameObject obj = GameObject.FindWithTag("Player");
        if (null != obj)
        {
            Player _player = obj.GetComponent<Player>();
            // Nothing moves if there is no Player-tagged object, or if there is neither a monster
            // nor a Door.
            if (null != monsterPos)
            {
                //寻路过去
                _player.MoveSend(monsterPos.transform.position);
            }
            else
            {
                //寻路出去
                GameObject doorObj = GameObject.FindGameObjectWithTag("Door");
                if (null != doorObj)
                {
                    _player.MoveSend(doorObj.transform.position);
                }

            }
        }
        
    }
    
}
