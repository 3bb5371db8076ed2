/*
 * Serializes int, long, string, float and short values. Each value is turned into bytes with
 * TypeConvert.getBytes and the bytes are appended to the caller's list. Each method returns that
 * same list, so calls can be chained to build one buffer in write order. Numeric values pass true
 * as the second argument and strings pass false.
 */
using System.Collections.Generic;

public class TypeConversion{
    //int 类型转换成byte
    public static List<byte> IntConversion(List<byte> byteArray, int value)
    {
        // The bytes are added in the order getBytes returns them. A null byteArray throws when Add
        // is first called.
        byte[] bytes = TypeConvert.getBytes(value, true);
        foreach (var byteItem in bytes)
        {
            byteArray.Add(byteItem);
        }
        // The same list instance that was passed in, now grown by the value's byte length.
        return byteArray;
    }

    //long 类型转成
    public static List<byte> LongConversion(List<byte> byteArray, long value)
    {
        byte[] bytes = TypeConvert.getBytes(value, true);
        foreach (var byteItem in bytes)
        {
            byteArray.Add(byteItem);
        }
        return byteArray;
    }

    //string 类型转换成byte
    public static List<byte> StringConversion(List<byte> byteArray, string value)
    {
        // Strings pass false here, while every numeric overload passes true.
        byte[] bytes = TypeConvert.getBytes(value, false);
        foreach (var byteItem in bytes)
        {
            byteArray.Add(byteItem);
        }
        return byteArray;
    }

    //float 类型转换成byte
    public static List<byte> FloatConversion(List<byte> byteArray, float value)
    {
        byte[] bytes = TypeConvert.getBytes(value, true);
        foreach (var byteItem in bytes)
        {
            byteArray.Add(byteItem);
        }
        return byteArray;
    }
    
    //short 类型转换成byte
    public static List<byte> ShortConversion(List<byte> byteArray, short value)
    {
        byte[] bytes = TypeConvert.getBytes(value, true);
        foreach (var byteItem in bytes)
        {
            byteArray.Add(byteItem);
        }
        return byteArray;
    }
}
