using UnityEngine;
using Protocol;

/// <summary>
/// Empty for now; it only inherits QJBase.
/// </summary>
public class Battle_Inputs : QJBase
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
