/*
 * Drives a pop-up action menu for one prison building. Show resets every animated piece through
 * Init, then fades in and rotates one of two sets: the first item pair when prisonState is 1, or
 * the second pair plus the level-up item when it is 2. The background and border fade in as well.
 * Close plays the reverse animation, and after animTime DoClose asks the scene manager to close
 * PrisionItemUI. The button handlers share curPrision and the Home_SendMessageHandler created in
 * Init, so Show must run before any of them. Several handlers are gated by GlobalFunc.canClick or
 * by a confirm dialog that calls back into this component by method name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Home_PrisionItem : MonoBehaviour 
{
	public GameObject item1Up = null ;

	public GameObject item1Down = null;

	public GameObject workTypeDialog = null;

	public GameObject item2Up = null;

	public GameObject item2Down = null;

	public GameObject item2LevelUp = null;

	public UISprite item1UpSprite = null;

	public UISprite item1DownSprite = null;
	
	public UISprite item2UpSprite = null;
	
	public UISprite item2DownSprite = null;

	public UISprite item2LevelSprite=null;
	
	public UITexture blackBg = null;

	public UISprite borderBg = null;

	public GameObject[] allTexture;

	/// <summary>
	/// These are the hidden poses: items rotate from them to zero in Show and back to them in
	/// Close. Their values are set in Init.
	/// </summary>
	private Vector3 item1UpAngles;

	private Vector3 item1DownAngles;

	private Vector3 item2UpAngles;

	private Vector3 item2DownAngles;

	private Vector3 item2LevelUpAngles;

	/// <summary>
	/// White with zero alpha, the fully faded state that every piece starts in and returns to on
	/// Close.
	/// </summary>
	private Color colorZero = new Color(1.0F,1.0F,1.0F,0);

	/// <summary>
	/// Target colour of the dark backdrop when open: white at alpha 0.4.
	/// </summary>
	private Color colorZeroHalf = new Color(1.0F,1.0F,1.0F, 0.4f);

	/// <summary>
	/// Stays false until SetCanClose runs animTime seconds after Show, so Close ignores calls while
	/// the opening animation plays.
	/// </summary>
	private bool canClose;

	/// <summary>
	/// Base duration in seconds for the tweens, and the delay before SetCanClose and before
	/// DoClose.
	/// </summary>
	public float animTime = 0.5f;
	
	/// <summary>
	/// Puts the animated pieces into their hidden pose: inactive, transparent and rotated away. It
	/// also creates the message handler the button methods use, so it has to run before any of
	/// them.
	/// </summary>
	void Init()
	{
		messageHandler = new Home_SendMessageHandler ();

		item1UpAngles = new Vector3(0,0,90);

		item1DownAngles = new Vector3(0,0,270);
		
		item2UpAngles =  new Vector3(0,0, 15);
		
		item2DownAngles =  new Vector3(0,0, 165);
		
		item2LevelUpAngles =  new Vector3(0,0, 270);
		
		blackBg.color = colorZero;
		
		borderBg.color = colorZero;
		
		item1Up.SetActive(false);
		
		item1Down.SetActive(false);
		
		item2Up.SetActive(false);
		
		item2Down.SetActive(false);

		item2LevelUp.SetActive(false);
		
		item1UpSprite.color = colorZero;
		
		item1DownSprite.color = colorZero;
		
		item2UpSprite.color = colorZero;
		
		item2DownSprite.color = colorZero;

		item1Up.transform.rotation = Quaternion.Euler(item1UpAngles);

		item1Down.transform.rotation = Quaternion.Euler(item1DownAngles);

		item2Up.transform.rotation = Quaternion.Euler(item2UpAngles);

		item2Down.transform.rotation = Quaternion.Euler(item2DownAngles);

		item2LevelUp.transform.rotation=Quaternion.Euler(item2LevelUpAngles);

		// prisonIndex is set through setPrisonIndex, which must be called before Show for this to
		// apply. With index 1, each texture moves 132 units right, so a local x of 10 becomes 142.
		if (prisonIndex == 1)
		{
			for(int i = 0; i < allTexture.Length; ++ i)
			{
				Vector3 pos =  allTexture[i].transform.localPosition;
				pos.x = pos.x + 132;
				allTexture[i].transform.localPosition =  pos;
			}
		}
	}
	
	private Home_Building curPrision;
	
	public void Show(Home_Building prision)
	{
		// Init runs first so every piece starts hidden before the tweens for the current state
		// begin.
		Init();
		
		curPrision = prision ;
		
		// For a prisonState other than 1 or 2, only the backdrop and border fade in.
		if (curPrision.prisonState == 1 )
		{
			item1Up.SetActive(true);
			
			item1Down.SetActive(true);

			UIAnimCtr.AnimColor(item1UpSprite.gameObject,new float[]{animTime},new Color[]{Color.white},false);
			
			UIAnimCtr.AnimColor(item1DownSprite.gameObject,new float[]{animTime},new Color[]{Color.white},false);
			
			UIAnimCtr.AnimRotate(item1Up, new float[]{ animTime }, new Vector3[]{Vector3.zero} , false);

			// The turn uses two half-duration steps, first to the half angle (0,0,135) and then to
			// zero. The path from 270 is therefore pinned through that midpoint instead of being
			// one target.
			UIAnimCtr.AnimRotate(item1Down, new float[]{ animTime /2  ,animTime/2}, new Vector3[]{item1DownAngles /2 , Vector3.zero} , false );

		}
		else if (curPrision.prisonState == 2 )
		{
			item2Up.SetActive(true);
			
			item2Down.SetActive(true);
			
			item2LevelUp.SetActive(true);
			// A zero span from the upgrade queue means no upgrade is running, which selects the
			// first sprite. Any pending time selects the other one.
			TimeSpan BuildtimeSpan= Home_BuildingUpQueue.getIntance().getBuildingTime( curPrision.playerBuildingId);
			if( TimeSpan.Zero==BuildtimeSpan)
			{
				UISprite sprite=item2LevelUp.GetComponentInChildren<UISprite>();
				sprite.spriteName="up02";
			}
			else
			{
				UISprite sprite=item2LevelUp.GetComponentInChildren<UISprite>();
				sprite.spriteName="37_QJ_Area01_17";
			}
			UIAnimCtr.AnimColor(item2UpSprite.gameObject,new float[]{animTime},new Color[]{Color.white},false );
			
			UIAnimCtr.AnimColor(item2DownSprite.gameObject,new float[]{animTime},new Color[]{Color.white},false );
			
			UIAnimCtr.AnimColor(item2LevelUp.gameObject,new float[]{animTime},new Color[]{Color.white},false);
			
			UIAnimCtr.AnimRotate(item2Up, new float[]{ animTime  }, new Vector3[]{Vector3.zero} , false);
			
			UIAnimCtr.AnimRotate(item2Down, new float[]{ animTime  }, new Vector3[]{Vector3.zero} , false);
			
			UIAnimCtr.AnimRotate(item2LevelUp,new float[]{animTime /2 , animTime /2 }, new Vector3[]{item2LevelUpAngles /2 , Vector3.zero} , false);
		}
		
		UIAnimCtr.AnimColor(blackBg.gameObject,new float[]{animTime},new Color[]{colorZeroHalf},false);
		
		UIAnimCtr.AnimColor(borderBg.gameObject,new float[]{animTime},new Color[]{Color.white},false);

		// Close is blocked until this fires, so a click during the opening tween is ignored.
		Invoke("SetCanClose",animTime);
	}
	
	void SetCanClose()
	{
		canClose = true;
	}
	
	/// <summary>
	/// Mirrors Show for the same prisonState. It fades the pieces to colorZero and rotates them
	/// back to the stored angles, then DoClose removes the UI after animTime.
	/// </summary>
	void Close()
	{
		if (!canClose) return;
		
		if (curPrision.prisonState == 1 )
		{
			UIAnimCtr.AnimColor(item1UpSprite.gameObject,new float[]{animTime},new Color[]{colorZero},false);
			
			UIAnimCtr.AnimColor(item1DownSprite.gameObject,new float[]{animTime},new Color[]{colorZero},false);
			
			UIAnimCtr.AnimRotate(item1Up, new float[]{ animTime }, new Vector3[]{item1UpAngles} , false);

			// Reverse of the opening: the item goes from 0 to 135 to 270 degrees in two halves.
			UIAnimCtr.AnimRotate(item1Down, new float[]{ animTime /2  ,animTime/2}, new Vector3[]{item1DownAngles /2 , item1DownAngles} , false);
		}
		else if (curPrision.prisonState == 2 )
		{
			UIAnimCtr.AnimColor(item2UpSprite.gameObject,new float[]{animTime},new Color[]{colorZero},false );
			
			UIAnimCtr.AnimColor(item2DownSprite.gameObject,new float[]{animTime},new Color[]{colorZero},false );
			
			UIAnimCtr.AnimColor(item2LevelSprite.gameObject,new float[]{animTime},new Color[]{colorZero},false);
			
			UIAnimCtr.AnimRotate(item2Up, new float[]{ animTime  }, new Vector3[]{item2UpAngles} , false);
			
			UIAnimCtr.AnimRotate(item2Down, new float[]{ animTime  }, new Vector3[]{item2DownAngles} , false);
			
			UIAnimCtr.AnimRotate(item2LevelUp,new float[]{animTime /2 , animTime /2 }, new Vector3[]{item2LevelUpAngles /2 ,item2LevelUpAngles} , false);
		}
		
		UIAnimCtr.AnimColor(blackBg.gameObject,new float[]{animTime},new Color[]{colorZero},false);
		
		UIAnimCtr.AnimColor(borderBg.gameObject,new float[]{animTime},new Color[]{colorZero},false);
		
		Invoke("DoClose",animTime);
	}
	
	void DoClose()
	{
		MyUI_SceneMgr.Instance().CloseUI((int)MyUIEnum.POP_UI.PrisionItemUI);
	}
	
	// item button functions
	
	void Work()
	{
		workTypeDialog.SetActive(true);
	}

	void CloseDialog()
	{
		workTypeDialog.SetActive(false);
	}

	Home_SendMessageHandler messageHandler;

	static string prodWhKey = string.Empty;
	/// <summary>
	/// Hides the type dialog, sends slaveProduce with type 1 for this building, and closes the
	/// menu. WorkLingxiu does the same with type 2.
	/// </summary>
	void WorkBaoxiang() 
	{ 
		CloseDialog();
		// The static key is built once, on the first click in any instance, from a prefix plus
		// Time.time. Every later click is checked against that same key. If canClick rejects it, a
		// tip opens and no request is sent.
		if (prodWhKey == string.Empty)
		{
			prodWhKey = "prodWhKey" + Time.time;
		}
		if (!GlobalFunc.canClick(prodWhKey,2))
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIEnum.POP_UI.MessageTipUI, "你操作太频繁了，请2秒之后再操作");
			return;
		}
		messageHandler.slaveProduce(curPrision.playerBuildingId , 1);
		Close();
	}

	static string prodLxKey = string.Empty;
	void WorkLingxiu() 
	{ 
		CloseDialog();
		if (prodLxKey == string.Empty)
		{
			prodLxKey = "prodLxKey" + Time.time;
		}
		if (!GlobalFunc.canClick(prodLxKey,2))
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIEnum.POP_UI.MessageTipUI, "你操作太频繁了，请2秒之后再操作");
			return;
		}
		messageHandler.slaveProduce(curPrision.playerBuildingId , 2);
		Close();
	}

	static string freeKey = string.Empty;
	/// <summary>
	/// Opens a confirm dialog whose text depends on prisonState 1, 2 or 3. Confirming calls
	/// DoFreePlayer on this object by name. Any other state opens nothing.
	/// </summary>
	void FreePlayer() 
	{
		if (curPrision.prisonState == 1)
		{
			MyUI_SceneMgr.Instance().OpenDialog("奴隶还没有派遣\n确定要释放么" , gameObject, "DoFreePlayer",string.Empty,
			                                    "确定" , "取消" , false , false);
		}
		else  if (curPrision.prisonState == 2)
		{
			MyUI_SceneMgr.Instance().OpenDialog("派遣还没有完成\n确定要释放奴隶么" , gameObject, "DoFreePlayer",string.Empty,
			                                    "确定" , "取消" , false , false);
		}
		else if (curPrision.prisonState == 3)
		{
			MyUI_SceneMgr.Instance().OpenDialog("派遣已完成\n确定要释放奴隶么" , gameObject, "DoFreePlayer",string.Empty,
			                                    "确定" , "取消" , false , false);
		}
	}
	/// <summary>
	/// Throttled through freeKey in the same way as the work buttons. It then sends releaseSlave
	/// for this building and closes the menu.
	/// </summary>
	void DoFreePlayer()
	{
		if (freeKey == string.Empty)
		{
			freeKey = "freeKey" + Time.time;
		}
		if (!GlobalFunc.canClick(freeKey,2))
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIEnum.POP_UI.MessageTipUI, "你操作太频繁了，请2秒之后再操作");
			return;
		}
		messageHandler.releaseSlave(curPrision.playerBuildingId);
		Close();
	}

	static string speedUpKey = string.Empty;
	
	/// <summary>
	/// The speed-up price uses the minutes between prisonGainLastTime and the current system time,
	/// both converted through TimeControl, together with the building level.
	/// </summary>
	void SpeedUp()
	{
		if (speedUpKey == string.Empty)
		{
			speedUpKey = "speedUpKey" + Time.time;
		}
		if (!GlobalFunc.canClick(speedUpKey,2))
		{
			MyUI_SceneMgr.Instance().OpenUI((int)MyUIEnum.POP_UI.MessageTipUI, "你操作太频繁了，请2秒之后再操作");
			return;
		}
		DateTime dt1 = TimeControl.SwitchServerTime(curPrision.prisonGainLastTime);
		TimeSpan remainTime = dt1 - TimeControl.SwitchServerTime(CGlobal.SystemTime);
		int cost = GlobalFunc.jianlaoProduceNeedCoin(curPrision.buildingLevel, (float)remainTime.TotalMinutes);
		// The player is never asked for less than one diamond: a computed cost of 0 or below
		// becomes 1.
		int needCost = Math.Max(cost, 1);
		int curCost = Person_RoleInfo.Instance().diamond;
		// With enough diamonds, a spend dialog calls DoSpeedUp on confirm. Otherwise the recharge
		// dialog opens and nothing is sent.
		if(curCost >= needCost) {
			MyUI_SceneMgr.Instance().OpenSpendDialog("加速需要消耗" + needCost + "钻石,确定加速？" , gameObject, "DoSpeedUp","other");
		} else {
			MyUI_SceneMgr.Instance().openRechargeDialog();
		}
	}

	void DoSpeedUp()
	{
		// When prisonState is 3, a dialog is shown instead of sending addSlaveProduceSpeed. The
		// menu closes in both cases.
		if (curPrision.prisonState == 3)
		{
			MyUI_SceneMgr.Instance().OpenDialog("派遣已完成\n无法再次加速" );
		}
		else 
		{
			messageHandler.addSlaveProduceSpeed(curPrision.playerBuildingId);
		}
		Close();
	}

	private int prisonIndex = 0;
	public void setPrisonIndex(int index){
		prisonIndex = index;
	}

	/// <summary>
	/// With no upgrade pending, the checks run in this order: gold against the next level's coin
	/// cost (skipped when no next-level prototype exists), queue usage against
	/// buildingUpQueueCounts, building level against player level, then the two-entry queue limit.
	/// The first failing check shows a tip and returns. With an upgrade pending, it offers to clear
	/// the cooldown instead.
	/// </summary>
	void levelUp()
	{
		TimeSpan BuildtimeSpan= Home_BuildingUpQueue.getIntance().getBuildingTime( curPrision.playerBuildingId);
		if( TimeSpan.Zero==BuildtimeSpan)
		{
			Home_BuildingLevelPrototype  blp= Home_PrototypeDataManage.getIntance().getBuildingLevelByIdAndLevel(curPrision .buildingPortotypeId, curPrision .buildingLevel +  1);	
			if(blp!=null) {
				int curCost = Person_RoleInfo.Instance().gold;
				if(curCost < blp.coin) {
					MyUI_SceneMgr.Instance().OpenUI((int)MyUIEnum.POP_UI.MessageTipUI, "元宝不足，无法进行升级！");
					return;
				}
			}
			List<long> freeBuilderInfos = Home_BuildingUpQueue.getIntance().getBuilingTimeId();
			byte freeBuilderCount = Person_RoleInfo.Instance().buildingUpQueueCounts;
			if(freeBuilderInfos.Count >= freeBuilderCount) {
				MyUI_SceneMgr.Instance().OpenUI((int)MyUIEnum.POP_UI.MessageTipUI, "建造队列处于冷却中，建筑物无法升级。");
				return;
			}
			if(curPrision.buildingLevel >= Person_RoleInfo.Instance().level) {
				MyUI_SceneMgr.Instance().OpenUI((int)MyUIEnum.POP_UI.MessageTipUI, "建筑等级不得超过玩家等级，无法升级");
				return;
			}
			// If this point is reached with two or more queued entries, the menu still closes
			// below but no buildingUp request is sent.
			if(Home_BuildingUpQueue.getIntance().getBuilingTimeId().Count >= 2)	{
				MyUI_SceneMgr.Instance().OpenUI( (int)MyUIEnum.POP_UI.MessageTipUI, "建造队列已满" );
			} else {
				messageHandler.buildingUp(curPrision.playerBuildingId);
			}
			Close();
		}
		else
		{
			TimeSpan span = Home_BuildingUpQueue.getIntance().getBuildingTime ((long)curPrision.playerBuildingId);
			// The diamond price is the remaining seconds raised to 0.6, rounded up. For example,
			// 100 seconds gives about 15.85, which becomes 16. Any positive span costs at least 1.
			int smsNum = (int)(Mathf.Ceil(Mathf.Pow((float)span.TotalSeconds, 0.6f)));
			if(smsNum > 0) {
				MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费" + smsNum + "钻石清除建筑物冷却时间" , gameObject, "buildingSpeedUp","clearBuild");
			}
		}
	}

	/// <summary>
	/// Confirm callback of the spend dialog above. The balance check uses GetSpeedUpDiamond on the
	/// remaining milliseconds. If the player is short, buyDiamond opens the recharge dialog 0.1
	/// seconds later; otherwise a new handler sends reduceUpTime. The menu closes either way.
	/// </summary>
	void buildingSpeedUp()
	{
		if(Person_RoleInfo.Instance().diamond < GlobalFunc.GetSpeedUpDiamond((long)Home_BuildingUpQueue.getIntance().getBuildingTime (curPrision.playerBuildingId).TotalMilliseconds)) {
			Invoke ("buyDiamond",0.1f);
		} else {
			Home_SendMessageHandler handler = new Home_SendMessageHandler();
			handler.reduceUpTime(curPrision.playerBuildingId);
		}
		Close ();
	}

	void buyDiamond()
	{
		MyUI_SceneMgr.Instance().openRechargeDialog();
	}

}
