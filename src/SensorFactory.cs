/// <summary>
/// Builds a fresh sensor for an agent from its SensorType, one class per listed type; any other
/// type leaves the switch and returns null without logging.
/// </summary>
public class SensorFactory
{
	public static SensorBase Create(SensorType sensorType, Agent owner)
	{
		switch(sensorType)
		{
		    case SensorType.EyesAi:
			    return new SensorEyesAI(owner);
		    case SensorType.EyesPlayer:
			    return new SensorEyesPlayer(owner);
		    case SensorType.Positions:
			    return new SensorPosition(owner);
            case SensorType.EyesAiRange:
                return new SensorEyesRangeAI(owner);
            case SensorType.EyesAiRobot:
                return new SensorEyesRobot(owner);
            default:
			    break;
		}
		return null;
	}
}
