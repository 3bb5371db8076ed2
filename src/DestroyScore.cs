/*
 * Removes its own game object through NGUITools when DisappearScore is called by name.
 */
using UnityEngine;

public class DestroyScore : MonoBehaviour 
{
 
    void DisappearScore()
    {
        NGUITools.Destroy(gameObject);
    }
}
