using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A list of strings stored as an asset; an equipment bundle's "bonenames" asset holds the bone
/// names of its renderer in bone-index order.
/// </summary>
public class StringScriptObj : ScriptableObject
{
	public List<string> content = new List<string>();
}
