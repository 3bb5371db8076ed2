using UnityEngine;

/// <summary>
/// Loads the half-length portraits kept under Resources/Bust.
/// </summary>
public class ContentShow
{
	/// <summary>
	/// A name with no portrait gets the default one, Npc_102.
	/// </summary>
	public static Texture BustPhoto(string name)
	{
		Texture bust = Resources.Load("Bust/" + name, typeof(Texture)) as Texture;
		if (null == bust)
		{
			bust = Resources.Load("Bust/Npc_102", typeof(Texture)) as Texture;
		}
		return bust;
	}
}
