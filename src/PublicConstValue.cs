/// <summary>
/// Shared request values for the friend handlers.
/// </summary>
public class PublicConstValue {

	/// <summary>
	/// Type byte of Friends_SendMessageHandler.addFriend/addBlackList: 1 sends a name, 2 sends a role id.
	/// </summary>
	public enum FRIENDSGROUPTYPE {
		FRIENDSGROUPTYPE_MYFRIENDS = 2
	}
}
