// Stand-in for the game server (not rebuilt): reads a request payload the way the client wrote it.
using System;

/// <summary>
/// A cursor over one request payload, in the client's wire format (big-endian numbers, floats
/// big-endian too, strings as u16 length + UTF-8). The client's ReadData is a shared singleton,
/// so the server reads with its own cursor.
/// </summary>
public class PacketReader
{
    byte[] data;
    int index;

    public PacketReader(byte[] data)
    {
        this.data = data;
        index = 0;
    }

    public int Remaining
    {
        get { return data.Length - index; }
    }

    public byte ReadByte()
    {
        index++;
        return data[index - 1];
    }

    public short ReadShort()
    {
        return TypeConvert.getShort(ReadBytes(2), true);
    }

    public int ReadInt()
    {
        return TypeConvert.getInt(ReadBytes(4), true);
    }

    public long ReadLong()
    {
        return TypeConvert.getLong(ReadBytes(8), true);
    }

    //turned around first, as ReadData.ReadFloat does
    public float ReadFloat()
    {
        byte[] bytes = ReadBytes(4);
        Array.Reverse(bytes);
        return TypeConvert.getFloat(bytes, true);
    }

    public string ReadString()
    {
        short length = ReadShort();
        return TypeConvert.GetString(ReadBytes(length));
    }

    public byte[] ReadBytes(int count)
    {
        byte[] bytes = new byte[count];
        Array.Copy(data, index, bytes, 0, count);
        index += count;
        return bytes;
    }
}
