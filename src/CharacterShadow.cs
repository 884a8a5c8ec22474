/*
 * Drives a blob-shadow material from the character's skeleton. Once the shadow plane and the
 * pelvis and foot bones are found in Start, LateUpdate feeds those three bones to the shader as
 * spheres each frame. The shadow object is switched on and off with this component. The pelvis
 * radius captured in Awake is restored on each enable, and a Death action from the Agent's
 * blackboard shrinks it to 0.2. The material read from the plane's renderer is destroyed on
 * teardown.
 */
using UnityEngine;

public class CharacterShadow : MonoBehaviour
{
    public GameObject shadow;
    public float pelvisAOSphereRadius = 0.5f;
    public float footAOSphereRadius = 0.2f;

    private Transform pelvis;
    private Transform leftFoot;
    private Transform rightFoot;

    /// <summary>
    /// Pelvis radius as set before Awake; OnEnable writes it back, so a radius shrunk at death does
    /// not carry over into a later enable.
    /// </summary>
    float _pelvis = 0.5f;

    private bool beInit = false;

    private Material _material;

	void OnEnable()
	{
		if (null != shadow)
		{
			shadow.SetActive(true);
            this.pelvisAOSphereRadius = _pelvis;
		}
	}

	void OnDisable()
	{
		if (null != shadow)
		{
			shadow.SetActive(false);
		}
	}

    // Use this for initialization
    void Awake()
    {
        _pelvis = this.pelvisAOSphereRadius;
    }

    void Start()
    {
        // When any bone is missing, DoInit returns false and LateUpdate then skips every update.
        beInit = DoInit();

        Agent ag = this.gameObject.GetComponent<Agent>();
        // Needs an Agent on the same GameObject; HandleAction then receives every action posted to
        // its blackboard.
        ag.BlackBoard.ActionHandler += HandleAction;
    }

    void HandleAction(AgentAction action)
    {
        if (action.Type == AgentActionFactory.Type.Death)
        {
            this.pelvisAOSphereRadius = 0.2f;
        }
    }

    void Destroy()
    {
        if (_material != null)
        {
            GameObject.Destroy(_material);
            _material = null;
        }

    }
    void OnDestroy()
    {
        Destroy();
    }

    void OnApplicationQuit()
    {
        Destroy();
    }

    /// <summary>
    /// Parents the shadow plane to this transform with a fixed rotation, caches its material and
    /// looks up the bones, searching for the feet under the pelvis node.
    /// </summary>
    bool DoInit()
    {
        if (shadow == null)
        {
            Transform shadowNode = UnGfx.FindNode(transform, "ShadowPlane");
            this.shadow = shadowNode.gameObject;
        }
        Transform shadowRootNode = this.shadow.transform;
        shadowRootNode.parent = transform;
        shadowRootNode.localEulerAngles = new Vector3(-90, 0, 180);

        MeshRenderer mrenderer = (MeshRenderer)this.shadow.GetComponent(typeof(MeshRenderer));
        this._material = mrenderer.material;

        if (this.pelvis == null)
        {
            this.pelvis = UnGfx.FindNode(transform, "Bip001 Pelvis");
        }
        if (this.leftFoot == null)
        {
            this.leftFoot = UnGfx.FindNode(pelvis, "Bip001 L Foot");
        }
        if (this.rightFoot == null)
        {
            this.rightFoot = UnGfx.FindNode(pelvis, "Bip001 R Foot");
        }

        if (!this.pelvis || !this.leftFoot || !this.rightFoot)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 主要为了把ao球可以最低限度的不穿模.
    /// </summary>
    void LateUpdate()
    {
        if (!beInit)
            return;

        this.UpdateAOBasedShadow();
    }

    void UpdateAOBasedShadow()
    {
        Vector3 posPelvis = Vector3.zero;
        Vector3 posLeft = Vector3.zero;
        Vector3 posRight = Vector3.zero;

        posPelvis = this.pelvis.position;
        posLeft = this.leftFoot.position;
        posRight = this.rightFoot.position;

        if (this._material)
        {
            // Each vector holds the sphere centre in xyz and the radius in w. The pelvis centre's
            // height is capped at 0.8 of its radius, so a radius of 0.5 gives a y of at most 0.4.
            // Each foot centre is lifted by 0.8 of its radius, so a radius of 0.2 adds 0.16.
            Vector4 vec1 = new Vector4(posPelvis.x, Mathf.Min(posPelvis.y, this.pelvisAOSphereRadius * 0.8f), posPelvis.z, this.pelvisAOSphereRadius);
            Vector4 vec2 = new Vector4(posLeft.x, posLeft.y + this.footAOSphereRadius * 0.8f, posLeft.z, this.footAOSphereRadius);
            Vector4 vec3 = new Vector4(posRight.x, posRight.y + this.footAOSphereRadius * 0.8f, posRight.z, this.footAOSphereRadius);
            this._material.SetVector("_Sphere0", vec1);
            this._material.SetVector("_Sphere1", vec2);
            this._material.SetVector("_Sphere2", vec3);
        }
    }
}
