using UnityEngine;
/// <summary>
/// Property type
/// </summary>
[System.Serializable]
public enum PropertyType
{		
	/// <summary>
	/// Bool prop
	/// </summary>
	Bool = 0,	/// <summary>
	/// Int prop
	/// </summary>
	Int,	/// <summary>
	/// Float prop
	/// </summary>
	Float,
	/// <summary>
	/// Vector prop
	/// </summary>
	Vector,
	/// <summary>
	/// Character prop
	/// </summary>
	Agent,
	/// <summary>
	/// Event prop
	/// </summary>
	Event
}

/// <summary>
/// World state property
/// </summary>
[System.Serializable]
public class WorldStateProperty 
{
	/// <summary>
	/// Each constructor sets one value field and the matching Type. The other fields keep their
	/// defaults, and Key keeps its default until assigned.
	/// </summary>
	public WorldStateProperty(bool state)
	{
		Bool = state;
		Type = PropertyType.Bool;
	}
		
	public WorldStateProperty(int state)
	{
		Int = state;
		Type = PropertyType.Int;
	}
	
	public WorldStateProperty(float state)
	{
		Float = state;
		Type = PropertyType.Float;
	}
	
	public WorldStateProperty(AgentHuman state)
	{
		Agent = state;
		Type = PropertyType.Agent;
	}
	
	public WorldStateProperty(Vector3 vector)
	{
		Vector = vector;
		Type = PropertyType.Vector;
	}
	
	public WorldStateProperty(EventTypes eventType)
	{
		Event = eventType;
		Type = PropertyType.Event;
	}


	
	/// <summary>
	/// Property key
	/// </summary>    
    public PropertyKey Key { get; set; }

	/// <summary> 
	/// Property type
	/// </summary>   
	public PropertyType Type { get; set; }

    /// <summary>
    /// Property name
    /// </summary>
	public string PropName
    {
        // Derived from Key on every read and used as the prefix in ToString.
        get { return Key.ToString(); }
    }

    /// <summary>
    /// Last update state time (for exception states as danger)
    /// </summary>
    public float Time { get; set; }

    /// <summary>
    /// Only the field matching Type is meaningful. Equals and ToString read only that one.
    /// </summary>
    public bool Bool;
    public int Int;
    public float Float;
    public Vector3 Vector;
    public AgentHuman Agent;
    public EventTypes Event { get; set; }

    /// <summary>
    /// Getters ignore Type. GetBool on an Int property returns the default false unless Bool was
    /// set.
    /// </summary>
    public bool GetBool()
	{
		return Bool;
    }

    public int GetInt()
    {
        return Int;
    }

    public float GetFloat()
    {
        return Float;
    }

    public Vector3 GetVector()
    {
        return Vector;
    }

    public AgentHuman GetAgent()
    {
        return Agent;
    }

    public EventTypes GetEvent()
    {
        return Event;
    }


    public override bool Equals(object o)
	{
		// Null, a different class, or a different Type is never equal, even when the stored fields
		// happen to match.
		WorldStateProperty p = (o as WorldStateProperty);
		if (p != null)
		{
			if (this.Type != p.Type)
			{
				return false;
			}
			switch (this.Type) {
			case PropertyType.Bool:
                    return Bool == p.Bool;
			case PropertyType.Int:
                    return Int == p.Int;
			case PropertyType.Float:
                    // Exact float comparison with no tolerance.
                    return Float == p.Float;
			case PropertyType.Vector:
                    // Unity's Vector3 equality is approximate, so vectors that differ by tiny
                    // amounts compare equal.
                    return Vector == p.Vector;
			case PropertyType.Agent:
					return Agent == p.Agent;
			case PropertyType.Event:
                    return Event == p.Event; 	
			}
		}
		// Also reached by any Type not listed in the switch.
		return false;
	}
		
