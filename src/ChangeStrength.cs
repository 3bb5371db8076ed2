
/// <summary>
/// Set after a won battle so the strengthen hint opens once the player is back in a field scene.
/// </summary>
public class ChangeStrength
{
	public static bool autoOpen = false;
}
