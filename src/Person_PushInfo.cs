using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helpers that append a value's bytes to an outgoing message; each returns the same list it was
/// given, so calls can be chained.
/// </summary>
public class Person_PushInfo
{
		/// <summary>
		/// 封装Int类型
		/// </summary>
		/// <param name="message"></param>
		/// <param name="data"></param>
		/// <returns></returns>
        public static List<byte> PushData(List<byte> message, int data)
        {
            // The byte order and width come from TypeConvert.getBytes; the server must read the
            // int with the same layout.
            byte[] temp = TypeConvert.getBytes(data);
            foreach (byte dat in temp)
            {
                message.Add(dat);
            }
            return message;
        }

		/// <summary>
		/// 封装Long类型
		/// </summary>
		/// <param name="message"></param>
		/// <param name="data"></param>
		/// <returns></returns>
        public static List<byte> PushData(List<byte> message, long data)
        {
            byte[] temp = TypeConvert.getBytes(data);
            foreach (byte dat in temp)
            {
                message.Add(dat);
            }
            return message;
        }

		/// <summary>
		/// 封装String类型
		/// </summary>
		/// <param name="message"></param>
		/// <param name="data"></param>
		/// <returns></returns>
        public static List<byte> PushData(List<byte> message, string data)
        {
            // The string layout (any length prefix, encoding) is whatever
            // TypeConvert.getBytes(string) produces; UTF8StringToBytes passes false to pick a
            // different form.
            byte[] temp = TypeConvert.getBytes(data);
            foreach (byte dat in temp)
            {
                message.Add(dat);
            }

            return message;
        }

		/// <summary>
		/// 封装Flort类型
		/// </summary>
		/// <param name="message"></param>
		/// <param name="data"></param>
		/// <returns></returns>
        public static List<byte> PushData(List<byte> message, float data)
        {
            byte[] temp = TypeConvert.getBytes(data);
            foreach (byte dat in temp)
            {
                message.Add(dat);
            }

            return message;
        }

		/// <summary>
		/// 封装short类型
		/// </summary>
		/// <param name="message"></param>
		/// <param name="data"></param>
		/// <returns></returns>
        public static List<byte> PushData(List<byte> message, short data)
        {
            byte[] temp = TypeConvert.getBytes(data);
            foreach (byte dat in temp)
            {
                message.Add(dat);
            }

            return message;
        }

		/// <summary>
		/// 封装byte类型
		/// </summary>
		/// <param name="message"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public static List<byte> PushData(List<byte> message, byte data)
		{
			// A byte is appended as-is, one byte on the wire, with no conversion.
			message.Add(data);
			return message;
		}

		/// <summary>
		/// 封装string类型
		/// </summary>
		/// <param name="message"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public static List<byte> UTF8StringToBytes(List<byte> message, string data)
		{
			// UTF-8 uses one to three bytes per character here, so the byte count can be larger
			// than the string's length.
			byte[] temp = TypeConvert.getBytes(data, false);	//UTF8 长度为 1-3
			foreach (byte dat in temp)
			{
				message.Add(dat);
			}

			return message;
		}
}
