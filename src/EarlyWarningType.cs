/// <summary>
/// Shape of a warning marker on the ground. The value indexes EarlyWarningManager's effect list.
/// </summary>
public enum EarlyWarningType
{
	Circle = 0
}
