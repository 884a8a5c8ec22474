/// <summary>
/// What a fact in an agent's memory tells about, and the value of the Event world-state property.
/// None means no event is waiting to be checked.
/// </summary>
public enum EventTypes
{
	None = 0,
	Alert,
	Died,
	EnemyFire,
	EnemyInjuredMe,
	EnemyLost,
	EnemySee,
	EnemyStep,
	FriendDeath,
	FriendInjured
}
