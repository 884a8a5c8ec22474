/// <summary>
/// Condition that raises a skill, as the config's raiseCondition names it by number (0 = none).
/// </summary>
public enum ERaiseCondition
{
	NONE = 0,
	Distance = 1
}

/// <summary>
/// How a raise condition compares its value. RoleAttr names the comparisons Bigger/Smaller/Equal,
/// the skill nodes GREATER/LESSER/EQUAL: the same three values.
/// </summary>
public enum ECompareType
{
	EQUAL = 0,
	LESSER,
	GREATER,
	Equal = EQUAL,
	Smaller = LESSER,
	Bigger = GREATER
}
