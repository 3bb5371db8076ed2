/*
 * Keeps one shared, lazily created list of debug strings that callers add to and clear; nothing
 * here prints them.
 */
using System.Collections.Generic;

public class QJ_Log
{
	private static QJ_Log mInstance;
	public List<string> logs = new List<string>();

	public QJ_Log ()
	{
	}
	public static QJ_Log Instance()
	{
		if(mInstance == null)
		{
			mInstance = new QJ_Log();
		}
		return mInstance;
	}

	public void QJDebugLog(string log)
	{
		logs.Add(log);
	}

	public void QJDebugClear()
	{
		logs.Clear();
	}

}
