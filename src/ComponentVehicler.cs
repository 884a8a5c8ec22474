/*
 * Base vehicle component that caches the AgentOther on its GameObject in Awake for subclasses.
 */
using UnityEngine;

public class ComponentVehicler : MonoBehaviour {

	public AgentOther Owner { get; private set; }

	protected virtual void Awake()
	{
		Owner = GetComponent<AgentOther>();
	}
}
