/// <summary>
/// Direction of a move relative to where the agent faces.
/// </summary>
public enum MoveType
{
	None = 0,
	Forward,
	Backward,
	StrafeLeft,
	StrafeRight
}

/// <summary>
/// How the agent moves. None, the default, is the plain motion an AI agent keeps between moves.
/// </summary>
public enum MotionEnumType
{
	None = 0,
	Walk,
	Run,
	Sprint,
	Roll,
	Injury
}

/// <summary>
/// Motion values named by kind: Motion is the plain motion (MotionEnumType.None) in which an agent
/// may start to patrol.
/// </summary>
public static class MotionType
{
	public const MotionEnumType Motion = MotionEnumType.None;
}

/// <summary>
/// Direction of a roll.
/// </summary>
public enum DirectionType
{
	None = 0,
	Forward,
	Backward,
	Left,
	Right
}

/// <summary>
/// Side an agent turns to.
/// </summary>
public enum RotationType
{
	Left = 0,
	Right
}

/// <summary>
/// Which blow of a melee combo.
/// </summary>
public enum MeleeType
{
	First = 0
}
