using UnityEngine;

/// <summary>
/// Tags a GameObject with a plant id and a stage number.
/// </summary>
public class MyPlantId : MonoBehaviour {
	
	public int plantId;
	public int stage;
}
