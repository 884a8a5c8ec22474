/*
 * Switches all child rigidbodies between animated and physical. They start kinematic without
 * gravity on Awake, and EnableRagdoll(true) hands them to the physics engine.
 */
using UnityEngine;

public class RagdollCtrl : MonoBehaviour {

    public Collider[] colliders;

    Rigidbody[] rigidBodies;

    void Awake()
    {
        rigidBodies = gameObject.GetComponentsInChildren<Rigidbody>();
        EnableRagdoll(false);

    }

    void Deactivate()
    {
        EnableRagdoll(false);
    }

    void EnablePhysics(Rigidbody rb, bool enable)
    {
        rb.isKinematic = !enable;
        rb.useGravity = enable;
    }

    public void EnableRagdoll(bool enable)
    {
        // The array is null before Awake has run, in which case the call does nothing.
        if(rigidBodies!=null)
        {
            for (int i = 0; i < rigidBodies.Length; i++)
            {
                EnablePhysics(rigidBodies[i], enable);
            }
        }
      
    }
}
