/*
 * Runs a collect timer: the slider grows by elapsed seconds, and after more than three seconds the
 * NPC interaction is sent and this object destroyed.
 */
using UnityEngine;

public class Task_Collect : MonoBehaviour {
    public UILabel labelDes;
    float time = 0;
    public UISlider collectProcess;
    int npcID;
	public void SetID(int id)
	{
		npcID = id;
	}

    void Update()
    {
        time += Time.deltaTime;
        collectProcess.sliderValue += Time.deltaTime;

        if (time > 3)
        {
			Task_RequestServer.MutualTask(npcID,0,string.Empty);
            NGUITools.Destroy(gameObject);
        }
    }
}
