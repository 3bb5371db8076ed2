/// <summary>
/// Per-model tuning values: an integer clamp, a float rate for each action such as run, attack,
/// death, dance and idle, and buff and name offsets.
/// </summary>
public class ModelInfor
{
	public int clamp;
	public float runRate;
	public float attackRate;
	public float beAttackRate;
	public float selfConjureRate;
	public float enemyConjureRate;
	public float spAttack1Rate;
	public float spAttack2Rate;
	public float winRate;
	public float deadRate;
	public float danceRate;
	public float provokeRate;
	public float workRate;
	public float buffOffset;
	public float nameOffset;
	public float idleRate;
}
