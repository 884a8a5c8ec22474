/// <summary>
/// Sensors SensorFactory creates.
/// </summary>
public enum SensorType
{
	EyesAi = 0,
	EyesPlayer,
	Positions,
	EyesAiRange,
	EyesAiRobot
}
