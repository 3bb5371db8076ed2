/*
 * Draws one upgrade-queue slot and handles its button. SetInfo shows the slot as locked, empty, or
 * upgrading with the building name and remaining time. Clicking an open slot asks for
 * confirmation, then reduce sends a speed-up request for building_ID. Clicking a locked slot sends
 * a request to open another queue slot.
 */
using UnityEngine;

public class Home_BuildingListItem : MonoBehaviour
{

    public UILabel listName;
    public UILabel listTime;
    public UISlicedSprite buttonBG;
    private bool isOpen = false;
    Home_SendMessageHandler sendMessage;
    private long building_ID = 1;
    private int buildProtyoeID =1;

    // Use this for initialization
    void Start()
    {
        sendMessage = new Home_SendMessageHandler();

    }

    public void SetInfo(long ID, int index, string time, bool hasOpen)
    {
        building_ID = ID;
        // The building is looked up among the current player's buildings. If the id is not found,
        // including -1, buildProtyoeID keeps its earlier value.
        System.Collections.Generic.Dictionary<long, Home_Building> buildings = Home_PlayerDataManage.getInstance().getAllBuildingData(Person_RoleInfo.Instance().Id);

        foreach (System.Collections.Generic.KeyValuePair<long, Home_Building> pair in  buildings)
        {
            if (pair.Value.playerBuildingId == ID)
            {
                buildProtyoeID = pair.Value.buildingPortotypeId;
                break;
            }
        }

        isOpen = hasOpen;

        // There are three states. A locked slot uses sprite kaiqi_01. Id -1 is an empty slot,
        // whose button is hidden and whose parent collider is turned off. Any other id is an
        // active upgrade with the speed-up sprite.
        if (!hasOpen)
        {
            listName.text = "队列" + index.ToString();
            listTime.text = "未开启";
            buttonBG.spriteName = "kaiqi_01";
        }
        else if (ID == -1)
        {
            listName.text = "队列" + index.ToString();
            listTime.text = "无";
            buttonBG.enabled = false;
            buttonBG.transform.parent.collider.enabled = false;
        }
        else
        {
            if (buttonBG.enabled == false)
            {
                buttonBG.enabled = true;
            }

            buttonBG.transform.parent.collider.enabled = true;

            Home_BuildingPrototoype  bp = Home_PrototypeDataManage.getIntance().getBuildingPrototypeByBuildingId(buildProtyoeID);

                listName.text = bp.name;
                listTime.text = time;
                buttonBG.spriteName = "jiasu_01";

        }

    }
    void ItemButtonEvent()
    {
        if (isOpen)
        {
            // The dialog receives this game object and the string "reduce", which matches the
            // reduce method below, so renaming either one breaks the confirm action.
            MyUI_SceneMgr.Instance().OpenDialog("确定加速", gameObject, "reduce",string.Empty,"确定","取消",false,false);
        }
        else
        {
            // After sending the open-slot request, the row is drawn right away as an empty slot,
            // labelled with the current buildingUpQueueCounts, and its collider is turned off.
            sendMessage.buildingUpQueueCount();
            int index = Person_RoleInfo.Instance().buildingUpQueueCounts;

            listName.text = "队列" + index.ToString();
            listTime.text = "无";
            buttonBG.spriteName = "jiasu_01";
            buttonBG.transform.parent.collider.enabled = false;
            
        }

    }


    void reduce()
    {
        sendMessage.reduceUpTime(building_ID);

    }

}
