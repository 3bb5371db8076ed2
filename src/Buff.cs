/*
 * Buff record with an integer id, an effect code and two string names.
 */
using UnityEngine;
public class Buff {
	public int id;
	public string EffectName;
	public string IconId;
	public int buffEffect;

	/// <summary>
	/// Starts every field at -1 or an empty string, so no string field is null.
	/// </summary>
	public Buff()
	{
		id = -1;
		EffectName = string.Empty;
		IconId = string.Empty;
		buffEffect = -1;
	}
}
