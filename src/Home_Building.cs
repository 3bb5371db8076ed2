/// <summary>
/// Player building record; slave and prison fields only have meaning for prison buildings and
/// default to QJ_NONE.
/// </summary>
public class Home_Building
	{
		
		public const int PROSON_PRODUCE_WUHUN_ITEM_ID = 1;//监狱产出物品的物品ID
		public const int PROSON_PRODUCE_LINGXIU_ITEM_ID = 2;//监狱产出物品的物品ID
		public const int JIUGUAN_PROTOTYPE_ID = 3;
		public const int LINGXIUDIAN_PROTOTYPE_ID = 8;
	
	    public  long playerBuildingId;  //玩家建筑的ID  -- 玩家建筑的唯一标识
		public	int buildingPortotypeId;//原型ID
		public  int buildingLevel;  //建筑等级
		public long buildingTime = CGlobal.QJ_NONE;
	
		public long salveId = CGlobal.QJ_NONE;//奴隶ID    监狱状态下的奴隶的玩家ID
		public int salevLevel = CGlobal.QJ_NONE; //奴隶等级
		public string salveName = string.Empty;//奴隶名字
	
		public int prisonState ;
		public int camp = CGlobal.QJ_NONE; // 建筑阵营
		
		public  System.Collections.Generic.List<Equiped> equipInfo = new System.Collections.Generic.List<Equiped> ();
	
		//监狱专用 监狱上次的产出物品时间 打了监狱的时候刷新当前 points=(time_now-时间/每隔多久能产出一次*倍数)+points   倍数是负的 points当前已经产出物品的数量
		public long prisonGainLastTime  = CGlobal.QJ_NONE;     
		/// <summary>
		/// Time at which the prison holding ends.
		/// </summary>
		public long salveEndTime;//监狱结束的时间
	   //监狱专用   鸡腿子  宝石等 
		public int gainItemType = CGlobal.QJ_NONE;  
	}
	
	
	public class Equiped
	{
		public int pos;
		public int equipId;

	}
