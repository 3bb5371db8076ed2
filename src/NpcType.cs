/*
 * NPC row with an id, a name, a model name, greeting text, an image id and a model scale.
 */
using UnityEngine;

public class NpcType{
	public int id;
	public string name;
	public string modelName;
	public string greet;
	public int imageId;
	public float modelScale;
}
