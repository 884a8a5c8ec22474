/*
 * A one-shot trigger volume: the first hero collider to enter reports its guide step and substep
 * to GuideMgr, then the object deactivates itself.
 */
using UnityEngine;

public class GuideFlockTrigger : TriggerBehaviour
{
    public int guideStep = 0;
    public int guideSubStep = 0;
    private bool isTrigger = false;

    private void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isTrigger)
        {
            return;
        }
        if (IsHeroCollider(other))
        {
            GuideMgr.Instance.on_Trriger_Guide(guideStep, guideSubStep);
            isTrigger = true;
            gameObject.SetActive(false);
        }
    }

}
