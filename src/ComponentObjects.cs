/*
 * Provides Activate and Deactivate hooks; both are empty.
 */
using UnityEngine;

public class ComponentObjects : MonoBehaviour {

	public void Activate()
	{
	}

	public void Deactivate()
	{
	}
}
