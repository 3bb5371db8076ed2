/*
 * Base for guide controllers; subclasses must define Unity's OnEnable and OnDisable callbacks.
 */
using UnityEngine;

public abstract class GameGuideController : MonoBehaviour
{
    protected abstract void OnEnable();

    protected abstract void OnDisable();
}
