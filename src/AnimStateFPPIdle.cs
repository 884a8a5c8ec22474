/*
 * Keeps a first-person agent idle while extra animations are layered over the idle pose. Fire is
 * additive on layer 2 and is held for half the clip. Reload uses layer 2 limited to the stomach
 * transform and is held until 0.3 s before the clip's end. Rotation is additive on layer 1 and is
 * held 0.3 s past the clip. `Update` completes the pending weapon and rotate actions when their
 * deadlines pass, then keeps the idle clip playing. `LateUpdate` recomputes the aimed shot
 * position each frame while aim animations are enabled.
 */
using System;
using UnityEngine;

public class AnimStateFPPIdle : AnimState
{	
	// weapon animation
	private float timeToFinishWeaponAction;
	private AgentAction weaponAction;

	// rotation animation
	private float timeToFinishRotateAction;
	private AgentActionRotate rotateAction;


	/// <summary>
	/// The first `Initialize` after construction or `Reset` starts the idle clip with no fade;
	/// later entries use the normal 0.25 s fade.
	/// </summary>
	private bool instantBlend = true;

	public AnimStateFPPIdle( Animation anims, Agent owner ) : base(anims, owner) { }

	public override void OnActivate(AgentAction action) {
		base.OnActivate(action);
	}

	public override void OnDeactivate()
	{
		if (null != weaponAction) {
			weaponAction.SetSuccess();
			weaponAction = null;
		}
		
		if (null != rotateAction) {
			rotateAction.SetSuccess();
			rotateAction = null;
		}
		
		base.OnDeactivate();
	}
	
	public override void Reset() {
		if (null != weaponAction) {
			weaponAction.SetSuccess();
			weaponAction = null;
		}
		
		if (null != rotateAction) {
			rotateAction.SetSuccess();
			rotateAction = null;
		}
		
		instantBlend = true;
		
		base.Reset();
	}
	
	public override bool HandleNewAction( AgentAction action )
	{
		
		if (action.Type == AgentActionFactory.Type.Idle) {
			// An Idle request while already idle is marked failed but still consumed, so no other
			// state receives it.
			action.SetFailed();
			return true;
		}				
		
		if (action.Type == AgentActionFactory.Type.Attack) {			
			string anim = Owner.AnimSet.GetWeaponAnim(WeaponAction.Fire);
			AnimationState animState = animation[anim];
			timeToFinishWeaponAction = Time.timeSinceLevelLoad + animState.length * 0.5f;
			animState.layer = 2;
			animState.blendMode = AnimationBlendMode.Additive;
			
			if (animation.IsPlaying(anim)) {
				animState.time = 0;
				// Both time fields are zeroed so the fire clip restarts from its first frame.
				animState.normalizedTime = 0f;
			} else {
				Blend(anim, 0.05f);
			}
			
			if (null != weaponAction) {
				weaponAction.SetSuccess();			
			}
			weaponAction = action;
			
			return true;
		}
		
		if (action.Type == AgentActionFactory.Type.Injury) {
			PlayInjuryAnimation(action as AgentActionInjury);
			return true;
		}
		
		if (action.Type == AgentActionFactory.Type.Reload) {
			string anim = Owner.AnimSet.GetWeaponAnim(WeaponAction.Reload);
			if (null != anim) {			
				AnimationState animState = animation[anim];
				if (null != animState) {
					// The mixing transform limits the reload clip to the stomach bone and its
					// children, so the legs keep the idle pose.
					animState.AddMixingTransform( Owner.TransformStomach);
					animState.layer = 2;
					animState.blendMode = AnimationBlendMode.Blend;
					
					Blend(anim, 0.2f);
					// Finishes 0.3 s before the clip ends; for example, a 2 s reload releases the
					// weapon action 1.7 s after it starts.
					timeToFinishWeaponAction = Time.timeSinceLevelLoad + animState.length - 0.3f;
				} else {
					action.SetFailed();
					return true;
				}
			}			
			// Reload is marked successful at once but is still stored as `weaponAction`, so
			// `Update` will call `SetSuccess` on it again at the deadline.
			action.SetSuccess();
			weaponAction = action;
			
			return true;
		}

		if (action.Type == AgentActionFactory.Type.Rotate) {			
			rotateAction = action as AgentActionRotate;
			if (null != Owner.AnimSet) {
				string anim = Owner.AnimSet.GetRotateAnim (rotateAction.Rotation);
				// A rotate clip that is already playing is not restarted, so the stored action's
				// deadline is not extended.
				if (null != anim && !animation.IsPlaying (anim)) {
					AnimationState animState = animation [anim];
					if (null != animState) {
						animState.blendMode = AnimationBlendMode.Additive;
						animState.layer = 1;
						// The rotate action stays pending 0.3 s past the end of its clip.
						timeToFinishRotateAction = Time.timeSinceLevelLoad + animState.length + 0.3f;

						Blend (anim, 0.1f);
					}
				}
					
			}
		}
		// Rotate actions fall through to here, so they are stored but still reported as not
		// handled.
		return false;
	}
	
	public override void Update()
	{	
		if (null != weaponAction && Time.timeSinceLevelLoad > timeToFinishWeaponAction) {			
			weaponAction.SetSuccess();
			weaponAction = null;
		}

		if (rotateAction != null && timeToFinishRotateAction < Time.timeSinceLevelLoad) {
			// animation is finished
			rotateAction.SetSuccess();
			rotateAction = null;
		}

	    // Agents without a `NavMeshAgent` get a zero move each frame.
	    if (Owner.NavMeshAgent == null) {
		    Move(Vector3.zero, false);	
		}

		PlayIdleAnim();
	}
	
	private void PlayIdleAnim(bool bInstant = false)
	{		
		string anim = Owner.AnimSet.GetIdleAnim();
		if(animation.IsPlaying(anim) == false) {
			CrossFade(anim, (bInstant ? 0f : 0.25f), PlayMode.StopAll);
		}
		
		// Marked dominant every frame, even when the clip was already playing.
		Owner.SetDominantAnimName(anim);
	}
	
	protected override void Initialize(AgentAction action)
	{
		Owner.BlackBoard.MotionType = MotionEnumType.None;
		Owner.BlackBoard.MoveDir = Vector3.zero;
		Owner.BlackBoard.Speed = 0;
		
		// The idle clip is not forced while a weapon action is pending, so a fire or reload
		// started earlier is not cut off.
		if (weaponAction == null)
		{
			PlayIdleAnim(instantBlend);
		}
		instantBlend = false;
		
		if (action != null) {
			action.SetSuccess();
		}		
	}
	
	public override void LateUpdate()
	{
		if(Owner.BlackBoard.AimAnimationsEnabled) {
			UpdateBlendedUpDown();  
		}
	}
	
	void UpdateBlendedUpDown()
	{			 
		Quaternion aimRotation = Owner.BlackBoard.Desires.Rotation;         
      	// Keeps only the pitch of the desired aim rotation, turned around the agent's right axis.
      	Quaternion aimRotationX = Quaternion.AngleAxis(aimRotation.eulerAngles.x, Owner.Transform.right);  
        Vector3 fireShotPoint = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
        Vector3 cameraPoint;
        if (null != Camera.main) {            
            cameraPoint = Owner.CameraFPPNode.position;
            // Rotates the camera-to-muzzle offset by that pitch about the FPP camera node, so the
            // shot origin follows vertical aim.
            Owner.BlackBoard.Desires.FireShotPos = cameraPoint + (aimRotationX * (fireShotPoint - cameraPoint));            
        }        
	}
}
