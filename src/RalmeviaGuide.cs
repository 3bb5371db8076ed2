/// <summary>
/// buttonId uses the RalmeviaGuideButtonID enum, so table values must match its members.
/// </summary>
public class RalmeviaGuide
{
	public int id;
	public int taskId;
	public RalmeviaGuideButtonID buttonId;
	public int functionId;
	public string[] helpInfors;
}
