using UnityEngine;

/// <summary>
/// Holds one message that arrives during a battle until the battle and its award panel (UI 12)
/// are over; Battle_Ctr and Battle_AwardPanel call ShowDelayDialog at that point. Outside a
/// battle the message is shown at once.
/// </summary>
public class BattleDelayDialog
{
	private static BattleDelayDialog mInstance;

	private string message = string.Empty;
	private GameObject target = null;
	private string functionName = string.Empty;

	public static BattleDelayDialog Instance()
	{
		if (mInstance == null)
		{
			mInstance = new BattleDelayDialog();
		}
		return mInstance;
	}

	/// <summary>
	/// Prompt with only an OK button.
	/// </summary>
	public void DelayDialog(string messageStr)
	{
		DelayDialog(messageStr, null, string.Empty);
	}

	/// <summary>
	/// Confirm dialog; OK sends functionName to target. A later message replaces an earlier one
	/// still waiting.
	/// </summary>
	public void DelayDialog(string messageStr, GameObject targetObj, string function)
	{
		message = messageStr;
		target = targetObj;
		functionName = function;
		if (!IsDelay())
		{
			ShowDelayDialog();
		}
	}

	public void ShowDelayDialog()
	{
		if (string.IsNullOrEmpty(message))
		{
			return;
		}
		if (null != MyUI_SceneMgr.Instance())
		{
			if (null != target && !string.IsNullOrEmpty(functionName))
			{
				MyUI_SceneMgr.Instance().OpenDialog(message, target, functionName);
			}
			else
			{
				MyUI_SceneMgr.Instance().OpenDialog(message);
			}
		}
		message = string.Empty;
		target = null;
		functionName = string.Empty;
	}

	private bool IsDelay()
	{
		if (GlobalFunc.IsInBattle())
		{
			return true;
		}
		return null != MyUI_SceneMgr.Instance() && MyUI_SceneMgr.Instance().HasOpened(12);
	}
}
