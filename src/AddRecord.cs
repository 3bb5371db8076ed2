/*
 * Builds the bet-record list for scene 24 and prepares prize claims from it. Awake registers the
 * singleton and sends an observe request, and the reply handler in PVP_Server calls
 * CreateLineItem. CreateLineItem spawns one row per record and stores rank, id, gold, diamond and
 * claim state in parallel lists that share the same row index. LargeGet and OneGet clicks write
 * the static showGold, showDiamond, type and OneButton before opening scene 25. BackButtonShow
 * later reads type and canGetId to mark the claimed rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class AddRecord : MonoBehaviour 
{
	private const int mySceneId = 24;
	private const int NextSceneId = 25;
	private const int arrayType = 0;

	public GameObject prefab;
	public UIGrid grid;
	public GameObject ArrayButton;
	
	private static AddRecord mInstance;
	public string name =String.Empty;
	private List<GameObject> records = new List<GameObject>();
	public List<int> ranks = new List<int>();
	public List<int> ids = new List<int>();
	public List<int> goldNumbers = new List<int>();
	public List<int> DiamondNumbers = new List<int>();
	/// <summary>
	/// Claim state per row: 1 is not claimable, 2 is claimable and 3 is already claimed. Any other
	/// value leaves the row untouched.
	/// </summary>
	public List<int> CanGet = new List<int>();

	public string rank;
	public static int showGold;
	public static int showDiamond;
	public static int type;
	private int size;
	/// <summary>
	/// Counts the claimable rows (state 2). If it is still 0 after CreateLineItem, the claim-all
	/// button is grayed.
	/// </summary>
	private int isShowArray;
	private int notGetPrize = 1;
	private int getPrize = 2;
	private int alreadyGet= 3;
	
	public static GameObject OneButton;
	public static int canGetId;

	
	public static AddRecord Instance()
	{
		return mInstance;
	}
	
	void Awake()
	{
		mInstance = this;

		// The request has an empty payload. PVP_Server.Observe answers it by passing the decoded
		// records to CreateLineItem.
		byte[] data = new byte[0];
		MsgContent msgContent = new MsgContent((int)CGlobal.MsgContentID.MSG_Observe, (int)CGlobal.SendMessageType.SENDMESSAGE_SIMP, data);
		Person_Message.SendMessage(msgContent);
	}

	void OnDestroy()
	{
		mInstance = null;
	}
	
	/// <summary>
	/// Every array must hold at least count entries, because each one is indexed by the same i.
	/// </summary>
	public void CreateLineItem(int count, int[] rankNumber, int[] id, int[] goldNumber, int [] DiamondNumber, int[] canGet)
	{
		GameObject gridObject = grid.gameObject;
		for(int i = 0; i < count; i++)
		{
			// size bounds the loop in AddAll, so it must equal the number of rows held in ranks,
			// CanGet and the amount lists.
			size = count;
			GameObject t1 = NGUITools.AddChild(gridObject, prefab) as GameObject;
			OneGet temp = t1.GetComponentInChildren<OneGet>();
			UILabel temp1 = temp.gameObject.GetComponentInChildren<UILabel>();
			records.Add(temp.gameObject);
			temp.id = id[i];
			ids.Add(id[i]);
			if(null != PVP_TeamVS.Instance())
			{
				name = PVP_TeamVS.Instance().GetTeamNameByID(id[i]);
			}
			
			ranks.Add(rankNumber[i]);
			// SetRank changes rank only for ranks 1 to 3. Any other rank keeps the previous row's
			// text.
			SetRank(rankNumber[i]);
			int number;
			string one;
			// The row shows the gold amount when it is nonzero. Otherwise it shows the diamond
			// amount with the other currency label.
			if(goldNumber[i] != 0)
			{
				one = "元宝";
				number = goldNumber[i];
			}
			else
			{
				one = "钻石";
				number = DiamondNumber[i];
			}

			goldNumbers.Add(goldNumber[i]);
			DiamondNumbers.Add(DiamondNumber[i]);
			// Row labels are 1-based: the first record shows 1.
			int j = i + 1;

			Transform temp2 = t1.transform.Find("decribe");
			Transform temp3 = t1.transform.Find("number");
		
			UILabel lable2 = temp2.GetComponent<UILabel>() as UILabel;
			UILabel lable3 = temp3.GetComponent<UILabel>() as UILabel;

			if(null != lable2)
			{
				lable2.text = "     " + name  + "将在比赛后获得" + rank + "注了" + number + one; 
			}
			if(null != lable3)
			{
				lable3.text = (j).ToString();
			}

			CanGet.Add(canGet[i]);
			if(canGet[i] == notGetPrize)
			{
				grayButton(temp.gameObject);
			}
			else if(canGet[i] == alreadyGet)
			{
				grayButton(temp.gameObject);
				if(null != temp1)
				{
					temp1.text = "已领取";
				}
			}
			else if(canGet[i] == getPrize)
			{
				isShowArray += 1;
			}
			isShowArray = isShowArray;
		}
		if(isShowArray == 0)
		{
			if(null != ArrayButton)
			{
				grayButton(ArrayButton);
			}
		}
		grid.repositionNow = true;
	}
	
	void SetRank(int myRank)
	{
		switch (myRank)
		{
		case 1:
			rank = "第一名";
			break;
		case 2:
			rank = "第二名";
			break;
		case 3:
			rank = "第三名";
			break;
		}
	}

	//领取所有奖励
	void LargeGet()
	{
		OneButton = ArrayButton;
		type = arrayType;
		showGold = AddAll(goldNumbers);
		showDiamond = AddAll(DiamondNumbers);
		MyUI_SceneMgr.Instance().OpenUI(NextSceneId, false);
	}
	
	/// <summary>
	/// Sums each claimable row's amount times a rank multiplier. Rank 1 gives 4, rank 2 gives 3,
	/// rank 3 gives 2 and any other rank gives 0. Example: ranks [1,3], amounts [10,5] and CanGet
	/// [2,2] give 4*10+2*5 = 50. If CanGet[1] is 3, the result is 40.
	/// </summary>
	int AddAll(List<int> number)
	{
		int sum = 0;
		for(int i = 0; i < size; i++)
		{
			int multiple = 0;
			switch (ranks[i])
			{
			case 1:
				multiple = 4;
				break;
			case 2:
				multiple = 3;
				break;
			case 3:
				multiple = 2;
				break;
			}
			if(CanGet[i] != getPrize)
			{
				multiple = 0;
			}
			sum += multiple * number[i];
		}
		return sum;
	}
	
	void close()
	{
		MyUI_SceneMgr.Instance().CloseUI(mySceneId);
	}
	
	/// <summary>
	/// Disabling the BoxCollider stops the button from receiving clicks. The gray tint only marks
	/// that state visually.
	/// </summary>
	public static void grayButton(GameObject button)
	{
		BoxCollider backhold = button.GetComponent<BoxCollider>();
		if (backhold) backhold.enabled = false;
		UISlicedSprite spriteBtn = button.GetComponentInChildren<UISlicedSprite>();
		
		if (spriteBtn) spriteBtn.color = Color.gray;
	}

	/// <summary>
	/// Hack: for back , restore the state
	/// </summary>
	public void BackButtonShow()
	{
		// arrayType means the claim-all path was taken, so every row still in state 2 becomes
		// state 3 and shows the claimed label.
		if(type == arrayType)
		{
			for(int i = 0; i < records.Count; i++)
			{
				if(CanGet[i] == getPrize)
				{
					grayButton(records[i]);
					OneGet temp = records[i].GetComponentInChildren<OneGet>();
					if(null != temp)
					{
						UILabel temp1 = temp.gameObject.GetComponentInChildren<UILabel>();
						
						if(null != temp1)
						{
							temp1.text = "已领取";
						}
					}
					CanGet[i] = alreadyGet;
				}
			}
		}
		else
		{
			// This is the single-claim path. canGetId is the row index that OneGet found for the
			// clicked id.
			CanGet[canGetId] = alreadyGet;
		}
		// OneButton is the claim-all button or the clicked row button, depending on which path
		// opened scene 25.
		grayButton(OneButton);
		OneGet temp2 = OneButton.GetComponentInChildren<OneGet>();
		if(null != temp2)
		{
			UILabel temp3 = temp2.gameObject.GetComponentInChildren<UILabel>();
			if(null != temp3)
			{
				temp3.text = "已领取";
			}
		}
	}
}
