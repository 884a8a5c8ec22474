/*
 * Moves a first-person agent each frame according to the blackboard's desired direction and speed.
 * It plays a move clip whose playback speed follows the ratio of current speed to maximum run
 * speed. A Move action starts or restarts the state. An Idle action ends it. Attack and reload
 * clips are blended over the running animation. `PlayMoveAnim` also writes the motion type (walk
 * or run) and the move type (forward, backward or strafe) to the blackboard.
 */
using System;
using UnityEngine;

public class AnimStateFPPMove : AnimState
{		
	private AgentActionMove Action;
	
	/// <summary>
	/// Reload deadline in level time; zero means no reload is pending.
	/// </summary>
	private float timeToFinishWeaponAction;

	private float maxSpeed;
	
	private string animNameBase;

	public AnimStateFPPMove( Animation anims, Agent owner ) : base(anims, owner) { }
	
	public override void OnDeactivate()
	{		
		// With `KeepMotion` set, leaving this state does not stop the agent's movement.
		if (!Owner.BlackBoard.KeepMotion) {
			StopMove();
		}

		Action.SetSuccess();		
		Action = null;
		timeToFinishWeaponAction = 0;
		
		base.OnDeactivate();
	}

	public override void Reset() {
		Action.SetSuccess();		
		Action = null;
		timeToFinishWeaponAction = 0;
		
		base.Reset();
	}
	
	public override void Update()
	{
		if (timeToFinishWeaponAction > 0 && timeToFinishWeaponAction < Time.timeSinceLevelLoad) {
			timeToFinishWeaponAction = 0;
		}
		
		// The state ends as soon as its move action is no longer active.
		if (!Action.IsActive()) {
			isFinished = true;
			return;
		}

		// With no desired direction, the agent neither moves nor updates its animation, so the
		// last speed and clip stay as they were.
		if (Owner.BlackBoard.Desires.MoveDirection == Vector3.zero) {
			return;
		}

		if (Owner.BlackBoard.BaseSetup.UseMoveSpeedModifier) {			
			// With walk speed 2, run speed 6 and modifier 0.5, this gives max(2, 3) = 3; the walk
			// speed acts as a floor.
			maxSpeed = Mathf.Max( Owner.BlackBoard.RealMaxWalkSpeed, Owner.BlackBoard.RealMaxRunSpeed*Owner.BlackBoard.Desires.MoveSpeedModifier);
		} else {			
			maxSpeed = Owner.BlackBoard.RealMaxRunSpeed;
		}
		
		maxSpeed *= Owner.BlackBoard.Desires.RockerSpeedModifier;

		Owner.BlackBoard.MoveDir = Owner.BlackBoard.Desires.MoveDirection.normalized;
		float lerpSpeed = 1f;
		// A lerp factor of 1 returns `maxSpeed` directly, so the speed changes within a single
		// frame.
		Owner.BlackBoard.Speed = Mathf.Lerp( Owner.BlackBoard.Speed,  maxSpeed, lerpSpeed);					
		
		Move(Owner.BlackBoard.MoveDir * Owner.BlackBoard.Speed * Time.deltaTime, true);
		
		// Playback speed follows the fraction of the configured run speed; moving at 3 with
		// `MaxRunSpeed` 6 plays the clip at 0.5.
		float timeScale = Owner.BlackBoard.Speed / Owner.BlackBoard.BaseSetup.MaxRunSpeed;
		PlayMoveAnim(false, timeScale);
	}


	public override bool HandleNewAction( AgentAction action )
	{
	
		if (action.Type == AgentActionFactory.Type.Move) {
			if (Action != null) {
				Action.SetSuccess();
			}
			
			isFinished = false;
			Initialize(action);
			return true;
		}
		
		if (action.Type == AgentActionFactory.Type.Idle) {
			action.SetSuccess();
			isFinished = true;
			return true;
		}
		
		if (action.Type == AgentActionFactory.Type.Attack) {			
			string anim = Owner.AnimSet.GetWeaponAnim(WeaponAction.Fire);
			// The fire clip is blended additively at full weight over a 0.1 s fade, and the attack
			// action succeeds at once rather than waiting for the clip.
			animation[anim].blendMode = AnimationBlendMode.Additive;
			if (animation.IsPlaying(anim)) {
				animation[anim].time = 0;
			} else {
				animation.Blend(anim, 1, 0.1f);
			}

			action.SetSuccess();			
			return true;
		}
		
		if (action.Type == AgentActionFactory.Type.Injury) {			
			PlayInjuryAnimation((AgentActionInjury)action);			
			return true;
		}
		
		if (action.Type == AgentActionFactory.Type.Reload) {
			string anim = Owner.AnimSet.GetWeaponAnim(WeaponAction.Reload);			
			AnimationState animState = animation[anim]; 
			if (null != animState) {
				animState.layer = 2;
				animState.blendMode = AnimationBlendMode.Blend;
				// The deadline is only used to reset `timeToFinishWeaponAction`; the reload action
				// itself succeeds immediately.
				timeToFinishWeaponAction = Time.timeSinceLevelLoad + animState.length - 0.3f;
				Blend(anim, 0.25f);
			} else {
				action.SetFailed();
				return true;				
			}

			action.SetSuccess();
			return true;
		}

		return false;
	}
	

