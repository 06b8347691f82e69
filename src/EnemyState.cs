/// <summary>
/// EnemyBehavior indexes its actions by these values.
/// </summary>
public enum EnemyState {
	Thinking,
	Patrol,
	MoveTowardsTarget,
	Hover,
	SwitchPosition,
	ChargeAttack,
	Attack,
	Miss,
	Hit
}
