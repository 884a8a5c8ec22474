/// <summary>
/// Keys of the world-state properties. Start comes first and Count last: the planner's loops run
/// from Start, and WorldState sizes its table by Count. Count also marks a pooled property.
/// </summary>
public enum PropertyKey
{
	Start = 0,
	TargetNode,
	AtTargetPos,
	KillTarget,
	LookingAtTarget,
	UseWorldObject,
	PlayAnim,
	InDodge,
	WeaponLoaded,
	SeeEnemy,
	Event,
	AheadOfEnemy,
	EnemyLookingAtMe,
	InWeaponRange,
	InMeleeRange,
	InPatrolRange,
	ToNearPoint,
	UseGadget,
	LossTarget,
	BeAttacked,
	FightBack,
	RotateShoot,
	Wait,
	WaitTime,
	Count
}