	public override int GetHashCode()
	{
        // The hash follows object identity, not the values Equals compares. Equal properties need
        // not share a hash, so hashed collections match by instance.
        return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); 
	}
	
	public override string ToString()
	{		
		string result = PropName + ": ";
		
		switch (this.Type)
		{
			case PropertyType.Bool:
                result += Bool;
				break;
            case PropertyType.Int:
                result += Int;
				break;
            case PropertyType.Float:
                result += Float;
				break;
            case PropertyType.Vector:
                result += Vector;
				break;
            case PropertyType.Agent:
                result += Agent;
				break;
            case PropertyType.Event:
                result += Event;
				break;
		}
		
		return result;
	}
	
	/// <summary>
	/// The static object.Equals is used for the null checks, so this operator is never re-entered.
	/// </summary>
	public static bool operator ==(WorldStateProperty prop, WorldStateProperty other)
	{
		// Check for null on left side.
		if (Equals(prop, null))
		{
			// null == null = true.
			if (Equals(other, null))
			{
				return true;
			}
			// Only the left side is null.
			return false;
		}

		// Equals handles case of null on right side.
		return prop.Equals(other);
	}
	
	public static bool operator !=(WorldStateProperty prop, WorldStateProperty other)
	{
		// Defined as the exact negation of ==, including its null handling.
		return !(prop == other);
	}
}

/// <summary>
/// An agent's (or a planner node's) world state: at most one property per key. Properties come
/// from WorldStatePropertyFactory and go back to it when replaced or reset; a property set from
/// another state is copied, never shared.
/// </summary>
public class WorldState
{
	private WorldStateProperty[] m_Props = new WorldStateProperty[(int)PropertyKey.Count];

	public void SetProperty(PropertyKey key, bool state)
	{
		Put(key, WorldStatePropertyFactory.Create(key, state));
	}

	public void SetProperty(PropertyKey key, int state)
	{
		Put(key, WorldStatePropertyFactory.Create(key, state));
	}

	public void SetProperty(PropertyKey key, float state)
	{
		Put(key, WorldStatePropertyFactory.Create(key, state));
	}

	public void SetProperty(PropertyKey key, Vector3 state)
	{
		Put(key, WorldStatePropertyFactory.Create(key, state));
	}

	public void SetProperty(PropertyKey key, AgentHuman state)
	{
		Put(key, WorldStatePropertyFactory.Create(key, state));
	}

	public void SetProperty(PropertyKey key, EventTypes state)
	{
		Put(key, WorldStatePropertyFactory.Create(key, state));
	}

	/// <summary>
	/// Copies the property's key, type and value.
	/// </summary>
	public void SetProperty(WorldStateProperty prop)
	{
		switch (prop.Type)
		{
			case PropertyType.Bool:
				SetProperty(prop.Key, prop.Bool);
				break;
			case PropertyType.Int:
				SetProperty(prop.Key, prop.Int);
				break;
			case PropertyType.Float:
				SetProperty(prop.Key, prop.Float);
				break;
			case PropertyType.Vector:
				SetProperty(prop.Key, prop.Vector);
				break;
			case PropertyType.Agent:
				SetProperty(prop.Key, prop.Agent);
				break;
			case PropertyType.Event:
				SetProperty(prop.Key, prop.Event);
				break;
		}
	}

	/// <summary>
	/// Null when the key is not set; Count is never set.
	/// </summary>
	public WorldStateProperty GetProperty(PropertyKey key)
	{
		return key < PropertyKey.Count ? m_Props[(int)key] : null;
	}

	public bool IsPropertySet(PropertyKey key)
	{
		return GetProperty(key) != null;
	}

	public void Reset()
	{
		for (int i = 0; i < m_Props.Length; i++)
		{
			if (m_Props[i] != null)
			{
				WorldStatePropertyFactory.Collect(m_Props[i]);
				m_Props[i] = null;
			}
		}
	}

	/// <summary>
	/// How many of this state's properties the other state lacks or holds with another value.
	/// </summary>
	public int GetNumUnsatisfiedWorldStateProps(WorldState other)
	{
		int count = 0;
		for (int i = 0; i < m_Props.Length; i++)
		{
			if (m_Props[i] != null && m_Props[i] != other.m_Props[i])
			{
				count++;
			}
		}
		return count;
	}

	private void Put(PropertyKey key, WorldStateProperty prop)
	{
		// The factory leaves Key unset on some new properties; the slot decides it.
		prop.Key = key;
		if (m_Props[(int)key] != null)
		{
			WorldStatePropertyFactory.Collect(m_Props[(int)key]);
		}
		m_Props[(int)key] = prop;
	}
}
