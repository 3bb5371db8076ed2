/// <summary>
/// Shared state for the old home editor's replies; family_One stores the home screen here when it
/// starts. The replies themselves are printed by family_Server.
/// </summary>
public class Family_ReceiveMessage {

	public static family_GUI gui;
}
