using UnityEngine;

/// <summary>
/// Server-side identity and edit state of one building in the home editor. family_GUI reads and
/// sets these fields; family_One adds the component to the farmland prefabs.
/// </summary>
public class family_Building : MonoBehaviour {

	/// <summary>
	/// -1 until the server has stored the building, so family_GUI sends a build rather than a move.
	/// </summary>
	public long buildingId = -1;

	/// <summary>
	/// Index into family_One.prototypeTo3dBuild; 0 is farmland.
	/// </summary>
	public int prototypeId = 0;

	/// <summary>
	/// Index into the prefab array of its type, so level 0 is the first prefab.
	/// </summary>
	public int buildingLevel = 0;

	public bool isMove = false;

	public bool CanDrag = false;
}
