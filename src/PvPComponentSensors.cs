/*
 * Updates one sensor per tick in round-robin order, waiting the blackboard's RobotCDTime between
 * ticks and skipping null or inactive sensors.
 */
using UnityEngine;

public class PvPComponentSensors : ComponentSensors
{
	public override void Awake()
	{
		base.Awake();
	}

	void Update()
	{
		if (updateTime < Time.timeSinceLevelLoad)
		{
			if (sensors[sensorIndex] != null && sensors[sensorIndex].Active)
			{
				sensors[sensorIndex].Update();
			}
			
			// For example, with 3 sensors the index runs 0, 1, 2, 0.
			sensorIndex += 1;
			if (sensorIndex >= sensors.Length)
			{
				sensorIndex = 0;
			}
			updateTime = Time.timeSinceLevelLoad + Owner.BlackBoard.RobotCDTime;
		}
	}
}
