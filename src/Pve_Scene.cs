using UnityEngine;

/// <summary>
/// Only holds a scene id for other code to read.
/// </summary>
public class Pve_Scene : MonoBehaviour
{
    public int id;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
