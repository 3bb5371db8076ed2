/*
 * Holds one network message: header fields for type, versions, client type and count, plus a list
 * of payload entries, each with an id, a declared size and its own copy of the bytes.
 */
using System.Collections.Generic;

public class MsgContent
{
    public int Msg_Id;
    public int Msg_Size;
    public byte[] Msg_Content;

    public MsgContent( int id, int size, byte[] content)
    {
        Msg_Id = id;

        Msg_Size = size;

        Msg_Content = new byte[content.Length];

        // Copies the bytes, so later changes to the caller's array do not alter the stored
        // payload.
        content.CopyTo(Msg_Content, 0);   
    }
}

public class Msg
{
    public int Msg_Type;
    public int Msg_Vertion;
    public int Msg_ClentType;
    public long Msg_AppVertion;
    public int Msg_Count;
    public string Msg_ServerVersion;

    public List<MsgContent> msg_content = new List<MsgContent>();
}
