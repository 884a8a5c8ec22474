/*
 * Turns local player input into the vehicle's blackboard desires. Awake builds the
 * PlayerControlStates, and Start registers move and reload GOAP work and routes fire presses to
 * the weapon trigger. Each Update copies move input and view deltas into the desired direction,
 * speed and clamped rotation, then zeroes the consumed input. The component also holds the camera
 * position and direction that the camera target and AgentVehicler share. It hands its controls to
 * PlayerControlsMobile when driving starts, and every 0.1 s it may send enemies a step event.
 */
using UnityEngine;

public class ComponentVehiclerMPOwner : ComponentVehicler {
	
	public const float FiringMaximalAngle = 60f;

	public PlayerControlStates Controls;
	
	public Vector3 CameraPosition { get; set; }
	
	public Vector3 CameraDirection { get; set; }
	
	#region Behaviour
	
	protected virtual void Activate()
	{
		Controls.EnableInput();
	}

	protected virtual void Deactivate()
	{
		Controls.Move.ZeroInput();
		Controls.View.ZeroInput();
		Controls.DisableInput();
	}
	
	protected override void Awake()
	{
		base.Awake();
		Controls = new PlayerControlStates(Owner);
		Controls.Start();
		Controls.EnableMouse(false);

	}
	
	void Start()
	{
		//camera position first defined by camera script
		//camera direction first defined by player rotation
		CameraDirection = transform.forward;
		
		Owner.AddGOAPAction(GOAPActionType.Move);
		Owner.AddGOAPAction(GOAPActionType.WeaponReload);
		Owner.AddGOAPGoal(GOAPGoalType.Move);
		Owner.AddGOAPGoal(GOAPGoalType.WeaponReload);
		Owner.InitializeGOAP();
		
		Controls.FireDownDelegate = ActionBeginFire;
		Controls.FireUpDelegate = ActionEndFire;
		
		Owner.BlackBoard.ActionHandler += HandleAction;
	}
	
	void OnEnable()
	{
		Owner.BlackBoard.Desires.Rotation = transform.rotation;
	}

	float nextUpdateTime;
	/// <summary>
	/// Pitch limits in degrees used by ClipRotation; in Unity a negative x pitch tilts upward.
	/// </summary>
	public float __MaxClipRot = 15; //15 
	public float __MinClipRot = -5; //-5
	
	void Update()
	{
		if(nextUpdateTime<Time.timeSinceLevelLoad)
		{
			SlowUpdate();
			nextUpdateTime = Time.timeSinceLevelLoad + 0.1f;
		}
		
		// While stopped, controls are still polled but no desires change.
		if (Owner.BlackBoard.Stop)
		{
			Controls.Update();
			return;
		}
		
		//update player control states
		Controls.Update();
		
		if (Owner.IsAlive == false || Owner.BlackBoard.DontUpdate)
		{
			return;
		}
		
		if (Camera.main == null)
			return;
		
		if (Controls.Move.Enabled && Controls.Move.Direction != Vector3.zero)
		{
			Owner.BlackBoard.Desires.MoveDirection = Controls.Move.Direction;
			// Force is raised to at least 1: for example, 0.3 gives 1.0 and 1.4 stays 1.4.
			Owner.BlackBoard.Desires.MoveSpeedModifier = Mathf.Max(Controls.Move.Force, 1.0f);
			Owner.WorldState.SetProperty(PropertyKey.AtTargetPos, false);
		}
		else if(Controls.Move.Enabled&&Controls.Move.Direction==Vector3.zero)
		{
			Owner.BlackBoard.Desires.MoveDirection = Vector3.zero;
			Owner.BlackBoard.Desires.MoveSpeedModifier = 0f;
			Owner.WorldState.SetProperty(PropertyKey.AtTargetPos, true);
		}
		else
		{
			Owner.BlackBoard.Desires.MoveDirection = Vector3.zero;
			Owner.BlackBoard.Desires.MoveSpeedModifier = 0f;
			Owner.WorldState.SetProperty(PropertyKey.AtTargetPos, true);
		}

		if (Owner.BlackBoard.MotionType != MotionEnumType.Roll)
		{
			// Pitch input goes to x and yaw input to y, scaled by the camera's FOV ratio before it
			// is added to the desired rotation.
			Vector3 d_rot = new Vector3(Controls.View.PitchAdd, Controls.View.YawAdd);
			
			d_rot = d_rot * GameCamera.Instance.GetFovRatioExp();
			Owner.BlackBoard.Desires.Rotation.eulerAngles += d_rot;
			ClipRotation();
		}
		// The gun aims where the view looks.
		Owner.BlackBoard.Desires.FireTargetPlace = Owner.BlackBoard.Desires.FireShotPos + Owner.BlackBoard.Desires.Rotation * Vector3.forward * 1000f;
		
		// Input is zeroed after use, so each move and view delta is applied only once.
		Controls.Move.ZeroInput();
		Controls.View.ZeroInput();
		Controls.Use = false;
	}
	
	private void ClipRotation()
	{
		Vector3 rotation = Owner.BlackBoard.Desires.Rotation.eulerAngles;
		// eulerAngles gives x in the range 0 to 360, so values of 180 or more are shifted negative
		// before clamping; for example, 350 becomes -10 and clamps to -5, and 20 clamps to 15.
		if (rotation.x >= 180f)
		{
			rotation.x -= 360f;
		}
		rotation.x = Mathf.Clamp(rotation.x, __MinClipRot, __MaxClipRot);
		Owner.BlackBoard.Desires.Rotation.eulerAngles = rotation;
	}
	
	float sendStepEventTime;
	
	void SlowUpdate()
	{
		var motion = Owner.BlackBoard.MotionType;
		// Sends at most one step event per second, and only in Run or Walk motion; Update calls
		// this method every 0.1 s.
		if (sendStepEventTime < Time.timeSinceLevelLoad && (motion == MotionEnumType.Run || motion == MotionEnumType.Walk))
		{
			GameZone.Instance.SendFactToEnemies(Owner, Owner, EventTypes.EnemyStep, 12f, 1f);
			sendStepEventTime = Time.timeSinceLevelLoad + 1.0f;
		}
	}
	#endregion
		
	#region Control States
	
	private void ActionBeginFire()
	{
		if (Owner.BlackBoard.Stop)
		{
			return;
		}
		// Controls.Fire is set even when CanFire fails, so the press is recorded while the weapon
		// trigger stays off.
		if (Owner.CanFire())
		{
			Owner.BlackBoard.Desires.WeaponTriggerOn = true;
		}

		Controls.Fire = true;
	}
	
	private void ActionEndFire()
	{
		Controls.Fire = false;
		Owner.BlackBoard.Desires.WeaponTriggerOn = false;
	}
	
	#endregion
	
	public void HandleAction(AgentAction a)
	{
		if (a.Type == AgentActionFactory.Type.BeDriven)
		{
			var driven = a as AgentActionBeDriven;
			if (driven.IsDriven)
			{
				// Only the start of driving is handled here; leaving the vehicle does not touch
				// PlayerControlsMobile.
				PlayerControlsMobile.SetStates(Controls);
			}
		}
	}
}
