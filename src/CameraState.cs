/*
 * Defines the camera states that CameraBehaviour switches between. CameraState holds the owner
 * agent and resets GameCamera when the owning player activates a state. CameraStateFPV parents an
 * offset object to the owner and rotates it to the owner's desired rotation, which gives the
 * camera transform. It toggles the weapon camera and the owner's skinned mesh on activation and
 * deactivation.
 */
using UnityEngine;

// Base Abstract class
public abstract class CameraState
{
    public CameraState(Agent agent)
    {
        Owner = agent;
    }
    protected Agent Owner { get; private set; }
    public abstract Transform GetDesiredCameraTransform();

    #region Cameras' states

    public virtual void SampleAimUpDown(Animation anim)
    {
    }

    public virtual void Activate(Transform t)
    {
        // Only the local owner's camera is reset; other agents' states activate without touching
        // GameCamera.
        if (Owner.IsOwner)
        {
            GameCamera.Instance.Reset(0.0f, 30);
        }
    }

    public virtual void Deactivate()
    {
    }

    #endregion
}

#region 2. First person
public class CameraStateFPV : CameraState
{
    private Transform offsetTransform;
    private Transform WeaponCameraTransform;
    private GameObject offset;
    private CVar enableFPV;
    /// <summary>
    /// Creates the offset at the owner's position and publishes it as CameraFPPNode at
    /// construction, before any activation.
    /// </summary>
    public CameraStateFPV(AgentHuman owner) : base(owner) 
    {
        offset = new GameObject("CameraOffsetFPV");
        offsetTransform = offset.transform;
        offsetTransform.parent = owner.transform;
        offsetTransform.position = owner.transform.position;

        owner.CameraFPPNode = offsetTransform;

        WeaponCameraTransform = UnGfx.FindNode(owner.transform, "WeaponCamera");
        if (WeaponCameraTransform != null)
        {
            WeaponCameraTransform.gameObject.SetActive(true);
        }
        enableFPV = CVar.GetSafeCvar("EnableFPV", true);
    }

    public override Transform GetDesiredCameraTransform()
    {
        offsetTransform.rotation = Owner.BlackBoard.Desires.Rotation;
        return offsetTransform;
    }

    public void SetWeaponCameraPos(Vector3 localWeaponCameraPos, Vector3 localOffsetPos, Vector3 localElularAngles)
    {
        WeaponCameraTransform.localEulerAngles = localElularAngles;
        WeaponCameraTransform.localPosition = localWeaponCameraPos;
        offsetTransform.localPosition = localOffsetPos;
    }

    public override void Activate(Transform t)
    {
        base.Activate(t);
        Owner.EnableSkinnerMesh(false);
        enableFPV.Boolean = true;
        offset.SetActive(true);
        WeaponCameraTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Undoes Activate: it hides the weapon camera and offset and shows the mesh again before the
    /// base call.
    /// </summary>
    public override void Deactivate()
    {
        WeaponCameraTransform.gameObject.SetActive(false);
        offset.SetActive(false);
        Owner.EnableSkinnerMesh(true);
        base.Deactivate();
    }
}
#endregion
