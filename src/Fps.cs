using UnityEngine;

public class Fps : MonoBehaviour
{
    /// <summary>
    /// Length of the FPS sampling window in seconds. timeleft counts down from this value.
    /// </summary>
    public float updateInterval = 0.5f;
    internal float accum = 0; // FPS accumulated over the interval  
    internal int frames = 0; // Frames drawn over the interval  
    internal float timeleft; // Left time for current interval  
    private string fpsText = null;

    void Start()
    {
        
        timeleft = updateInterval;
    }
}
