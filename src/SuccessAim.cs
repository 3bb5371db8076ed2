using UnityEngine;

/// <summary>
/// The success / failure stamp shown after a forge, mosaic or rune compose reply, a ring or
/// bounty task star roll, or a mercenary star-up. A set*Pos call picks where the stamp appears,
/// setSuccess/setFaile may change its sprites for the next stamp only, then startAim (or the
/// compose / mosaic forms) shows it for showTime seconds.
/// </summary>
public class SuccessAim : MonoBehaviour {

	public UISprite aimSprite;
	public Transform strengthPos;
	public Transform recreatePos;
	public Transform achPos;
	public Transform[] runePos;     // 0 compose succeeded, 1 failed
	public Transform[] xingPos;     // by the star state of the task
	public float showTime = 1.5f;

	private const string DEFAULT_SUCCESS = "10_QJ_Lianhua_Success";
	private const string DEFAULT_FAILE = "10_QJ_Lianhua_faile";

	private string successName = DEFAULT_SUCCESS;
	private string faileName = DEFAULT_FAILE;
	private Transform curPos = null;

	private static SuccessAim mInstance = null;

	public static SuccessAim getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
		if (null != aimSprite)
		{
			aimSprite.gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	public void setStrengthPos()
	{
		curPos = strengthPos;
	}

	public void setRecreatePos()
	{
		curPos = recreatePos;
	}

	public void setAchPos()
	{
		curPos = achPos;
	}

	public void setRunePos(int index)
	{
		curPos = GetPos(runePos, index);
	}

	public void setXingPos(byte state)
	{
		curPos = GetPos(xingPos, state);
	}

	public void setSuccess(string spriteName)
	{
		successName = spriteName;
	}

	public void setFaile(string spriteName)
	{
		faileName = spriteName;
	}

	public void startAim(bool success)
	{
		if (null == aimSprite)
		{
			return;
		}
		aimSprite.spriteName = success ? successName : faileName;
		if (null != curPos)
		{
			aimSprite.transform.position = curPos.position;
		}
		aimSprite.gameObject.SetActive(true);
		// A new stamp restarts the timer of one still showing.
		CancelInvoke("EndAim");
		Invoke("EndAim", showTime);
	}

	public void StartComposeAnim(bool success)
	{
		startAim(success);
	}

	public void StartMosaicAnim(bool success)
	{
		startAim(success);
	}

	private void EndAim()
	{
		if (null != aimSprite)
		{
			aimSprite.gameObject.SetActive(false);
		}
		successName = DEFAULT_SUCCESS;
		faileName = DEFAULT_FAILE;
		curPos = null;
	}

	private Transform GetPos(Transform[] poses, int index)
	{
		if (null == poses || index < 0 || index >= poses.Length)
		{
			return null;
		}
		return poses[index];
	}
}
