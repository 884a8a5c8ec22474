/*
 * Keeps a drivable agent idle until a BeDriven action arrives. Awake turns blackboard updates off
 * and subscribes HandleNewAction. That handler sends Activate or Deactivate to every script on the
 * GameObject, sets ownership and updates from IsDriven, and copies the vehicle's forward direction
 * and CameraTargetPos node into the owner component's camera fields.
 */
using UnityEngine;

public class AgentVehicler : AgentOther {

	public ComponentVehiclerMPOwner VehiclerMPOwner { get; private set; }
	
	#region overrides
	protected override void Awake()
	{
		base.Awake();
		VehiclerMPOwner = VehiclerLocal as ComponentVehiclerMPOwner;
		BlackBoard.DontUpdate = true;
		BlackBoard.ActionHandler += HandleNewAction;
	}
	
	public void HandleNewAction(AgentAction a)
	{
		if (a.Type == AgentActionFactory.Type.BeDriven)
		{
			var driven = a as AgentActionBeDriven;
			SendMessage((!driven.IsDriven) ? "Deactivate" : "Activate", SendMessageOptions.DontRequireReceiver);
			IsOwner = driven.IsDriven;
			// This runs after SendMessage, so it replaces the NavMeshAgent-based value that
			// Activate just set: a driven vehicle updates and an undriven one does not.
			BlackBoard.DontUpdate = (!driven.IsDriven);
			
			VehiclerMPOwner.CameraDirection = transform.forward;
			VehiclerMPOwner.CameraPosition = transform.FindNode("CameraTargetPos").position;
		}
	}
	
	public override void Activate()
	{
		if ((!IsOwner) && Animation != null)
		{
			Animation.cullingType = AnimationCullingType.BasedOnRenderers;
		}
		if (NavMeshAgent != null)
		{
			BlackBoard.DontUpdate = false;
		}
		else
		{
			BlackBoard.DontUpdate = true;
		}
	}
	
	public override void Deactivate()
	{
		BlackBoard.DontUpdate = true;
	}
	#endregion overrides
}
