/*
 * Poses and moves the locally controlled AgentOther each frame, unless it is dead or DontUpdate is
 * set. The root yaws toward Desires.Rotation while body keeps its world rotation. It then computes
 * the shot position and fire direction from the muzzle to FireTargetPlace, yaws darbetteSpine and
 * pitches gunbetteSpine toward that target, and clamps the gun pitch to limitUDRot. Movement
 * drives the CharacterController along Desires.MoveDirection at run speed and leans body and spine
 * sideways.
 */
using UnityEngine;

public class ComponentOtherOwnerBody : MonoBehaviour 
{
    [SerializeField]
    private Transform darbetteSpine;
    [SerializeField]
    private Transform gunbetteSpine;
    [SerializeField]
    private Transform body;
    /// <summary>
    /// Min (x) and max (y) gun pitch in degrees; a zero vector disables the clamp.
    /// </summary>
    [SerializeField]
    private Vector2 limitUDRot;	// 只受脚步旋转和枪的垂直方向旋转影响

    /// <summary>
    /// rotation data
    /// </summary>
    private Quaternion finalRotation;
    private Quaternion gunRotation;
    private Quaternion darRotation;
    private Vector3 gunRot;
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
        finalRotation.eulerAngles = new Vector3(0f, Owner.BlackBoard.Desires.Rotation.eulerAngles.y, 0f);

        if (Time.deltaTime > Mathf.Epsilon)
        {
            if (body != null)
            {
                var prevRotation = body.rotation;
                transform.rotation = Quaternion.Slerp(transform.rotation, finalRotation, RotationSpeed * Time.deltaTime);
                body.rotation = prevRotation;
            }

            // 对枪口的位置可能有偏移的情况，所以枪口方向不能和枪口到目标点方向一致
            Owner.BlackBoard.Desires.FireShotPos = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
            Vector3 v3Dir = Owner.BlackBoard.Desires.FireTargetPlace - Owner.BlackBoard.Desires.FireShotPos;
            Owner.BlackBoard.FireDir = v3Dir;
            // A direction pointing behind the muzzle's forward is flipped, so FireDir never
            // opposes the barrel.
            if (Vector3.Dot(v3Dir, Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.forward) < 0.0f)
                Owner.BlackBoard.FireDir = -v3Dir;

            Vector3 tgtPos = Owner.BlackBoard.Desires.FireTargetPlace;
            if (darbetteSpine != null)
            {
                Vector3 vecDirection = tgtPos - darbetteSpine.position;
                // 这种山上转是相对与当前角度旋转的，无法绝对的指向某一方向，所以要投影
                Vector3 v3ProPlaneAngle = Vector3.ProjectOnPlane(vecDirection, darbetteSpine.up);
                darRotation = Quaternion.LookRotation(v3ProPlaneAngle, darbetteSpine.up);
                darbetteSpine.rotation = Quaternion.Slerp(darbetteSpine.rotation, darRotation, RotationSpeed * Time.deltaTime);
            }

            if (gunbetteSpine != null)
            {
                Vector3 vecDirection = tgtPos - gunbetteSpine.position;
                // 这种山上转是相对与当前角度旋转的，无法绝对的指向某一方向，所以要投影
                Vector3 v3ProPlaneAngle = Vector3.ProjectOnPlane(vecDirection, gunbetteSpine.right);
                // Projecting onto the plane normal to the gun's right axis limits it to pitch.
                gunRotation = Quaternion.LookRotation(v3ProPlaneAngle, gunbetteSpine.up);
                gunbetteSpine.rotation = Quaternion.Slerp(gunbetteSpine.rotation, gunRotation, RotationSpeed * 0.33f * Time.deltaTime);

                // 屏蔽掉枪口的Y轴向
                if (limitUDRot.magnitude > 0.0f)
                {
                    gunRot = gunbetteSpine.localEulerAngles;
                    // Local x is 0..360; negating DeltaAngle gives a signed angle, for example 350
                    // → −10 and 20 → 20. With limits (−30, 15), 20 clamps to 15, and zeroing y and
                    // z leaves pitch only.
                    gunRot.x = -Mathf.DeltaAngle(gunRot.x, 360.0f);
                    gunRot.x = Mathf.Clamp(gunRot.x, limitUDRot.x, limitUDRot.y);
                    gunRot.y = 0.0f;
                    gunRot.z = 0.0f;
                    gunbetteSpine.localEulerAngles = gunRot;
                }
            }
        }
    }

    protected void HandleMovement()
    {
        // Displacement this frame is the desired direction × RealMaxRunSpeed × deltaTime.
        Owner.BlackBoard.MoveDir = Owner.BlackBoard.Desires.MoveDirection;
        Move(Owner.BlackBoard.MoveDir * Owner.BlackBoard.RealMaxRunSpeed * Time.deltaTime);
    }

    public void HandleAction(AgentAction a)
    {
        if (a.Type == AgentActionFactory.Type.Move)
        {
        }
        else if (a.Type == AgentActionFactory.Type.BeDriven)
        {
            AgentActionBeDriven actBeDriven = a as AgentActionBeDriven;
            if (actBeDriven.IsDriven)
            {
            }
        }
    }

    protected bool Move(Vector3 velocity)
    {
        // reset movement in every frame 
        // we will set the exact movement below
        Owner.BlackBoard.MotionType = MotionEnumType.None;
        
        // 网络Owner没人控制所以可以不受0速度影响
        if (velocity == Vector3.zero && Owner.IsOwner)
        {
            // Only the owner stops on zero input; for others, the move below still applies the
            // downward push.
            return false;
        }

        Vector3 v3NavVelocity = Vector3.zero;
        CharacterController con = GetComponent<CharacterController>();
        // Each move adds one unit down, pressing the controller against the ground. A
        // CharacterController, body and darbetteSpine are all required.
        con.Move(velocity + Vector3.down);
        // 获取导航计算移动方向在本地空间内的相对坐标
        v3NavVelocity = body.InverseTransformDirection(velocity);
        // Body leans by 20 degrees per unit of sideways local motion, and the spine turns back by
        // the same amount.
        body.Rotate(0, v3NavVelocity.x * 20.0f, 0);
        darbetteSpine.Rotate(0, -v3NavVelocity.x * 20.0f, 0);
        Owner.BlackBoard.MotionType = MotionEnumType.Run;
        return true;
    }
}
