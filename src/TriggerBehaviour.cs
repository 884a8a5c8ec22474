/*
 * Base for trigger components, giving them tests for whether the Player-tagged hero touches or
 * stands inside the trigger. IsHeroInTriggerArea or SetCollider stores the matched collider, and
 * GetController then returns that collider's parent object.
 */
using UnityEngine;

public class TriggerBehaviour : MonoBehaviour
{
    private Collider _otherCollider;

    protected bool IsHeroInTriggerArea()
    {
        bool retValue = false;

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Collider trigger = gameObject.GetComponent<Collider>();
        if(trigger == null)
            return retValue;

        if(player != null)
        {
            Transform playTransform = player.GetComponentInChildren<CharacterController>().transform;
            if(playTransform != null)
            {
                // Bounds of a disabled collider are empty, so the trigger is switched on for the
                // query; it is switched off at the end either way.
                if(trigger.enabled == false)
                    trigger.enabled = true;

                CharacterController playerController = playTransform.GetComponent<CharacterController>();
                if(playerController != null)
                {
                    float distance = 0.0f;
                    // ClosestPointOnBounds returns the position itself when it lies inside the
                    // bounds, giving a distance of 0. For example, with radius 0.5, a player 0.3
                    // outside the bounds also counts as inside.
                    Vector3 point = trigger.ClosestPointOnBounds(player.transform.position);
                    distance = Vector3.Distance(player.transform.position, point);
                    if(distance < playerController.radius)
                    {
                        retValue = true;
                        _otherCollider = playerController;
                    }
                }
            }
        }
        
        trigger.enabled = false;

        return retValue;
    }

    protected bool IsHeroCollider(Collider other)
    {
        bool retValue = false;

        // Only the collider's own object tag is checked, not the tags of its parents.
        Transform trans = other.gameObject.transform;
        if (trans != null)
        {
            retValue = trans.gameObject.CompareTag("Player");
        }

        return retValue;
    }

    protected bool IsHero(Transform trans)
    {
        return trans != null && trans.gameObject.CompareTag("Player");
    }

    protected GameObject GetController()
    {
        GameObject controller = null;

        if(_otherCollider != null)
        {
            controller = _otherCollider.gameObject.transform.parent.gameObject;
        }

        return controller;
    }

    protected void SetCollider(Collider other)
    {
        _otherCollider = other;
    }
}
