/*
 * One slot of that panel. Start builds sprite names from the serialized type, then judges the slot
 * by the role's level and energy against the general scene's teleport record and by Pve_Mgr's id
 * list, and sets the icon. OnClick blocks on low level or energy; otherwise it replaces any open
 * entry window with a new one carrying both scene ids.
 */
using UnityEngine;

public class Task_FuBenItem : MonoBehaviour {
	enum MonsterType
	{
		MONSTER,
		BOSS,
		BIGBOSS	
	}
	
	[SerializeField]
	MonsterType type;
	string gray;
	string yellow;
	string blue;
	public UISprite icon;
	public UILabel taskName;
	public GameObject prefab;

    [SerializeField]
    private int generalSceneID;

    [SerializeField]
    private int diffcultSceneID;
	
	[SerializeField]
	int fubenID = 1;
	int taskStage = 3;	//1 can 2 used 3 less 4 energy 

	public int index = 0;

	// Use this for initialization
	void Start () {
		string monsterType = string.Empty;
		switch (type)
		{
		case MonsterType.MONSTER:
			monsterType = "_Monster_";
			break;
		case MonsterType.BOSS:
			monsterType = "_Boss_";
			break;
		case MonsterType.BIGBOSS:
			monsterType = "_BigBoss_";
			break;
		}
		yellow = "Fuben" + monsterType + "huang";
		blue = "Fuben" + monsterType + "lan";
		gray = "Fuben" + monsterType + "hui";

		bool canEnter = false;
		TeleportAndTown townItem = QJFile.Instance().GetTeleport(this.generalSceneID);
        TeleportAndTown townH = QJFile.Instance().GetTeleport(this.diffcultSceneID);
		// With no teleport record the icon is never set and taskStage stays 3, so clicks report
		// the level message.
		if (townItem == null)
        {
            return;
        }
		
		// Level is checked first. For example, level 20 against roleLevel 15, with energy 5
		// against needEnergy 6, gives stage 4 and a gray icon.
		if (Person_RoleInfo.Instance().level >= townItem.roleLevel)
		{		
			if (Person_RoleInfo.Instance().ernergy >= townItem.needEnergy)
			{
				canEnter = true;
				taskStage = 1;
			}
			else
			{
				taskStage = 4;			
			}
		}
		else
		{
			taskStage = 3;
		}
	
		int[]fubens = null;
		if (Pve_Mgr.Instance() != null)
		{
			fubens = Pve_Mgr.Instance().GetFubenIds();
		}
		// A match in Pve_Mgr's ids overrides every earlier stage with 2, a blue icon, even when
		// level or energy fall short.
		if (fubens != null)
		{
			foreach (var item in fubens)
			{
				if (item == fubenID)
				{
					taskStage = 2;
					break;
				}
			}
		}
		
		SetIconStage();
	}

	void SetIconStage()
	{
		switch (taskStage)
		{
		case 1:
			icon.spriteName = yellow;
			break;
		case 2:
			icon.spriteName = blue;
			break;
		case 3:
			icon.spriteName = gray;
			break;
		case 4:
			icon.spriteName = gray;
			break;
		}
	}

	public void OnClick()
	{
		if (taskStage == 3)
		{
			MyUI_SceneMgr.Instance().OpenDialog("等级不足");
			return;
		}
		else if(taskStage == 4)
		{
			MyUI_SceneMgr.Instance().OpenDialog("精力值不足");
			return;
		}
        if (Task_FuBen.Instance() != null)
        {
			Task_FuBen.Instance().Clean();

            // The new window becomes a sibling of this slot, created after Clean has closed the
            // existing ones.
            GameObject pvePrefab = NGUITools.AddChild(this.transform.parent.gameObject, prefab);
            PVE_EnterDuplication pve  = pvePrefab.GetComponent<PVE_EnterDuplication>();
            pve.SetName(this.taskName.text);
            pve.SetID(generalSceneID, diffcultSceneID);
        }
	}

    public int GetGeneralID()
    {
        return this.generalSceneID;
    }

    public void SetGeneralID(int id)
    {
        generalSceneID = id;
    }

    public int GetDiffcultID()
    {
        return this.diffcultSceneID;
    }

    public void SetDiffcultID(int id)
    {
        diffcultSceneID = id;
    }

    public void SetName(string name)
    {
        taskName.text = name;
    }
}