	private void PlayMoveAnim(bool force, float adden = 1.0f)
	{	
		Owner.BlackBoard.MotionType = GetMotionType();
		Owner.BlackBoard.MoveType = GetMoveType();
		
		if (Owner.IsOwner) {
					
			// Read after `MotionType` was assigned above, so it holds the value just computed.
			MotionEnumType prevMotionType = Owner.BlackBoard.MotionType;
			float defaultFov = GameCamera.Instance.DefaultFOV;
			
			if (prevMotionType != MotionEnumType.Sprint && Owner.BlackBoard.MotionType == MotionEnumType.Sprint) {
				GameCamera.Instance.SetFov(defaultFov * 0.9f, 60);
			} else if (prevMotionType == MotionEnumType.Sprint && Owner.BlackBoard.MotionType != MotionEnumType.Sprint) {
				GameCamera.Instance.SetFov(defaultFov, 60);
			}
		}
		
		animNameBase = Owner.AnimSet.GetMoveAnim();

		bool isPlaying = animation.IsPlaying(animNameBase);

		float speed = adden * 1;
		
		// Speed above 1 is halved beyond 1; for example, 1.4 becomes 1.2, while values at or below
		// 1 pass through unchanged.
		if (speed > 1) {
			speed = 1 + (speed - 1) * 0.5f;
		}
		
		// Speed is written, and optionally logged, only when it actually changes.
		if (!Mathf.Approximately(animation[animNameBase].speed, speed)) {
			animation[animNameBase].speed = speed;
			if (Owner.debugAnims) {
				LuaInterface.Debugger.Log("Run speed changed: " + speed + ", anim=" + animNameBase + ", time=" + Time.timeSinceLevelLoad);
			}
		}
			
		// The clip is cross-faded in only when it is not already playing; a clip already playing
		// keeps running with its new speed.
		if (!isPlaying || (isPlaying == false && force != false)) {
			CrossFade(animNameBase, 0.28f, PlayMode.StopAll);
		}
		
		Owner.SetDominantAnimName(animNameBase);

	}

	private MoveType GetMoveType() {

		Vector2 vz = new Vector2(transform.forward.x, transform.forward.z);
		Vector2 vx = new Vector2(transform.right.x, transform.right.z);

		Vector2 vi = new Vector2(Owner.BlackBoard.Desires.MoveDirection.x, Owner.BlackBoard.Desires.MoveDirection.z);
		// Angle in degrees on the ground plane between the facing direction and the desired
		// direction.
		float dotz = Vector2.Angle(vz, vi);

		if (dotz <= 45) {
			return MoveType.Forward;
		} else if (dotz > 135) {
			return MoveType.Backward;
		}

		// For sideways input, the angle to the right vector decides the side; for example, forward
		// (0,1) and desire (1,0) give 90° to forward and 0° to right, so StrafeRight.
		float dotx = Vector2.Angle(vx, vi);
		if (dotx < 90) {
			return MoveType.StrafeRight;
		} else {
			return MoveType.StrafeLeft;
		}
	}
	
	private MotionEnumType GetMotionType() {
		// Only Run or Walk is returned; Run requires more than 1.5 times the walk speed, for
		// example above 3 when the walk speed is 2.
		if (Owner.BlackBoard.Speed > Owner.BlackBoard.RealMaxWalkSpeed * 1.5f) {
			return MotionEnumType.Run;
		}
		
		return MotionEnumType.Walk;
	}
	
	protected override void Initialize(AgentAction action)
	{
		Action = action as AgentActionMove;
	
		// The clip starts at a rate matching the agent's existing speed, and `force` is passed as
		// true on entry.
		float timeScale = Owner.BlackBoard.Speed / Owner.BlackBoard.BaseSetup.MaxRunSpeed;		
		PlayMoveAnim(true, timeScale);
	}
	
	public override void LateUpdate()
	{
		if (Owner.BlackBoard.AimAnimationsEnabled) {
			UpdateBlendedUpDown();   
		}
	}
	
	void UpdateBlendedUpDown()
	{			 
		Quaternion aimRotation = Owner.BlackBoard.Desires.Rotation;         
      	Quaternion aimRotationX = Quaternion.AngleAxis(aimRotation.eulerAngles.x, Owner.Transform.right);  
        Vector3 fireShotPoint = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
        Vector3 cameraPoint;
        if (null != Camera.main) {            
            cameraPoint = Owner.CameraFPPNode.position;
            Owner.BlackBoard.Desires.FireShotPos = cameraPoint + (aimRotationX * (fireShotPoint - cameraPoint));            
        }        
	}
}
