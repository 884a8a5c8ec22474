/// <summary>
/// Planner action types. The values from 0 index the agent's action table (27 slots); Invalid marks
/// the planner's start node and the end of a neighbour list.
/// </summary>
public enum GOAPActionType
{
	Invalid = -1,
	Move = 0,
	Goto,
	Roll,
	WeaponReload,
	PlayAnim,
	FireAI,
	LookAtTarget,
	CheckLostEnemy,
	Fallback,
	CheckEvent,
	GotoWeaponRange,
	FireAI_Shooter,
	GotoPatrolRange,
	Melee,
	GotoMeleeRange,
	Suicide,
	GotoPathPoint,
	GotoRandomNearPoint,
	Warning_FireAI,
	ReleaseSkill,
	AwaysFight,
	FindTarget,
	RotateShoot,
	FightBack,
	UseGadget,
	AIThrow,
	Wait
}
