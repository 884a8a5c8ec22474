/*
 * Camera target for a drivable vehicle. The eye is a CameraTargetDir child node, or the root
 * transform when that node is absent, and the desired camera transform comes from the current
 * CameraState. Only the third-person state is registered. Camera position and direction are not
 * stored here: they are read and written through the owner's ComponentVehiclerMPOwner, the same
 * fields AgentVehicler seeds on BeDriven.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraVehiclerBehaviour : CameraTarget {
	
	public enum EnumState
	{
		ThirdPerson,
		Knockdown,
		Death
	}
	
	private Dictionary<EnumState, CameraState> States = new Dictionary<EnumState, CameraState>();
	
	public AgentVehicler Owner { get; private set; }
	
	public CameraState State { get; private set; }

	private void Awake()
	{
		Owner = GetComponent<AgentVehicler>();

		CameraOrigin = transform.FindNode("CameraTargetDir");
		if(CameraOrigin == null)
		{
			CameraOrigin = transform;
		}

		States.Add(EnumState.ThirdPerson, new CameraState3RD(Owner));
		State = States[EnumState.ThirdPerson];
		
		Owner.BlackBoard.ActionHandler += HandleAction;
	}
	
	public void Activate()
	{
		State = States[EnumState.ThirdPerson];
		State.Activate(transform);
	}

	public void HandleAction(AgentAction a)
	{
		
	}
	
	private void SwitchState(EnumState InState)
	{
		if (State != null)
		{
			State.Deactivate();
		}
		// States holds only ThirdPerson, so any other InState makes the dictionary indexer throw.
		State = States[InState];
		State.Activate(Owner.Transform);
	}

	public override Transform GetDesiredCameraTransform()
	{
		if (State != null)
		{
			return State.GetDesiredCameraTransform();
		}
		return null;
	}

	public override Vector3 GetEyePosition()
	{
		return CameraOrigin.position;
	}
	
	public override bool IsRolling()
	{
		return false;
	}
	
	public override bool IsAlive()
	{
		return Owner.IsAlive;
	}
	
	public override Collider IgnoredCollider()
	{
		return null;
	}

	public override Vector3 CameraPosition 
	{
		get
		{
			// This requires the owner's VehiclerMPOwner to be set, which means its local vehicle
			// component must be a ComponentVehiclerMPOwner.
			return Owner.VehiclerMPOwner.CameraPosition;
		}
		set
		{
			Owner.VehiclerMPOwner.CameraPosition = value;
		}
	}
	
	public override Vector3 CameraDirection 
	{
		get 
		{ 
			return Owner.VehiclerMPOwner.CameraDirection;
		}
		set
		{
			Owner.VehiclerMPOwner.CameraDirection = value;
		}
	}
}
