using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Prize claim window (UI 25) opened from the bet records: AddRecord (claim all) or OneGet (one
/// record) leave the amounts and the claim type in AddRecord's statics before opening it.
/// </summary>
public class setValue : MonoBehaviour
{
	private const int mySceneId = 25;

	public UILabel goldLabel;
	public UILabel diamondLabel;

	private static setValue mInstance;

	public static setValue Instance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void Start()
	{
		goldLabel.text = AddRecord.showGold.ToString();
		diamondLabel.text = AddRecord.showDiamond.ToString();
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	/// <summary>
	/// Claim button: the claim type (0 all, 1 one record) and the record id, which only type 1
	/// uses.
	/// </summary>
	void Claim()
	{
		List<byte> temp = new List<byte>();
		Person_PushInfo.PushData(temp, (byte)AddRecord.type);
		Person_PushInfo.PushData(temp, OneGet.ID);
		MsgContent msgContent = new MsgContent((int)CGlobal.MsgContentID.MSG_GetPrize, temp.Count, temp.ToArray());
		Person_Message.SendMessage(msgContent);
	}

	/// <summary>
	/// The claim succeeded: the record rows are marked claimed and the window closes.
	/// </summary>
	public void Back()
	{
		if (AddRecord.Instance() != null)
		{
			AddRecord.Instance().BackButtonShow();
		}
		MyUI_SceneMgr.Instance().CloseUI(mySceneId);
	}

	void Close()
	{
		MyUI_SceneMgr.Instance().CloseUI(mySceneId);
	}
}
