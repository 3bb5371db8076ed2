/*
 * Copies updateInterval into the timeleft countdown when the component starts.
 */
using UnityEngine;

public class ShowVersion : MonoBehaviour {

    internal float updateInterval = 0.5F;
    internal float accum = 0;
    internal int frames = 0;
    internal float timeleft;
    private string fpsText;
    private int leftRam;

	void Start()
	{
		timeleft = updateInterval;
	}

    void Update()
    {
        
    }


}
