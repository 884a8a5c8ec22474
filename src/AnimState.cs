using UnityEngine;

/// <summary>
/// One state of an agent's animation machine. The agent hands each new action to the current
/// state first (HandleNewAction); an action it does not take starts the state made for it
/// (OnActivate). A state marks its actions SUCCESS or FAILED and sets isFinished when it is done,
/// after which the agent goes back to idle.
/// </summary>
public abstract class AnimState
{
    protected Animation animation;
    protected Agent Owner;
    protected Transform transform;
    protected bool isFinished;

    public AnimState(Animation anims, Agent owner)
    {
        animation = anims;
        Owner = owner;
        transform = owner.transform;
    }

    public bool IsFinished()
    {
        return isFinished;
    }

    public void SetFinished(bool finished)
    {
        isFinished = finished;
    }

    public virtual void OnActivate(AgentAction action)
    {
        isFinished = false;
        Initialize(action);
    }

    public virtual void OnDeactivate()
    {
    }

    /// <summary>
    /// Called instead of OnDeactivate when the agent is reset (respawn, pooling).
    /// </summary>
    public virtual void Reset()
    {
        isFinished = false;
    }

    public virtual bool HandleNewAction(AgentAction action)
    {
        return false;
    }

    public virtual void Update()
    {
    }

    public virtual void LateUpdate()
    {
    }

    protected virtual void Initialize(AgentAction action)
    {
    }

    protected void StopMove()
    {
        Owner.BlackBoard.MotionType = MotionEnumType.None;
        Owner.BlackBoard.MoveDir = Vector3.zero;
        Owner.BlackBoard.Speed = 0f;
    }

    /// <summary>
    /// Moves the agent by delta, through its CharacterController when it has an enabled one.
    /// Returns false when there was nothing to move or the controller did not move.
    /// </summary>
    protected bool Move(Vector3 delta, bool slide)
    {
        if (delta == Vector3.zero)
        {
            return false;
        }

        AgentHuman human = Owner as AgentHuman;
        CharacterController controller = human != null ? human.CharacterController : null;
        if (controller != null && controller.enabled)
        {
            Vector3 before = Owner.Transform.position;
            controller.Move(delta);
            return Owner.Transform.position != before;
        }

        Owner.Transform.position += delta;
        return true;
    }

    /// <summary>
    /// Plays the hit part's injury clip over the current pose; the injury action ends there.
    /// </summary>
    protected void PlayInjuryAnimation(AgentActionInjury action)
    {
        string anim = Owner.AnimSet.GetInjuryAnimByHitPort(action.BodyPart);
        AnimationState state = animation[anim];
        if (state != null)
        {
            state.layer = 3;
            state.blendMode = AnimationBlendMode.Additive;
            Blend(anim, 0.05f);
        }
        action.SetSuccess();
    }

    protected void Blend(string anim, float fadeLength)
    {
        animation.Blend(anim, 1f, fadeLength);
    }

    protected void CrossFade(string anim, float fadeLength = 0.2f, PlayMode mode = PlayMode.StopSameLayer)
    {
        animation.CrossFade(anim, fadeLength, mode);
    }
}
