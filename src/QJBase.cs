using UnityEngine;

/// <summary>
/// Common base of the battle and dungeon scripts (Battle_Ctr, Battle_Obj, Battle_Server,
/// Pve_Server, Battle_Inputs).
/// </summary>
public class QJBase : MonoBehaviour
{
}
