/*
 * Picks the starting formation when the formation panel wakes, and times the two-second click lock
 * shared with the Team_Matrix buttons. Awake clears Team_SlotMgr and then initialises matrix[id -
 * 1]: for the saved formation index when there is no team, or for the first member's formation
 * when there is one. Ids outside 1 to 5 initialise nothing.
 */
using UnityEngine;

public class Team_MatrixInitis : MonoBehaviour
{
    public Team_Matrix[] matrix;

    private int matrixID;
    private float time;
    public bool isTiming = false;

    void Awake()
    {
        Team_SlotMgr.Instance().Clear();
        if (!Team_Mgr.Instance().IsHaveTeam())
        {
            matrixID = Team_Mgr.Instance().GetMatrixIndex();
            if (matrixID > 0 && matrixID <= 5)
            {
                matrix[matrixID - 1].InitisNoTeam();
            }
        }
        else
        {
            Team_Dat[] datas = Team_Mgr.Instance().GetTeamDatas();
            if (datas.Length > 0)
            {
                int id = datas[0].matrixID;
                if (id > 0 && id <= 5)
                {
                    matrix[id - 1].InitisHasTeam();
                }
            }  
        }
    }

    /// <summary>
    /// 获得上一个矩阵中的序列点
    /// </summary>
    /// <param name="ID"> 矩阵的ID</param>
    /// <param name="index">矩阵ID对应的slot的位置</param>
    /// <returns>该slot位置在本矩阵中的ID序号</returns>
    public int GetPosition(int ID, int index)
    {
        // ID must be between 1 and matrix.Length, and that formation's Indexs needs at least four
        // entries; -1 means the slot is not among them.
        for (int i = 0; i < 4; i++)
        {
            if (matrix[ID - 1].Indexs[i] == index)
            {
                return i;
            }
        }
        return -1;
    }

    void Update()
    {
        if(isTiming)
        {
            time+= Time.deltaTime;
            //两秒后重新计时
            if(time>2.0f)
            {
                isTiming = false;
                time = 0;
            }
        }
    }
}
