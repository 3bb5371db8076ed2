/*
 * Passes the Name transform to GlobalFunc.BillBoard in LateUpdate, after the frame's movement.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour
{
    public Transform Name;

	void Start () 
    {
        
	
	}
	
	void LateUpdate () 
    {
        GlobalFunc.BillBoard(Name);
	}
}
