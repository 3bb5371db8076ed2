/*
 * Reversible byte masking. Every method XORs byte i with (i & 0x195) cut to a byte, so applying it
 * twice restores the input and Encode and Decode do the same work. For example, the byte at index
 * 2 is unchanged because 2 & 0x195 is 0.
 */
using System;
using System.Security.Cryptography;

public class EncodeAndDecode
{
	/// <summary>
	/// The byte versions change the passed array in place and return that same array; the string
	/// versions go through UTF-8 and Base64.
	/// </summary>
	public static byte[] EncodeBytes(byte[] bytes)
	{
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] ^= (byte)(i&0x195);
		}
		return bytes;
	}
	
	public static byte[] DecodeBytes(byte[] bytes)
	{
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] ^= (byte)(i&0x195);
		}
		return bytes;
	}
	
	public static string EncodeString(string str)
	{
        byte[] bytes = System.Text.UTF8Encoding.UTF8.GetBytes(str);
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] ^= (byte)(i&0x195);
		}
		string encodeStr = System.Convert.ToBase64String(bytes);
		return encodeStr;
	}
	
	public static string DecodeString(string str)
	{
        byte[] bytes = System.Convert.FromBase64String(str);
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] ^= (byte)(i&0x195);
		}
        string decodeStr = System.Text.UTF8Encoding.UTF8.GetString(bytes);
		return decodeStr;
	}
}
