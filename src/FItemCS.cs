/*
 * Two plain configuration rows: an item definition that carries three Item references, and a scene
 * entry with level limits, open and close times, and an owned dictionary of integer lists.
 */
using System.Collections.Generic;

//以下是配置表
public class FItem
{
	public int id;//道具Id
	public string name;//道具名称
	public int type;//道具类型
	public int LevelReq;//道具等级要求
	public string Clamp;//道具所属卡槽
	public int LifeTime;//道具保质期
	public int MaxCount;//道具堆叠上限
	
	public int SalePrice;//出售价格
	public int Quality;
	public int EquipPos;
	public string Script;//脚本
	public int IconId;
	public string Descript;//描述
	public string DescriptAttach;//背包描述
	public int ClientType;//客户端判断
	public Item itemF;
	public Item itemM;
	public Item itemE;
	public int modelId;
	public string sceneBuffEffect;
	public int runeExp;
}

public class TeleportAndTown
{
	public int id;
	public int town;
	public int type;
	public int teleportId;
	public string sceneName;
	public int roleLevel;
	public int needEnergy;
	public string sceneRealName;
	public int restrict;
	public int script;
	public int sceneOpenTime;
	public int sceneCloseTime;
	public byte enterTime;
	public byte enterParty;
	public string sceneTitle;
	public string describe;
	/// <summary>
	/// Starts at -1 rather than 0, so an unset value stays distinct from a real zero.
	/// </summary>
	public int ralateNpc_ID = -1;
	/// <summary>
	/// Created empty with every instance, so readers can enumerate or add to it without a null
	/// check unless the field is reassigned.
	/// </summary>
	public Dictionary<int, List<int>> items = new Dictionary<int, List<int>>();
	public int loadId;
	public int SceneRoleHighestLevel;
}
