/// <summary>
/// Plain row holding ids, type codes, star and open levels, a UI id, a target scene and NPC, and
/// text.
/// </summary>
public class FastFunction
{
	public int id;
	public int type;
	public string name;
	public int starLevel;
	public int openLevel;
	public int functionType;
	public int uiId;
	public int targetSceneId;
	public int targetNpcId;
	public string description;
}
