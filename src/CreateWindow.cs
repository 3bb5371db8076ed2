/*
 * Adds window prefabs as NGUI children; the one-argument Create uses the static panel set in
 * Start, so an instance must have started first.
 */
using UnityEngine;

public class CreateWindow : MonoBehaviour {
	
	private static GameObject panel;
	
	void Start () {
		panel = gameObject;
	}

	//创建一个window
	public static GameObject Create(GameObject prefab)
	{
		GameObject obj = NGUITools.AddChild(panel, prefab);
		return obj;
	}
	
	//将window挂载到指定的父物体
	public static GameObject Create(GameObject parent, GameObject prefab)
	{
		GameObject obj = NGUITools.AddChild(parent, prefab);
		return obj;
	}
}
