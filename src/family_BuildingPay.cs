/*
 * Lets a building footprint of cubeRow by cubeCol grid cells be dragged over the ground grid held
 * by family_One, keeps it inside the active region's edges, and paints a shadow on the cells under
 * it. Each frame while isMove is set, Update first clamps the position through checkBound and then
 * runs caculateSpendCube, but only when the position differs from the one last stored. That
 * coroutine uses CanBulid to find the cell under the object and test the CanPlant flags of the
 * footprint. It then paints the footprint with newOne or oldOne and asks the GUI to open or close
 * its OK panel. The static region and bound fields, plus nowContol, are shared by every instance
 * and by family_Drag, which sets nowContol when a drag starts.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

//这个文件是建筑的主文件 包括拖动时的越界判断、阴影显示和占用标志
public class family_BuildingPay : MonoBehaviour {

	public int cubeRow; //方块行数
	public int cubeCol; //方块列数
	public int row; //实际的第几行
	public int col;//实际的第几列
	public RaycastHit hit; //射线检测
	public family_One one; //用来调用GroundOne类的
	public GameObject target; //用来锁定检测到的方块
	public Material newOne; //上方的阴影的材质
	public Material oldOne; //不能种的阴影的材质
	public Material OriginalMaterial; //用灰色显示的材质

	/// <summary>
	/// Last position seen by Update; caculateSpendCube is started only on frames where the
	/// transform has moved away from it.
	/// </summary>
	public Vector3 oringalPositon;
	/// <summary>
	/// Anchor cell of the shadow now shown; firstChange hides the footprint at this anchor once row
	/// or col move on.
	/// </summary>
	public int oringalRow;
	public int oringalCol;

	//为区域越界判断提供界限坐标的信息
	public static float plus0X;
	public static float plus0Z;

	public static float plus1X;
	public static float plus1Z;

	public static float plus2X;
	public static float plus2Z;

	public static float plus3X;
	public static float plus3Z;

	public static float plus4X;
	public static float plus4Z;
	
	public static float plus5X;
	public static float plus5Z;
	//是为了方便点击界限面板弹出 为自己定义的界限坐标
	public static GameObject nowContol; 
    //判断客户是否可以建造
   	public bool CanBuilt = false;
    //物体偏移量，用来判断越界
   	private float offsetX;
   	/// <summary>
   	/// Together with offsetX, this is the footprint's extent in world units, which checkBound adds
   	/// to the position to test the far edges.
   	/// </summary>
   	private float offsetZ;
   	//物体整体面积的左下角坐标
   	private float boundX;
   	private float boundZ;
   	//非常重要 用来判断 控制区域行动面板的弹跳
   	public int MaxSize = 25;
   	//判断是否移动 方便控制区域菜单里实在种植区域 还是种羚羊区域切换用的 因为两个菜单是共用的
   	public bool isMove = true;
   	//用来判断弹出面板是不是只执行一次 防止框架循环
   	private bool checkEnterOnce1 = false;
   	/// <summary>
   	/// The two flags latch the out-of-bounds state, so the drag is frozen once on leaving the area
   	/// and released once on coming back, not every frame.
   	/// </summary>
   	private bool checkEnterOnce2 = false;
   	//从Gui对象获得方法用的 用来判断弹出面板等等
   	private family_GUI Gui;
   	//提供给摧毁移动 区域面板 点击后是直接返回还是重置坐标的选择 这里提供物体的原始坐标
   	private Vector3 resetPosition;
   	//用来为两个控制菜单判断区域的
    //变标志位 标志用户控制的区域 
	public static int region = 1;

   	private GameObject cubeall;
   	void Start() {
   	   one = GameObject.FindGameObjectWithTag("Ground").GetComponent<family_One>();
   	   oringalPositon = this.transform.position;
   	   Gui = GameObject.FindGameObjectWithTag("Gui").GetComponent<family_GUI>();
   	   // Each extent is one cell less than the count: with cubeRow 3 and a cubeSize of 1, offsetX
   	   // is 2, and a 1 by 1 building gets zero extent.
   	   offsetX = (cubeRow - 1) * one.cubeSize;
   	   offsetZ = (cubeCol - 1) * one.cubeSize;
   	   cubeall = GameObject.FindGameObjectWithTag("cubeall");
   	}
   
   	void Update() {
   		//区域值在区域控制菜单中有讲解
   		//移动这个动作
   		//坐标越界检测
   		if (isMove) {
   		  // Clamping runs before the position comparison, so the shadow is worked out from the
   		  // corrected position.
   		  checkBound(family_BuildingPay.region);
   		  //因为只有移动后才识别面板 所以不用跟着更新 因为这个函数最开始执行的时候 异步的两个消息区分不开容易出错 这样就是第一次显示 只由拖动显示
   		  if (this.transform.position != oringalPositon) {
   		     // The stored position is updated right after, so a building that stays still does not
   		     // repaint its shadow every frame.
   		     StartCoroutine(caculateSpendCube());  
   		     oringalPositon = this.transform.position;      
   		  }
   		}
   	}
   
   	private void buildingUp() {
   	
   	}
   	
   	private void buildingDelete() {
   	
   	}
   	
   	private void buildingFoundation() {
   	   
   	}
   	//清除当前种子所占用区域的阴影
   	private void clearShadow() {
   	  // The MaxSize test stops indexing past the active region, so a footprint hanging over the
   	  // edge is only reset on its in-range cells.
   	  for (int i = row;i < row + cubeRow && i < MaxSize;i++) 
   			{
   	   		for(int j = col;j < col + cubeCol && j < MaxSize ;j++)
   	   		{
   	   			one.cubeGround[i,j].renderer.material = OriginalMaterial;
   	   			one.cubeGround[i,j].renderer.enabled = false;
   	   		}
   	   	}
   	}
   	//当这个东西被播种的时候置标志位
   	public void tagCanused()
   		{
   	  // Writes 0, the only value CanBulid accepts, into every in-range footprint cell, and clears
   	  // isCapture on the matching cubes.
   	  for (int i = row;i < row + cubeRow && i < MaxSize;i++) 
   			{
   	   		for(int j = col;j < col + cubeCol && j < MaxSize ;j++)
   	   			{
   	   			    one.CanPlant[i, j] = 0;
   	   			    // 标志位置换
   	   			    one.cubeGround[i,j].GetComponent<family_Cube>().isCapture = false;
   	   			}
   	   	}
   	}
   		//取消播种的时候置标志位
   	public void tagUnused()
   	    {
   	  // Writes 1, which makes CanBulid reject these cells, and sets isCapture on the matching
   	  // cubes.
   	  for (int i = row;i < row + cubeRow && i < MaxSize;i++) 
   			{
   	   		for(int j = col;j < col + cubeCol && j < MaxSize ;j++)
   			{
   				one.CanPlant[i, j] = 1;
   				// 标志位置换
   	   			one.cubeGround[i,j].GetComponent<family_Cube>().isCapture = true;
   			}
   	   	}
   	}
   	//其中包括几个功能
   	//canbulid用于改变阴影的颜色 和更具是否OK 控制菜单面板的弹出
   	//射线终点显示变化
   	IEnumerator caculateSpendCube() {
   	 // If the ray hits an object without family_Cube, row and col keep the last cube's values, so
   	 // the else branch paints oldOne at that older anchor.
   	 if (CanBulid()) {
   	   yield return StartCoroutine("firstChange");
   	   for (int i = row;i < row + cubeRow && i < MaxSize;i++) 
   			{
   	   		for(int j = col;j < col + cubeCol && j < MaxSize ;j++)
   	   			{
   	   			    one.cubeGround[i,j].renderer.material = newOne;
   	   			    one.cubeGround[i,j].renderer.enabled = true;
   	   			}
   	   	}
   	   // Open is sent only while the OK sprite is hidden and family_GUI.okornotMove is set, so
   	   // repeated moves over valid cells do not reopen it.
   	   if (!Gui.OK.GetComponentInChildren<UISprite>().enabled &&
   	   		family_GUI.okornotMove) {
   	     Gui.SendMessage("Open",Gui.OK);
   	  }
   	  
   	 } else {
   	   yield return StartCoroutine("firstChange");
   	   for (int i = row;i < row + cubeRow && i < MaxSize;i++) 
   			{
   	   		for(int j = col;j < col + cubeCol && j < MaxSize ;j++){
   	   			one.cubeGround[i,j].renderer.material = oldOne;
   	   			one.cubeGround[i,j].renderer.enabled = true;
   	   		}
   	   	}
   	 if (Gui.OK.GetComponentInChildren<UISprite>().enabled &&
   	 	family_GUI.okornotMove) {
   	  Gui.SendMessage("Close",Gui.OK);
   	  }
   	 }
   	}
   	
    public bool CanBulid() {
        //从这里发射出射线，终点处的位置就是要显示方块阴影的地方
        if (Physics.Raycast(transform.position, -Vector3.up, out hit)) {
            if (hit.collider.gameObject == null) {
                CanBuilt = false;
                return false;
            }

            target = hit.collider.gameObject;
            // Every in-range footprint cell must hold 0 in CanPlant. Cells at or past MaxSize are
            // not checked: row 13 with cubeRow 3 and MaxSize 15 tests only rows 13 and 14.
            if (target.GetComponent<family_Cube>() != null) {
                family_Cube temp = target.GetComponent<family_Cube>();
          		row = temp.row;
           		col = temp.col;
           		for (int i = row; i < row + cubeRow && i < MaxSize; i++) {
                	for (int j = col; j < col + cubeCol && j < MaxSize; j++) {
                    	if (one.CanPlant[i, j] != 0) {
                        	CanBuilt = false;
                        	return false;
                    	}
                	}
           		}
            } else {
                CanBuilt = false;
                return false;
            }
        }

        CanBuilt = true;
        return true;
    }
   	//用来改变阴影的位置 首先把之前的阴影设置为false
   	private void firstChange () {
    	// The old footprint is hidden only when the anchor changed; in both branches the stored
    	// anchor becomes the current one.
    	if (this.oringalRow != row || this.oringalCol != col) {
   	   		for (int i = oringalRow;i < oringalRow + cubeRow && i < MaxSize;i++) 
   				{
   	   			for(int j = oringalCol;j < oringalCol + cubeCol && j < MaxSize ;j++)
   	   			{
   	   			one.cubeGround[i,j].renderer.enabled = false;  
   	   			}
   	   		}
    	   	this.oringalRow = row;
    	    this.oringalCol = col;
   		} else {
   	     	this.oringalRow = row;
   	     	this.oringalCol = col;
   	     }
   		}
   	//检测是否越界 越界让东西动弹不得
   	void checkBound(int plusNumber) {
   		// Works in local coordinates, like the region 1 bounds, which are built from cube local
   		// positions plus the cubeall container's.
   		float x = this.transform.localPosition.x;
   		float y = this.transform.localPosition.y;
   		float z = this.transform.localPosition.z;
   		switch(plusNumber) {
   			// Region 1 derives its limits from cells [0,0], [14,0] and [0,14], matching its
   			// MaxSize of 15. Regions 2 to 5 read preset static bounds and leave plus0X and plus0Z
   			// as last set. Any other value changes neither MaxSize nor the bounds.
   			case 1:
   			   MaxSize = 15;
   			   if (one != null) {
   			   	plus0X = one.cubeGround[0,0].transform.localPosition.x + cubeall.transform.localPosition.x;
   			   	plus0Z = one.cubeGround[0,0].transform.localPosition.z +  cubeall.transform.localPosition.z;
   			   	boundX = -one.cubeGround[14,0].transform.localPosition.x + cubeall.transform.localPosition.x;
   			   	boundZ = -one.cubeGround[0,14].transform.localPosition.z + cubeall.transform.localPosition.z;
   			   }
   			   break;
   			case 2:
   			   MaxSize = 30;
   			   boundX = plus2X;
   			   boundZ = plus2Z;
   			   break;
   			case 3:
   			   MaxSize = 35;
   			   boundX = plus3X;
   			   boundZ = plus3Z;
   			   break;
   			case 4:
   			   MaxSize = 40;
   			   boundX = plus4X;
   			   boundZ = plus4Z;
   			   break;
   			case 5:
   			   MaxSize = 45;
   			   boundX = plus5X;
   			   boundZ = plus5Z;
   			   break;
   		}
   	   	//当越界的时候还要做两件事 还没有固定的情况下点击旁边的墙壁还要停止拖放 
   	   	//但是在撞到墙壁其他时候 不能停止拖放 继续动弹 这个时候就是这样判断了
   	    if (x > plus0X + 0.01 || x - offsetX < boundX - 0.01 || z < plus0Z - 0.01 || z + offsetZ > boundZ + 0.01 ) {
   	     	// On the first out-of-bounds frame only, stopdrag is sent to this object and canDrag
   	     	// is cleared on the object last registered by family_Drag.
   	     	if (nowContol != null && !checkEnterOnce1) {
   	     		family_Drag temp = nowContol.GetComponent<family_Drag>();
   	      		SendMessage("stopdrag");
   	      		temp.canDrag = false;
   	      		checkEnterOnce1 = true;
   	      		checkEnterOnce2 = false;
   	     	}
   	   		// Each check snaps one edge back onto its limit, using the x, y and z read before any
   	   		// correction.
   	   		if (x > plus0X + 0.01) {
   				this.transform.localPosition = new Vector3(plus0X,y,z);
   			}
   			if (x - offsetX < boundX - 0.01) {
   				this.transform.localPosition = new Vector3(boundX + offsetX,y,z);
   			}
   			if (z < plus0Z - 0.01) {
   				this.transform.localPosition = new Vector3(x,y,plus0Z);		
   			}
   			if (z + offsetZ > boundZ + 0.01) {
   				this.transform.localPosition = new Vector3(x,y,boundZ - offsetZ);	
   			}
   			
   	   	} else {
   	   		// Dragging is re-enabled once on return, and only if the branch above had frozen it.
   	   		if (nowContol != null && !checkEnterOnce2 && checkEnterOnce1) {
   	   		family_Drag temp = nowContol.GetComponent<family_Drag>();
   	   		temp.canDrag = true;
   	   		checkEnterOnce1 = false;
   	   		checkEnterOnce2 = true;
   	   		}  		
   	   	}
   	}
}
