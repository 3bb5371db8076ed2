/*
 * Skill row with an id, an attack type, and animation, effect and sound names.
 */
using UnityEngine;

public class Skill {
	public int id;
	public int Attack_type;
	public string SkillAnim;
	public string AEffect;
	public string BAEffect;
	public string skillName;
	public string effectSound;

	/// <summary>
	/// Sets id and attack type to -1, and four of the five string fields to empty strings.
	/// </summary>
	public Skill()
	{
		id = -1;
		Attack_type = -1;
		SkillAnim = string.Empty;
		AEffect = string.Empty;
		BAEffect = string.Empty;
		effectSound = string.Empty;
	}
}
