/*
 * Lazily created shared registry of Team_MerMatrix objects plus one saved transform that
 * DestroyMatrix destroys; ResetAllMatrix calls ResetClickState on each registered matrix.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team_MerSlotMgr
{
	private static Team_MerSlotMgr mInstance = null;
	
	private List<Team_MerMatrix> matrixs = new List<Team_MerMatrix>();
	
	private Transform Matrix;
	
	public static Team_MerSlotMgr Instance()
	{
		if (mInstance == null)
		{
			 mInstance = new Team_MerSlotMgr();
			 
		}
		return mInstance;
	}
	
	public void RegisterMatrix(Team_MerMatrix matrix)
	{
		matrixs.Add(matrix);
	}
	
	public void Clear()
	{
		matrixs.Clear();
	}
	
	public void SaveMatrix(Transform cur_mat)
	{
		Matrix = cur_mat;
	}
	
	public void DestroyMatrix()
	{
		if(null != Matrix)
		{
			// The saved reference is kept after the object is destroyed.
			Object.Destroy(Matrix.gameObject);
		}
	}
	
	public Team_MerMatrix GetMatrix(int id)
	{
		// Returns the first matrix with that id, or null; later matrices with the same id are
		// never found.
		for(int i=0; i<matrixs.Count; i++)
		{
			if(matrixs[i].matrixID == id)
			{
				return matrixs[i];
			}
		}
		
		return null;
	}
	
	public void ResetAllMatrix()
	{
		for(int i=0; i<matrixs.Count; i++)
		{
			matrixs[i].ResetClickState();
		}
	}
}
