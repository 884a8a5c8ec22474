/*
 * Pools WorldStateProperty objects. Each Create overload takes a property from a shared static
 * queue when one is waiting and writes in the value and its PropertyType; otherwise it constructs
 * a new property from the value. Either way it stamps the level time and the key. Collect returns
 * a property to the queue for a later Create.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class WorldStatePropertyFactory
{
	/// <summary>
	/// Shared by every caller of the factory; it grows by one on each Collect and shrinks by one on
	/// each Create that finds it non-empty.
	/// </summary>
	static Queue<WorldStateProperty> m_UnusedProps = new Queue<WorldStateProperty>();
	
	public static WorldStateProperty Create(PropertyKey key, bool state)
	{
		WorldStateProperty prop = null;

		if(m_UnusedProps.Count > 0)
		{
            prop = m_UnusedProps.Dequeue();
            // A reused property keeps the other value fields it held before; only this overload's
            // field and Type are rewritten.
            prop.Bool = state;
            prop.Type = PropertyType.Bool;
		}
		else
		{
			prop = new WorldStateProperty(state);
		}
        prop.Time = Time.timeSinceLevelLoad;
        prop.Key = key;
		
		return prop;
	}

    public static WorldStateProperty Create(PropertyKey key, int state)
    {
        WorldStateProperty prop;

        if (m_UnusedProps.Count > 0)
        {
            prop = m_UnusedProps.Dequeue();
            prop.Int = state;
            prop.Type = PropertyType.Int;
        }
        else
        {
            prop = new WorldStateProperty(state);
        }
        prop.Time = Time.timeSinceLevelLoad;
        prop.Key = key ;

        return prop;
    }

    public static WorldStateProperty Create(PropertyKey key, float state)
    {
        WorldStateProperty prop;

        if (m_UnusedProps.Count > 0)
        {
            prop = m_UnusedProps.Dequeue();
            prop.Key = key;
            prop.Float = state;
        }
        else
        {
            prop = new WorldStateProperty(state);
        }
        prop.Time = Time.timeSinceLevelLoad;
        // This overload sets Type on both paths, while the others set it only on the reuse path.
        prop.Type = PropertyType.Float;
        prop.Key = key;

        return prop;
    }

    public static WorldStateProperty Create(PropertyKey key, AgentHuman state)
    {
        WorldStateProperty prop = null;

        if (m_UnusedProps.Count > 0)
        {
            prop = m_UnusedProps.Dequeue();
            prop.Agent = state;
            prop.Type = PropertyType.Agent;
        }
        else
        {
            prop = new WorldStateProperty(state);
        }
        prop.Time = Time.timeSinceLevelLoad;
        prop.Key = key;

        return prop;
    }

	public static WorldStateProperty Create(PropertyKey key, Vector3 vector)
	{
		WorldStateProperty prop = null;

		if(m_UnusedProps.Count > 0)
		{
            prop = m_UnusedProps.Dequeue();
            prop.Vector = vector;
            prop.Type = PropertyType.Vector;
		}
		else
		{
			prop = new WorldStateProperty(vector);
		}
        prop.Time = Time.timeSinceLevelLoad;
        prop.Key = key;
		
		return prop;
	}

    public static WorldStateProperty Create(PropertyKey key, EventTypes eventType)
    {
        WorldStateProperty prop = null;

        if (m_UnusedProps.Count > 0)
        {
            prop = m_UnusedProps.Dequeue();
            prop.Event = eventType;
            prop.Type = PropertyType.Event;
        }
        else
        {
            prop = new WorldStateProperty(eventType);
        }
        prop.Time = Time.timeSinceLevelLoad;
        prop.Key = key;

        return prop;
    }

	public static void Collect(WorldStateProperty prop)
	{
        // Marks the property with PropertyKey.Count while it is pooled. A property must not be
        // collected twice or used after Collect, since the next Create may hand out the same
        // object again.
        prop.Key = PropertyKey.Count;
        m_UnusedProps.Enqueue(prop);
	}
}
