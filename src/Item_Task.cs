/*
 * An Item subtype with empty Start and Update, used as the type GetTasks selects.
 */
using UnityEngine;

public class Item_Task : Item
{
	void Start () {
	
	}
	
	void Update () {
	
	}
}
