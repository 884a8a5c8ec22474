/*
 * Holds an agent in the crouch animation and layers an additive fire animation on top when attacks
 * arrive. A Crouch action cross-fades to the crouch clip. An Attack action blends the fire clip on
 * layer 2 and records a deadline at half its length. `Update` completes the attack at that
 * deadline and fades back to crouch. Both the crouch action and any pending weapon action are
 * completed on deactivate or reset.
 */
using System;
using UnityEngine;

public class AnimStateCrouch : AnimState
{		
	/// <summary>
	/// Absolute level time after which the pending `weaponAction` is completed.
	/// </summary>
	private float timeToFinishWeaponAction;
	/// <summary>
	/// Attack action still playing over the crouch; null when none is pending.
	/// </summary>
	private AgentAction weaponAction;
	private AgentActionCrouch Action;	
	
	private Vector3 startPosition;
	private Vector3 finalPosition;
	private float currentMoveTime;
	private float moveTime;		
	private float endOfStateTime;
	
	public AnimStateCrouch( Animation anims, Agent owner ) : base(anims, owner) { }
	
	public override void OnActivate(AgentAction action) {
		base.OnActivate(action);
	}
	
	public override void OnDeactivate()
	{
		if (null != weaponAction) {
			weaponAction.SetSuccess();
			weaponAction = null;
		}
		
		Action.SetSuccess();
		Action = null;
		
		base.OnDeactivate();
	}
	
	public override void Reset() {
		Owner.BlackBoard.MotionType = MotionEnumType.None;
		Owner.BlackBoard.BusyAction	= false;		
		Owner.BlackBoard.ReactOnHits = true;
		
		Action.SetSuccess();		
		Action = null;
		
		if (null != weaponAction) {
			weaponAction.SetSuccess();
			weaponAction = null;
		}
		
		base.Reset();
	}
		
	public override void Update() {		
		// Once the attack deadline passes, the crouch clip is cross-faded back in with a 0.4 s
		// fade, so the additive fire layer is stopped.
		if (null != weaponAction && Time.timeSinceLevelLoad > timeToFinishWeaponAction) {
			weaponAction.SetSuccess();
			weaponAction = null;
			CrossFade(Owner.AnimSet.GetCrouchAnim(), 0.4f, PlayMode.StopAll);		
		}
	}
	
	public override bool HandleNewAction( AgentAction action )	{
		if (action.Type == AgentActionFactory.Type.Crouch) {
			if (Action != null) {
				Action.SetSuccess();
			}
			
			Initialize(action);
			return true;
		}
		
		if (action.Type == AgentActionFactory.Type.Attack) {			
			string anim = Owner.AnimSet.GetWeaponAnim(WeaponAction.Fire);
			AnimationState animState = animation[anim];
			// The attack counts as done halfway through the fire clip; for example, a 0.6 s clip
			// finishes after 0.3 s.
			timeToFinishWeaponAction = Time.timeSinceLevelLoad + animState.length * 0.5f;
			// Layer 2 with additive blending keeps the crouch pose underneath and adds the recoil
			// on top.
			animState.layer = 2;
			animState.blendMode = AnimationBlendMode.Additive;
			
			// A repeated shot rewinds the clip already playing instead of starting a second blend.
			if (animation.IsPlaying(anim)) {
				animState.time = 0;				
			} else {
				Blend(anim, 0.05f);
			}
			
			// A shot arriving before the previous one finished completes the earlier action first,
			// so only one stays pending.
			if (null != weaponAction) {
				weaponAction.SetSuccess();			
			}
			weaponAction = action;
			
			return true;
		}
	
		return false;
	}
	
	protected override void Initialize(AgentAction action)
	{
		Action = action as AgentActionCrouch;
		
		string animName = Owner.AnimSet.GetCrouchAnim();
		CrossFade(animName, 0.1f, PlayMode.StopAll);		
	}
}
