using System;
using System.Text;

/// <summary>
/// Byte conversion for the network messages. The wire is big-endian; a string is a u16 length
/// followed by its bytes. ReadData reads with the get* methods, TypeConversion and Person_PushInfo
/// write with getBytes.
/// </summary>
public class TypeConvert
{
    //short 转 byte，默认大端
    public static byte[] getBytes(short value)
    {
        return getBytes(value, true);
    }

    public static byte[] getBytes(short value, bool bigEndian)
    {
        byte[] bytes = new byte[2];
        bytes[0] = (byte)(value >> 8);
        bytes[1] = (byte)value;
        if (!bigEndian)
        {
            Array.Reverse(bytes);
        }
        return bytes;
    }

    //int 转 byte，默认大端
    public static byte[] getBytes(int value)
    {
        return getBytes(value, true);
    }

    public static byte[] getBytes(int value, bool bigEndian)
    {
        byte[] bytes = new byte[4];
        for (int i = 0; i < 4; i++)
        {
            bytes[i] = (byte)(value >> (24 - i * 8));
        }
        if (!bigEndian)
        {
            Array.Reverse(bytes);
        }
        return bytes;
    }

    //long 转 byte，默认大端
    public static byte[] getBytes(long value)
    {
        return getBytes(value, true);
    }

    public static byte[] getBytes(long value, bool bigEndian)
    {
        byte[] bytes = new byte[8];
        for (int i = 0; i < 8; i++)
        {
            bytes[i] = (byte)(value >> (56 - i * 8));
        }
        if (!bigEndian)
        {
            Array.Reverse(bytes);
        }
        return bytes;
    }

    //float 转 byte，默认大端
    public static byte[] getBytes(float value)
    {
        return getBytes(value, true);
    }

    public static byte[] getBytes(float value, bool bigEndian)
    {
        byte[] bytes = BitConverter.GetBytes(value);
        if (bigEndian == BitConverter.IsLittleEndian)
        {
            Array.Reverse(bytes);
        }
        return bytes;
    }

    //string 转 byte：u16 长度 + 内容
    public static byte[] getBytes(string value)
    {
        return getBytes(value, false);
    }

    /// <summary>
    /// A big-endian u16 byte count, then the UTF-8 text (every caller passes unicode false).
    /// </summary>
    public static byte[] getBytes(string value, bool unicode)
    {
        if (value == null)
        {
            value = string.Empty;
        }
        byte[] text = Encoding.UTF8.GetBytes(value);
        byte[] bytes = new byte[text.Length + 2];
        getBytes((short)text.Length, true).CopyTo(bytes, 0);
        text.CopyTo(bytes, 2);
        return bytes;
    }

    public static short getShort(byte[] bytes, bool bigEndian)
    {
        if (bigEndian)
        {
            return (short)((bytes[0] << 8) | bytes[1]);
        }
        return (short)((bytes[1] << 8) | bytes[0]);
    }

    public static int getInt(byte[] bytes, bool bigEndian)
    {
        int value = 0;
        for (int i = 0; i < 4; i++)
        {
            int b = bigEndian ? bytes[i] : bytes[3 - i];
            value = (value << 8) | b;
        }
        return value;
    }

    public static long getLong(byte[] bytes, bool bigEndian)
    {
        long value = 0;
        for (int i = 0; i < 8; i++)
        {
            long b = bigEndian ? bytes[i] : bytes[7 - i];
            value = (value << 8) | b;
        }
        return value;
    }

    /// <summary>
    /// ReadData hands over the four wire bytes already reversed, so true here means the bytes are
    /// little-endian (the big-endian wire value turned around).
    /// </summary>
    public static float getFloat(byte[] bytes, bool littleEndian)
    {
        byte[] temp = new byte[4];
        Array.Copy(bytes, temp, 4);
        if (littleEndian != BitConverter.IsLittleEndian)
        {
            Array.Reverse(temp);
        }
        return BitConverter.ToSingle(temp, 0);
    }

    /// <summary>
    /// Same as getFloat: true means the eight bytes are little-endian.
    /// </summary>
    public static double getDouble(byte[] bytes, bool littleEndian)
    {
        byte[] temp = new byte[8];
        Array.Copy(bytes, temp, 8);
        if (littleEndian != BitConverter.IsLittleEndian)
        {
            Array.Reverse(temp);
        }
        return BitConverter.ToDouble(temp, 0);
    }

    //UTF-8 内容转 string（不含长度）
    public static string GetString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }
}
