/// <summary>
/// Story entry with an id, an integer animation type and an array of content strings.
/// </summary>
public class StoryMessage{
	public int id;
	public int animType;
	public string[] content;
}
