/*
 * Reads a network message in sequence through one shared instance. ChangeMessage copies the bytes
 * and resets the cursor, so it must be called before any Read. Each Read takes its bytes at index
 * and moves index forward. Reading past the end makes the array access throw.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// NetWork Message Read Class
/// </summary>
public class ReadData{
	/// <summary>
	/// Read cursor. It is shared by every caller of Singleton, so two messages cannot be read at
	/// the same time.
	/// </summary>
	int index;
	byte[] m_message;
	byte[] tempMessage;
	private static ReadData readData;
	private ReadData(){
	}
	public static ReadData Singleton(){
		if(readData == null){
			readData = new ReadData();
		}
		return readData;
	}

	/// <summary>
	/// The copy lets the caller reuse its own array after this call.
	/// </summary>
	public void ChangeMessage(byte[] message){
		int length = message.Length;
		m_message = new byte[length];
		message.CopyTo(m_message, 0);
		index = 0;
	}

	public int ReadInt(){
		tempMessage = new byte[4];
		for(int i = 0; i < 4; i++){
			tempMessage[i] = m_message[index+i];
		}
		index = index + 4;
		return TypeConvert.getInt(tempMessage, true);
	}

	public short ReadShort(){
		tempMessage = new byte[2];
		for(int i =0; i < 2; i++){
			tempMessage[i] = m_message[index+i];
		}
		index = index + 2;
		return TypeConvert.getShort(tempMessage, true);
	}

	public byte ReadByte(){
		index++;
		return m_message[index -1];
	}

	/// <summary>
	/// The four bytes are reversed before conversion, unlike ReadInt. For example, the bytes b0 b1
	/// b2 b3 reach getFloat as b3 b2 b1 b0.
	/// </summary>
	public float ReadFloat(){
		tempMessage = new byte[4];
		int j = 0;
		for(int i = 3; i >= 0; i--){
			tempMessage[j] = m_message[index+i];
			j++;
		}
		index = index + 4;
		return TypeConvert.getFloat(tempMessage, true);
	}

	/// <summary>
	/// Reverses all eight bytes, the same way ReadFloat does.
	/// </summary>
	public double ReadDouble(){
		tempMessage = new byte[8];
		int j = 0;
		for(int i = 7; i >= 0; i--){
			tempMessage[j] = m_message[index+i];
			j++;
		}
		index = index + 8;
		return TypeConvert.getDouble(tempMessage, true);
	}

	public long ReadLong()
	{
		tempMessage = new byte[8];
		for(int i = 0; i < 8; i++){
			tempMessage[i] = m_message[index+i];
		}
		index = index + 8;
		return TypeConvert.getLong(tempMessage, true);
	}

	/// <summary>
	/// The string is stored as a 2-byte length followed by that many bytes. A length of 0 reads no
	/// bytes.
	/// </summary>
	public string ReadString(){
		short length = this.ReadShort();
		tempMessage = new byte[length];
		for(int i = 0; i < length; i++){
			tempMessage[i] = m_message[index+i];
		}
		index = index + length;
		string str = TypeConvert.GetString(tempMessage);
		return str;
	}

	public byte[] ReadArray(int size){
		tempMessage = new byte[size];
		for(int i = 0; i < size; i++){
			tempMessage[i] = m_message[index+i];
		}
		index = index + size;
		return tempMessage;
	}
}
