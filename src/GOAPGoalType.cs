/// <summary>
/// Planner goal types, one for each goal GOAPGoalFactory creates.
/// </summary>
public enum GOAPGoalType
{
	Move = 0,
	Roll,
	WeaponReload,
	WeaponReloadAI,
	PlayAnim,
	LookAtTarget,
	KillTarget,
	CheckEvent,
	Patrol,
	Melee,
	GotoRandomNearPoint,
	AwaysFight,
	FindTarget,
	RotateShoot,
	FightBack,
	UseGadget,
	Wait
}
