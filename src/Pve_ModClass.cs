/*
 * Plain data holders for spawning a PVE scene: a SceneInfo lists the players, NPCs, monsters and
 * treasure points of one scene, and Pve_Mgr turns CrNpc and CrMonster entries into spawned
 * objects. Positions are 2D, with Pos.y used as the world Z coordinate.
 */
using System.Collections.Generic;
using UnityEngine;
using dravarel;

public class CrPlayer
{
    public long Id;
    public bool IsHaveTeam;
    public bool IsLeader;
    public int Clamp;
    public Vector2 Pos;
    public string Name;
    public short level;

    public int m_hat;
    public int m_fashion;
    public int m_chenst;
    public int m_leg;
    public int m_weapon;
    public int m_shoes;
    public long TeamId = CGlobal.QJ_NONE;
    public byte isDie;
    public long isBattleing;
    public byte isIrremovability;    //是否无敌 1：无敌 0：正常
    public List<FItem> buffItemList = new List<FItem>();
}

public class CrNpc
{
    public int Id;
    public Vector2 Pos;
    public int rotation;
    public string Name;
}

public class CrMonster
{
    public int Id;
    /// <summary>
    /// MonsterCr passes this to SetPveIndex, and GetMonsterByIndex and GetMonsterTop search on it.
    /// </summary>
    public int Index;
    public Vector2 Pos;
    public short commentParam;
    public int kEggRule;
}

public class Treasure
{
    public float posX;
    public float posY;
}

public class SceneInfo
{
    public int sceneId;

	public List<CrPlayer> Players = new List<CrPlayer>();
    public List<CrNpc> Npcs = new List<CrNpc>();
    public List<CrMonster> Monsters = new List<CrMonster>();
    public List<Treasure> treasure = new List<Treasure>();
}
