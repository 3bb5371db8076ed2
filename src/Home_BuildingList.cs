/*
 * Scene singleton that shows the building-upgrade queue in exactly two slots, indexed 0 and 1.
 * When nothing is upgrading, it fills the slots once and stops the timer. Otherwise it refreshes
 * the slots every second with each building's remaining time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Home_BuildingList : MonoBehaviour
{
    public Home_BuildingListItem[] buildingItems;
    int listCount=1;
    private static Home_BuildingList mInstance;


    private void Awake()
    {
        mInstance = this;
    }

    private void OnDestroy()
    {
        mInstance = null;
    }

    public static Home_BuildingList Instance()
    {
        return mInstance; 
    }


    // Use this for initialization
    void Start()
    {
        ChangeBuildingListInfo();
    }

    public void ChangeBuildingListInfo()
    {
        listCount = Person_RoleInfo.Instance().buildingUpQueueCounts;
        
       List<long> idList = Home_BuildingUpQueue.getIntance().getBuilingTimeId();
 	    // With no active upgrades and listCount 1, slot 0 shows as open and empty and slot 1 as
 	    // locked.
 	    if(idList.Count == 0)
		{
			for (int i = 0; i < 2; i++)
			{
				if (i < listCount)
				{
					buildingItems[i].SetInfo (-1, i, string .Empty , true );
				}
				else
				{
					buildingItems[i].SetInfo (-1, i, string.Empty, false );
				}
			}
			
			// Stops the one-second refresh once no upgrade remains.
			CancelInvoke("UpdateListTime");
		}
		else
		{
			InvokeRepeating("UpdateListTime",0.1f,1.0f );
		}
    }
    
	private void UpdateListTime()
	{
		listCount = Person_RoleInfo.Instance().buildingUpQueueCounts;
		
		List<long> idList = Home_BuildingUpQueue.getIntance().getBuilingTimeId();
		int j = 0;
		foreach(long key in  idList)
		{
			System.TimeSpan  st = Home_BuildingUpQueue.getIntance().getBuildingTime(key);
			
			// The time is not zero-padded (for example 1:5:9), and the whole days of the TimeSpan
			// are left out.
			string buildintTime = st.Hours.ToString () + ":" + st.Minutes.ToString () + ":" + st.Seconds.ToString ();
			
			buildingItems[j].SetInfo (key, j, buildintTime, true );
			j++;
		} 
		
		
	    // Slots not taken by an active upgrade are shown as empty open slots or as locked ones,
	    // depending on the queue count.
	    for(; j <2; j++)
		{
			if (j < listCount)
			{
				buildingItems[j].SetInfo (-1, j, string .Empty , true );
			}
			else
			{
				buildingItems[j].SetInfo (-1, j, string.Empty, false );
			}
		}
		 
	}
}
