/*
 * Keeps a lazily created global registry of Team_Matrix objects plus one saved matrix Transform.
 * Matrices are added by RegisterMatrix and looked up by matrixID, and ResetAllMatrix resets the
 * click state of every registered one.
 */
using System.Collections.Generic;
using UnityEngine;

public class Team_SlotMgr
{
    private static Team_SlotMgr mInstance = null;
    private Transform Matrix = null;
    private List<Team_Matrix> matrixs = new List<Team_Matrix>();

    public static Team_SlotMgr Instance()
    {
        if (mInstance == null)
        {
            mInstance = new Team_SlotMgr();
        }
        return mInstance;
    }

    public void RegisterMatrix(Team_Matrix matrix)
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
        if (null != Matrix)
        {
            GameObject.Destroy(Matrix.gameObject);
        }
    }
    void Start()
    {

    }

    void Update()
    {

    }
    public Team_Matrix GetMatrix(int id)
    {
        // Linear scan that returns the first matrix with that id, or null when none is registered.
        for (int i = 0; i < matrixs.Count; i++)
        {
            if (matrixs[i].matrixID == id)
                return matrixs[i];
        }
        return null;
    }

    public void ResetAllMatrix()
    {
        for (int i = 0; i < matrixs.Count; i++)
        {
            matrixs[i].ResetClickState();
        }
    }
}
