using UnityEngine;
//这是一切的基础 表示每个方块
public class family_Cube : MonoBehaviour {
void Start () {
}
	//判断这个方块是否被占用
	public bool isCapture = false;
	//这个方块是第几行
	public int row;
	//这个方块是第几列
	public int col;
	void Update() {

	}
}
