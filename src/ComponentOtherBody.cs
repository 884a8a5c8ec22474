/*
 * Poses a non-owned AgentOther each frame from its blackboard, unless the agent is dead or
 * DontUpdate is set. The root yaws toward Desires.Rotation while body keeps its world rotation.
 * darbetteSpine yaws and gunbetteSpine pitches toward the visible target, or else FireTargetPlace.
 * The muzzle then gives the shot position and fire direction. NavMeshAgent velocity leans body and
 * spine and marks the motion as Run.
 */
using UnityEngine;

public class ComponentOtherBody : MonoBehaviour 
{
    [SerializeField]
    private Transform darbetteSpine;
    [SerializeField]
    private Transform gunbetteSpine;
    [SerializeField]
    private Transform body;

    /// <summary>
    /// rotation data
    /// </summary>
    private Quaternion finalRotation;
    private Quaternion gunRotation;
    private Quaternion darRotation;
    private Vector3 gunRot;
    /// <summary>
    /// Slerp rate per second; at 60 fps, 20 × 1/60 ≈ 0.33 of the remaining angle per frame, and the
    /// gun pivot uses a third of that.
    /// </summary>
    private float rotSpeed = 20.0f;

    protected AgentOther Owner
    {
        get;
        set;
    }

    private float RotationSpeed
    {
        get
        {
            return rotSpeed;
        }

        set
        {
            rotSpeed = value;
        }
    }

    private void Awake()
    {
        Owner = GetComponent<AgentOther>();
        Owner.BlackBoard.ActionHandler += HandleAction;
    }

    private void Update()
    {
        if (!Owner.IsAlive || Owner.BlackBoard.DontUpdate)
            return;

        HandleRotation();
        HandleMovement();
    }

    public virtual void Activate()
    {
    }

    public virtual void Deactivate()
    {
    }

    protected void HandleRotation()
    {
        // Only the desired yaw is kept.
        finalRotation.eulerAngles = new Vector3(0f, Owner.BlackBoard.Desires.Rotation.eulerAngles.y, 0f);

        // Zero-length frames, such as while paused, are skipped.
        if (Time.deltaTime > Mathf.Epsilon)
        {
            if (body != null)
            {
                // Restoring body after the root turns keeps it fixed in world space, so only its
                // own Move leaning changes it.
                var prevRotation = body.rotation;
                transform.rotation = Quaternion.Slerp(transform.rotation, finalRotation, RotationSpeed * Time.deltaTime);
                body.rotation = prevRotation;
            }

            Vector3 tgtPos = Owner.BlackBoard.Desires.FireTargetPlace;
            if (Owner.BlackBoard.VisibleTarget != null)
            {
                // A visible target overrides the stored fire target.
                tgtPos = Owner.BlackBoard.VisibleTarget.TransformTarget.position;
            }

            if (darbetteSpine != null)
            {
                Vector3 vecDirection = tgtPos - darbetteSpine.position;
                // 这种山上转是相对与当前角度旋转的，无法绝对的指向某一方向，所以要投影
                Vector3 v3ProPlaneAngle = Vector3.ProjectOnPlane(vecDirection, darbetteSpine.up);
                // Projecting onto the plane normal to the spine's up axis limits it to yaw about
                // that axis.
                darRotation = Quaternion.LookRotation(v3ProPlaneAngle, darbetteSpine.up);
                darbetteSpine.rotation = Quaternion.Slerp(darbetteSpine.rotation, darRotation, RotationSpeed * Time.deltaTime);
            }

            if (gunbetteSpine != null && darbetteSpine != null)
            {
                Vector3 vecDirection = tgtPos - gunbetteSpine.position;
                // Projecting onto the plane normal to darbetteSpine.right gives a pitch in the
                // turret's facing plane, which is why both pivots are required.
                Vector3 v3ProPlaneAngle = Vector3.ProjectOnPlane(vecDirection, darbetteSpine.right);
                gunRotation = Quaternion.LookRotation(v3ProPlaneAngle, Vector3.up);
                gunbetteSpine.rotation = Quaternion.Slerp(gunbetteSpine.rotation, gunRotation, RotationSpeed * 0.33f * Time.deltaTime);
            }

            // 本地Owner，设置射击起始位置
            if (Owner.WeaponComponent && Owner.WeaponComponent.GetCurrentWeapon() && Owner.WeaponComponent.GetCurrentWeapon().ShotTransform)
            {
                // Shot position and direction come from the muzzle only when weapon and muzzle
                // exist.
                Owner.BlackBoard.Desires.FireShotPos = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
                Owner.BlackBoard.FireDir = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.forward;
            }
        }
    }

    protected void HandleMovement()
    {
        if (Owner.NavMeshAgent != null)
            Move(Owner.NavMeshAgent.velocity * Owner.NavMeshAgent.speed * Time.deltaTime);
    }

    public void HandleAction(AgentAction a)
    {
        if (a.Type == AgentActionFactory.Type.Move)
        {
        }
    }

    protected bool Move(Vector3 velocity)
    {
        // reset movement in every frame 
        // we will set the exact movement bellow
        Owner.BlackBoard.MotionType = MotionEnumType.None;

        // 0 velocity means no move
        if (velocity == Vector3.zero)
        {
            return false;
        }

        Vector3 v3NavVelocity = Vector3.zero;
        if (body != null)
        {
            // 获取导航计算移动方向在本地空间内的相对坐标
            v3NavVelocity = body.InverseTransformDirection(velocity);
            // Body leans by 20 degrees per unit of sideways local velocity, and the spine turns
            // back by the same amount so aim is kept; local x 0.1 gives +2° and −2°.
            body.Rotate(0, v3NavVelocity.x * 20.0f, 0);
        }

        if (darbetteSpine != null)
            darbetteSpine.Rotate(0, -v3NavVelocity.x * 20.0f, 0);

        Owner.BlackBoard.MotionType = MotionEnumType.Run;
        return true;
    }
}
