/*
 * Holds every dungeon prototype in a lazily created singleton and builds, per dungeon, the list of
 * its scene entries for one kind of run. Both builders fetch each dungeon's entries from QJFile,
 * grade each entry against the player's level and energy, write that grade onto the prototype's
 * easy or hard field, and keep only entries whose enterParty flag fits the builder. Calling either
 * builder therefore also refreshes the grades the prototypes carry.
 */
using System.Collections.Generic;


public class PrototypeManage
{
    private static PrototypeManage prototypeManage;
    private List<DungeonPrototype> allDungeonPrototypeData = new List<DungeonPrototype>();

    public PrototypeManage()
	{
		
	}

    public static PrototypeManage getInstance()
    {
        if (prototypeManage == null)
        {
            prototypeManage = new PrototypeManage();
        }
        return prototypeManage;
    }

    public void addDungeonPrototype(DungeonPrototype prototype)
    {
        allDungeonPrototypeData.Add(prototype);
    }

    /// <summary>
    /// Linear search returning the first prototype with that id, or null.
    /// </summary>
    public DungeonPrototype getDungeonPrototype(int id)
    {
        foreach(DungeonPrototype dungeonPrototype in allDungeonPrototypeData)
        {
            if (dungeonPrototype.dungeonId == id)
            {
                return dungeonPrototype;
            }
        }
        return null;
    }

	/**
	 * 个人副本数据
	 */	
    public Dictionary<int, List<TeleportAndTown>> getDungeonPrototypeSingle()
    {
        // Dungeons with no kept entries get no key; Add throws if two stored prototypes share a
        // dungeonId.
        Dictionary<int, List<TeleportAndTown>> dungeons = new Dictionary<int, List<TeleportAndTown>>();
        for (int i = 0; i < allDungeonPrototypeData.Count; i++)
        {
            // The player's level and energy are read on every call, so grades reflect the moment
            // of the build.
            Person_RoleInfo role = Person_RoleInfo.Instance();
            //根据场景id得到场景信息
            List<TeleportAndTown> teleports = QJFile.Instance().getTeleportPrototypeById(allDungeonPrototypeData[i].dungeonId);
            TeleportAndTown teleport = null;
            // Grade codes: 0 when level and energy suffice, 1 level too low, 2 not enough energy;
            // for entries needing no energy, 3 level too low, 4 already completed today, 5
            // otherwise.
            byte enterBattle = 0;
            List<TeleportAndTown> myTeleports = new List<TeleportAndTown>();
            for (int j = 0; j < teleports.Count; j++)
            {
                teleport = teleports[j];
                if (teleport!= null)
                {
                    #region 可增加能量进入情况
                    //寒刃高地特殊活动场景，不需要能量即可进入
                    if (teleport.needEnergy == 0)
                    {
                        if (role.level < teleport.roleLevel)
                        {
                            enterBattle = 3;
                        }
                        else if (Pve_Mgr.Instance().isTodayCompleteFb(teleport.id))
                        {
                            enterBattle = 4;
                        }
                        else
                        {
                            enterBattle = 5;
                        }
                    }
                    else if (role.level < teleport.roleLevel)
                    {
                        // Example: level 20 against roleLevel 25 gives 1; level 30 with 5 energy
                        // against needEnergy 10 gives 2.
                        enterBattle = 1;
                    }
                    else if (role.ernergy < teleport.needEnergy)
                    {
                        enterBattle = 2;
                    }
                    else
                    {
                        enterBattle = 0;
                    }
                    #endregion

                    // Entries titled "普通" grade the easy field and all others the hard one; when
                    // several entries share a kind, the last one in the list sets it.
                    if (teleport.sceneTitle == "普通")
                    {
                        allDungeonPrototypeData[i].enterDungeonEasy = enterBattle;
                    }
                    else
                    {
                        allDungeonPrototypeData[i].enterDungeonHard = enterBattle;
                    }
                    // Only entries with enterParty equal to 1 are returned by this builder.
                    if (teleport.enterParty == 1)
                    {
                        myTeleports.Add(teleport);
                    }
                }
                
            }
            if (myTeleports.Count == 0)
            {
                continue;
            }
            dungeons.Add(allDungeonPrototypeData[i].dungeonId, myTeleports);
        }
        return dungeons;
    }

    public Dictionary<int, List<TeleportAndTown>> getDungeonPrototypeDouble()
    {
        Dictionary<int, List<TeleportAndTown>> dungeons = new Dictionary<int, List<TeleportAndTown>>();
        for (int i = 0; i < allDungeonPrototypeData.Count; i++)
        {
            Person_RoleInfo role = Person_RoleInfo.Instance();
            List<TeleportAndTown> teleports = QJFile.Instance().getTeleportPrototypeById(allDungeonPrototypeData[i].dungeonId);
            TeleportAndTown teleport = null;
            byte enterBattle = 0;
            List<TeleportAndTown> myTeleports = new List<TeleportAndTown>();
            for (int j = 0; j < teleports.Count; j++)
            {
                teleport = teleports[j];
                if (teleport != null)
                {
                    //寒刃高地特殊活动场景，不需要能量即可进入
                    if (teleport.needEnergy == 0)
                    {
                        if (role.level < teleport.roleLevel)
                        {
                            enterBattle = 3;
                        }
                        else if (Pve_Mgr.Instance().isTodayCompleteFb(teleport.id))
                        {
                            enterBattle = 4;
                        }
                        else
                        {
                            enterBattle = 5;
                        }
                    }
                    else if (role.level < teleport.roleLevel)
                    {
                        enterBattle = 1;
                    }
                    else if (role.ernergy < teleport.needEnergy)
                    {
                        enterBattle = 2;
                    }
                    else
                    {
                        enterBattle = 0;
                    }
                    if (teleport.sceneTitle == "普通")
                    {
                        allDungeonPrototypeData[i].enterDungeonEasy = enterBattle;
                    }
                    else
                    {
                        allDungeonPrototypeData[i].enterDungeonHard = enterBattle;
                    }
                    // The opposite filter of getDungeonPrototypeSingle: every entry whose
                    // enterParty is not 1 is kept, with identical grading.
                    if (teleport.enterParty != 1)
                    {
                        myTeleports.Add(teleport);
                    }
                }
            }
            if (myTeleports.Count == 0)
            {
                continue;
            }
            dungeons.Add(allDungeonPrototypeData[i].dungeonId, myTeleports);
        }
        return dungeons;
    }

    public void ClearPrototypeManageData()
    {
        // Drops the singleton so the next getInstance starts empty; references already held keep
        // the old data.
        prototypeManage = null;
    }

}
