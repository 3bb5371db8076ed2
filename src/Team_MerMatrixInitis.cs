/*
 * Builds the saved formation at Start, clears Team_MerMgr when destroyed, and runs the two-second
 * click throttle that Team_MerMatrix checks.
 */
using UnityEngine;

public class Team_MerMatrixInitis : MonoBehaviour 
{
	public Team_MerMatrix[] matrix;
	
	private int matrixID;
	private float time;
	public bool isTiming;
	
	// Use this for initialization
	void Start () 
	{
		Team_MerSlotMgr.Instance().Clear();
		
		matrixID = Team_MerMgr.Instance().GetMatrixIndex();
		// Only ids 1 to 5 map to the matrix array.
		if(matrixID > 0 && matrixID <=5)
		{
			matrix[matrixID - 1].Init();
		}
	}
	
	void OnDestroy()
	{
		Team_MerMgr.Instance().Clear();
	}
	
	public int GetPosition(int ID, int index)
	{
		// Searches the first four entries and returns -1 when index is not found.
		for (int i = 0; i < 4; ++i) 
		{
		     if(matrix[ID-1].Indexs[i] == index)
			{
				return i;
			}	
		}
		return -1;
	}
	
	void Update()
	{
		if (isTiming) 
		{
			time += Time.deltaTime;
			if(time > 2.0f)
			{
				isTiming = false;
				time = 0;
			}
		}
	}
}
