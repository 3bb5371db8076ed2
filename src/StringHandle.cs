/*
 * Static helpers that weigh a string by counting each char below 255 as one byte and every other
 * char as two, for measuring and trimming display text.
 */
using System;

public class StringHandle   
{
	public StringHandle ()
	{
	}

	public static string GetSmallString(String s, int maxByte)
	{
		int bytesNum = 0;
		for(int i=0;i<s.Length;i++)
		{
			if(s[i] < 255)
			{
				bytesNum++;
			}
			else
			{
				bytesNum += 2;
			}
			// Example: "abcdef" with maxByte 3 passes the limit at i=3 and returns "ab..", because
			// the cut ends before index i-1.
			if(bytesNum > maxByte)
			{
				return s.Substring(0, i-1) + "..";
			}
		}
		return s;
	}
	
	//获得中文汉字个数
	public static int GetStringCisByteLen (String s)
	{ 
		float len = 0;
		for (int i = 0; i < s.Length; i++) {
			if (s [i] < 255) {
				len ++;
			} else {
				len += 2;
			} 
		}
		return (int)((len + 1) / 2);
	}
	
	public static int GetByteLenFromString (String s)
	{ 
		int bytesNum = 0;
		for (int i = 0; i < s.Length; i++) {
			if (s [i] < 255) {
				bytesNum++;
			} else {
				bytesNum += 2;
			} 
		}
		return bytesNum;
	}
}
