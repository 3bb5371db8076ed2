/*
 * Swaps the material shown by a skinned mesh renderer.
 */
using UnityEngine;

public class Task_JuanZhou : MonoBehaviour {
	public SkinnedMeshRenderer meshRender;

	public void SetMaterial(Material material)
	{
		meshRender.material = material;
	}
}
