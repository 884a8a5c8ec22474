using System;
using UnityEngine;

/// <summary>
/// An agent's senses, one slot per SensorType. Each frame the next registered sensor takes its
/// turn; empty slots and inactive sensors are skipped.
/// </summary>
public class ComponentSensors : MonoBehaviour
{
    protected Agent Owner { get; private set; }

    protected SensorBase[] sensors;
    protected int sensorIndex;
    protected float updateTime;

    public virtual void Awake()
    {
        Owner = GetComponent<Agent>();
        sensors = new SensorBase[Enum.GetValues(typeof(SensorType)).Length];
    }

    /// <summary>
    /// Registers the sensor SensorFactory makes for the type; a type it makes none for leaves the
    /// slot empty.
    /// </summary>
    public void AddSensor(SensorType type, bool active)
    {
        SensorBase sensor = SensorFactory.Create(type, Owner);
        if (sensor != null)
        {
            sensor.Active = active;
        }
        sensors[(int)type] = sensor;
    }

    /// <summary>
    /// Sent when the agent is spawned or revived: every sensor starts afresh.
    /// </summary>
    void Activate()
    {
        for (int i = 0; i < sensors.Length; i++)
        {
            if (sensors[i] != null)
            {
                sensors[i].Reset();
            }
        }
    }

    void Update()
    {
        if (Owner.BlackBoard.DontUpdate || !Owner.IsAlive)
            return;

        for (int n = 0; n < sensors.Length; n++)
        {
            sensorIndex = (sensorIndex + 1) % sensors.Length;
            SensorBase sensor = sensors[sensorIndex];
            if (sensor != null && sensor.Active)
            {
                sensor.Update();
                return;
            }
        }
    }
}
