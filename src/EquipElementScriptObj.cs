using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Main asset of the equipment database bundle: every dress-up element.
/// </summary>
public class EquipElementScriptObj : ScriptableObject
{
	public List<EquipElement> contents = new List<EquipElement>();
}
