using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One dress-up element of the equipment database: its bundle holds the renderer object
/// ("rendererobject"), the material named materialName and the bone names ("bonenames").
/// name is the model id as text. The request objects keep what was loaded from the bundle.
/// </summary>
[System.Serializable]
public class EquipElement
{
	public string name;
	public string bundleName;
	public string materialName;

	public WWW QjAssetbundle;
	public Object gameObjectRequestObj;
	public Object materialRequestObj;
	public Object boneNameRequestObj;

	/// <summary>
	/// Makes a new copy of the renderer object with the element's material; the caller destroys it
	/// once the mesh and materials are taken.
	/// </summary>
	public SkinnedMeshRenderer GetSkinnedMeshRenderer()
	{
		if (null == gameObjectRequestObj)
		{
			return null;
		}
		GameObject go = (GameObject)Object.Instantiate(gameObjectRequestObj);
		SkinnedMeshRenderer smr = go.GetComponent<SkinnedMeshRenderer>();
		Material material = materialRequestObj as Material;
		if (null != smr && null != material)
		{
			smr.material = material;
		}
		return smr;
	}

	public List<string> GetBoneNames()
	{
		StringScriptObj boneNames = boneNameRequestObj as StringScriptObj;
		if (null == boneNames)
		{
			return new List<string>();
		}
		return boneNames.content;
	}
}
