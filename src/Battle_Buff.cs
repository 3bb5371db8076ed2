/*
 * Marks an object as a buff, giving its name and effect anchor.
 */
using UnityEngine;

public class Battle_Buff : MonoBehaviour 
{
    public string BuffName;

    public Battle_Effect.CreateAnchor createPos;
}
