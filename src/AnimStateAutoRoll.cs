/*
 * Drives an agent's roll. A Roll action picks the roll animation and a target point a fixed
 * distance away in the chosen direction. Each frame then slides the agent horizontally toward that
 * point along the `UnGfx.Sinerp` curve. The state reports itself finished once a time limit
 * derived from the clip length has passed. While it runs, the blackboard marks the agent as busy
 * and not reacting to hits; deactivating or resetting clears those flags and completes the action.
 */
using UnityEngine;


public class AnimStateAutoRoll : AnimState
{
	private AgentActionRoll Action;

	private Vector3 startPosition;
	private Vector3 finalPosition;
	/// <summary>
	/// Seconds of movement elapsed so far, clamped to `moveTime`, so `linMove` never goes past 1.
	/// </summary>
	private float currentMoveTime;
	private float moveTime;
	/// <summary>
	/// True once the slide is done, blocked, or never needed; `Update` then stops moving the agent.
	/// </summary>
	private bool positionOK;
	/// <summary>
	/// Absolute `Time.timeSinceLevelLoad` value at which `Update` sets `isFinished`.
	/// </summary>
	private float endOfStateTime;

	public AnimStateAutoRoll( Animation anims, Agent owner ) : base(anims, owner) { }
	
	public override void OnActivate(AgentAction action) {
		base.OnActivate(action);
		
		Owner.BlackBoard.MotionType = MotionEnumType.Roll;		
		Owner.BlackBoard.BusyAction = true;		
		Owner.BlackBoard.ReactOnHits = false;
	}
	
	public override void OnDeactivate()
	{
		Owner.BlackBoard.BusyAction	= false;		
		Owner.BlackBoard.ReactOnHits = true;
		Owner.BlackBoard.MotionType = MotionEnumType.None;
		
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
		
		base.Reset();
	}
		
	public override void Update() {
		if (!positionOK) {
			currentMoveTime += Time.deltaTime;
			if (currentMoveTime >= moveTime) {
				currentMoveTime = moveTime;
				positionOK = true;
			}
			// Fraction of the roll completed, from 0 to 1; for example, 0.38 s into a 0.95 s move
			// gives 0.4.
			float linMove = currentMoveTime / moveTime;
			
			Vector3 newpos = UnGfx.Sinerp(startPosition, finalPosition, linMove);
			Vector3 delta = newpos - transform.position;
			// Only horizontal displacement is applied, so the roll never moves the agent
			// vertically.
			delta.y = 0;
			
			// If `Move` reports failure, the slide stops for the rest of this roll, but the state
			// still waits for `endOfStateTime`.
			if (!Move(delta, true)) {
				positionOK = true;			
			}
			// Speed is the distance still left to the sampled point after moving, so it is zero
			// when `Move` reached it.
			Owner.BlackBoard.Speed = (newpos - transform.position).magnitude;
		}
		
		if (endOfStateTime <= Time.timeSinceLevelLoad) {
			isFinished = true;
		}
	}
	
	public override bool HandleNewAction( AgentAction action )	{
		if (action.Type == AgentActionFactory.Type.Roll) {
			// A new roll while one is running completes the old action and restarts from the
			// current position.
			if (Action != null) {
				Action.SetSuccess();
			}
			
			Initialize(action);
			return true;
		}
		
		return false;
	}

	protected override void Initialize(AgentAction action)
	{
		Action = action as AgentActionRoll;
		
		startPosition = transform.position;
		
		switch (Action.Direction) {
			case DirectionType.Forward:
				// Left and Backward reuse the Right and Forward axes with a negative sign; a
				// direction outside these four cases keeps the previous `finalPosition`.
				finalPosition = startPosition + Owner.Forward * Owner.BlackBoard.BaseSetup.RollDistance;
				break;
			case DirectionType.Right:
				finalPosition = startPosition + Owner.Right * Owner.BlackBoard.BaseSetup.RollDistance;
				break;
			case DirectionType.Left:
				finalPosition = startPosition - Owner.Right * Owner.BlackBoard.BaseSetup.RollDistance;
				break;
			case DirectionType.Backward:
				finalPosition = startPosition - Owner.Forward * Owner.BlackBoard.BaseSetup.RollDistance;
				break;
		}
		
		string animName = Owner.AnimSet.GetRollAnim(Action.Direction);
		CrossFade(animName, 0.1f, PlayMode.StopAll);
		Owner.SetDominantAnimName(animName);
		
		currentMoveTime = 0;
		// For a 1 s clip, movement takes 0.95 s but the state finishes after 0.85 s, so it can end
		// before the slide completes.
		moveTime = animation[animName].length * 0.95f;
		endOfStateTime = animation[animName].length * 0.85f + Time.timeSinceLevelLoad;
		
		// Only the owning agent drives its own position; for other agents the slide is skipped and
		// only the animation and timer run.
		positionOK = Owner.IsOwner ? false : true;
	}
}
