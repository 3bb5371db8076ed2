/*
 * Keeps the client-side state of a PVE scene: a record per dungeon id with completion and reset
 * times, and lists of the player, NPC, monster and teleport transforms currently spawned. Spawn
 * methods load prefabs from Resources, drop them onto the floor found by GetOffsetY and register
 * them in those lists; lookup, team and enable/disable methods then walk the lists. When removal
 * empties the monster list, an exit gate is spawned where the last monster stood and a follow-up
 * dialog opens for tower scenes. Instance() returns this component only between Awake and
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using dravarel;
using System;

public class Pve_Mgr : MonoBehaviour
{
    /// <summary>
    /// Gate spawn point: it takes the position of a monster whenever that monster is the only one
    /// left in scene_monsters, so it holds where the final survivor stood at that moment.
    /// </summary>
    Vector3 doorPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// Records are returned by reference through getDumplicationById, so the in-place edit in
    /// updateFbData is also seen by anyone holding the record.
    /// </summary>
    private Dictionary<int, dumplication> fuben_id = new Dictionary<int, dumplication>();//副本ids
    public Transform[] ClamList;
    public Transform Yinying;

    public Transform FollowCam;
    internal GameObject SelfCamera;
    internal Transform MySelf;

    //场景对象
    private List<Transform> scene_players = new List<Transform>();		//玩家
    private List<Transform> scene_npcs = new List<Transform>();			//npc
    private List<Transform> scene_monsters = new List<Transform>();		//怪
    private List<Transform> scene_transmits = new List<Transform>();	//传送点
    GameObject door;
    private int nextTrialSceneId = 0;
    internal GameObject Dldobj;
    /// <summary>
    /// Null before Awake and after OnDestroy, so callers of Instance() must handle null.
    /// </summary>
    private static Pve_Mgr mgr;

    public bool IsDldscene()
    {
        if (null == Dldobj)
        {
            return false;
        }

        return true;
    }

    public static Pve_Mgr Instance()
    {
        return mgr;
    }

    void Awake()
    {
        mgr = this;
        // Pve_Server has to sit on the same GameObject, or ServerPve stays null.
        ServerPve = GetComponent<Pve_Server>();
    }

    void OnDestroy()
    {
        mgr = null;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void SaveFubenID(int id, dumplication dump)
    {
        // Duplicates are ignored, so the first record stored for an id wins; updateHeroKillData is
        // the call that overwrites.
        if (!fuben_id.ContainsKey(id))
        {
            fuben_id.Add(id, dump);
        }
    }

    public void FubenIDClear()
    {
        fuben_id.Clear();
    }

    //副本通关相关接口
    public void updateFbData(int id, long time)
    {
        if (fuben_id.ContainsKey(id))
        {
            dumplication dump = fuben_id[id];
            // Only lastCompleteTime changes; an existing record keeps its reset time and count.
            dump.lastCompleteTime = time;
        }
        else
        {
            // An unseen id gets a fresh record with zero resets, so GetFbTodayResetCountById
            // yields 0 for it.
            dumplication dump = new dumplication();
            dump.id = id;
            dump.lastCompleteTime = time;
            dump.lastResetTime = 0;
            dump.resetCount = 0;
            fuben_id.Add(id, dump);
        }
    }

    public void updateHeroKillData(int id, dumplication dump)
    {
        if (fuben_id.ContainsKey(id))
        {
            // Remove then Add replaces the whole object rather than merging fields into the old
            // one.
            fuben_id.Remove(id);
            fuben_id.Add(id, dump);
        }
        else
        {
            fuben_id.Add(id, dump);
        }
    }

    public bool isBeforeCompleteFb(int fbId)
    {
        if (fuben_id.ContainsKey(fbId))
        {
            return true;
        }
        return false;
    }

    public bool isTodayCompleteFb(int fbId)
    {
        if (fuben_id.ContainsKey(fbId))
        {
            dumplication dump = fuben_id[fbId];
            long time = dump.lastCompleteTime;
            // Both times go through SwitchServerTime before the calendar-day comparison; a
            // completion at 23:59 checked at 00:01 the next day gives different Day values and
            // returns false.
            DateTime temp = TimeControl.SwitchServerTime(time);
            DateTime today = TimeControl.SwitchServerTime(CGlobal.SystemTime);

            if (temp.Year == today.Year &&
                temp.Month == today.Month &&
                temp.Day == today.Day)
            {
                return true;
            }
        }
        return false;
    }

    public dumplication getDumplicationById(int fbId)
    {
        if (fuben_id.ContainsKey(fbId))
        {
            return fuben_id[fbId];
        }

        return null;
    }

    public int GetFbTodayResetCountById(int fbId)
    {
        int count = 0;
        if (fuben_id.ContainsKey(fbId))
        {
            dumplication dump = fuben_id[fbId];
            long time = dump.lastResetTime;
            DateTime temp = TimeControl.SwitchServerTime(time);
            DateTime today = TimeControl.SwitchServerTime(CGlobal.SystemTime);

            // A stored resetCount only counts when the last reset fell on the current day; a reset
            // from an earlier day reports 0 without the stored value being cleared.
            if (temp.Year == today.Year &&
                temp.Month == today.Month &&
                temp.Day == today.Day)
            {
                count = dump.resetCount;
            }
            else
            {
                count = 0;
            }
        }
        return count;
    }

    public int[] GetFubenIds()
    {
        List<int> tempList = new List<int>();

        foreach (KeyValuePair<int, dumplication> data in fuben_id)
        {
            tempList.Add(data.Key);
        }
        return tempList.ToArray();
    }

    /// <summary>
    /// Casts straight down from height 200 over 500 units, so floors between y = 200 and y = -300
    /// are found; the first hit in the returned array with the floor tag gives the height. With no
    /// floor hit, the y of CGlobal.QJ_VECTOR3_NONE is returned, and NpcCr and MonsterCr use it
    /// directly as the spawn height.
    /// </summary>
    public static float GetOffsetY(float x, float z)
    {
        Vector3 temp = CGlobal.QJ_VECTOR3_NONE;
        RaycastHit[] hits = Physics.RaycastAll(new Vector3(x, 200.0f, z), -Vector3.up, 500f);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform.tag == CGlobal.HIT_TAG[CGlobal.HIT_FLOOR])
            {
                return hits[i].point.y;
            }
        }

        return temp.y;
    }

    /// <summary>
    /// Builds a display-only copy of the player model under parent: each ClamList prefab whose
    /// Player.Clamp matches the local role's camp is instantiated, turned 180 degrees about Y,
    /// moved to layer 8, and left with its tag cleared and its name, player, movement and team
    /// scripts and its collider off. Several matching prefabs give several copies.
    /// </summary>
    public void CrBagModal(Vector3 pos, Transform parent)
    {
        for (var i = 0; i < ClamList.Length; i++)
        {
            if (ClamList[i].GetComponent<Player>().Clamp == Person_RoleInfo.Instance().camp)
            {
                Transform temp = Instantiate(ClamList[i], pos, Quaternion.identity) as Transform;
                temp.localScale = ClamList[i].GetComponent<Player>().ModalScale;
                temp.eulerAngles = new Vector3(0, 180, 0);
                temp.tag = string.Empty;
                GlobalFunc.ChangLayer(temp.gameObject, 8);
                temp.GetComponent<Pve_Name>().enabled = false;
                temp.GetComponent<Player>().enabled = false;
                temp.GetComponent<Path_Move>().enabled = false;
                temp.GetComponent<Team>().enabled = false;
                temp.collider.enabled = false;

                temp.parent = parent;
            }
        }
    }

    /// <summary>
    /// For the local role, only UpgradeSpecial runs before the return, without SetLevel; if MySelf
    /// has no Player, the search falls through to scene_players.
    /// </summary>
    public void UpGrade(long ID, short nowLevel)
    {
        Player player = null;
        if (ID == Person_RoleInfo.Instance().Id)
        {
            player = MySelf.GetComponent<Player>();
            if (player != null)
            {
                player.UpgradeSpecial();
                return;
            }
        }

        // player is reassigned on every pass, so haveFind tells whether the loop stopped on a
        // match; without it the last player in the list would be upgraded.
        bool haveFind = false;
        foreach (Transform temp in scene_players)
        {
            player = temp.GetComponent<Player>();
            if (ID == player.GetId())
            {
                haveFind = true;
                break;
            }
        }

        if (haveFind)
        {
            player.UpgradeSpecial();
            player.SetLevel(nowLevel);
        }
    }

    public void PlayerCr(CrPlayer player)
    {
        DressUp_Mgr.Instance().CreateSceneEquipedModel(player);
    }

    public Transform NpcCr(CrNpc npc)
    {
        NpcType npcType = QJFile.Instance().GetNpcType(npc.Id);
        if (npcType == null)
        {
            return null;
        }

        // A missing NPC type or prefab returns null and registers nothing.
        string pathName = "NPC/" + npcType.modelName;
        UnityEngine.Object npc_sc = Resources.Load(pathName, typeof(Transform));
        if (npc_sc == null)
        {
            return null;
        }
        // Server positions are 2D: Pos.x becomes world X and Pos.y world Z, with the height taken
        // from the floor below that point.
        Transform temp = Instantiate(npc_sc, new Vector3(npc.Pos.x, GetOffsetY(npc.Pos.x, npc.Pos.y), npc.Pos.y), Quaternion.identity) as Transform;
        temp.eulerAngles = new Vector3(0, npc.rotation, 0);
        temp.localScale = Vector3.one * npcType.modelScale;

        temp.GetComponent<Npc_Npc>().SetName(npc.Name);

        temp.GetComponent<Npc_Npc>().id = npc.Id;
        temp.GetComponent<Npc_Npc>().UpdateTask();

        // NPCs carrying teleportBoxCollider get no shadow and are also listed in scene_transmits
        // for GetChuanSongRandon; all others get a copy of Yinying lifted 0.02 above their base
        // and parented so it follows them.
        if (null == temp.GetComponent<teleportBoxCollider>())
        {
            Transform shadow = GameObject.Instantiate(Yinying, temp.position + new Vector3(0.0f, 0.02f, 0.0f), Yinying.rotation) as Transform;
            shadow.parent = temp;
        }

        scene_npcs.Add(temp);
        if (temp.GetComponent<teleportBoxCollider>() != null)
        {
            scene_transmits.Add(temp);
        }
        return temp;
    }

    // 刷新在场景中的所有npc的任务
    public void UpdateSceneNpcTask()
    {
        for (int i = 0; i < scene_npcs.Count; ++i)
        {
            if (null != scene_npcs[i])
            {
                Npc_Npc npc = scene_npcs[i].GetComponent<Npc_Npc>();
                if (null != npc)
                {
                    npc.UpdateTask();
                }
            }
        }
    }

    public void MonsterCr(CrMonster monster)
    {
        MonsterType monsterType = QJFile.Instance().GetMonsterType(monster.Id);
        if (monsterType == null)
        {
            return;
        }

        string pathName = "Monster/" + monsterType.modelName;
        UnityEngine.Object monster_sc = Resources.Load(pathName, typeof(Transform));
        if (monster_sc == null)
        {
            return;
        }
        Transform temp = Instantiate(monster_sc, new Vector3(monster.Pos.x, GetOffsetY(monster.Pos.x, monster.Pos.y), monster.Pos.y), Quaternion.identity) as Transform;
        temp.GetComponent<Battle_Obj>().SetPveIndex(monster.Index);
        temp.GetComponent<Battle_Obj>().Id = monster.Id;
        temp.localScale = new Vector3(monsterType.scale, monsterType.scale, monsterType.scale);

        scene_monsters.Add(temp);
        // The first monster spawned sets the gate position; MonsterRemove later moves it to
        // whichever monster is left alone.
        if (scene_monsters.Count == 1)
        {
            doorPosition = scene_monsters[0].position;
        }
    }

    /// <summary>
    /// Only drops the references; the spawned objects themselves stay in the scene.
    /// </summary>
    public void ScenesObjClear()
    {
        scene_players.Clear();
        scene_npcs.Clear();
        scene_monsters.Clear();
        scene_transmits.Clear();
    }

    public void PlayerOut(long id)
    {
        for (int i = 0; i < scene_players.Count; i++)
        {
            if ((null != scene_players[i]) && (id == scene_players[i].GetComponent<Player>().GetId()))
            {
                Transform temp = scene_players[i];
                // The break right after RemoveAt means the index shift is never walked over, and
                // only the first match is removed and destroyed.
                scene_players.RemoveAt(i);
                Destroy(temp.gameObject);
                break;
            }
        }
    }

    public void PlayerMove(long id, Vector2 pos)
    {
        for (int i = 0; i < scene_players.Count; i++)
        {
            if ((null != scene_players[i]) && (id == scene_players[i].GetComponent<Player>().GetId()))
            {
                scene_players[i].GetComponent<Player>().MoveTo(pos.x, pos.y);
                break;
            }
        }
    }

    public void PlayerTeamState(long id, TeamState state)
    {
        for (int i = 0; i < scene_players.Count; i++)
        {
            if ((null != scene_players[i]) && (id == scene_players[i].GetComponent<Player>().GetId()))
            {
                scene_players[i].GetComponent<Player>().SetTeamState(state);
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds follower links from team states. Null entries are dropped and every member list is
    /// cleared first. Leaders are then pulled out, walking backwards so RemoveAt does not skip an
    /// item. Each leader takes every remaining player with the same TeamId, in list order: the
    /// follower's Team parent becomes the leader's GetLastMem() at that moment, and the follower is
    /// then saved with SaveMem. For leader L with followers A and B, A is attached and saved before
    /// B.
    /// </summary>
    public void TeamUpdate()
    {
        List<Transform> tempScnPlayers = new List<Transform>();
        for (int i = 0; i < scene_players.Count; ++i)
        {
            if (null != scene_players[i])
            {
                tempScnPlayers.Add(scene_players[i]);
            }
        }

        for (int i = 0; i < tempScnPlayers.Count; i++)
        {
            tempScnPlayers[i].GetComponent<Player>().MemClear();
        }

        List<Transform> leader = new List<Transform>();
        for (int i = tempScnPlayers.Count - 1; i >= 0; i--)
        {
            TeamState teamState = tempScnPlayers[i].GetComponent<Player>().GetTeamState();
            if ((teamState != null) && (teamState.IsLeader))
            {
                leader.Add(tempScnPlayers[i]);
                tempScnPlayers.RemoveAt(i);
            }
        }

        for (int i = 0; i < leader.Count; i++)
        {
            Transform l = leader[i];
            for (int ii = 0; ii < tempScnPlayers.Count; ii++)
            {
                TeamState teamState = tempScnPlayers[ii].GetComponent<Player>().GetTeamState();
                if (teamState != null)
                {
                    // lState is never null here, because leaders were only picked when their team
                    // state was non-null.
                    TeamState lState = l.GetComponent<Player>().GetTeamState();

                    if (teamState.TeamId == lState.TeamId)
                    {
                        tempScnPlayers[ii].GetComponent<Team>().SetParent(l.GetComponent<Player>().GetLastMem());
                        l.GetComponent<Player>().SaveMem(tempScnPlayers[ii]);
                    }
                }
            }
        }
    }

    public Transform GetNpcById(int id)
    {
        for (int i = 0; i < scene_npcs.Count; i++)
        {
            Npc_Npc temp = scene_npcs[i].GetComponent<Npc_Npc>();
            if (scene_npcs[i].GetComponent<Npc_Npc>().id == id)
            {
                return scene_npcs[i];
            }
        }

        return null;
    }

    public void NpcRemove(Transform obj)
    {
        if (null != obj)
        {
            scene_npcs.Remove(obj);
            MonoBehaviour.Destroy(obj.gameObject);
        }
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index is 0..count-1; the
    /// method returns null when there is no teleport NPC.
    /// </summary>
    public Transform GetChuanSongRandon()
    {
        if (scene_transmits.Count > 0)
        {
            int count = scene_transmits.Count;
            int ran = UnityEngine.Random.Range(0, count);
            return scene_transmits[ran];
        }
        return null;
    }

    public Transform GetMonsterById(int id)
    {
        for (int i = 0; i < scene_monsters.Count; i++)
        {
            if (scene_monsters[i].GetComponent<Battle_Obj>().Id == id)
            {
                return scene_monsters[i];
            }
        }

        return null;
    }

    /// <summary>
    /// After the removal, a single remaining monster updates the gate position. An empty list
    /// spawns the gate there, using this manager's rotation, and opens the follow-up dialog. The
    /// gate prefab is loaded once and cached in door.
    /// </summary>
    public void MonsterRemove(Transform obj)
    {
        if (null != obj)
        {
            scene_monsters.Remove(obj);
        }
        if (scene_monsters.Count == 1)
        {
            doorPosition = scene_monsters[0].position;
        }

        if (scene_monsters.Count <= 0)
        {
            if (door == null)
            {
                door = Resources.Load("DynamicPrefab/mainCityGate", typeof(GameObject)) as GameObject;
            }

            Instantiate(door, doorPosition, gameObject.transform.rotation);
            OpenGoNextDialog();
        }
    }

    public int GetFirstMonsterId()
    {
        if (scene_monsters.Count == 0)
        {
            return -1;
        }

        return scene_monsters[0].GetComponent<Battle_Obj>().Id;
    }

    public void SetMonstersDisable()
    {
        for (int i = 0; i < scene_monsters.Count; i++)
        {
            scene_monsters[i].GetComponent<PVE_State>().enabled = false;
        }
    }

    public Transform GetLeaderInFB()
    {
        TeamState team = null;

        for (int i = 0; i < scene_players.Count; i++)
        {
            team = scene_players[i].GetComponent<Player>().GetTeamState();
            if ((null != team) && (team.IsLeader))
            {
                return scene_players[i];
            }
        }

        return null;
    }

    public void DisableAllMonsters()
    {
        for (int i = 0; i < scene_monsters.Count; i++)
        {
            scene_monsters[i].GetComponent<PVE_State>().enabled = false;
            scene_monsters[i].GetComponent<AutoPatrol>().enabled = false;
        }
    }

    public void EnableAllMonsters()
    {
        for (int i = 0; i < scene_monsters.Count; i++)
        {
            scene_monsters[i].GetComponent<PVE_State>().enabled = true;
            scene_monsters[i].GetComponent<AutoPatrol>().enabled = true;
        }
    }

    public void ChangeMonsterTargets()
    {
        for (int i = 0; i < scene_monsters.Count; i++)
        {
            scene_monsters[i].GetComponent<PVE_State>().ChangeLeader();
        }
    }

    public Transform GetMonsterByIndex(int index)
    {
        for (int i = 0; i < scene_monsters.Count; i++)
        {
            if (scene_monsters[i].GetComponent<Battle_Obj>().GetPveIndex() == index)
            {
                return scene_monsters[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the monster with the lowest Pve index. Because the test is &lt;=, a tie goes to the
    /// later monster in the list: indexes 3, 1, 1 return the third.
    /// </summary>
    public Transform GetMonsterTop()
    {
        int topIndex = -1;
        int count = scene_monsters.Count;
        Transform transform = null;

        if (count > 0)
        {
            topIndex = scene_monsters[0].GetComponent<Battle_Obj>().GetPveIndex();
        }
        else
        {
            return null;
        }

        for (int i = 0; i < scene_monsters.Count; i++)
        {
            int index = scene_monsters[i].GetComponent<Battle_Obj>().GetPveIndex();
            if (index <= topIndex)
            {
                transform = scene_monsters[i];
                topIndex = index;
            }
        }

        return transform;
    }

    public int GetMainTaskSceneMaxId()
    {
        return 100011;
    }

    public Player GetPlayerById(long playerId)
    {
        for (int i = 0; i < scene_players.Count; i++)
        {
            Player p = scene_players[i].GetComponent<Player>();
            if (p.GetId() == playerId)
            {
                return p;
            }
        }
        return null;
    }

    public void AddScenePlayer(Transform player)
    {
        scene_players.Add(player);
    }

    /// <summary>
    /// The new player is appended instead of taking the old slot, so list order changes.
    /// </summary>
    public void ReplaceOldPlayer(Transform oldPlayer, Transform newPlayer)
    {
        scene_players.Remove(oldPlayer);
        scene_players.Add(newPlayer);
    }

    public void ClearPve_Mgr_Data()
    {
        fuben_id.Clear();//副本ids
        ScenesObjClear();
    }

    /// <summary>
    /// Called once the monster list is empty. For teleport type 3, the tower lists are searched for
    /// the current scene. If it is not the last entry of its list and the next entry was not
    /// completed today, a continue prompt is shown and the next id is stored for DoGoNextTrial.
    /// Otherwise the player is told to leave the dungeon. Type 4 sets
    /// SamsaraUI.OpenUIWhenReturnCity instead.
    /// </summary>
    private void OpenGoNextDialog()
    {
        int sceneId = Person_RoleInfo.Instance().sceneID;
        TeleportAndTown teleportAndTown = QJFile.Instance().GetTeleport(sceneId);

        if (teleportAndTown.type == 3)
        {
            Dictionary<int, List<TeleportAndTown>> towerFBData = QJFile.Instance().getTowerFBData();

            foreach (int key in towerFBData.Keys)
            {
                List<TeleportAndTown> sceneList = towerFBData[key];
                for (int i = 0; i < sceneList.Count; i++)
                {
                    if (sceneList[i].id == sceneId)
                    {
                        if (i != sceneList.Count - 1 && !isTodayCompleteFb(sceneList[i+1].id))
                        {
                            // The callback is named by string on this GameObject, so DoGoNextTrial
                            // must keep its name.
                            BattleDelayDialog.Instance().DelayDialog("您已经通关" + teleportAndTown.sceneRealName + ",是否继续挑战?", this.gameObject, "DoGoNextTrial");
                            nextTrialSceneId = sceneList[i+1].id;
                        }
                        else
                        {
                            BattleDelayDialog.Instance().DelayDialog("您已经完成" + teleportAndTown.sceneRealName + "，请退出副本！");
                        }

                        return;
                    }
                }
            }
        }
        else if (teleportAndTown.type == 4)
        {
            SamsaraUI.OpenUIWhenReturnCity = true;
        }
    }

    /// <summary>
    /// Uses the id stored by OpenGoNextDialog; it stays 0 until a continue prompt has been shown.
    /// </summary>
    private void DoGoNextTrial()
    {
        Sence_RequestServer.Instance().SenceChange(nextTrialSceneId);
    }

    public Player[] GetAllPlayerInScene()
    {
        Player[] players = new Player[scene_players.Count];
        for (int i = 0; i < scene_players.Count; i++)
        {
            Player p = scene_players[i].GetComponent<Player>();
            players[i] = p;
        }
        return players;
    }

    /// <summary>
    /// Returns the live list, so a caller that changes it changes this manager's monster set.
    /// </summary>
    public List<Transform> GetAllMonsters()
    {
        return scene_monsters;
    }

    internal Pve_Server ServerPve;
    internal TeleportAndTown CurScene;
    internal bool delay_changescene = false;
    /// <summary>
    /// Coroutine that only runs through StartCoroutine. It waits one second and requests the level
    /// for the role's current scene. It then clears delay_changescene and, when the home UI exists
    /// and the player is at home, returns that UI to the main city.
    /// </summary>
    public IEnumerator StartLoadDelayLevel()
    {
        yield return new WaitForSeconds(1.0f);
        Sence_RequestServer.Instance().LoadLevel(Person_RoleInfo.Instance().sceneID);
        Pve_Mgr.Instance().delay_changescene = false;
        if (Home_MainUI.Instance() != null && Home_Ctr.IsAtHome())
        {
            Home_MainUI.Instance().ReturnMainCity();
        }
    }
}
