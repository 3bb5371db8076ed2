// Stand-in for the game server (not rebuilt): builds a reply payload in the client's wire format.
using System.Collections.Generic;

/// <summary>
/// Appends fields with TypeConvert, the converter the client reads with. Each reply writes its
/// fields in the order the client's handler reads them.
/// </summary>
public class PacketWriter
{
    List<byte> bytes = new List<byte>();

    public PacketWriter Byte(int value)
    {
        bytes.Add((byte)value);
        return this;
    }

    public PacketWriter Short(int value)
    {
        bytes.AddRange(TypeConvert.getBytes((short)value, true));
        return this;
    }

    public PacketWriter Int(int value)
    {
        bytes.AddRange(TypeConvert.getBytes(value, true));
        return this;
    }

    public PacketWriter Long(long value)
    {
        bytes.AddRange(TypeConvert.getBytes(value, true));
        return this;
    }

    public PacketWriter Float(float value)
    {
        bytes.AddRange(TypeConvert.getBytes(value, true));
        return this;
    }

    public PacketWriter String(string value)
    {
        bytes.AddRange(TypeConvert.getBytes(value, false));
        return this;
    }

    public byte[] ToArray()
    {
        return bytes.ToArray();
    }
}
